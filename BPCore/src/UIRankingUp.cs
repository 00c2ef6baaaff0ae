/*
 * Shows a result screen with two panels after a stage: one compares the player's ranking with a
 * friend the player has passed, and one covers beating a friend's level. Callers fill either panel
 * or both through SetRankingUpInfo and SetBeatLevelInfo. Those calls set the show flags, build a
 * character model under each pivot and decide whether the share reward panel appears. Open then
 * shows the ranking-up panel in preference to the beat-level one, and Close moves on to the
 * beat-level panel before leaving for the main scene. OnClickShare posts to the shown panel's
 * friend and, once the server confirms, swaps in the disabled share button.
 */
using UnityEngine;

using BPProtocol;
using BPCore.Logic;

using TMPro;
using DG.Tweening;

using PelbeLor.Library;
using UnityEngine.UI;



public class UIRankingUp : UIBase
{

#region ranking up setting
    [SerializeField]
    private TextMeshProUGUI m_textLevel;

    [SerializeField]
    private TextMeshProUGUI m_textBeatLevel;

    [SerializeField]
    private TextMeshProUGUI m_textRankingShareRewardValue;

    [SerializeField]
    private TextMeshProUGUI m_textRankingUpShareDescription;

    [SerializeField]
    private TextMeshProUGUI m_textBeatLevelShareDescription;

    [SerializeField]
    private Text m_textRankMyName;

    [SerializeField]
    private Text m_textFriendName;

    [SerializeField]
    private TextMeshProUGUI m_textMyRank;

    [SerializeField]
    private TextMeshProUGUI m_textFriendRank;

    [SerializeField]
    private TextMeshProUGUI m_textMyScore;

    [SerializeField]
    private TextMeshProUGUI m_textFriendScore;

    [SerializeField]
    private Text m_textBeatLevelMyName;

    [SerializeField]
    private Text m_textBeatLevelFriendName;
    [SerializeField]
    private RawImage m_beatMyProfile;

    [SerializeField]
    private RawImage m_beatfriendProfile;


    [SerializeField]
    private RawImage m_rawImageMyProfile;

    [SerializeField]
    private RawImage m_rawImageFriendProfile;

    [SerializeField]
    private GameObject m_rankingUpPanelGo;

    [SerializeField]
    private GameObject m_BeatLevelPanelGo;

    [SerializeField]
    private Transform m_rankingUpMyCharacterPivot;

    [SerializeField]
    private Transform m_rankingUpFriendCharacterPivot;

    [SerializeField]
    private Transform m_beatLevelMyCharacterPivot;

    [SerializeField]
    private Transform m_beatLevelFriendCharacterPivot;

    [SerializeField]
    private GameObject m_shareButton;

    [SerializeField]
    private GameObject m_disableShareButton;

    [SerializeField]
    private TextMeshProUGUI m_textshareRewardValue;

    [SerializeField]
    private GameObject m_shareRewardPanel;

    [SerializeField]
    private GameObject m_beatShareButton;

    [SerializeField]
    private GameObject m_beatDisableShareButton;

    [SerializeField]
    private TextMeshProUGUI m_beatTextshareRewardValue;


    [SerializeField]
    private GameObject m_beatShareRewardPanel;

    [SerializeField]
    private Transform m_bottomRect;

    [SerializeField]
    private Transform m_shareTextRect;


    [SerializeField]
    private Transform m_beatBttomRect;

    [SerializeField]
    private Transform m_beatShareTextRect;


    [SerializeField]
    private Transform m_topRect;

    [SerializeField]
    private Transform m_beatTopRect;

    [SerializeField]
    private Image m_myTypeImage;

    [SerializeField]
    private Image m_myStarImage;

    [SerializeField]
    private Image m_friendTypeImage;

    [SerializeField]
    private Image m_friendStarImage;

    /// <summary>
    /// Set by the two Set...Info methods and cleared in Initialize; together they decide which
    /// panel Open shows and whether Close goes on to the beat-level panel.
    /// </summary>
    private bool m_showRankingUp;

    private bool m_showBeatLevel;

    private FriendInfo m_currentFriendInfo;

    private FriendInfo m_currentBeatLevelFriendInfo;

    private int m_stageNum;

    /// <summary>
    /// Grows by one on every createCharacter call and becomes that pivot's local z. The first model
    /// built sits at z 0, the next at z 1, and so on.
    /// </summary>
    private int m_zCount;

    private const int GudetamaDefaultCharacterID = 2041;

    /// <summary>
    /// Set by OpenPanel; OnClickShare reads it to choose the message text, the target friend and
    /// which set of buttons to swap.
    /// </summary>
    private bool m_isCurrentRankinupPanel;
    #endregion

    #region inherit method
    public override UIType GetUIType() { return UIType.kRankingUp; }

    public override void Dispose() { }

    public override bool OnBackPressed()
    {
        // The back key takes the same path as the close button, so it can step from one panel to
        // the next.
        Close();

        return true;
    }

    public override void Initialize()
    {
        m_showBeatLevel = false;
        m_showRankingUp = false;

        // This label gets StageContinuePrice, whereas OpenPanel writes ShareRewardGold into the
        // two other reward labels.
        m_textRankingShareRewardValue.text = string.Format("+{0}", LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.StageContinuePrice);
    }

    public override void Display(int type = 0)
    {
        // Moves this UI to the last sibling so it draws above the other children of its parent.
        this.transform.SetSiblingIndex(this.transform.parent.childCount - 1);
    }

    public override void Open()
    {
        try
        {
            // The ranking-up flag wins when both are set; the beat-level panel is reached later
            // through Close. A panel opens only if both of its pivots hold a model. If the friend
            // was not found, the friend pivot stays empty and the code falls through to the main
            // scene.
            if (m_showRankingUp)
            {
                if (m_rankingUpMyCharacterPivot.childCount != 0 && m_rankingUpFriendCharacterPivot.childCount != 0)
                {
                    this.gameObject.SetActive(true);

                    OpenPanel(true);
                    return;
                }
            }
            else if (m_showBeatLevel)
            {
                if (m_beatLevelMyCharacterPivot.childCount != 0 && m_beatLevelFriendCharacterPivot.childCount != 0)
                {
                    this.gameObject.SetActive(true);

                    OpenPanel(false);
                    return;
                }
            }
        }
        catch (System.Exception)
        {
            // Any exception thrown here skips the deactivation below and goes straight to the main
            // scene.
            TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
            return;
        }

        // Reached when neither flag is set or the chosen panel's pivots are empty.
        this.gameObject.SetActive(false);
        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
    }
#endregion


    public void SetRankingUpInfo(int stageNum, int myRanking, int FriendRanking, ScoreInfo friendScoreInfo)
    {
        m_stageNum = stageNum;
        m_showRankingUp = true;
        // The friend's UID from the score entry is matched against the friends list. With no
        // match, m_currentFriendInfo is null, the friend widgets keep their old values and no
        // friend model is built.
        string userName = friendScoreInfo.UID;

        m_textLevel.text = string.Format(string.Format(LogicDataManager.Instance.StringBagStorage.GetString("common.stage.level.normal"), stageNum));

        m_currentFriendInfo = ClientDataManager.Instance.GetFriendsInfoList().Find(x => x.UID == userName);

        //share button setting
        m_shareButton.SetActive(true);
        m_disableShareButton.SetActive(false);

        //daily share complete patch
        m_shareRewardPanel.SetActive(false);
        // UpdateShareCount runs before the compare, and the reward panel shows only while the
        // count is under the daily limit. With a limit of 3, a count of 2 shows the panel and a
        // count of 3 hides it.
        ClientDataManager.Instance.UpdateShareCount();
        if (ClientDataManager.Instance.ShareCount < LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.ShareDailyLimit)
        {
            m_shareRewardPanel.SetActive(true);
        }

        if (m_currentFriendInfo != null)
        {
            createCharacter(m_rankingUpFriendCharacterPivot, m_currentFriendInfo, true);

            m_textFriendRank.text = string.Format("{0}", FriendRanking);

            m_textFriendScore.text = string.Format("{0:N0}", friendScoreInfo.Score);

            m_textFriendName.text = ClientDataManager.Instance.GetFriendName(m_currentFriendInfo);

            m_rawImageFriendProfile.texture = ClientDataManager.Instance.GetFriendTexture(m_currentFriendInfo);
        }

        // A null friend builds the player's leader character. Passing true also sets the player's
        // type and star icons.
        createCharacter(m_rankingUpMyCharacterPivot, null, true);

        m_textMyRank.text = string.Format("{0}", myRanking);

        // The player's score is the best ranking-mode score for this stage, not a value taken from
        // the friend's score entry.
        m_textMyScore.text = string.Format("{0:N0}", ClientDataManager.Instance.GetBestScore(PlayType.kRanking, stageNum));

        m_textRankMyName.text = LogicDataManager.Instance.StringBagStorage.GetString("ui.me");

        m_rawImageMyProfile.texture = ClientDataManager.Instance.getMyTexture();

        m_textRankingUpShareDescription.text = string.Format("{0}", LogicDataManager.Instance.StringBagStorage.GetString("game.ui.beatlevel.description"));

        m_shareButton.SetActive(true);
    }

    /// <summary>
    /// Fills the beat-level panel for a stage and an optional friend. Unlike SetRankingUpInfo, the
    /// friend is passed in directly rather than looked up by UID.
    /// </summary>
    public void SetBeatLevelInfo(int stageNum, FriendInfo fInfo)
    {
        m_stageNum = stageNum;
        m_showBeatLevel = true;

        m_currentBeatLevelFriendInfo = fInfo;

        m_textBeatLevel.text = string.Format(string.Format(LogicDataManager.Instance.StringBagStorage.GetString("common.stage.level.normal"), stageNum));

        m_beatShareButton.SetActive(true);
        m_beatDisableShareButton.SetActive(false);

        //daily share complete
        m_beatShareRewardPanel.SetActive(false);
        
        m_textLevel.text = string.Format(LogicDataManager.Instance.StringBagStorage.GetString("common.stage.level.normal"), stageNum);


        // Reads fInfo.UID only when a friend is given.
        string userName = fInfo != null ? fInfo.UID : null;

        if (fInfo != null)
        {
            createCharacter(m_beatLevelFriendCharacterPivot, fInfo, false);

            m_textBeatLevelFriendName.text = ClientDataManager.Instance.GetFriendName(fInfo);

            m_beatfriendProfile.texture = ClientDataManager.Instance.GetFriendTexture(fInfo);


            //daily share complete
            ClientDataManager.Instance.UpdateShareCount();
            // The daily limit is checked only when a friend is given; with a null friend the
            // reward panel stays hidden.
            if (ClientDataManager.Instance.ShareCount < LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.ShareDailyLimit)
            {
                m_beatShareRewardPanel.SetActive(true);
            }

        }

        // Passing false leaves the type and star icons untouched, so those images belong to the
        // ranking-up panel only.
        createCharacter(m_beatLevelMyCharacterPivot, null, false);

        m_textBeatLevelMyName.text = LogicDataManager.Instance.StringBagStorage.GetString("ui.me");

        string destName = ClientDataManager.Instance.GetFriendName(fInfo);
        m_beatMyProfile.texture = ClientDataManager.Instance.getMyTexture();

        m_textBeatLevelShareDescription.text = string.Format("{0}", LogicDataManager.Instance.StringBagStorage.GetString("game.ui.beatlevel.description"));
    }


    /// <summary>
    /// Builds one character model under a pivot, using the player's leader when fInfo is null and
    /// the friend's current character otherwise. Only the pivot's first existing child is destroyed
    /// first.
    /// </summary>
    void createCharacter(Transform pivotTransform, FriendInfo fInfo = null, bool isRankingUp = true)
    {
        if (pivotTransform.childCount != 0)
        {
            Destroy(pivotTransform.GetChild(0).gameObject);
        }

        BPProtocol.CharacterInfo info;
        Image starImage, typeImage;

        // The player's entry is a fresh CharacterInfo with only DataID filled. A friend's entry is
        // the one in CharacterInfos whose UID equals CurrentCharacter.
        if (fInfo == null)
        {
            info = new BPProtocol.CharacterInfo();
            Character data = ClientDataManager.Instance.GetLeaderCharacter();
            info.DataID = data.m_id;
            typeImage = m_myTypeImage;
            starImage = m_myStarImage;
        }
        else
        {
            info = fInfo.CharacterInfos.Find(x => x.UID == fInfo.CurrentCharacter);
            typeImage = m_friendTypeImage;
            starImage = m_friendStarImage;
        }
        
        // A null data2 only skips setting the icons; the prefab is built and placed the same way
        // in both branches.
        BPCore.Logic.CharacterData data2 = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(info.DataID);

        GameObject character = null;

        if (data2 != null)
        {
            Vector3 postion = new Vector3(0f, 0f, 0f);
            Vector3 scale = Vector3.one;
            character = SpriteManager.Instance.GetCharacterPrefab(info.DataID);
            // The model is parented to the pivot and reset to zero local position and unit scale,
            // so the pivot alone decides where it appears.
            character.transform.SetParent(pivotTransform);
            character.transform.localScale = scale;
            character.transform.localPosition = postion;

            DragonGameObject dragonObject = character.GetComponent<DragonGameObject>();
            // Sorting order 0 on the "OverCharacterUI" layer, the same in both branches.
            dragonObject.SetSortingLayerOrder(0, "OverCharacterUI");

            if (isRankingUp)
            {
                typeImage.sprite = SpriteManager.Instance.GetCharacterTypeIconSprite((CharacterType)data2.type);
                starImage.sprite = SpriteManager.Instance.GetDragonGradeSprite(data2.grade);
                starImage.SetNativeSize();
            }
        }
        else
        {
            Vector3 postion = new Vector3(0f, 0f, 0f);
            Vector3 scale = Vector3.one;
            character = SpriteManager.Instance.GetCharacterPrefab(info.DataID);
            character.transform.SetParent(pivotTransform);
            character.transform.localScale = scale;
            character.transform.localPosition = postion;

            DragonGameObject dragonObject = character.GetComponent<DragonGameObject>();
            dragonObject.SetSortingLayerOrder(0, "OverCharacterUI");
        }

        // Only z changes; x and y of the pivot are kept.
        pivotTransform.localPosition = new Vector3(pivotTransform.localPosition.x, pivotTransform.localPosition.y, m_zCount);
        m_zCount++;
    }

    /// <summary>
    /// Shows exactly one of the two panels and writes ShareRewardGold into the reward label of the
    /// one shown. Only the ranking-up disabled button is reset here.
    /// </summary>
    public void OpenPanel(bool isRankingUp)
    {
        m_isCurrentRankinupPanel = isRankingUp;
        m_rankingUpPanelGo.SetActive(isRankingUp);
        m_BeatLevelPanelGo.SetActive(!isRankingUp);


        m_disableShareButton.SetActive(false);

        
        if (isRankingUp)
        {
            m_textshareRewardValue.text = string.Format("+{0}", LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.ShareRewardGold);
        }
        else
        {
            m_beatTextshareRewardValue.text = string.Format("+{0}", LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.ShareRewardGold);
        }
    }

    public override void Close()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        // When the ranking-up panel is showing and beat-level data was also set, the first close
        // switches panels instead of leaving. Any other close returns to the main scene.
        if (m_rankingUpPanelGo.activeSelf)
        {
            if (m_showBeatLevel)
            {
                OpenPanel(false);
                return;
            }
        }

        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
    }

    public void OnClickShare()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        var title = LogicDataManager.Instance.StringBagStorage.GetString("common.game.title");
        // Without an SNS login the click only plays the sound.
        if (TMonoSingleton<SPASSNSManager>.Instance.IsLogin)
        {
            // Score and stage come from StageManager's current stage, not from m_stageNum, which
            // is what the server message below uses.
            int bestScore = ClientDataManager.Instance.GetBestScore(StageManager.Instance.CurrentStageType, StageManager.Instance.CurrentStageNum);
            int nowStageNum = StageManager.Instance.CurrentStageNum;

            // The ranking-up text is formatted with best score, stage and the friend's name label.
            // The beat-level text is formatted with stage and the player's own name label.
            string content = m_isCurrentRankinupPanel == true ?
                string.Format(LogicDataManager.Instance.StringBagStorage.GetString("common.facebook.rankinup"), bestScore, nowStageNum, m_textFriendName.text) :
                string.Format(LogicDataManager.Instance.StringBagStorage.GetString("common.facebook.beatlevel"), nowStageNum, m_textBeatLevelMyName.text);

            FriendInfo destUserInfo  = m_isCurrentRankinupPanel == true ? m_currentFriendInfo : m_currentBeatLevelFriendInfo;

            // With no friend for the shown panel, nothing is shared.
            if (destUserInfo == null)
            {
                return;
            }

            // Both branches give kScoreFriend.
            PlatformMessageType pType = m_isCurrentRankinupPanel == true ? PlatformMessageType.kScoreFriend: PlatformMessageType.kScoreFriend;

            TMonoSingleton<SPASSNSManager>.Instance.FeedShare(title, content, destUserInfo, () =>
            {
                // Runs after the feed share completes. The server is told only while the count is
                // under the daily limit; otherwise the buttons stay enabled.
                if (ClientDataManager.Instance.ShareCount < LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.ShareDailyLimit)
                {
                    // The server's callback disables the share button of the panel that was shown
                    // when the click happened.
                    TMonoSingleton<BPNetworkManager>.Instance.SendShareMessage(m_stageNum, pType, () =>
                    {
                        if (m_isCurrentRankinupPanel)
                        {
                            m_shareButton.SetActive(false);
                            m_disableShareButton.SetActive(true);
                            m_shareRewardPanel.SetActive(false);
                        }
                        else
                        {
                            m_beatShareButton.SetActive(false);
                            m_beatDisableShareButton.SetActive(true);
                            m_beatShareRewardPanel.SetActive(false);
                        }

                        // Hides the loading indicator once the server has answered.
                        TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
                    });
                }
            });
        }
    }
}
