/*
 * Runs the popup shown at the end of a stage. Open shows the rank or reward side panel for the
 * play type, then setResultInfo fills the goal icons and branches on whether the clear conditions
 * were met. On success it updates saved progress, titles the clear view and starts the star
 * coroutine; on failure it shows the fail view and adjusts event progress. The ad buttons are
 * gated by CanRequestAD and the play type, and each callback chains a rewarded video, a server
 * request and the local state change. Back, Next and Close route through CloseReusltPopUp, and
 * Initialize must have run before Open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using BPProtocol;
using BPNetwork;
using BPCore.Logic;
using DanielLochner.Assets.SimpleScrollSnap;

/// <summary>
/// The class keeps only UI references, so each call rereads GameManager, StageManager and
/// ClientDataManager. The popup therefore shows whatever those singletons hold when Open runs.
/// </summary>
public class UIResultPopUp : UIPopupBase
{
    /// <summary>
    /// On a clear this is written twice: setInfoStage first puts the bare stage number here, then
    /// the clear branch replaces it with the localized title. A failed result keeps the bare
    /// number.
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI m_textStageLevelForClear;
    #region CHILD_GAMEOBJECT
    /// <summary>
    /// Goal slot i uses the same index in m_imageGoalItems, m_textGoalText, m_imageGoalClear and
    /// m_imageGoalFail, all taken from the child ItemN in Initialize.
    /// </summary>
    private Image[]     m_imageGoalItems;
    private GameObject[] m_imageGoalClear;
    private GameObject[] m_imageGoalFail;
    private TMPro.TextMeshProUGUI[] m_textGoalText;
    /// <summary>
    /// setResultInfo activates exactly one of m_clearSet and m_failSet for each result.
    /// </summary>
    private GameObject  m_clearSet;
    private GameObject  m_failSet;
    /// <summary>
    /// Passed to OpenAnimationPopup and ClosePopUp, so the popup's open and close transitions run
    /// on this component.
    /// </summary>
    private Animator m_animator;
    private TMPro.TextMeshProUGUI m_textScore;
    private TMPro.TextMeshProUGUI m_textLeaderBonus;
    private TMPro.TextMeshProUGUI m_textRewardGold;
    /// <summary>
    /// Holds the objects Star0 to Star2. setStarRate reveals the first CurrentStarRate of them in
    /// order.
    /// </summary>
    private GameObject[] m_clearStars;
    [SerializeField]
    private GameObject  m_buttonCancel;
    [SerializeField]
    private GameObject m_tryAgainButtonGo;
    [SerializeField]
    private GameObject m_ShareButtonGo;
    /// <summary>
    /// The index is the one-based party slot minus one. Both SetCharacterStatus and
    /// SetCharacterStatusTo rely on that mapping.
    /// </summary>
    private UIResultCharacterSlot[] m_characterSlots;

    [SerializeField]
    private GameObject m_adButton;
    [SerializeField]
    private GameObject m_disabledAdButton;
    [SerializeField]
    private GameObject m_adBoosterStartButton;
    [SerializeField]
    private GameObject m_adStarRateMaxButtonGo;
    #endregion

    public override void aniEventDisableObject()
    {
        base.aniEventDisableObject();
    }
    /// <summary>
    /// Restores the currency panel from the layout set on a clear, then plays the close animation.
    /// It then counts one play and lets ADManager decide on an interstitial. CloseReusltPopUp calls
    /// this before it switches scenes.
    /// </summary>
    public override void Close()
    {
        // The currency panel is touched only when it is present and active. An inactive panel
        // keeps whatever layout it has.
        UICurrency currencity_cs = (UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(global::UIType.kCurrency);

        if(currencity_cs != null && currencity_cs.gameObject.activeSelf)
        {
            currencity_cs.ReturnBaseSetting();
        }   

        ClosePopUp(m_animator, false, false);  
        // Every close through this path counts as a play toward the interstitial ad check.
        PelbeLor.Library.TMonoSingleton<ADManager>.Instance.PlayADCount++;
        PelbeLor.Library.TMonoSingleton<ADManager>.Instance.checkInterstitial();
    }

    /// <summary>
    /// Runs in this order: the popup opens and touch is re-enabled, the side panel for the play
    /// type opens, and setResultInfo fills the content. The remaining two ad buttons are evaluated
    /// last.
    /// </summary>
    public override void Open()
    {
        base.Open();
        OpenAnimationPopup( m_animator, m_kPlayPopupHashID );
        PelbeLor.Library.TMonoSingleton<UIManager>.Instance.TouchEnable();
        // The star button is hidden before the result is evaluated. setResultInfo may then
        // re-enable it.
        SetStarRateMaxADbutton(false);

        // Normal stages show the rank panel only outside the stage editor. Other play types, such
        // as kEvent and kRanking, open no side panel here.
        if (PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kNormal)
        {
            if (PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance == null)
            {
                UIRank ui_rank = (UIRank)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kRank);
                if(ui_rank!=null)
                {
                    ui_rank.SetCurrentStage();
                }
            }
        }
        else if (PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kBonus)
        {
            // Bonus stages get the reward panel instead, filled for StageManager's current stage
            // number.
            var ui_reward = (UIReward)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kReward);
            if(ui_reward != null)
            {
                ui_reward.setRewardInfo(PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageNum);
            }
        }
        // The stage number passed in comes from GameManager's current stage. The progress checks
        // inside setResultInfo compare StageManager.CurrentStageNum instead, so both must refer to
        // the same stage.
        setResultInfo( PelbeLor.Library.TMonoSingleton<GameManager>.Instance.CurrentStage.Number, PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType );

        // Passing true only requests the button. Each setter may still turn it off through its own
        // allowance and play-type checks.
        SetBoosterStartADButton(true);
        SetDoubleRewardADButton(true);
    }

    /// <summary>
    /// Caches child references by hierarchy path. If a child is missing, transform.Find returns
    /// null and the following .gameObject or GetComponent access throws, leaving the remaining
    /// fields unset.
    /// </summary>
    public override void Initialize()
    {
        m_animator        = GetComponent<Animator>();
        // These sizes must match the child objects found below: Item0–3, Star0–2 and
        // CharacterSlot0–5.
        m_imageGoalItems  = new Image[   4 ];
        m_imageGoalClear  = new GameObject[  4 ];
        m_imageGoalFail   = new GameObject[   4 ];
        m_textGoalText    = new TMPro.TextMeshProUGUI[ 4 ];
        m_clearStars      = new GameObject[ 3 ];
        m_characterSlots   = new UIResultCharacterSlot[ 6 ];

        // ClearSet and FailSet must be direct children. m_clearSet is assigned before the star
        // loop because the stars are looked up beneath it.
        m_clearSet  = transform.Find("ClearSet").gameObject;
        m_failSet   = transform.Find("FailSet").gameObject;

        for( int i = 0; i < 4; i++ )
        {
            // These items sit under FailSet, so Unity keeps them off screen while FailSet is
            // inactive, as it is on a cleared result.
            m_imageGoalItems[ i ]   = transform.Find(string.Format("FailSet/ResultGoal/Grid/Item{0}", i)).GetComponent<Image>();
            // Each ItemN needs children named Text, Clear and Fail.
            m_textGoalText[i]       = m_imageGoalItems[ i ].transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>();
            m_imageGoalClear[i]     = m_imageGoalItems[ i ].transform.Find("Clear").gameObject;
            m_imageGoalFail [i]     = m_imageGoalItems[ i ].transform.Find("Fail").gameObject;
        }
        for( int i = 0; i < 3; i++ )
        {
            m_clearStars[ i ]      = m_clearSet.transform.Find(string.Format("Stars/Star{0}", i)).gameObject;
        }
        m_textScore               = transform.Find("ClearSet/ScoreLayout/TextScore").GetComponent<TMPro.TextMeshProUGUI>();
        m_textLeaderBonus         = transform.Find("ClearSet/Details/LeaderBonus/Text").GetComponent<TMPro.TextMeshProUGUI>();
        m_textRewardGold          = transform.Find("ClearSet/Details/Gold/Text").GetComponent<TMPro.TextMeshProUGUI>();
        // Six slots, CharacterSlot0 to CharacterSlot5, matching the array size set above.
        for( int i = 0; i < 6; i++ )
            m_characterSlots[ i ] = transform.Find("ClearSet/Details/CharacterStatus/CharacterSlot" + i).GetComponent<UIResultCharacterSlot>();
    }

    /// <summary>
    /// When the popup is active it handles back as a close-to-map and returns true so the caller
    /// stops. A false return leaves the event to other handlers.
    /// </summary>
    public override bool OnBackPressed()
    {
        if( gameObject.activeSelf )
        {
            CloseReusltPopUp();
            return true;
        }

        return false;
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kPopUpResult;
    }

    #region INTERNAL
    /// <summary>
    /// pType is not used here; only the number is written.
    /// </summary>
    private void setInfoStage( int stageNum ,PlayType pType)
    {
        m_textStageLevelForClear.text = string.Format("{0}", stageNum );
    }
    /// <summary>
    /// Fills the whole result view: goal icons, the clear or fail set, saved progress, title,
    /// stars, score and leader bonus. Open calls it once per opening.
    /// </summary>
    private void setResultInfo(int stageNum , BPProtocol.PlayType pType)//목표 현재 달성도.
    {
        setInfoStage( stageNum ,pType);
        //목표 아이템 4개 초기화..
        for(int i = 0; i < 4; i++ )
        {
            // Every slot is hidden first, so slots beyond the number of goals stay hidden.
            m_imageGoalItems[  i ].gameObject.SetActive(false);
            m_imageGoalClear[i].gameObject.SetActive(false);
            m_imageGoalFail[i].gameObject.SetActive(false);
        }

        // The gate reads the stage spec from GetStageSpec(stageNum). The loop below reads the live
        // counts from GameManager's clear condition checker.
        if( PelbeLor.Library.TMonoSingleton<StageManager>.Instance.GetStageSpec( stageNum ).ClearCondition.m_clearConditionDictionary != null )
        {
            int i = 0;
            
            // Keys select the icon through GetClearTileSprite. The dictionary must hold at most
            // four entries, because i indexes the four-slot arrays.
            foreach( KeyValuePair<int, int> item in PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_clearConditionChecker.m_clearCondition.m_clearConditionDictionary )
            {
                // Goal slots are filled in dictionary order. A remaining value of 0 marks the goal
                // as met.
                m_imageGoalItems[ i ].sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetClearTileSprite(item.Key);;
                m_imageGoalItems[ i ].gameObject.SetActive(true);
                if(item.Value==0)
                {
                    m_imageGoalFail[i].gameObject.SetActive(false);
                    m_imageGoalClear[i].SetActive(true);
                }
                else
                {
                    m_imageGoalFail[i].gameObject.SetActive(true);
                    m_imageGoalClear[i].SetActive(false);
                }
                ++i;
            }
        }

        // The shared checker's IsCleared decides the whole branch. CloseReusltPopUp asks it again
        // later to route the exit.
        if( PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_clearConditionChecker.IsCleared() )
        {
            // The currency panel is switched to the kDouble layout and reordered against this
            // popup with SetLastSibling. Close and OnClickTryAgain restore it with
            // ReturnBaseSetting.
            UICurrency currencity_cs = (UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(global::UIType.kCurrency);
            if(currencity_cs != null)
            {
                currencity_cs.SetPanelInfo(UICurrency.alignType.kDouble, false);
                currencity_cs.SetLastSibling(transform);
            }

            // Saved progress changes only outside the stage editor.
            if (PelbeLor.Library.TMonoSingleton<StageEditorManager>.Instance == null)
            {
                // Progress advances only when the cleared normal stage is the furthest playable
                // one. Replaying an earlier stage leaves MaxPlayAbleStage and LastClearedStage
                // untouched.
                if (pType == PlayType.kNormal && PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageNum == PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.MaxPlayAbleStage)
                {
                    // CheckBeatLevel receives the previous LastClearedStage, so it must run before
                    // the next lines overwrite that value.
                    PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.CheckBeatLevel(PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.LastClearedStage);
                    // Example: clearing stage 24 while MaxPlayAbleStage is 24 sets
                    // MaxPlayAbleStage to 25 and LastClearedStage to 24.
                    PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.MaxPlayAbleStage = PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageNum + 1;
                    PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.LastClearedStage = PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageNum;

                    // Runs after both values are written, so chapter unlocking sees the newly
                    // cleared stage.
                    PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.UpdateUnlockChapter();
                    // The second flag is true when the cleared stage number leaves 9 modulo 15.
                    // For example, 9, 24 and 39 all set it, while 15 does not.
                    PelbeLor.Library.TMonoSingleton<StageMapManager>.Instance.SetFirstClearLoad(true, PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.LastClearedStage % StageMapManager.kStageMaxValue == 9);
                }

                if (pType == PlayType.kEvent)
                {
                    // Cleared first, so the flag ends true only when this clear raised
                    // LastClearedEventStage.
                    ClientDataManager.Instance.IsMaxEventStageCleared = false;

                    // Event progress is stored one-based. Index 0 from GetEventStageIndex is saved
                    // as 1.
                    int currentEventStageIndex = EventStageManager.Instance.GetEventStageIndex(stageNum) + 1;
                    // LastClearedEventStage only ever rises here. Clearing an earlier event stage
                    // leaves it as it is, and IsMaxEventStageCleared stays false.
                    if (PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.LastClearedEventStage < currentEventStageIndex)
                    {
                        // Example: with LastClearedEventStage at 2, clearing the event stage at
                        // index 2 stores 3. Clearing index 0 again computes 1 and stores nothing.
                        PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.LastClearedEventStage = currentEventStageIndex;
                        PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.IsMaxEventStageCleared = true;
                    }
                    m_tryAgainButtonGo.SetActive(false);
                    m_ShareButtonGo.SetActive(false);
                }
            }
            m_clearSet.SetActive( true );
            m_failSet.SetActive(false);
            // The stage number shown is the raw number for normal stages. Event and weekly stages
            // show their one-based position instead.
            int playStageIndex = stageNum;
            if (pType == PlayType.kEvent)
            {
                // Example: the first event stage, at index 0, is titled as stage 1.
                playStageIndex = EventStageManager.Instance.GetEventStageIndex(stageNum) + 1;
            }
            else if (pType == PlayType.kRanking)
            {
                // Ranking stages use WeeklyRankManager's zero-based index the same way.
                playStageIndex = WeeklyRankManager.Instance.GetStageIndex(stageNum) + 1;
            }

            //자막 "%s 스테이지 클리어"
            string standardStageName = string.Format(StageManager.Instance.GetPlayTypeString(pType) , playStageIndex);
            // The play-type string serves as a format for the display index. The localized
            // cleartitle format then receives that name and the common clear word as its two
            // arguments.
            m_textStageLevelForClear.text = string.Format(PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("game.ui.result.cleartitle"), standardStageName , PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.clear") );

            // The coroutine runs on this object, so deactivating the popup stops the star reveal
            // partway through.
            StartCoroutine( setStarRate() );
            if (PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kNormal)
            {
                // The tier comes from ClientDataManager for this stage, not from this play's
                // CurrentStarRate.
                int starTier = ClientDataManager.Instance.GetStarTier(PlayType.kNormal, stageNum);
                // The full-stars ad is offered only when this normal stage's recorded star tier is
                // below 3. Open hides the button first, so every other result leaves it hidden.
                SetStarRateMaxADbutton(!(starTier == 3));
            }
            PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SFXResultSuccess);
        }
        else
        {
            // A failed event play also clears the max-cleared flag.
            if (pType == PlayType.kEvent)
            {
                ClientDataManager.Instance.IsMaxEventStageCleared = false;

                // CurrentEventMapData is null-checked. A failure with no event map data loaded
                // leaves LastClearedEventStage as it is.
                if (PelbeLor.Library.TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData != null && PelbeLor.Library.TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData.eventType == EventContiuneType.kNotAllowContinue)
                {
                    // In an event map of type kNotAllowContinue, a failure resets event progress
                    // to 0.
                    ClientDataManager.Instance.LastClearedEventStage = 0;
                }
            }

            // With the fail set shown, the goal icons under it show which goals are still open.
            m_clearSet.SetActive( false );
            m_failSet.SetActive(true);
            // On failure the score is written at once. On a clear it is written by setStarRate.
            m_textScore.text = string.Format("{0:N0}", PelbeLor.Library.TMonoSingleton<GameManager>.Instance.CurrentScore );
            PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelFailurePopup);
        }

        // The leader bonus line is filled on both a clear and a failure.
        if (ClientDataManager.Instance.CurrentCharacter != null)
        {
            // The bonus score is shown only when a leader exists and the bonus rate is positive.
            // Otherwise the "none" text is used.
            if (PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_currentStageBonusRate > 0)
            {
                // {0:N0} uses the current culture's group separator, so 1500 shows as "+1,500"
                // under an English culture.
                m_textLeaderBonus.text = string.Format("+{0:N0}", PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_currentStageBonusScore);
            }
            else
            {
                m_textLeaderBonus.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.characterbonus.none");
            }
        }
        else
        {
            m_textLeaderBonus.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.characterbonus.none");
        }
    }

    /// <summary>
    /// setResultInfo starts this coroutine on a clear. With three stars, star 0 appears at 0.5 s,
    /// its sound and star 1 come at 0.8 s, star 2 at 1.1 s, and the last sound at 1.4 s.
    /// </summary>
    private IEnumerator setStarRate()
    {
        // All three stars are hidden first, so a reopened popup starts from no stars.
        for( int i = 0; i < 3; ++i )
            m_clearStars[ i ].SetActive( false );

        m_textScore.text = string.Format("{0:N0}", PelbeLor.Library.TMonoSingleton<GameManager>.Instance.CurrentScore);
        yield return Yielders.WaitForSeconds( 0.5f );
        // Only three star objects exist, so CurrentStarRate must be between 0 and 3. Each star
        // appears, then its sound plays 0.3 s later, after an initial 0.5 s pause.
        for(int i = 0; i < PelbeLor.Library.TMonoSingleton<GameManager>.Instance.CurrentStarRate; ++i )
        {
            // CurrentStarRate is read again from GameManager on every pass of the loop.
            m_clearStars[ i ].SetActive( true );
            yield return Yielders.WaitForSeconds( 0.3f );
            // Each star index plays its own sound, Star1 to Star3 in order.
            switch (i)
            {
                case 0:
                    PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelClearPopupStar1);
                    break;
                case 1:
                    PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelClearPopupStar2);
                    break;
                case 2:
                    PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelClearPopupStar3);
                    break;
            }
        }
    }
    #endregion
    #region EVENT
    /// <summary>
    /// Next, close and back all share the same exit routing.
    /// </summary>
    public void OnClickNext()
    {
        CloseReusltPopUp();
    }
    //다시도전
    public void OnClickTryAgain()
    {
        // Retry restores the currency panel the same way Close does, then counts a play and checks
        // for an interstitial.
        UICurrency currencity_cs = (UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(global::UIType.kCurrency);

        if(currencity_cs != null && currencity_cs.gameObject.activeSelf)
        {
            currencity_cs.ReturnBaseSetting();
        }
        // A retry also counts toward the interstitial, and this happens before the stage popup
        // opens.
        PelbeLor.Library.TMonoSingleton<ADManager>.Instance.PlayADCount++;
        PelbeLor.Library.TMonoSingleton<ADManager>.Instance.checkInterstitial();
        // Here the popup closes after the interstitial check, whereas Close starts its close
        // animation first.
        ClosePopUp(m_animator, false, false);
        if(null == StageEditorManager.Instance )
        {
            PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kStagePopup);
        }
        else
        {
            PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kStagePopup);
        }
    }
    //월드 맵으로 돌아가기
    public void CloseReusltPopUp()
    {
        // Routes the exit. If EditorStageDataManager is absent, this is normal play, and each
        // branch calls Close first, so the currency panel is restored and a play counted before
        // any scene change.
        if ( PelbeLor.Library.TMonoSingleton<EditorStageDataManager>.Instance == null )
        {
            // The clear result is asked again here rather than kept from setResultInfo.
            if( PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_clearConditionChecker.IsCleared() )
            {
                Close();
                // The ranking-up popup takes precedence over any scene change. In that case the
                // game UI is closed and this popup is hidden instead.
                if (PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.IsRankingUp || PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.IsBeatLevel)
                {
                    PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kRankingUp);
                    PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Close(UIType.kGame);
                    // This object is deactivated at once, right after Close started its close
                    // animation.
                    this.gameObject.SetActive(false);
                }
                else if (PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kEvent)
                {
                    PelbeLor.Library.TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kEventStage, null, false);
                }
                else if (PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kRanking)
                {
                    // The weekly-rank scene is loaded only from the callback, after the ranking
                    // map data has arrived.
                    PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.GetRankingMapData(() =>
                    {
                        // The scene changes only inside this callback. If GetRankingMapData never
                        // invokes it, no scene change happens.
                        PelbeLor.Library.TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kWeelkyRank, null, false);
                    });
                }
                else
                {
                    PelbeLor.Library.TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain, null, false);
                }
            }
            else
            {
                // A failed result takes the same routes as a clear, without the ranking-up check.
                Close();
                if (PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kEvent)
                {
                    PelbeLor.Library.TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kEventStage, null, false);
                }
                else if (PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kRanking)
                {
                    PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.GetRankingMapData(() =>
                    {
                        PelbeLor.Library.TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kWeelkyRank, null, false);
                    });
                }
                else
                {
                    PelbeLor.Library.TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain, null, false);
                }
            }
        }
        else
        {
            // In the stage editor, all popups are cleared and the editor scene reloads instead of
            // a map.
            PelbeLor.Library.TMonoSingleton<UIManager>.Instance.ClearPopUpList();
            // Loads the scene named StageEditor asynchronously, after the popup list has been
            // cleared.
            Application.LoadLevelAsync("StageEditor");
        }
    }   

    private void showStageRanking( List<ScoreInfo> rankList )
    {
    }

    public void OnClickClose()
    {
        CloseReusltPopUp();
    }

    private void EndCloseAni()
    {
        gameObject.SetActive( false );
    }

    public void SetCharacterStatus()
    {
        // Fills six slots from ClientDataManager's party positions 1 to 6. An empty position hides
        // its slot.
        for( int i = 0; i < 6; ++i )
        {
            // Slots are fetched one-based (1–6). Slot 1 is treated as the leader.
            Character dragon_cs = PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.GetCharacterIn( i + 1 );

            if( dragon_cs == null )
                m_characterSlots[ i ].gameObject.SetActive( false );
            else
            {
                m_characterSlots[ i ].gameObject.SetActive( true );
                m_characterSlots[ i ].SetDragon( dragon_cs );   
                // The leader flag comes from the character's own m_slotIndex, not from the loop
                // index.
                m_characterSlots[i].SetLeader(dragon_cs.m_slotIndex == 1);
            }
        }
    }

    /// <summary>
    /// Applies per-character results to the slots chosen by each entry's SlotIndex. Nothing is done
    /// for a null list or inside the stage editor.
    /// </summary>
    public void SetCharacterStatusTo(List<CharacterInfo> characterInfos)
    {
        if (characterInfos == null)
            return;

        if (StageEditorManager.Instance != null)
            return;

        for (int i = 0; i < characterInfos.Count; ++i)
        {
            // Characters are matched by UID against those ClientDataManager holds.
            Character character_cs = ClientDataManager.Instance.GetCharacter(characterInfos[i].UID);
            if (character_cs == null)
            {
                // A character that is not held locally gets no slot update. Its clear bonus is
                // queued instead.
                ClientDataManager.Instance.AddClearBonusToWaitingCharacter(characterInfos[i]);
                continue;
            }

            // SlotIndex is one-based. Slot 1 maps to m_characterSlots[0], so valid values are 1 to
            // 6.
            m_characterSlots[characterInfos[i].SlotIndex - 1].UpdateDragonStatus(character_cs, characterInfos[i]);
        }
    }

    public void SetClearRewardText(int gold)
    {
        // Example: 12000 gold shows as "12,000" under an English culture.
        m_textRewardGold.text = string.Format("{0:N0}", gold);
    }

    public void OnClickRequestDoubleReward()
    {
        // Chain: the "Clear" rewarded video runs first, then SendRequestAD for kStageRewardX2. On
        // success the request is recorded, the reward is given and the button is greyed. On
        // failure an error message opens with the error type's name as its first two arguments.
        ADManager.Instance.ShowRewardBasedVideoAd("Clear", delegate ()
        {
            PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendRequestAD(ADType.kStageRewardX2, delegate (ADResult requestResult)
            {
                ClientDataManager.Instance.AddAdRequestInfo(ADType.kStageRewardX2);
                PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.GiveReward(requestResult.RewardResult, false);

                // After the doubled reward is granted, the button switches to its disabled form.
                SetDoubleRewardADButton(false);

            }, delegate (RequestErrorType errorType)
            {
                PelbeLor.Library.TMonoSingleton<UIManager>.Instance.OpenErrorMessage(errorType.ToString(), errorType.ToString(), string.Empty);
            });
        });
    }


    public void OnClickRequestStarRateMax()
    {
        // Same chain as the double reward, using the "StageStar" video and ADType.kStageStar.
        ADManager.Instance.ShowRewardBasedVideoAd("StageStar", delegate ()
        {
            PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendRequestAD(ADType.kStageStar, delegate (ADResult requestResult)
            {
                ClientDataManager.Instance.AddAdRequestInfo(ADType.kStageStar);
                // The button is hidden and the stage recorded only after the server confirms the
                // reward.
                SetStarRateMaxADbutton(false);
                // Records StageManager's current stage number in StageStarADList.
                ClientDataManager.Instance.StageStarADList.Add(PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageNum);
                // This adds only the missing stars to StarScore. For example, a 1-star clear adds
                // 2. It reads CurrentStarRate before SetStarRateMax is called.
                ClientDataManager.Instance.StarScore.Value += (3 - GameManager.Instance.CurrentStarRate);
                GameManager.Instance.SetStarRateMax();

                // All three stars appear at once, each with the first-star sound, without
                // setStarRate's delays.
                for (int i = 0; i < 3; ++i)
                {
                    m_clearStars[i].SetActive(true);
                    SoundManager.Instance.PlayFX(SoundType.UILevelClearPopupStar1);
                }
            }, delegate (RequestErrorType errorType)
            {
                PelbeLor.Library.TMonoSingleton<UIManager>.Instance.OpenErrorMessage(errorType.ToString(), errorType.ToString(), string.Empty);
            });
        });
    }

    private void SetDoubleRewardADButton(bool isEnabled)
    {
        // An incoming true can only be lowered to false, never raised, and false passes straight
        // through. Example: on a bonus stage with an ad still allowed, the result is disabled and
        // the greyed button shows.
        if (isEnabled == true)
        {
            if (PelbeLor.Library.TMonoSingleton<ClientDataManager>.Instance.CanRequestAD(ADType.kStageRewardX2) == false)
            {
                isEnabled = false;
            }
        }

        // Double rewards are offered only for normal stages, whatever the ad allowance. When
        // disabled, the greyed button is shown in place of the active one.
        if (PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType != PlayType.kNormal)
        {
            isEnabled = false;
        }

        if (isEnabled == true)
        {
            m_adButton.SetActive(true);
            m_disabledAdButton.SetActive(false);
        }
        else
        {
            m_adButton.SetActive(false);
            m_disabledAdButton.SetActive(true);
        }
    }

    private void SetBoosterStartADButton(bool isEnabled)
    {
        // Gated only by CanRequestAD(kBoosterStart), with no play-type check, so event and ranking
        // results can show it too.
        if (isEnabled == true)
        {
            if (ClientDataManager.Instance.CanRequestAD(ADType.kBoosterStart) == false)
            {
                isEnabled = false;
            }
        }

        if (isEnabled == true)
        {
            m_adBoosterStartButton.SetActive(true);
        }
        else
        {
            m_adBoosterStartButton.SetActive(false);
        }
    }

    private void SetStarRateMaxADbutton(bool isEnabled)
    {
        // Uses the same two gates as the double-reward button, but a disabled star button is
        // hidden rather than greyed.
        if (isEnabled == true)
        {
            if (ClientDataManager.Instance.CanRequestAD(ADType.kStageStar) == false)
            {
                isEnabled = false;
            }
        }


        if (PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType != PlayType.kNormal)
        {
            isEnabled = false;
        }

        if (isEnabled == true)
        {
            m_adStarRateMaxButtonGo.SetActive(true);
        }
        else
        {
            m_adStarRateMaxButtonGo.SetActive(false);
        }
    }

    /// <summary>
    /// Retries with a random start item. A life must be available before any ad is shown.
    /// </summary>
    public void OnClickTryAgainWithADBooster()
    {
        // 하트 체크해야 한다. 하트 없으면 구매팝업뜬다
        if (ClientDataManager.Instance.LifeInfo.Value < 1)
        {
            // With no life left, the no-heart popup opens in place of the ad. This ClosePopUp call
            // passes true as its first flag, where the other paths pass false.
            PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIEnergyLack);
            ClosePopUp(m_animator, true, false);
            PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kNoHeartLeft);
            return;
        }

        // After the "RandomBooster" video, a stage entry for StageManager's current stage and play
        // type is sent. The first delegate is the success path, and the second shows the error.
        ADManager.Instance.ShowRewardBasedVideoAd("RandomBooster", delegate ()
        {
            // The ad reward starts only after the server accepts the stage entry. A failed entry
            // shows the error and changes no game state.
            PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendStageEnter(PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageNum, PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType, null, delegate ()
            {
                // 광고 카운트 호출
                PelbeLor.Library.TMonoSingleton<ADManager>.Instance.PlayADCount++;
                // Counts a play but does not call checkInterstitial on this path.
                ClientDataManager.Instance.AddAdRequestInfo(ADType.kBoosterStart);

                ClosePopUp(m_animator, false, false);

                // The rank and reward panels are closed only when GetUI finds them.
                IUI ui_rank = PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kRank);
                if (ui_rank != null)
                {
                    ui_rank.Close ();
                }

                IUI ui_reward = PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kReward);
                if (ui_reward != null)
                {
                    ui_reward.Close ();
                }

                // Range(0, 100) on ints returns 0 to 99. That gives a missile 50% of the time
                // (0–49), a bomb 45% (50–94) and a color cube 5% (95–99). Exactly one start item
                // is set.
                int randomValue = UnityEngine.Random.Range(0, 100);

                // Example: a randomValue of 72 falls in 50–94 and selects the bomb.
                if (0 <= randomValue && randomValue < 50)
                {
                    PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_useStartItemMissile = true;
                    PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_useStartItemBomb = false;
                    PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_useStartItemColorCube = false;
                }
                else if (50 <= randomValue && randomValue < 95)
                {
                    PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_useStartItemMissile = false;
                    PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_useStartItemBomb = true;
                    PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_useStartItemColorCube = false;
                }
                else  // Range 95~100 
                {
                    PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_useStartItemMissile = false;
                    PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_useStartItemBomb = false;
                    PelbeLor.Library.TMonoSingleton<GameManager>.Instance.m_useStartItemColorCube = true;
                }

                // Every popup is cleared before the stage restarts.
                PelbeLor.Library.TMonoSingleton<UIManager>.Instance.ClearPopUpList();
                // Order matters here. The stage number is re-set and the game state invalidated
                // before RestartStage runs.
                PelbeLor.Library.TMonoSingleton<StageManager>.Instance.SetCurrentStageNum(PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageType, PelbeLor.Library.TMonoSingleton<StageManager>.Instance.CurrentStageNum);
                PelbeLor.Library.TMonoSingleton<GameManager>.Instance.SetGameStateInvaild();
                PelbeLor.Library.TMonoSingleton<GameManager>.Instance.RestartStage();

                // After the restart, the currency panel returns to its base layout, as in Close.
                UICurrency currencity_cs = (UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(global::UIType.kCurrency);
                currencity_cs.ReturnBaseSetting();

            }, delegate (string requestType, string message)
            {
                PelbeLor.Library.TMonoSingleton<UIManager>.Instance.OpenErrorMessage(requestType, message, string.Empty);
            }, true);
        });
    }
    #endregion
}
