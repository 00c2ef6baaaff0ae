/*
 * Fills one popup with either a friend's profile or another user's ranking profile, plus that
 * player's dragon lineup, and lets the player send a friend a heart. Initialize looks up the child
 * widgets by path and must run before SetUserInfo. SetUserInfo picks the friend panel when a
 * FriendInfo is given and the user panel otherwise, then builds the leader cell, the other cells
 * and the leader's name, bonus and skill. SetUserInfo also stores the friend and UID that
 * OnClickSendHeart later reads. Open and Close play the popup animation through the Animator found
 * in Initialize.
 */
using UnityEngine;
using UnityEngine.UI;

using BPCore.Logic;
using BPProtocol;

using PelbeLor.Library;
using System;
using System.Collections.Generic;
using TMPro;

public class UIFriendInfo : UIPopupBase
{
    /// <summary>
    /// Pairs a character's table row with the level the viewed player owns it at; the dragon cells
    /// are initialized with this pair.
    /// </summary>
    public class LCharacterData
    {
        public CharacterData characterData;
        public int level;
    }

    RawImage m_userIconImage;

    Text m_userNameText;
    TextMeshProUGUI m_userLevelText;
    TextMeshProUGUI m_starText;

    Transform m_userCharacterPivot;
    GameObject m_characterGO;

    TextMeshProUGUI m_userCharacterName;
    TextMeshProUGUI m_userCharacterBonus;
    TextMeshProUGUI m_userCharacterSkillDescription;

    Image m_userCharacterSkillBackground;
    Image m_userCharacterSkillIcon;

    GameObject m_buttonSendLife;
    GameObject m_buttonDisableSendLife;

    Animator m_animator;

    /// <summary>
    /// UID of the friend last shown by SetUserInfo; it is set only on the friend path and is sent
    /// to the server by OnClickSendHeart.
    /// </summary>
    string m_UID;

    // 친구 정보 확인
    [SerializeField]
    private GameObject m_firendPanel;

    // 유저 정보 확인
    [SerializeField]
    private GameObject m_userPanel;
    [SerializeField]
    private UserDragonCellInfo m_LeaderDragonCell;
    [SerializeField]
    private UserDragonCellInfo[] m_userDragonCells;
    [SerializeField]
    private TextMeshProUGUI m_textScore;
    [SerializeField]
    private TextMeshProUGUI m_textRank;
    [SerializeField]
    private Text m_textRankUserName;
    [SerializeField]
    private ContentSizeFitter m_textSizeFilter;
    [SerializeField]
    private ContentSizeFitter m_backSizeFilter;

    /// <summary>
    /// Whatever SetUserInfo last received; when both are given, the friend takes precedence.
    /// </summary>
    FriendInfo m_currentFriendInfo;
    UserInfo m_currentUserinfo;
    
    [SerializeField]
    private TextMeshProUGUI m_textTitle;

    public override void Initialize()
    {
        // Paths are relative to this popup's transform; if a child is renamed or moved, Find
        // returns null and the GetComponent call on it throws.
        m_userNameText        = transform.Find("FriendInfoPanel/FriendName").GetComponent<Text>();
        m_userLevelText       = transform.Find("FriendInfoPanel/LevelText").GetComponent<TextMeshProUGUI>();
        m_userIconImage       = transform.Find("FriendInfoPanel/UserIconImage").GetComponent<RawImage>();
        m_userCharacterPivot  = transform.Find("FriendCharacterPanel/CharacterPivot");
        m_starText            = transform.Find("FriendInfoPanel/StarText").GetComponent<TextMeshProUGUI>();
        m_userCharacterName = transform.Find("FriendCharacterPanel/NameLayout/CharacterName").GetComponent<TextMeshProUGUI>();
        m_userCharacterBonus = transform.Find("FriendCharacterPanel/BonusContent").GetComponent<TextMeshProUGUI>();
        m_userCharacterSkillDescription = transform.Find("FriendCharacterPanel/SkillDescription").GetComponent<TextMeshProUGUI>();
        m_userCharacterSkillBackground = transform.Find("FriendCharacterPanel/SkillBack").GetComponent<Image>();
        m_userCharacterSkillIcon = transform.Find("FriendCharacterPanel/SkillBack/SkillIcon").GetComponent<Image>();
        m_buttonSendLife = transform.Find("FriendInfoPanel/ButtonSendHeart").gameObject;
        m_buttonDisableSendLife = transform.Find("FriendInfoPanel/DisableSendHeart").gameObject;
        m_animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Score and rank are used only on the user path. With neither a FriendInfo nor a UserInfo, the
    /// method returns before touching any cell and the popup keeps its previous content.
    /// </summary>
    public void SetUserInfo(FriendInfo fInfo, UserInfo uInfo = null, int score = 0, int rank = 0)
    {
        LCharacterData leaderCharacterData = null;
        List<LCharacterData> characterDataList = new List<LCharacterData>();
        List<CharacterInfo> otherUserCharacterInfos = null;
        // Holds the leader's type so that type gets no slot among the ordinary cells; it stays at
        // the enum default if no leader is found.
        CharacterType ignoreCharacterType = default(CharacterType);

        m_currentFriendInfo = fInfo;
        m_currentUserinfo = uInfo;

        // 친구 정보창 입장
        if (null != m_currentFriendInfo)
        {
            m_textTitle.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("main.ui.friendinfo");

            m_firendPanel.SetActive(true);
            m_userPanel.SetActive(false);

            // set user icon texture
            m_userIconImage.texture = TMonoSingleton<SPASSNSManager>.Instance.GetFriendTexture(m_currentFriendInfo.PlatformUID);           

            // check send life to friend
            bool isEabledSendLife = false == (null != ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Find(
                (lifeSendFriendInfo) =>
            {
                return lifeSendFriendInfo.UID == m_currentFriendInfo.UID;
            } ));

            // Sending is allowed only when no entry in the sent-life list has this friend's UID;
            // exactly one of the two buttons is active.
            m_buttonDisableSendLife.SetActive(!isEabledSendLife);
            m_buttonSendLife.SetActive(isEabledSendLife);

            // set user name and level
            m_userLevelText.text = string.Format("Lv.{0}", m_currentFriendInfo.LastClearStage);
            m_starText.text      = string.Format("{0}", m_currentFriendInfo.StarScore);
            m_userNameText.text  = ClientDataManager.Instance.GetFriendName(m_currentFriendInfo);           

            otherUserCharacterInfos = m_currentFriendInfo.CharacterInfos;

            m_UID = m_currentFriendInfo.UID;

            // Stores this friend as the selected one in ClientDataManager, which is shared state
            // outside this popup.
            ClientDataManager.Instance.SetSelectedFriend(m_currentFriendInfo);
        }
        else if( m_currentUserinfo != null )
        {
            m_textTitle.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("main.ui.userinfo");

            // 유저 정보창 입장
            m_firendPanel.SetActive(false);
            m_userPanel.SetActive(true);

            // N0 adds group separators and no decimals, so in an English culture 1234567 shows as
            // 1,234,567.
            m_textScore.text = string.Format("{0:N0}", score);
            m_textRankUserName.text = m_currentUserinfo.Nickname;
            m_textRank.text = rank.ToString();
            // A zero score is treated as unranked and shows a dash instead of the rank number.
            if( score == 0 )
                m_textRank.text = "-";

            otherUserCharacterInfos = m_currentUserinfo.CharacterInfos;
        }
        else
        {
            return;
        }
        
        // Slot 1 marks the leader, slot 0 is skipped, and every other slot joins the list for the
        // ordinary cells; if two entries use slot 1, the later one wins.
        for (int index = 0; index <otherUserCharacterInfos.Count; index++)
        {
            CharacterData characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(otherUserCharacterInfos[index].DataID);

            LCharacterData character = new LCharacterData();
            character.characterData = characterData;
            character.level = otherUserCharacterInfos[index].Level;

            if (otherUserCharacterInfos[index].SlotIndex == 1)
            {
                leaderCharacterData = character;
                ignoreCharacterType = (CharacterType)characterData.type;
            }
            else if (otherUserCharacterInfos[index].SlotIndex != 0)
            {
                characterDataList.Add(character);
            }
        }// for (int index = 0; index <otherUserCharacterInfos.Count; index++)

        // Without a leader, nothing below runs, so the cells and leader details keep what they
        // showed before.
        if (leaderCharacterData == null || leaderCharacterData.characterData == null)
        {
            return;
        }

        // 종류별 정렬
        if( characterDataList.Count > 0 )
        {
            // Orders the non-leader characters by their type value.
            characterDataList.Sort(( x, y) =>
            {
                return x.characterData.type.CompareTo(y.characterData.type);
            });
        }

        // Walks the enum upward from Ground, one type per cell, and steps over the leader's type
        // once. For example, if the leader's type is the value right after Ground, cell 0 gets
        // Ground and cell 1 jumps two steps to the type after the leader's.
        CharacterType characterType = CharacterType.Ground;

        for (int index = 0; index < m_userDragonCells.Length; index++)
        {
            // SKIP
            if (characterType == ignoreCharacterType)
                characterType++;

            // Find returns the first list member of this type. A cell with no owned character of
            // its type is still initialized, with null, so it shows that type as empty.
            LCharacterData cellCharacter = characterDataList.Find((member) => (CharacterType)member.characterData.type == characterType);
            if (cellCharacter == null)
            {
                m_userDragonCells[index].Initialized(null, characterType);
            }
            else
            {
                m_userDragonCells[index].Initialized(cellCharacter, characterType);
            }
            characterType++;
        } // for (int index = 0; index < m_userDragonCells.Length; index++)

        // The leader cell is given the leader's own type.
        m_LeaderDragonCell.Initialized(leaderCharacterData, ignoreCharacterType);

        SkillData leaderSkillData = TMonoSingleton<LogicDataManager>.Instance.SkillDataStorage.GetSkillData(leaderCharacterData.characterData);
        
        // set character info
        m_userCharacterName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(leaderCharacterData.characterData.name);

        // The name text has just changed, so both size fitters are applied and rebuilt at once;
        // otherwise their sizes would update only on the next layout pass.
        m_textSizeFilter.SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_textSizeFilter.transform as RectTransform);

        m_backSizeFilter.SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_backSizeFilter.transform as RectTransform);

        // The level bonus is looked up by the leader's owned level.
        CharacterLevelData leaderLevelData = TMonoSingleton<LogicDataManager>.Instance.CharacterLevelDataStorage.GetCharacterLevelData(leaderCharacterData.level);
        // The shown bonus is the base leader bonus plus the level bonus; for example, 10 and 5
        // show as the score-bonus label followed by +15%.
        m_userCharacterBonus.text = string.Format("{0} +{1}%", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.scorebonus"), leaderCharacterData.characterData.leader_bonus + leaderLevelData.bonus);

        // With no skill data, the icon and background fall back to the empty-name sprite and the
        // none invoke type, and the text shows the upper-cased no-skill string.
        if (leaderSkillData != null)
        {
            m_userCharacterSkillIcon.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(leaderSkillData.skillIcon);
            m_userCharacterSkillBackground.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(leaderSkillData.invokeType, true);
            m_userCharacterSkillDescription.text = CharacterData.GetCharacterDescription(leaderSkillData);
        }
        else
        {
            m_userCharacterSkillIcon.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(string.Empty);
            m_userCharacterSkillBackground.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(InvokeType.none, true);
            m_userCharacterSkillDescription.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.skill.none").ToUpper();
        }
    }

    public override UIType GetUIType()
    {
        return UIType.kFriendInfo;
    }

    public override void Dispose()
    {
    }
    
    public override void Open()
    {
        // Base Open runs first, then the opening animation plays.
        base.Open();

        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);        
    }

    public override void Close()
    {
        ClosePopUp(m_animator, false, false);
    }

    public override void aniEventDisableObject()
    {
        base.aniEventDisableObject();

        if (m_characterGO != null)
        {
            Destroy(m_characterGO);
        }   
    }

    /// <summary>
    /// Expects SetUserInfo to have run with a friend, since it reads m_UID and the stored friend.
    /// The platform request goes out first. Only when its callback runs is the life sent to the
    /// server, and only in that call's callback are the buttons swapped and the popup closed.
    /// </summary>
    public void OnClickSendHeart()
    {
        List<string> fUidList = new List<string>();
        fUidList.Add(m_UID);

        List<string> pUidList = new List<string>();
        pUidList.Add(m_currentFriendInfo.PlatformUID);

        string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title");
        // The message template is filled with the player's own platform name.
        string message = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.facebook.sendheart"), TMonoSingleton<SPASSNSManager>.Instance.MyName);

        TMonoSingleton<SPASSNSManager>.Instance.AppReqeust(message, pUidList, title, () =>
        {
            TMonoSingleton<BPNetworkManager>.Instance.SendPlatformLife(fUidList, () =>
            {
                m_buttonDisableSendLife.SetActive(true);
                m_buttonSendLife.SetActive(false);

                Close();
            });
        });
    }
}
