/*
 * Drives the pre-stage popup that shows a stage's title, star rating, clear goals and three
 * optional start items, then starts or restarts that stage. Initialize must run first, because it
 * looks up the goal slots, stars and start-item toggles under fixed child paths, and every other
 * method indexes those arrays. Open fills the popup through setInfoStage from StageManager's
 * current stage type and number, opens a rank or reward companion UI, and picks which play buttons
 * show for the current scene. Toggle clicks, the play button and the ad-booster button read the
 * toggle states and write the start-item flags on GameManager. They then change scene or restart
 * the stage, going through a stage-enter request unless no server is in use.
 */
using System.Collections;
using System.Collections.Generic;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIStagePopUp : UIPopupBase
{
    [SerializeField]
    private GameObject m_normalStageBG;
    [SerializeField]
    private TextMeshProUGUI m_textStageLevel;
    [SerializeField]
    private Button m_playButton;
    [SerializeField]
    private GameObject m_playButtonsForGameScene;
    [SerializeField]
    private Button m_gameScenePlayButton;
    [SerializeField]
    private Button m_adBoosterStartButton;
    [SerializeField]
    private GameObject m_disabledAdBoosterStartButton;

    /// <summary>
    /// Four goal slots, filled in Initialize from the children "Mission/ItemGrid/Item0" to "Item3";
    /// m_textGoalItems holds the count label under each slot at the same index.
    /// </summary>
    private Image[] m_imageGoalItems;
    private TextMeshProUGUI[] m_textGoalItems;

    /// <summary>
    /// Three star objects; setStarRate shows the first starTier of them.
    /// </summary>
    private GameObject[] m_starRateObj;


    private Animator m_animator;

    /// <summary>
    /// Start-item toggles. Index i stands for item type IngameItemType.missile + i in the item
    /// counts, the buy popup and the stage-enter boost list.
    /// </summary>
    private Toggle[] m_startItemToggles;
    /// <summary>
    /// Placeholder shown in place of the toggle at the same index while that item is still locked
    /// (see setItemOnOff).
    /// </summary>
    private GameObject[] m_disabledStartItem;
    /// <summary>
    /// The toggle's "Background/Checkmark" child, shown only while that start item is selected.
    /// </summary>
    private GameObject[] m_boostItemBackObj;
    private TextMeshProUGUI[] m_textStartItemCount;

    private GameObject m_skillBack;
    private Image m_skillIcon;

    /// <summary>
    /// Sizes every start-item array, and bounds every loop over them.
    /// </summary>
    private const int m_kStartItemMax = 3;


    public override void aniEventDisableObject()
    {
        base.aniEventDisableObject();
    }

    public override void Initialize()
    {
        // Arrays are created here, not at declaration, so Initialize must run before Open or any
        // click handler touches them.
        m_imageGoalItems = new Image[4];
        m_textGoalItems = new TextMeshProUGUI[4];

        m_startItemToggles = new Toggle[m_kStartItemMax];
        m_disabledStartItem = new GameObject[m_kStartItemMax];
        m_textStartItemCount = new TextMeshProUGUI[m_kStartItemMax];
        m_boostItemBackObj = new GameObject[m_kStartItemMax];

        for (int i = 0; i < 4; ++i)
        {
            // Goal slot i is found by appending i to the path, so slot 0 is
            // "Mission/ItemGrid/Item0"; a missing child throws here.
            m_imageGoalItems[i] = transform.Find("Mission/ItemGrid/Item" + i).GetComponent<Image>();
            m_textGoalItems[i] = m_imageGoalItems[i].transform.Find("ItemNum").GetComponent<TextMeshProUGUI>();
        }

        m_animator = GetComponent<Animator>();

        m_starRateObj = new GameObject[3];
        for (int i = 0; i < 3; ++i)
            m_starRateObj[i] = transform.Find("StarBack/Star" + i).gameObject;

        for (int i = 0; i < m_kStartItemMax; ++i)
        {
            m_startItemToggles[i] = transform.Find("BoostItem/BoostItem" + i).GetComponent<Toggle>();
            m_disabledStartItem[i] = transform.Find("BoostItem/DisabledItem" + i).gameObject;
            m_textStartItemCount[i] = m_startItemToggles[i].transform.Find("Text").GetComponent<TextMeshProUGUI>();
            // The checkmark starts hidden and the count label visible, the same state setInfoStage
            // restores on each Open.
            m_boostItemBackObj[i] = m_startItemToggles[i].transform.Find("Background/Checkmark").gameObject;
            m_boostItemBackObj[i].SetActive(false);
            m_textStartItemCount[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Plays the close animation, then, only in the main or game scene, closes the companion UI
    /// that Open may have opened. A normal stage closes the rank UI, and any other stage type
    /// closes the reward UI.
    /// </summary>
    public override void Close()
    {
        ClosePopUp(m_animator, false);
		
        if((TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kMain) ||
            (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kGame))
        {
            if(TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kNormal)
            {
                var rankUI = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kRank);
                if (null != rankUI)
                    rankUI.Close();
            }
            else
            {
                var rewardUI = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kReward);
                if (null != rewardUI)
                    rewardUI.Close();
            }

            // The coroutine runs the same close one second later, so a rank or reward UI that is
            // open by then is closed too.
            StartCoroutine(checkClosePopup());
        }	
    }

    /// <summary>
    /// Waits one second, then checks the scene and stage type again; a scene change during the wait
    /// can skip the second close.
    /// </summary>
    private IEnumerator checkClosePopup()
    {
        yield return Yielders.WaitForSeconds(1.0f);
        if ((TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kMain) ||
            (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kGame))
        {
            if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kNormal)
            {
                var rankUI = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kRank);
                if (null != rankUI)
                    rankUI.Close();
            }
            else
            {
                var rewardUI = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kReward);
                if (null != rewardUI)
                    rewardUI.Close();
            }
        }
    }

    /// <summary>
    /// Returns early when the popup is already active, so a repeated Open neither replays the
    /// animation nor resets the toggles the player has set.
    /// </summary>
    public override void Open()
    {
        if (gameObject.activeSelf)
            return;

        base.Open();

        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);

        // Fills the title, stars, goals and start items before the object is activated.
        setInfoStage(TMonoSingleton<StageManager>.Instance.CurrentStageType, TMonoSingleton<StageManager>.Instance.CurrentStageNum);

        gameObject.SetActive(true);
        
        if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kNormal)
        {
            // A normal stage opens the rank UI on the current stage; a bonus stage opens the
            // reward UI for the stage number. Other stage types open neither, though Close still
            // closes the reward UI for them.
            var uiRank = TMonoSingleton<UIManager>.Instance.Open(UIType.kRank, 0) as UIRank;
            if (null != uiRank)
            {
                uiRank.SetCurrentStage();
            }
        }
        else if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kBonus)
        {
            var uiReward = TMonoSingleton<UIManager>.Instance.Open(UIType.kReward, 0) as UIReward;            

            if (null != uiReward)
            {
                uiReward.setRewardInfo(TMonoSingleton<StageManager>.Instance.CurrentStageNum);
            }
        }

        // Re-enables the buttons that OnClickPlay may have disabled on an earlier play.
        m_playButton.interactable = true;
        m_gameScenePlayButton.interactable = true;
        m_adBoosterStartButton.interactable = true;
        
        // Inside the game scene the popup shows the button set used for restarting; elsewhere only
        // the single play button shows.
        if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kGame)
        {
            m_playButton.gameObject.SetActive(false);
            m_playButtonsForGameScene.SetActive(true);
        }
        else
        {
            m_playButton.gameObject.SetActive(true);
            m_playButtonsForGameScene.SetActive(false);
        }

        // Runs last so it can override the button choice above: when the random-booster ad cannot
        // be requested, it shows the single play button and hides the game-scene set, even in the
        // game scene.
        SetBoosterStartADButton(true);
    }

    public override void OpenAnimationEnd()
    {
        base.OpenAnimationEnd();

        // A tutorial is shown only in the main scene, for a normal stage whose number equals
        // MaxPlayAbleStage, and only when TutorialMananger reports one for the after-stage-popup
        // check.
        if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kMain)
        {
            if (TMonoSingleton<StageManager>.Instance.CurrentStageNum == ClientDataManager.Instance.MaxPlayAbleStage &&
                TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kNormal &&
                TMonoSingleton<TutorialMananger>.Instance.CheckTutorial(TMonoSingleton<StageManager>.Instance.CurrentStageNum, Tutorial.CheckType.kAfterStagePopup))
            {
                TMonoSingleton<TutorialMananger>.Instance.ShowTutorial();
            }
        }
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType() { return UIType.kStagePopup; }

    /// <summary>
    /// Returning false while hidden lets the back press go to other handlers; when visible the
    /// press runs the same path as the close button and is consumed.
    /// </summary>
    public override bool OnBackPressed()
    {
        if (gameObject.activeSelf == false)
            return false;

        OnClickClose();
        return true;
    }

    /// <summary>
    /// Rebuilds the whole popup for one stage. The title, toggles and background are set first,
    /// then stars, goals, item counts and item lock states.
    /// </summary>
    private void setInfoStage(PlayType stageType, int stageNum)
    {
        string stageTypeString = TMonoSingleton<StageManager>.Instance.GetPlayTypeString(stageType);

        // The string from GetPlayTypeString is used as a format string with the stage number as
        // argument {0}.
        m_textStageLevel.text = string.Format(stageTypeString, stageNum);

        for (int i = 0; i < m_kStartItemMax; i++)
        {
            // Every toggle is cleared, so no start item stays selected from an earlier opening.
            m_startItemToggles[i].isOn = false;
            m_textStartItemCount[i].gameObject.SetActive(true);
            m_boostItemBackObj[i].SetActive(false);
        }
        // Shows the parent object that holds the start-item toggles.
        m_startItemToggles[0].transform.parent.gameObject.SetActive(true);

        setBG(stageType);

        // Event and ranking stages show a 1-based index instead of the raw stage number. For
        // example, a stage whose index lookup returns 0 is titled with 1.
        if (stageType == PlayType.kEvent)
        {
            var eventStageNum = TMonoSingleton<EventStageManager>.Instance.GetEventStageIndex(stageNum) + 1;
            m_textStageLevel.text = string.Format(stageTypeString, eventStageNum);
        }
        else if (stageType == PlayType.kRanking)
        {
            var eventStageNum = TMonoSingleton<WeeklyRankManager>.Instance.GetStageIndex(stageNum) + 1;
            m_textStageLevel.text = string.Format(stageTypeString, eventStageNum);
        }
        
        setStarRate(stageType, stageNum);

        setStageGoal(stageType, stageNum);

        setItemValues();

        setItemOnOff();
    }

    private void setBG(PlayType stageType)
    {
        m_normalStageBG.SetActive(true);
    }

    /// <summary>
    /// Hides all three stars, then shows the first starTier of them. starTier is expected to lie in
    /// 0..3, since it indexes the three-element star array.
    /// </summary>
    private void setStarRate(PlayType stageType, int stageNum)
    {
        for (int i = 0; i < 3; ++i)
            m_starRateObj[i].SetActive(false);

        if (stageType == PlayType.kRanking)
        {
            // Ranking stars depend on the season, and the season ID is looked up for the current
            // server-based UTC time.
            int seasonID = TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonID(BPCore.Data.TimeUtility.ServerBaseUtcNow);
            int starTier = ClientDataManager.Instance.GetWeeklyRankStarTier(stageNum, seasonID);
            for (int i = 0; i < starTier; ++i)
                m_starRateObj[i].SetActive(true);
        }
        else
        {
            var starTier = ClientDataManager.Instance.GetStarTier(stageType, stageNum);
            
            for (int i = 0; i < starTier; ++i)
                m_starRateObj[i].SetActive(true);
        }
    }

    /// <summary>
    /// Hides all four goal slots first. A stage type with no matching branch, a null spec or a null
    /// condition dictionary therefore leaves every goal hidden.
    /// </summary>
    private void setStageGoal(PlayType stageType, int stageNum)
    {
        foreach(var itemGoal in m_imageGoalItems)
        {
            itemGoal.gameObject.SetActive(false);
        }

        StageSpec stageSpec = null;

        if (stageType == PlayType.kNormal)
        {
            stageSpec = TMonoSingleton<StageManager>.Instance.GetStageSpec(stageNum);
        }
        else if (stageType == PlayType.kBonus)
        {
            stageSpec = TMonoSingleton<BonusStageManager>.Instance.GetStageSpec(stageNum);
        }
        else if (stageType == PlayType.kEvent)
        {
            stageSpec = TMonoSingleton<EventStageManager>.Instance.GetStageSpec(stageNum);
        }
        else if(stageType == PlayType.kRanking)
        {
            stageSpec = TMonoSingleton<EventStageManager>.Instance.GetStageSpec(stageNum);
        }

        // Each dictionary entry fills the next slot, in the dictionary's enumeration order. The
        // key picks the tile sprite and the value becomes the count text, so the dictionary must
        // hold at most four entries.
        if (stageSpec != null && stageSpec.ClearCondition.m_clearConditionDictionary != null)
        {
            int i = 0;
            foreach (var itemObj in stageSpec.ClearCondition.m_clearConditionDictionary)
            {
                m_imageGoalItems[i].sprite = TMonoSingleton<SpriteManager>.Instance.GetClearTileSprite(itemObj.Key);
                m_textGoalItems[i].text = itemObj.Value.ToString();
                
                m_imageGoalItems[i].gameObject.SetActive(true);

                ++i;
            }
        }
    }

    /// <summary>
    /// With no lives left, plays a warning sound, closes this popup and opens the no-heart popup
    /// instead of starting.
    /// </summary>
    public void OnClickPlay()
    {
        if (ClientDataManager.Instance.LifeInfo.Value < 1)
        {
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIEnergyLack);

            ClosePopUp(m_animator, true);
            TMonoSingleton<UIManager>.Instance.Open(UIType.kNoHeartLeft, 0);

            return;
        }

        // Locks all three play buttons unless a tutorial is showing, so further presses do nothing
        // until Open enables them again.
        if (null != TMonoSingleton<TutorialMananger>.Instance && false == TMonoSingleton<TutorialMananger>.Instance.IsShowingTutorial)
        {
            m_playButton.interactable = false;
            m_gameScenePlayButton.interactable = false;
            m_adBoosterStartButton.interactable = false;
        }

        TMonoSingleton<GameManager>.Instance.PlayCharacterAnimation(AnimatorHash.Idle);
        TMonoSingleton<GameManager>.Instance.SetCharacterAnimationBool(AnimatorHash.Worry, false);
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        
        // Builds the boost list sent to the server: one item of type IngameItemType.missile + i
        // for each toggle that is on. For example, with toggles 0 and 2 on, the list holds two
        // entries with IDs missile + 0 and missile + 2.
        IList<ItemInfo> boost = new List<ItemInfo>();
        for (int i = 0; i < 3; ++i)
        {
            if (m_startItemToggles[i].isOn)
            {
                ItemInfo itemInfo = new ItemInfo();
                itemInfo.Count = 1;
                itemInfo.ItemID = (int)IngameItemType.missile + i;

                boost.Add(itemInfo);
            }
        }

        // The GameManager flags also require the toggle object to be active, which setItemOnOff
        // turns off for locked items.
        TMonoSingleton<GameManager>.Instance.m_useStartItemMissile = m_startItemToggles[0].gameObject.activeSelf && m_startItemToggles[0].isOn;
        TMonoSingleton<GameManager>.Instance.m_useStartItemBomb = m_startItemToggles[1].gameObject.activeSelf && m_startItemToggles[1].isOn;
        TMonoSingleton<GameManager>.Instance.m_useStartItemColorCube = m_startItemToggles[2].gameObject.activeSelf && m_startItemToggles[2].isOn;
        
        // Clearing the popup list before the request means the error callbacks below must add this
        // popup back with AddPopupList.
        TMonoSingleton<UIManager>.Instance.ClearPopUpList();

        Close();

        // From the main scene the current stage is set again, then the game scene loads. Without a
        // server it loads at once; otherwise it loads only after the stage-enter request succeeds.
        if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kMain)
        {
            TMonoSingleton<StageManager>.Instance.SetCurrentStageNum(TMonoSingleton<StageManager>.Instance.CurrentStageType, TMonoSingleton<StageManager>.Instance.CurrentStageNum);

            if (TMonoSingleton<BPNetworkManager>.Instance.IsNoneServer)

                TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kGame, null, false, SceneTransitionAnimationType.kFadeInOut, false);                
            else
                TMonoSingleton<BPNetworkManager>.Instance.SendStageEnter(
                                                                        TMonoSingleton<StageManager>.Instance.CurrentStageNum,
                                                                        TMonoSingleton<StageManager>.Instance.CurrentStageType,
                                                                        boost,
                                                                        () => {
                                                                            TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kGame, null, false, SceneTransitionAnimationType.kFadeInOut, false);
                                                                        },
                                                                        (resultMessage, errorType) => {

                                                                            // On failure the popup is put back in the popup
                                                                            // list. An error message is shown unless the error
                                                                            // is the not-enough-lives case.
                                                                            TMonoSingleton<UIManager>.Instance.AddPopupList(this);

                                                                            if (false == errorType.Equals(RequestErrorType.kStageEnterUserLifeNotEnough.ToString()))
                                                                                TMonoSingleton<UIManager>.Instance.OpenErrorMessage(resultMessage, errorType, string.Empty, () => { });
                                                                        }, false);

        }
        else if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kEventStage || TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kWeelkyRank)
        {
            TMonoSingleton<StageManager>.Instance.SetCurrentStageNum(TMonoSingleton<StageManager>.Instance.CurrentStageType, TMonoSingleton<StageManager>.Instance.CurrentStageNum);
            if (TMonoSingleton<BPNetworkManager>.Instance.IsNoneServer)
                TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kGame, null, false, SceneTransitionAnimationType.kFadeInOut, false);
            else
                TMonoSingleton<BPNetworkManager>.Instance.SendStageEnter(
                                                                        TMonoSingleton<StageManager>.Instance.CurrentStageNum, 
                                                                        TMonoSingleton<StageManager>.Instance.CurrentStageType,
                                                                        boost,
                                                                        () =>
                                                                        {
                                                                            TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kGame, null, false, SceneTransitionAnimationType.kFadeInOut, false);                     
                                                                        },
                                                                        (resultMessage, errorType) =>
                                                                        {
                                                                            TMonoSingleton<UIManager>.Instance.AddPopupList(this);

                                                                            if (false == errorType.Equals(RequestErrorType.kStageEnterUserLifeNotEnough.ToString()))
                                                                                TMonoSingleton<UIManager>.Instance.OpenErrorMessage(resultMessage, errorType, string.Empty, () => { });
                                                                        }, false);

        }
        else if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kGame)
        {
            if (TMonoSingleton<EditorStageDataManager>.Instance != null)
            {
                TMonoSingleton<GameManager>.Instance.SetGameStateInvaild();
                TMonoSingleton<GameManager>.Instance.RestartStage();
            }
            else
            {
                if (TMonoSingleton<BPNetworkManager>.Instance.IsNoneServer)
                {
                    TMonoSingleton<GameManager>.Instance.SetGameStateInvaild();
                    TMonoSingleton<GameManager>.Instance.RestartStage();
                }
                else
                    TMonoSingleton<BPNetworkManager>.Instance.SendStageEnter(
                                                                            TMonoSingleton<StageManager>.Instance.CurrentStageNum,
                                                                            TMonoSingleton<StageManager>.Instance.CurrentStageType,
                                                                            boost,
                                                                            () =>
                                                                            {
                                                                                TMonoSingleton<GameManager>.Instance.SetGameStateInvaild();
                                                                                TMonoSingleton<GameManager>.Instance.RestartStage();
                                                                            },
                                                                            (requestType, message) =>
                                                                            {
                                                                                // On failure this popup is put back in the popup
                                                                                // list and the error is shown, with no exception for
                                                                                // the lives case.
                                                                                TMonoSingleton<UIManager>.Instance.AddPopupList(this);
                                                                                TMonoSingleton<UIManager>.Instance.OpenErrorMessage(requestType, message, string.Empty, null);
                                                                            }, false);
            }

        }
    }

    /// <summary>
    /// Outside the stage editor, in the game scene, closing leaves the stage. Event stages return
    /// to the event-stage scene, ranking stages load ranking map data before going to the
    /// weekly-rank scene, and all others go to the main scene.
    /// </summary>
    public void OnClickClose()
    {
        if (TMonoSingleton<EditorStageDataManager>.Instance == null)
        {
            if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kGame)
            {
                if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kEvent)
                {
                    TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kEventStage);
                }
                else if(TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kRanking)
                {
                    TMonoSingleton<BPNetworkManager>.Instance.GetRankingMapData(() => {
                        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kWeelkyRank);
                    });                    
                }
                else            
                    TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
                
                // That path plays only the close animation and returns, so Close and its
                // companion-UI handling are skipped.
                ClosePopUp(m_animator, false);
                return;
            }
        }
        else
        {
            // With EditorStageDataManager present, the popup list is cleared, the "StageEditor"
            // scene loads asynchronously and Close runs.
            TMonoSingleton<UIManager>.Instance.ClearPopUpList();
            Application.LoadLevelAsync("StageEditor");
        }
        
        Close();
    }

    private void EndCloseAni()
    {
        gameObject.SetActive(false);
    }

    private void setItemValues()
    {
        //몇 개가 있는지 보여준다!
        for (int i = 0; i < m_kStartItemMax; ++i)
        {
            // Count label for slot i shows how many items of type missile + i the user holds.
            m_textStartItemCount[i].text = ClientDataManager.Instance.GetUserItemCount(IngameItemType.missile + i).ToString();
        }
    }

    /// <summary>
    /// Does nothing while StageEditorManager exists, so all toggles keep the visible state set in
    /// setInfoStage.
    /// </summary>
    private void setItemOnOff()
    {
        if (TMonoSingleton<StageEditorManager>.Instance != null)
            return;

        var stageNum = TMonoSingleton<StageManager>.Instance.CurrentStageNum;

        // A start item stays locked while MaxPlayAbleStage is below its unlock stage. For example,
        // with an unlock stage of 10 and MaxPlayAbleStage 9, the toggle is hidden and the disabled
        // placeholder shown; at 10 the toggle appears.
        if (ClientDataManager.Instance.MaxPlayAbleStage < TMonoSingleton<LogicDataManager>.Instance.ItemInfoDataStorage.ItemInfoDataPack[(int)IngameItemType.missile].UnlockStageNum)
        {
            m_startItemToggles[0].gameObject.SetActive(false);
            m_disabledStartItem[0].SetActive(true);
        }
        else
        {
            m_startItemToggles[0].gameObject.SetActive(true);
            m_disabledStartItem[0].SetActive(false);
        }

        if (ClientDataManager.Instance.MaxPlayAbleStage < TMonoSingleton<LogicDataManager>.Instance.ItemInfoDataStorage.ItemInfoDataPack[(int)IngameItemType.bomb].UnlockStageNum)
        {
            m_startItemToggles[1].gameObject.SetActive(false);
            m_disabledStartItem[1].SetActive(true);
        }
        else
        {
            m_startItemToggles[1].gameObject.SetActive(true);
            m_disabledStartItem[1].SetActive(false);
        }

        if (ClientDataManager.Instance.MaxPlayAbleStage < TMonoSingleton<LogicDataManager>.Instance.ItemInfoDataStorage.ItemInfoDataPack[(int)IngameItemType.star].UnlockStageNum)
        {
            m_startItemToggles[2].gameObject.SetActive(false);
            m_disabledStartItem[2].SetActive(true);
        }
        else
        {
            m_startItemToggles[2].gameObject.SetActive(true);
            m_disabledStartItem[2].SetActive(false);
        }
    }

    /// <summary>
    /// toggleNum is the slot index, 0 to 2, matching item type missile + toggleNum.
    /// </summary>
    public void OnClickToggleButton(int toggleNum)
    {
        // With none of that item left, the toggle is forced off and its checkmark hidden. This
        // popup closes and the buy popup opens for that item, with kStagePopup passed as the UI to
        // return to.
        if (ClientDataManager.Instance.GetUserItemCount(IngameItemType.missile + toggleNum) <= 0)
        {
            m_startItemToggles[toggleNum].isOn = false;
            m_textStartItemCount[toggleNum].gameObject.SetActive(true);
            m_boostItemBackObj[toggleNum].SetActive(false);

            ClosePopUp(m_animator, true);

            var uiBuyItemPopUp = TMonoSingleton<UIManager>.Instance.Open(UIType.kBuyItemPopUp) as UIBuyItemPopUp;

            if (null != uiBuyItemPopUp)
            {
                uiBuyItemPopUp.SetItemInfo(RewardType.kItem, (int)IngameItemType.missile + toggleNum, UIType.kStagePopup);
            }
        }
        else if (m_startItemToggles[toggleNum].isOn == true)
        {
            // Otherwise the checkmark follows the toggle's current isOn value, with a select or
            // deselect sound.
            m_boostItemBackObj[toggleNum].SetActive(true);
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelStarterItemSelected);
        }
        else
        {
            m_boostItemBackObj[toggleNum].SetActive(false);
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelStarterItemDeseleced);
        }

        // Refreshes the ad-booster button, which is disabled while any start item is selected.
        SetBoosterStartADButton(true);
    }

    /// <summary>
    /// When the random-booster ad cannot be requested, shows the single play button, hides the
    /// game-scene button set and returns without touching the ad-booster buttons.
    /// </summary>
    private void SetBoosterStartADButton(bool isEnabled)
    {
        if (isEnabled && !ClientDataManager.Instance.CanRequestAD(ADType.kRandomBooster))
        {
            isEnabled = false;
            m_playButton.gameObject.SetActive(true);
            m_playButtonsForGameScene.gameObject.SetActive(false);
            return;
        }

        // Any selected start item turns the ad-booster option off. It starts the stage with a
        // random item of its own instead.
        for (int i = 0; i < m_kStartItemMax; ++i)
        {
            if (m_startItemToggles[i].isOn)
            {
                isEnabled = false;
                break;
            }
        }

        if (isEnabled)
        {
            m_adBoosterStartButton.gameObject.SetActive(true);
            m_disabledAdBoosterStartButton.SetActive(false);
        }
        else
        {
            m_adBoosterStartButton.gameObject.SetActive(false);
            m_disabledAdBoosterStartButton.SetActive(true);
        }
    }

    /// <summary>
    /// Works only in the game scene and needs at least one life; with no lives it follows the same
    /// no-heart path as OnClickPlay.
    /// </summary>
    public void OnClickStartWithADBooster()
    {
        if (TMonoSingleton<SceneManager>.Instance.CurrentScene != SceneType.kGame)
        {
            return;
        }

        if (ClientDataManager.Instance.LifeInfo.Value < 1)
        {
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIEnergyLack);

            ClosePopUp(m_animator, true);
            TMonoSingleton<UIManager>.Instance.Open(UIType.kNoHeartLeft, 0);

            return;
        }

        // 랜덤 부스터/광고 구현
        TMonoSingleton<ADManager>.Instance.ShowRewardBasedVideoAd(
            "RandomBooster",
            () =>
            {
                // Runs after the ad's callback fires. The stage-enter request sends a null boost
                // list, and the random item is chosen only once the request succeeds.
                TMonoSingleton<BPNetworkManager>.Instance.SendStageEnter(
                TMonoSingleton<StageManager>.Instance.CurrentStageNum,
                TMonoSingleton<StageManager>.Instance.CurrentStageType,
                null,
                () =>
                {
                    // Records the ad use before the roll.
                    ClientDataManager.Instance.AddAdRequestInfo(ADType.kRandomBooster);

                    // Random.Range with int arguments excludes the upper bound, so randomValue is
                    // 0..99. That gives 50 values for the missile (0 to 49), 45 for the bomb (50
                    // to 94) and 5 for the cube (95 to 99).
                    var randomValue = Random.Range(0, 100);

                    if (0 <= randomValue && randomValue < 50)
                    {
                        // 미사일
                        TMonoSingleton<GameManager>.Instance.m_useStartItemMissile = true;
                        TMonoSingleton<GameManager>.Instance.m_useStartItemBomb = false;
                        TMonoSingleton<GameManager>.Instance.m_useStartItemColorCube = false;
                    }
                    else if (50 <= randomValue && randomValue < 95)
                    {
                        // 폭탄
                        TMonoSingleton<GameManager>.Instance.m_useStartItemMissile = false;
                        TMonoSingleton<GameManager>.Instance.m_useStartItemBomb = true;
                        TMonoSingleton<GameManager>.Instance.m_useStartItemColorCube = false;
                    }
                    else
                    {
                        // 큐브
                        TMonoSingleton<GameManager>.Instance.m_useStartItemMissile = false;
                        TMonoSingleton<GameManager>.Instance.m_useStartItemBomb = false;
                        TMonoSingleton<GameManager>.Instance.m_useStartItemColorCube = true;
                    }

                    // Closes this popup and restarts the stage in place, as OnClickPlay does in
                    // the game scene. Exactly one start-item flag is set for the new run.
                    TMonoSingleton<UIManager>.Instance.ClearPopUpList();

                    Close();

                    TMonoSingleton<StageManager>.Instance.SetCurrentStageNum(TMonoSingleton<StageManager>.Instance.CurrentStageType, TMonoSingleton<StageManager>.Instance.CurrentStageNum);
                    TMonoSingleton<GameManager>.Instance.SetGameStateInvaild();
                    TMonoSingleton<GameManager>.Instance.RestartStage();

                    // Resets the currency UI after the restart; the cast result is used without a
                    // null check.
                    UICurrency currencyUI = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency) as UICurrency;
                    currencyUI.ReturnBaseSetting();
                },
                (requestType, message) =>
                {
                    // On failure only the error message is shown; unlike OnClickPlay, the popup is
                    // not added back to the popup list.
                    TMonoSingleton<UIManager>.Instance.OpenErrorMessage(requestType, message, string.Empty, null);
                }, true);
            });
    }
}
