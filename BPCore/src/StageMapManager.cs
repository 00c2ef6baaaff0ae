/*
 * Coordinates what the stage map does after it is shown or a stage is cleared. It decides which
 * popup, tutorial or animation comes next, and re-enables touch once that step is done. Flags set
 * beforehand by SetFirstClearLoad, SetShowingStageReward and SetGiveNormalStageReward steer these
 * choices. StartStageMapAni handles entering the map: the first call runs the startup popup chain
 * and later calls pick one follow-up. MyIconMoveToEnd picks the step after the player's icon has
 * moved. BonusStageAniEnd finishes the bonus-stage open sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BPClient.Logic;
using BPProtocol;
using PelbeLor.Library;

public class StageMapManager: TMonoSingleton<StageMapManager>
{
    /// <summary>
    /// Stages per chapter; stage n of chapter c is (c - 1) * 15 + n, so chapter 2 spans stages 16
    /// to 30.
    /// </summary>
    public const int kStageMaxValue = 15;
    /// <summary>
    /// Position within a chapter whose clearing opens the bonus stage; for chapter 2 that means
    /// LastClearedStage must be at least 15 + 9 = 24.
    /// </summary>
    public const int kBonusStageEnableIndex = 9;

    //캐릭터아이콘 트랜스폼
    private Transform m_myIconTrans;

    //어프리 지적으로 처음 로드하는 경우인지
    private bool m_isFirstClearLoad;
    /// <summary>
    /// When true, the next map step is taken up by the bonus-stage opening and the flag is cleared
    /// as it is consumed.
    /// </summary>
    private bool m_isOpenBonusStageNow;

    const string m_kShowNewUserRewardKey = "m_kShowNewUserRewardKey";

    /// <summary>
    /// Integer division, so 150 total stages give 10 chapters and 155 also give 10.
    /// </summary>
    public int TotalChapterIndex { get { return StageManager.Instance.TotalStages / kStageMaxValue; } }

    /// <summary>
    /// Cleared by the first StartStageMapAni call; ResetFirstRuntime sets it again so the startup
    /// popup chain can run once more.
    /// </summary>
    bool m_firstRuntime = true;     //1회만 체크요소 처리하기위함

    BPProtocol.RewardResultInfo m_stageRewardInfo;                          //챕터별 보상을 받기위한 레퍼런스 변수
    BPProtocol.RewardResultInfo m_currentStageClearRewardInfo;              //일반 스테이지 클리어 보상
    public bool IsOpenBonusStageNow { get { return m_isOpenBonusStageNow; } }

    /// <summary>
    /// Cleared the first time the heart check runs and never reset here, so the heart popup is
    /// offered at most once for this manager.
    /// </summary>
    bool m_isShowAbleSendHeartPopup = true; //하트 릴리즈 팝업 검사




    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }

    /// <summary>
    /// 게임 시작 시 최초 1회 클리어차이에 대한 스테이지별 맵 출력
    /// </summary>
    public void SetFirstClearLoad(bool isFirst, bool isBonus)
    {
        m_isFirstClearLoad = isFirst;
        m_isOpenBonusStageNow = isBonus;
    }

    public void StartStageMapAni()
    {
        // Only the first entry shows startup popups; later entries show at most one of tutorial,
        // bonus hand-off or special offer, in that priority.
        if (m_firstRuntime)
        {
            //최초 1회 시작 처리 요소
            m_firstRuntime = false;
            StartCoroutine(showFristRuntimePopupEvents());
        }
        else
        {
            //튜토리얼이 존재하는지 우선 체크
            if (TutorialMananger.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kBeforeStagePopup))
            {
                TutorialMananger.Instance.ShowTutorial();
                return;
            }

            // The bonus opening is handled elsewhere, so here the flag is only consumed and the
            // special offer skipped.
            if (m_isOpenBonusStageNow)
            {
                m_isOpenBonusStageNow = false;
                return;
            }

            if(SpecialOfferManager.Instance.IsShowSpecialOffer)
            {
                UIManager.Instance.Open(UIType.kSpecialOffer);
                return;
            }
        }
    }

    /// <summary>
    /// 내 유저 아이콘 끝까지 가는 연출
    /// </summary>
    public void MyIconMoveToEnd()
    {
        // When the playable stage exceeds the total stage count, the else branch shows the
        // max-level notice instead.
        if (StageManager.Instance.TotalStages >= ClientDataManager.Instance.MaxPlayAbleStage)
        {
            // This branch leaves touch disabled; BonusStageAniEnd, run at the end of the bonus
            // icon's open animation, re-enables it.
            if (m_isOpenBonusStageNow)
            {
                //보너스 스테이지 연출 후 다음 스테이지로
                m_isOpenBonusStageNow = false;
                var stageMapUI = UIManager.Instance.GetUI(UIType.kStageMap) as UIStageMap;
                if (stageMapUI != null) stageMapUI.BonusStageOpen();
            }
            else
            {
                // A pending chapter reward wins over tutorial and next-stage popups; its popup
                // opens 1 second after the reward animation starts.
                if (m_stageRewardInfo != null)
                {
                    (UIManager.Instance.GetUI(UIType.kStageMap) as UIStageMap).OpenStageRewardAni();

                    StartCoroutine(BPUtillity.SleepEndEvent(() => {
                        (UIManager.Instance.Open(UIType.kStageRewardPopup) as UIStageRewardPopup).SetInfo(m_stageRewardInfo);

                        UIManager.Instance.TouchEnable();
                    }, 1f));
                    return;
                }
                else
                {
                    // The 0.2 second delay lets the tutorial open after the current transition;
                    // touch is re-enabled with it.
                    if (TutorialMananger.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kBeforeStagePopup))
                    {
                        StartCoroutine(BPUtillity.SleepEndEvent(() => {
                            TutorialMananger.Instance.ShowTutorial();
                            UIManager.Instance.TouchEnable();
                        }, 0.2f));
                        return;
                    }
                    else
                    {

                        if (UIManager.Instance.CheckRatingPopup())
                        {
                            UIManager.Instance.TouchEnable();
                            return;
                        }
                        else
                        {
                            // Only reached when no reward, tutorial or rating popup is due, and
                            // only this path and the bonus path play the button sound below.
                            OpenNextNormalStagePopup();
                            //유저의 스테이지 , 구글 로그인 상태 , 미보상 아직 미처리 - 이런 경우는 팝업을 띄워둠
                            if(ClientDataManager.Instance.MaxPlayAbleStage == 2 
                                && ClientDataManager.Instance.UnlimitedLife > BPCore.Data.TimeUtility.ServerBaseUtcNow
                                && PlayerPrefs.GetInt(m_kShowNewUserRewardKey, 0) == 0)
                            {
                                // The key is written before opening, so the new-user reward popup
                                // shows once per device even if it is closed at once.
                                PlayerPrefs.SetInt(m_kShowNewUserRewardKey, 1);
                                UIManager.Instance.Open(UIType.kNewUserRewardPopup);
                            }
                            UIManager.Instance.TouchEnable();
                        }
                    }
                }
            }

            SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
        }
        else
        {
            UIManager.Instance.TouchEnable();
            var messagePopUpUI = UIManager.Instance.Open(UIType.kMessagePopUp) as UIMessagePopUp;
            if (messagePopUpUI != null)
            {
                string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
                string message = LogicDataManager.Instance.StringBagStorage.GetString("message.notice.level.max");
                string ok = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");
                messagePopUpUI.SetMassegePopUp(BPMessageType.kOk, title, message, ok, "Cancel", "No", false , null, null, null, MessageXButtonType.kOk );
            }
        }
    }

    /// <summary>
    /// 다음 일반 스테이지 입장 팝업 오픈
    /// </summary>
    public void OpenNextNormalStagePopup()
    {
        // Sets both the stage manager and the client data to the highest playable stage, as a
        // stage icon click does, before the popup reads them.
        StageManager.Instance.SetCurrentStageNum(PlayType.kNormal, ClientDataManager.Instance.MaxPlayAbleStage);
        ClientDataManager.Instance.CurrentPlayingStage = ClientDataManager.Instance.MaxPlayAbleStage;
        UIManager.Instance.Open(UIType.kStagePopup);
    }

    /// <summary>
    /// Notice popup - 출석 popup - 하트 popup의 순으로 진행
    /// </summary>
    /// <returns></returns>
    private IEnumerator showFristRuntimePopupEvents()
    {
        // Notice popups are skipped while an event popup is being shown; otherwise the chain waits
        // for them to finish.
        if (!EventPopupManager.Instance.IsShowEvent)
        {
            //Notice Check
            yield return StartCoroutine(EventPopupManager.Instance.displayNoticePopups());
        }

        //출석체크
        yield return StartCoroutine(AttendanceManager.Instance.AutoDisplayAtttendPopup());

        //받을 하트가 없어도 팝업후 - 씬 페이드가 날라가버림
        if (SPASSNSManager.Instance.IsLogin && m_isShowAbleSendHeartPopup)
        {
            List<FriendInfo> fInfos = ClientDataManager.Instance.GetFriendsInfoList();
            m_isShowAbleSendHeartPopup = false;
            // 친구의 수가 없을 경우도 검사하여 넘어감
            if (fInfos != null && fInfos.Count > 0)
            {
                // Stays true only if every friend's UID is found in LifeSendFriendInfos; one
                // missing friend means a heart can still be sent and the popup opens.
                bool isAllDisableSendheart = true;
                foreach (var info in fInfos)
                {
                    var falseInfo = ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Find(x => x.UID == info.UID);
                    if (falseInfo == null)
                    {
                        isAllDisableSendheart = false;
                        break;
                    }
                }

                //모든 유저가 하트풀 상태라면 켜지 않음
                if (!isAllDisableSendheart)
                {
                    var heartPopup = UIManager.Instance.Open(UIType.kHeart) as UIHeart;
                    if (heartPopup != null)
                    {
                        heartPopup.SetInfo(false);
                    }
                    // Waits frame by frame until no popup is open so the tutorial check below does
                    // not overlap the heart popup.
                    while (UIManager.Instance.IsPopupOpened())
                    {
                        yield return null;
                    }
                }
            }
        }

        //튜토리얼이 존재하는지 우선 체크
        if (TutorialMananger.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kBeforeStagePopup))
        {
            TutorialMananger.Instance.ShowTutorial();
            yield break;
        }

        if (m_isOpenBonusStageNow)
        {
            m_isOpenBonusStageNow = false;
            yield break;
        }
    }

    public void ResetFirstRuntime()
    {
        m_firstRuntime = true;
    }

    /// <summary>
    /// Called once the bonus icon's open animation ends; in both branches it re-enables touch after
    /// choosing tutorial or the next stage popup.
    /// </summary>
    public void BonusStageAniEnd()
    {
        if (TutorialMananger.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kBeforeStagePopup))
        {
            TutorialMananger.Instance.ShowTutorial();
            UIManager.Instance.TouchEnable();
        }
        else
        {
            OpenNextNormalStagePopup();
            UIManager.Instance.TouchEnable();
        }
    }

    public void SetGiveNormalStageReward(BPProtocol.RewardResultInfo reward)
    {
        m_currentStageClearRewardInfo = reward;
    }

    public BPProtocol.RewardResultInfo GetGiveNormalStageReward()
    {
        return m_currentStageClearRewardInfo;
    }

    public void SetShowingStageReward(BPProtocol.RewardResultInfo rInfo)
    {
        m_stageRewardInfo = rInfo;
    }

    /// <summary>
    /// Read-and-clear by default; pass false to read the flag without consuming it.
    /// </summary>
    public bool IsFirstClearLoad(bool nextFalse = true)
    {
        bool isfirst = m_isFirstClearLoad;
        if (nextFalse) m_isFirstClearLoad = false;

        return isfirst;
    }

    /// <summary>
    /// Returns false when the chapter has no data; otherwise chapter 2, for example, counts as
    /// unlocked only when LastClearedStage is at least 30.
    /// </summary>
    public bool CheckChapterUnlock(int chapterNum)
    {
        var chapterData = LogicDataManager.Instance.ChapterDataStorage.GetChapterData(chapterNum);
        if (chapterData == null) return false;

        // 해당 챕터가 오픈되었는가
        return ClientDataManager.Instance.LastClearedStage >= chapterNum * kStageMaxValue;
    }
}
