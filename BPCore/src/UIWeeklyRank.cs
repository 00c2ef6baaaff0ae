/*
 * Weekly ranking screen with three tabs (game, rank, reward). Initialize sets up the tab panels
 * and shifts their layout when the UI manager reports a resolution margin. It then themes the
 * symbol, background and label by the current season's bonus character. Open refreshes the
 * player's score, rank and profile, updates the tabs and shows the game tab. It then either marks
 * the season closed or starts a countdown coroutine. Both paths take the close time as the season
 * endTime minus closeLimitMinutes. When the countdown passes the close time, it refetches ranking
 * map data and reloads the weekly rank scene.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Close only hides the GameObject and Dispose does nothing, so the rect offsets set in Initialize
/// stay on the objects. Initialize adds to the current offsets, so each call shifts them again.
/// </summary>
public class UIWeeklyRank : UIBase
{
    [SerializeField]
    Toggle m_toggleGame;
    [SerializeField]
    Toggle m_toggleRank;
    [SerializeField]
    Toggle m_toggleReward;

    [SerializeField]
    UIWeeklyGamePanel m_gamePanel;
    [SerializeField]
    UIWeeklyRankPanel m_rankPanel;
    [SerializeField]
    UIWeeklyRewardPanel m_rewardPanel;

    [SerializeField]
    Text m_textUserName;
    [SerializeField]
    TextMeshProUGUI m_textScore;
    [SerializeField]
    TextMeshProUGUI m_textRemainTime;
    [SerializeField]
    TextMeshProUGUI m_textMyRankValue;
    [SerializeField]
    TextMeshProUGUI m_textProfileMyRankValue;
    [SerializeField]
    TextMeshProUGUI m_textWeeklyCharacter;

    /// <summary>
    /// 현행 주간 캐릭터 타입
    /// </summary>
    [SerializeField]
    Image m_imageWeeklySymbol;
    [SerializeField]
    Image m_imageBackground;

    /// <summary>
    /// 프로필 사진
    /// </summary>
    [SerializeField]
    RawImage m_rawImageMyProfile;

    [SerializeField]
    Image m_imageCurrentMyCharacter;

    /// <summary>
    /// 랭킹 
    /// </summary>
    [SerializeField]
    Image m_imageMyRankBack;
    [SerializeField]
    Image m_myProfileRankIcon;
    [SerializeField]
    Sprite[] m_topRankIconSprites;
    [SerializeField]
    Sprite[] m_myRankBcakSprites;
    [SerializeField]
    Sprite[] m_characterTypeIconSprites;
    [SerializeField]
    Sprite[] m_ingameBackGrounds;
    [SerializeField]
    RectTransform m_topPanelRect;
    [SerializeField]
    RectTransform m_panelRect;
    [SerializeField]
    RectTransform m_gamePanelRect;
    [SerializeField]
    RectTransform m_rankPanelRect;
    [SerializeField]
    RectTransform m_rewardPanelRect;
    /// <summary>
    /// Bottom shift for the tab panels on non-iPhone players. iPhone players use 68 instead.
    /// </summary>
    const float m_kAndroidStepY = 100f;
    public const float kCharacterSizeRate = 0.68f;

    public override void Dispose()
    {
    }

    public override void Close()
    {
        gameObject.SetActive(false);
    }

    public override UIType GetUIType()
    {
        return UIType.kWeeklyRank;
    }

    public override void Initialize()
    {
        m_gamePanel.Initialize();
        m_rewardPanel.Iniitalize();
        m_rankPanel.Initialize();

        // Layout is adjusted only when ResoultionMargin is positive. On IsIphoneX, the main
        // panel's top edge is lowered by 88 units. Each tab panel's bottom edge is raised by
        // stepY, e.g. an offsetMin.y of 0 becomes 100 on Android or 68 on iPhone.
        if (0 < PelbeLor.Library.TMonoSingleton<UIManager>.Instance.ResoultionMargin)
        {
            PelbeLor.Library.TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_topPanelRect, true);

            if (PelbeLor.Library.TMonoSingleton<UIManager>.Instance.IsIphoneX)
            {
                m_panelRect.offsetMax = new Vector2(m_panelRect.offsetMax.x, m_panelRect.offsetMax.y - 88);
            }
            
            var stepY = Application.platform == RuntimePlatform.IPhonePlayer ? 68f : m_kAndroidStepY;

            m_gamePanelRect.offsetMin = new Vector2(m_gamePanelRect.offsetMin.x, m_gamePanelRect.offsetMin.y + stepY);
            m_rankPanelRect.offsetMin = new Vector2(m_rankPanelRect.offsetMin.x, m_rankPanelRect.offsetMin.y + stepY);
            m_rewardPanelRect.offsetMin = new Vector2(m_rewardPanelRect.offsetMin.x, m_rewardPanelRect.offsetMin.y + stepY);
        }

        // The season is found by server UTC time. With no season, the theming is skipped, but the
        // panels are already initialized and the layout already adjusted.
        var rData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(BPCore.Data.TimeUtility.ServerBaseUtcNow);
        if (rData == null)
            return;
        m_textWeeklyCharacter.color = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetCharacterThemeColor((BPCore.Logic.CharacterType)rData.bonusCharacter);

        // The sprite arrays are indexed by bonusCharacter minus 2, so bonusCharacter 2 picks
        // element 0 and 3 picks element 1. Each array needs an entry for every bonus character
        // used.
        m_imageWeeklySymbol.sprite = m_characterTypeIconSprites[rData.bonusCharacter - 2];
        m_imageBackground.sprite = m_ingameBackGrounds[rData.bonusCharacter - 2];
        m_textWeeklyCharacter.text = $"{PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ranking.ui.description.weekly.character")}: {BPCore.Logic.CharacterData.GetCharacterTypeString((BPCore.Logic.CharacterType)rData.bonusCharacter)}";
    }

    public override void Open()
    {
        // 내 정보 업데이트 - 점수,등수
        updateMyInfo();

        // 탭 별 내용 업데이트
        m_gamePanel.UpdateInfos();
        m_rankPanel.UpdateInfos();

        // Sets the game panel visible directly. The toggle components' isOn values are not changed
        // here.
        OnChangeGameToggle(true);

        var seasonData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(BPCore.Data.TimeUtility.ServerBaseUtcNow);
        if(seasonData != null)
        {
            // Example: an endTime of 12:00 with closeLimitMinutes 30 gives a close time of 11:30.
            // After that the game panel is disabled and the end text replaces the countdown.
            var closeTime = seasonData.endTime.AddMinutes(-seasonData.closeLimitMinutes);
            if(closeTime < BPCore.Data.TimeUtility.ServerBaseUtcNow)
            {
                //UI Disable
                m_gamePanel.SetDisableGamePanel(true);
                //Text Disable
                m_textRemainTime.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ranking.ui.description.end");
            }
            else
            {
                //UI Able
                m_gamePanel.SetDisableGamePanel(false);

                StopCoroutine(updateRemainTimer());
                // The countdown runs only while the season is still open at the moment Open runs.
                StartCoroutine(updateRemainTimer());
            }
        }

        // 튜토리얼 체크
        if (PelbeLor.Library.TMonoSingleton<TutorialMananger>.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kRankSceneLoad))
        {
            // The tutorial appears when CheckTutorial for rank-scene load, at the player's max
            // playable stage, returns true.
            PelbeLor.Library.TMonoSingleton<TutorialMananger>.Instance.ShowTutorial();
        }
    }

    /// <summary>
    /// Activates the screen and refreshes only the player's own info. It skips the tab updates, tab
    /// reset, season check and tutorial that Open performs.
    /// </summary>
    public void OpenFromCharacter()
    {
        gameObject.SetActive(true);
        updateMyInfo();
    }

    /// <summary>
    /// 내 정보(접속 후 랭킹 성적, 캐릭터 정보)를 업데이트 합니다. (Player Data가 갱신 된 후 호출 되어야 함)
    /// </summary>
    void updateMyInfo()
    {
        m_textUserName.text = ClientDataManager.Instance.Nickname;

        // No rank info shows "-". Otherwise the score is the sum of ScoreList with group
        // separators, e.g. {1200, 3400} shows "4,600" in cultures that use commas.
        var myUserInfo = PelbeLor.Library.TMonoSingleton<WeeklyRankManager>.Instance.GetMyUserRankInfo();
        if(myUserInfo == null)
        {
            m_textScore.text = "-";
        }
        else
        {
            m_textScore.text = $"{myUserInfo.ScoreList.Sum():N0}";
        }

        // The last sprite is the default, and it stays for ranks outside the top three.
        m_myProfileRankIcon.sprite = m_topRankIconSprites[m_topRankIconSprites.Length - 1];
        m_imageMyRankBack.sprite = m_myRankBcakSprites[m_topRankIconSprites.Length - 1];
        // GetMyRank is zero-based and -1 means unranked. A total score of 0 is also shown as "-".
        // For example, myRank 0 shows "1" with element 0 of both top-rank arrays, while myRank 5
        // shows "6" and keeps the default sprite.
        var myRank = PelbeLor.Library.TMonoSingleton<WeeklyRankManager>.Instance.GetMyRank();
        if(myRank == -1 || myUserInfo.ScoreList.Sum() == 0)
        {
            m_textMyRankValue.text = "-";
            m_textProfileMyRankValue.text = "-";
        }
        else
        {
            m_textMyRankValue.text = (myRank + 1).ToString();
            m_textProfileMyRankValue.text = (myRank + 1).ToString();

            if (myRank < 3)
            {
                m_imageMyRankBack.sprite = m_myRankBcakSprites[myRank];
                m_myProfileRankIcon.sprite = m_topRankIconSprites[myRank];
            }
        }

        // 프로필 사진
        m_rawImageMyProfile.texture = PelbeLor.Library.TMonoSingleton<SPASSNSManager>.Instance.IsLogin ? 
            PelbeLor.Library.TMonoSingleton<SPASSNSManager>.Instance.MyPicture : 
            PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.DefaultUserTexture;

        // Shows the sprite for the currently selected character's id.
        m_imageCurrentMyCharacter.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetCharacterSprite(ClientDataManager.Instance.CurrentCharacter.m_id);
    }

    /// <summary>
    /// 남은 시간 업데이트 코루틴
    /// </summary>
    IEnumerator updateRemainTimer()
    {
        // Season data and close time are read once when the coroutine starts. It relies on Open
        // starting it only when season data exists.
        var rData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(BPCore.Data.TimeUtility.ServerBaseUtcNow);
        var closeTime = rData.endTime.AddMinutes(-rData.closeLimitMinutes);
        var remainTimeText = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ranking.ui.description.time.remain");

        while (true)
        {
            // Once the close time has passed, the coroutine fetches fresh ranking map data and
            // reloads the weekly rank scene in the callback. The yield break ends the loop, so the
            // request is sent once.
            if(closeTime < BPCore.Data.TimeUtility.ServerBaseUtcNow)
            {
                PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.GetRankingMapData(() =>
                {
                    PelbeLor.Library.TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kWeelkyRank);
                });
                
                //종료
                yield break;
            }

            var remainTime = closeTime - BPCore.Data.TimeUtility.ServerBaseUtcNow;
            // Example: 1 day, 3 hours and 5 minutes left shows the label followed by "1d 03h 05m".
            // Seconds are not shown, though the text refreshes every second.
            m_textRemainTime.text = $"{remainTimeText} {remainTime.Days}d {remainTime.Hours:D2}h {remainTime.Minutes:D2}m";
            yield return Yielders.WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Each tab handler acts only when isOn is true. The off event from the tab being left is
    /// ignored, so exactly one panel stays active after a switch.
    /// </summary>
    public void OnChangeGameToggle(bool isOn)
    {
        if(isOn)
        {
            m_gamePanel.gameObject.SetActive(true);
            m_rankPanel.gameObject.SetActive(false);
            m_rewardPanel.gameObject.SetActive(false);
        }
    }

    public void OnChangeRankToggle(bool isOn)
    {
        if(isOn)
        {
            m_gamePanel.gameObject.SetActive(false);
            m_rankPanel.gameObject.SetActive(true);
            // The rank list scroll is reset each time its tab is chosen.
            m_rankPanel.SetScrollZero();
            m_rewardPanel.gameObject.SetActive(false);
        }
    }

    public void OnChangeRewardToggle(bool isOn)
    {
        if(isOn)
        {
            m_gamePanel.gameObject.SetActive(false);
            m_rankPanel.gameObject.SetActive(false);
            m_rewardPanel.gameObject.SetActive(true);
        }
    }


    public void OnClickChangeCharacter()
    {
        PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        // Plays the button sound, then asks UIManager to open the character select UI.
        PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kCharacterSelect);
    }

    public void OnClickBack()
    {
        PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        // The back button plays the button sound and changes to the main scene.
        PelbeLor.Library.TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
    }

    public override bool OnBackPressed()
    {
        // The back key follows the same path as the back button, including the sound, and the
        // method returns true.
        OnClickBack();
        return true;
    }
}
