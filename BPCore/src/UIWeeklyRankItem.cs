/*
 * Wraps a ranking user record as a row and draws one leaderboard row in a pooled scroll list.
 * Setup derives the shown rank from the row's list position and redraws only when a different data
 * object arrives; a zero score total shows the rank as a dash. Tapping any row except the player's
 * own fetches that user's details and opens a friend info popup with the score total and rank.
 */
using BPProtocol;
using PelbeLor.Library;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UIWeeklyRankData
{
    public RankingUserInfo RankingUserInfo;

    public UIWeeklyRankData(RankingUserInfo rankingUserInfo)
    {
        this.RankingUserInfo = rankingUserInfo;
    }
}
public class UIWeeklyRankItem : PooledScrollRectElement<UIWeeklyRankData> 
{
    private UIWeeklyRankData m_currentData;
    [SerializeField] RawImage m_userImage = null;
    [SerializeField] Image m_imageRound = null;
    [SerializeField] Image m_imageRankIcon = null;
    [SerializeField] Sprite[] m_rankSprites = null;
    [SerializeField] Sprite[] m_rankBoundSprites = null;
    [SerializeField] Color[] m_rankTextColor = null;
    [SerializeField] Image m_userCharacterImage = null;

    [SerializeField] TMPro.TextMeshProUGUI m_textRank = null;
    [SerializeField] Text m_textNickName = null;
    [SerializeField] TMPro.TextMeshProUGUI m_textScore = null;

    [SerializeField] GameObject m_myRankObject = null;
    private Color m_normalRoundColor = new Color(0.976f, 0.937f, 0.859f);
    private Color m_myRoundColor = new Color(0.921f, 0.843f, 0.686f);

    private int m_userRank;

    public override void Setup(int placement, List<UIWeeklyRankData> allData)
    {
        // Rank is one-based: placement 0 shows as 1.
        m_userRank = placement + 1;

        // This is a reference comparison, so the row redraws only when the pool hands this element
        // a different data object.
        if (m_currentData != allData[placement])
        {
            m_currentData = allData[placement];
            // A row whose stage scores sum to 0 gets rank -1, which shows as a dash and takes the
            // last rank icon.
            if (m_currentData.RankingUserInfo.ScoreList.Sum() == 0)
            {
                m_userRank = -1;
            }
            updateInfos();
        }
    }

    private void updateInfos()
    {
        bool isMyRank = m_currentData.RankingUserInfo.UID.Equals(ClientDataManager.Instance.UserUID);

        m_textRank.text = m_userRank == -1 ? "-" : m_userRank.ToString();
        m_textNickName.text = m_currentData.RankingUserInfo.Nickname;
        m_textScore.text = string.Format("{0:N0}", m_currentData.RankingUserInfo.ScoreList.Sum());
        m_myRankObject.SetActive(isMyRank);

        m_userCharacterImage.sprite = SpriteManager.Instance.GetCharacterSprite(m_currentData.RankingUserInfo.CharacterID);

        // Image
        Texture2D userTexture = WeeklyRankManager.Instance.GetUserProfileImage(m_currentData.RankingUserInfo.UID);
        // On the player's own row, the logged-in SNS picture replaces the cached profile image; a
        // null texture then falls back to the default.
        if (isMyRank)
            userTexture = SPASSNSManager.Instance.IsLogin ? SPASSNSManager.Instance.MyPicture : userTexture;
        m_userImage.texture = userTexture == null ? SpriteManager.Instance.DefaultUserTexture : userTexture;
        // Bound sprite 0 marks the player's own row, and sprite 1 marks every other row.
        m_imageRound.sprite = m_rankBoundSprites[isMyRank ? 0 : 1];

        // Ranks 1 to 3 use sprites 0 to 2; any other rank, including -1, uses the last sprite.
        if (m_userRank <= 3 && m_userRank > -1)
        {
            m_imageRankIcon.sprite = m_rankSprites[m_userRank - 1];
        }
        else
        {
            m_imageRankIcon.sprite = m_rankSprites[m_rankSprites.Length - 1];
        }
    }

    public void OnClickRankingCharacter()
    {
        // An active my-rank marker means this is the player's row, so no popup opens.
        if (m_myRankObject.activeSelf) return;

        WeeklyRankManager.Instance.GetUserInfoData(m_currentData.RankingUserInfo.UID, 
        (result) =>
            {
                UIFriendInfo uiFriendInfo = (UIFriendInfo)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kFriendInfo);

                uiFriendInfo.SetUserInfo(null, result, m_currentData.RankingUserInfo.ScoreList.Sum(), m_userRank);
            });

    }
}
