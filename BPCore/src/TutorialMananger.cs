/*
 * Drives the in-game tutorials. At startup it indexes tutorial definitions by stage and trigger
 * type and loads the keys the user has already read. CheckTutorial decides whether a tutorial
 * applies and stores it as the current one. ShowTutorial then opens the tutorial UI, moves the
 * target object, UI element or board tiles into the tutorial layer, places an arrow, and starts
 * the tutorialTouchCheck coroutine. That coroutine waits for the end condition, moves on to a next
 * tutorial if one is set, and finally restores the target and records the tutorial as seen. The
 * current data, key, target and its saved parent, sibling index and layer are shared across these
 * calls, so CheckTutorial must run before ShowTutorial, and TutorialCamera must be set first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BPClient.Logic;
using BPProtocol;
using PelbeLor.Library;

public class TutorialMananger : TMonoSingleton<TutorialMananger>
{
    /// <summary>
    /// Tutorial definitions keyed by GetKey(stage, check type); filled once in Initialize.
    /// </summary>
    private Dictionary<int, TutorialData> m_stageTutorialPack;
    /// <summary>
    /// Layer index that tutorial targets are moved into; tutorialTouchCheck accepts 2D hits only on
    /// this layer.
    /// </summary>
    public const int KtutorialLayerNumber = 9;
    /// <summary>
    /// Seconds after which a kWaitTime tutorial ends without any touch.
    /// </summary>
    private const float m_touchSkipTime = 3.0f;
    /// <summary>
    /// Fixed arrow offset for block targets, applied on both axes in getArrowPos.
    /// </summary>
    private const float m_blockArrowMargin = 15.0f;
    /// <summary>
    /// Name of a UI target that is always re-indexed and re-activated when returned, even when no
    /// layout component was disabled.
    /// </summary>
    private const string m_kGoalBackStr = "GoalBack";

    /// <summary>
    /// Layer the kGameObject target had before it was moved to the tutorial layer;
    /// returnGameObjectLayer restores it.
    /// </summary>
    private int m_currentLayerNum;

    public GameObject TutorialCamera;

    /// <summary>
    /// Original parent and sibling index of a UI target, used by returnLayerTutorialObject to put
    /// it back.
    /// </summary>
    private Transform m_currentUITransformParent;
    private int m_currentUISiblingIndex;
    private GameObject m_currentGameObject;
    /// <summary>
    /// Tile objects moved to the tutorial layer for block tutorials; used for hit tests with
    /// kBlocks and reset to layer 0 on return.
    /// </summary>
    private List<GameObject> m_currentBlockList;
    private TutorialData m_currentTutorialData;
    /// <summary>
    /// Tile indices parsed from OverObjectName; queried by CheckIsThisTileForTutorial.
    /// </summary>
    private List<int> m_currentTileList;

    private UITutorial m_tutorialUI;
    /// <summary>
    /// Set to end the touch loop early; the loop then skips the chaining and closing branch.
    /// </summary>
    private bool m_skipTutorial;
    private bool m_isShowingTutorial;
    /// <summary>
    /// GetKey-format keys that CheckTutorial rejects; it starts from the user's read list and grows
    /// in saveTutorialRepeatType.
    /// </summary>
    private List<int> m_seenTutorialList;

    private int m_currentTutorialKey;
    private Tutorial.RepeatType m_currentTutorialRepeatType;
    private const string m_kTutorialChashingKey = "TutorialChashingKey";
    /// <summary>
    /// True when the next chained tutorial uses the same target, so ShowTutorial keeps the current
    /// target setup instead of finding and moving it again.
    /// </summary>
    private bool m_isSameOverObject = false;
	
	public bool IsShowGachaTutorial = false;
    public bool IsShowingTutorial
    {
        get { return m_isShowingTutorial; }
    }

	private const int m_kMaxItemCount = 3;
	private const int m_kStartItemTutorialStage = 7;
	/// <summary>
	/// Stages gated on item counts; the entry at index i checks the item type hammer + i in
	/// CheckTutorial.
	/// </summary>
	private int[] m_itemTutorialStages = new int[] {
		10,
		13,
		20,
		25,
		28
	};
    public const int kGachaTutorialStage = 11;
    public const int kEventTutorialStage = 29;
    public const int kWeeklyTutorialStage = 44;
    /// <summary>
    /// True while a kSceneChangeEventUI tutorial is showing; CheckChangeSceneEventTotuorial uses it
    /// to end that tutorial.
    /// </summary>
    private bool m_isChangeSceneEvent = false;

    /// <summary>
    /// Record that ShowTutorial disabled the parent's layout group or content size fitter, so
    /// returnLayerTutorialObject re-enables them.
    /// </summary>
    private bool m_isLayoutDisable;
    private bool m_isContentSizeFitterDisable;

    public const string kEquipTutorialCell = "EquipTutorialCell";
    private bool m_equipTutorialAble = false;

    /// <summary>
    /// Packs stage and check type into one int; for example, stage 11 with a check type whose value
    /// is 3 gives 30011. Keys stay distinct while stage numbers stay below 10000.
    /// </summary>
    private int GetKey(int stageNum, Tutorial.CheckType type)
    {
        return stageNum + (int)type * 10000;
    }

    public void SetEquipTutorialAble(bool isEnable)
    {
        m_equipTutorialAble = isEnable;
    }

    public override void Initialize()
    {
        m_stageTutorialPack = new Dictionary<int, TutorialData>();
        m_currentTileList = new List<int>();
        m_seenTutorialList = new List<int>();

        // Definitions with a kInvaild check type are skipped; a second definition with the same
        // stage and type would make Add throw.
        foreach (var tutorialData in TMonoSingleton<LogicDataManager>.Instance.TutorialDataStorage.TutorialDataPack)
        {
            if (tutorialData.Value.CheckType != Tutorial.CheckType.kInvaild)
            {
                m_stageTutorialPack.Add(GetKey(tutorialData.Value.StageNum, tutorialData.Value.CheckType), tutorialData.Value);
            }
        }

        foreach (int readTutorialKey in TMonoSingleton<UserManager>.Instance.UserProperty.ReadTutorialList)
        {
            m_seenTutorialList.Add(readTutorialKey);
        }
    }


    public override void Destroy()
    {

    }

    public void InitTutorialCamera()
    {
        TutorialCamera = GameObject.Find("TutorialCamera");
    }

    /// <summary>
    /// Returns true and leaves m_currentTutorialData set when a tutorial should appear. The gates
    /// run in order: already showing, non-normal play for start/clear triggers, seen list (or the
    /// editor file name), gacha and equip flags, item counts, lookup, repeat type against cleared
    /// stage, and event/weekly conditions.
    /// </summary>
    public bool CheckTutorial(int stageNum, Tutorial.CheckType cType)
    {
        // The camera is hidden on every check, including checks that return false.
        TutorialCamera.SetActive(false);

        if (m_isShowingTutorial) return false;

        if ((cType == Tutorial.CheckType.kGameStart) || (cType == Tutorial.CheckType.kGameClear))
        {
            if (StageManager.Instance.CurrentStageType != PlayType.kNormal) return false;
        }

        // Cleared first, so a rejected check leaves ShowTutorial with nothing to show.
        m_currentTutorialData = null;
        m_currentTutorialKey = GetKey(stageNum, cType);

        // Inside the stage editor the seen list is ignored, and only the file "StageData" gets
        // tutorials.
        if (StageEditorManager.Instance == null)
        {
            if (m_seenTutorialList.Contains(m_currentTutorialKey))
            {
                return false;
            }
        }
        else
        {
            if (StageEditorManager.Instance.CurrentFileName != "StageData") return false;
        }

        if (stageNum == kGachaTutorialStage && cType == Tutorial.CheckType.kBeforeStagePopup && !ClientDataManager.Instance.IsGachaTutorialAble())
        {
            return false;
        }

        if (stageNum == kGachaTutorialStage && cType == Tutorial.CheckType.kCharacterSceneLoad && !m_equipTutorialAble)
        {
            return false;
        }

        // The stage-7 tutorial needs at least 3 of each of the three item types starting at
        // missile; counts of 3, 3 and 2 reject it.
        if (stageNum == m_kStartItemTutorialStage)
        {
            for (int i = 0; i < m_kMaxItemCount; i++)
            {
                if (m_kMaxItemCount > ClientDataManager.Instance.GetItemCount((IngameItemType)(i + (int)IngameItemType.missile)))
                {
                    return false;
                }
            }
        }

		// Stage 20 sits at index 2, so it needs at least 3 of item hammer + 2.
		for(int i = 0; i < m_itemTutorialStages.Length; i++)
		{
			if( stageNum == m_itemTutorialStages [i] )
			{
				if( m_kMaxItemCount > ClientDataManager.Instance.GetItemCount( (IngameItemType)(i + (int)IngameItemType.hammer) ) )
				{
					return false;
				}
			}
		}

        // A missing key leaves the data null, which makes hasTutorial false.
        m_stageTutorialPack.TryGetValue(m_currentTutorialKey, out m_currentTutorialData);

        m_skipTutorial = false;

        bool hasTutorial = (m_currentTutorialData != null);

        if (hasTutorial)
        {
            m_currentTutorialRepeatType = m_currentTutorialData.RepeatType;
        }

        // kNone tutorials appear only on stages not yet cleared; with LastClearedStage 12, a kNone
        // tutorial for stage 10 is rejected.
        if (m_currentTutorialRepeatType == Tutorial.RepeatType.kNone)
        {
            if (ClientDataManager.Instance.LastClearedStage >= stageNum)
            {
                return false;
            }
        }

        if (hasTutorial)
        {
            if (m_currentTutorialData.ObjectType == Tutorial.ObjectType.kSceneChangeEventUI)
            {
                // Event and weekly scene-change tutorials are skipped once that mode has clear
                // info, or when their target object is missing or inactive.
                if (m_currentTutorialData.StageNum == kEventTutorialStage || m_currentTutorialData.StageNum == kWeeklyTutorialStage)
                {
                    if (m_currentTutorialData.StageNum == kEventTutorialStage && ClientDataManager.Instance.hasStageClearInfo(PlayType.kEvent))
                    {
                        return false;
                    }
                    if (m_currentTutorialData.StageNum == kWeeklyTutorialStage && ClientDataManager.Instance.hasStageClearInfo(PlayType.kRanking))
                    {
                        return false;
                    }
                    var objectByName = GameObject.Find(m_currentTutorialData.OverObjectName);
                    if (objectByName == null || !objectByName.activeSelf)
                    {
                        return false;
                    }
                }
            }
        }

        return hasTutorial;
    }

    /// <summary>
    /// Called from outside after a successful CheckTutorial, and from tutorialTouchCheck for each
    /// chained step.
    /// </summary>
    public void ShowTutorial(bool isNext = false)
    {
        // Touch is re-enabled before the null check, so this happens even when nothing is shown.
        TMonoSingleton<UIManager>.Instance.TouchEnable();

        if (m_currentTutorialData == null) return;

        TutorialCamera.SetActive(true);
        m_isShowingTutorial = true;
        m_tutorialUI = (UITutorial)UIManager.Instance.Open(UIType.kTutorial);
        // If the UI cannot open, the flag is reset so later CheckTutorial calls are not blocked.
        if (m_tutorialUI == null)
        {
            m_isShowingTutorial = false;
            return;
        }
        m_tutorialUI.SetTutorialUI(m_currentTutorialData);
        if (m_currentTutorialData.StageNum == kGachaTutorialStage && m_currentTutorialData.CheckType == Tutorial.CheckType.kBeforeStagePopup)
        {
            IsShowGachaTutorial = true;
        }

        if ((m_currentTutorialData.OverObjectName != null) && (m_currentTutorialData.ObjectType != Tutorial.ObjectType.kInvaild))
        {
            m_isChangeSceneEvent = false;

            // A chained step on the same target keeps the target setup from the previous step.
            if (!m_isSameOverObject)
            {
                m_currentGameObject = GameObject.Find(m_currentTutorialData.OverObjectName);

                switch (m_currentTutorialData.ObjectType)
                {
                    case Tutorial.ObjectType.kGameObject:

                        overGameObject(m_currentGameObject);

                        break;
                    case Tutorial.ObjectType.kUI:

                        // The parent and index are saved for returning the element; a layout group
                        // or content size fitter on the parent is disabled and flagged so it is
                        // re-enabled on return.
                        m_currentUITransformParent = m_currentGameObject.transform.parent;
                        m_currentUISiblingIndex = m_currentGameObject.transform.GetSiblingIndex();

                        var contentSizeFitter = m_currentUITransformParent.GetComponent<UnityEngine.UI.ContentSizeFitter>();
                        if (contentSizeFitter != null)
                        {
                            m_isContentSizeFitterDisable = true;
                            contentSizeFitter.enabled = false;
                        }

                        var layoutGroup = m_currentUITransformParent.GetComponent<UnityEngine.UI.LayoutGroup>();
                        if (layoutGroup != null)
                        {
                            m_isLayoutDisable = true;
                            layoutGroup.enabled = false;
                        }

                        m_tutorialUI.SetOverUI(m_currentGameObject);

                        break;
                    case Tutorial.ObjectType.kBlock:
                    case Tutorial.ObjectType.kBlocks:
                        overBlock(m_currentTutorialData.OverObjectName);
                        break;
                    case Tutorial.ObjectType.kSceneChangeEventUI:

                        // Same as kUI, but the parent's layout is left alone, and the flag makes a
                        // scene change end this tutorial.
                        m_currentUITransformParent = m_currentGameObject.transform.parent;
                        m_currentUISiblingIndex = m_currentGameObject.transform.GetSiblingIndex();
                        m_tutorialUI.SetOverUI(m_currentGameObject);

                        m_isChangeSceneEvent = true;

                        break;
                }
            }

            if (m_currentTutorialData.ArrowDirection != Tutorial.ArrowDirection.kInvaild)
            {
                // The arrow is placed after the target setup; for block targets getArrowPos
                // replaces m_currentGameObject.
                m_tutorialUI.SetArrow(getArrowPos(), m_currentTutorialData.ArrowDirection, m_currentTutorialData.ArrowSpriteID);
            }
        }

        // Started by name so that StopCoroutine("tutorialTouchCheck") can stop it.
        StartCoroutine("tutorialTouchCheck");
    }

    /// <summary>
    /// Ends a scene-change-event tutorial: it records it as seen, stops the touch loop and restores
    /// the target. It does nothing when no such tutorial is active.
    /// </summary>
    public void CheckChangeSceneEventTotuorial()
    {
        if (m_isChangeSceneEvent)
        {
            m_isChangeSceneEvent = false;

            saveTutorialRepeatType();

            m_skipTutorial = true;
            StopCoroutine("tutorialTouchCheck");
            StartCoroutine(returnLayerTutorialObject());

            m_isShowingTutorial = false;

            if (TutorialCamera != null)
            {
                TutorialCamera.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Polls once per frame. The loop ends on the skip flag, after 3 s for kWaitTime, or on a mouse
    /// release that meets the end type. Unless skipped, it then either chains to NextTutorialID or
    /// closes, and it always finishes by restoring and saving.
    /// </summary>
    IEnumerator tutorialTouchCheck()
    {
        float tempTime = 0;
        bool isTouchTiles = false;
        while (true)
        {
            // The flag is re-asserted each frame while the loop runs.
            m_isShowingTutorial = true;
            yield return null;

            if (m_skipTutorial) break;
            if (m_currentTutorialData.EndType == Tutorial.EndType.kWaitTime)
            {
                tempTime += Time.deltaTime;
                if (tempTime >= m_touchSkipTime) break;
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (m_currentTutorialData.EndType == Tutorial.EndType.kObjectClick || m_currentTutorialData.EndType == Tutorial.EndType.kWaitTime)
                {
                    // A zero-direction raycast acts as a point test at the release position in
                    // world space.
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (hit.collider != null)
                    {
                        if (hit.collider.gameObject.layer == TutorialMananger.KtutorialLayerNumber)
                        {
                            if (m_currentTutorialData.ObjectType == Tutorial.ObjectType.kBlock)
                            {
                                if (m_currentGameObject == hit.collider.gameObject)
                                {
                                    GameManager.Instance.OnInputEnd(Input.mousePosition);
                                    break;
                                }
                            }
                            else if (m_currentTutorialData.ObjectType == Tutorial.ObjectType.kBlocks)
                            {
                                for (int i = 0; i < m_currentBlockList.Count; i++)
                                {
                                    if (m_currentBlockList[i] == hit.collider.gameObject)
                                    {
                                        isTouchTiles = true;
                                        GameManager.Instance.OnInputEnd(Input.mousePosition);
                                        break;
                                    }
                                }
                                if (isTouchTiles)
                                {
                                    break;
                                }
                            }
                            else if (m_currentTutorialData.ObjectType == Tutorial.ObjectType.kGameObject)
                            {
                                // A kGameObject target ends only when the touch lands in the main
                                // scene.
                                if (SceneManager.Instance.CurrentScene == SceneType.kMain)
                                {
                                    break;
                                }
                            }
                            else break;
                        }
                    }
                    // A UI target ends only when it is the event system's selected object and a UI
                    // raycast at the release hits its Image, or any child Image when it has none.
                    if (m_currentTutorialData.ObjectType == Tutorial.ObjectType.kUI)
                    {
                        if ((UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == m_currentGameObject))
                        {
                            var eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                            eventDataCurrentPosition.position = Input.mousePosition;

                            var results = new List<UnityEngine.EventSystems.RaycastResult>();
                            UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

                            UnityEngine.UI.Image rayImage = m_currentGameObject.GetComponent<UnityEngine.UI.Image>();
                            bool isBreak = false;
                            if (rayImage == null)
                            {
                                var imageArray = m_currentGameObject.GetComponentsInChildren<UnityEngine.UI.Image>();
                                if (imageArray != null)
                                {
                                    foreach (var image in imageArray)
                                    {
                                        // Find returns a default RaycastResult, whose gameObject
                                        // is null, when nothing matches.
                                        if (results.Find(x => x.gameObject == image.gameObject).gameObject != null)
                                            isBreak = true;
                                    }
                                }
                            }
                            else
                            {
                                if (results.Find(x => x.gameObject == rayImage.gameObject).gameObject != null)
                                    isBreak = true;
                            }

                            if (isBreak) break;
                        }
                    }
                }
                else
                {
                    // Any end type other than kObjectClick or kWaitTime finishes on any mouse
                    // release.
                    break;
                }
            }
        }
        // Reset here; it is set again below only when the next step shares the target.
        m_isSameOverObject = false;
        if (!m_skipTutorial)
        {
            m_tutorialUI.DisableTutorialTouch(false, m_currentTutorialData.DisableTouchTime > 0.5f);
            if (m_currentTutorialData.NextTutorialID != 0)
            {
                int ntextID = m_currentTutorialData.NextTutorialID;
                TutorialData nextData = null;

                TMonoSingleton<LogicDataManager>.Instance.TutorialDataStorage.TutorialDataPack.TryGetValue(ntextID, out nextData);

                // The target stays in place only when the next step names the same object and
                // there is no touch-disable delay; otherwise it is restored before the wait.
                if (m_currentTutorialData.OverObjectName != nextData.OverObjectName || m_currentTutorialData.DisableTouchTime != 0)
                {
                    yield return StartCoroutine(returnLayerTutorialObject());
                }
                else
                {
                    m_isSameOverObject = true;
                }
                yield return Yielders.WaitForSeconds(m_currentTutorialData.DisableTouchTime);

                m_tutorialUI.Close();

                // The next step replaces the current data but keeps the key and repeat type from
                // CheckTutorial, so the whole chain is saved under the first step's key.
                m_currentTutorialData = nextData;
                
                ShowTutorial(true);
                yield break;
            }
            else
            {
                yield return Yielders.WaitForSeconds(m_currentTutorialData.DisableTouchTime);

                m_tutorialUI.Close();
            }
        }

        // Reached after the last step or a skip: restores the target, records it as seen, and
        // returns the game to StartItemSetting.
        yield return StartCoroutine(returnLayerTutorialObject());

        saveTutorialRepeatType();
        m_tutorialUI.Close();
        GameManager.Instance.ChangeGameState(GameState.StartItemSetting);
        TutorialCamera.SetActive(false);
        m_isShowingTutorial = false;
    }

    /// <summary>
    /// Undoes ShowTutorial's target setup for each object type; it is a coroutine because a
    /// returned UI element is reactivated one frame later.
    /// </summary>
    IEnumerator returnLayerTutorialObject()
    {
        switch (m_currentTutorialData.ObjectType)
        {
            case Tutorial.ObjectType.kGameObject:
                returnGameObjectLayer(m_currentGameObject);
                break;
            case Tutorial.ObjectType.kUI:
            case Tutorial.ObjectType.kSceneChangeEventUI:
                m_currentGameObject.transform.SetParent(m_currentUITransformParent);
                if (m_isLayoutDisable)
                {
                    var layoutGroup = m_currentUITransformParent.GetComponent<UnityEngine.UI.LayoutGroup>();
                    if (layoutGroup != null)
                    {
                        layoutGroup.enabled = true;
                    }
                }
                if (m_isContentSizeFitterDisable)
                {
                    var contentSizeFitter = m_currentUITransformParent.GetComponent<UnityEngine.UI.ContentSizeFitter>();
                    if (contentSizeFitter != null)
                    {
                        contentSizeFitter.enabled = true;
                    }
                }
                // The element is put back at its saved index, then deactivated and reactivated
                // after one frame; the flags are cleared so the next UI tutorial starts fresh.
                if (m_currentGameObject.name.Equals(m_kGoalBackStr))
                {
                    m_isLayoutDisable = false;
                    m_isContentSizeFitterDisable = false;
                    m_currentGameObject.transform.SetSiblingIndex(m_currentUISiblingIndex);
                    m_currentGameObject.SetActive(false);
                    yield return null;
                    m_currentGameObject.SetActive(true);
                }
                else if (m_isLayoutDisable || m_isContentSizeFitterDisable)
                {
                    m_isLayoutDisable = false;
                    m_isContentSizeFitterDisable = false;
                    m_currentGameObject.transform.SetSiblingIndex(m_currentUISiblingIndex);
                    m_currentGameObject.SetActive(false);
                    yield return null;
                    m_currentGameObject.SetActive(true);
                }
                break;
            case Tutorial.ObjectType.kBlock:
            case Tutorial.ObjectType.kBlocks:
                returnBlockLayer();
                break;
        }
    }

    /// <summary>
    /// kNone keys are added to the seen list and saved through UserManager; kOnce keys are added
    /// only to the in-memory list, and other types are not recorded. In every case the current key
    /// and type are reset afterwards.
    /// </summary>
    private void saveTutorialRepeatType()
    {
        if (m_currentTutorialRepeatType == Tutorial.RepeatType.kNone)
        {
            m_seenTutorialList.Add(m_currentTutorialKey);

            TMonoSingleton<UserManager>.Instance.AddReadTutorial(m_currentTutorialKey);
        }
        else if (m_currentTutorialRepeatType == Tutorial.RepeatType.kOnce)
        {
            m_seenTutorialList.Add(m_currentTutorialKey);
        }
        m_currentTutorialRepeatType = Tutorial.RepeatType.kInvaild;
        m_currentTutorialKey = 0;
    }

    /// <summary>
    /// Only the root's layer is saved, so on return the whole hierarchy gets that one layer.
    /// </summary>
    private void overGameObject(GameObject go)
    {
        m_currentLayerNum = go.layer;
        BPUtillity.SetLayerRecursively(go, TutorialMananger.KtutorialLayerNumber);
    }

    private void returnGameObjectLayer(GameObject go)
    {
        BPUtillity.SetLayerRecursively(go, m_currentLayerNum);
    }

    /// <summary>
    /// Parses OverObjectName as tile indices separated by commas or spaces, so "12, 13" gives [12,
    /// 13]; a non-numeric entry makes Int32.Parse throw.
    /// </summary>
    private void overBlock(string blockID)
    {
        char[] charsToTrim = { ',', ' ' };
        string[] arrayTile = blockID.Split(charsToTrim, System.StringSplitOptions.RemoveEmptyEntries);

        m_currentTileList.Clear();
        for (int i = 0; i < arrayTile.Length; i++)
        {
            m_currentTileList.Add(System.Int32.Parse(arrayTile[i]));
        }

        m_currentBlockList = GameManager.Instance.m_tileBoard.ChangeLayerTargetTiles(m_currentTileList, TutorialMananger.KtutorialLayerNumber);
    }
    /// <summary>
    /// Tiles go back to layer 0, whatever layer they had before.
    /// </summary>
    private void returnBlockLayer()
    {
        for (int i = 0; i < m_currentBlockList.Count; i++)
        {
            BPUtillity.SetLayerRecursively(m_currentBlockList[i], 0);
        }
        m_currentBlockList.Clear();
    }

    public bool CheckIsThisTileForTutorial(int tileIndex)
    {
        if(m_currentTileList.Contains(tileIndex))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Starts at the target's position and shifts it by a margin along the arrow axis. The margin
    /// is sprite size times scale for sprites, world rect size for UI, and 15 for blocks. For
    /// example, a kLeft arrow on a 200-wide UI element with centre pivot moves 100 to the right.
    /// </summary>
    private Vector3 getArrowPos()
    {
        Vector3 arrowOverPos = Vector3.zero;
        Vector2 arrowMarginSize = Vector2.zero;

        Vector2 tempPivot = new Vector2(0.5f, 0.5f);

        if (m_currentTutorialData.ObjectType == Tutorial.ObjectType.kGameObject)
        {
            SpriteRenderer spr = m_currentGameObject.transform.GetComponent<SpriteRenderer>();
            arrowOverPos = m_currentGameObject.transform.position;
            arrowMarginSize = new Vector2(spr.sprite.bounds.size.x * m_currentGameObject.transform.localScale.x, spr.sprite.bounds.size.y * m_currentGameObject.transform.localScale.y);
        }
        else if (m_currentTutorialData.ObjectType == Tutorial.ObjectType.kUI || m_currentTutorialData.ObjectType == Tutorial.ObjectType.kSceneChangeEventUI)
        {
            RectTransform rectTr = m_currentGameObject.transform.GetComponent<RectTransform>();
            // Using one minus the pivot measures from the pivot to the far edge; pivot x 0 with
            // width 200 gives the full 200.
            tempPivot = Vector2.one - rectTr.pivot;
            arrowOverPos = m_currentGameObject.transform.position;
            if (m_currentTutorialData.ArrowDirection == Tutorial.ArrowDirection.kBlock)
            {
                arrowMarginSize = Vector2.zero;
            }
            else
            {
                Vector3[] corners = new Vector3[4];
                rectTr.GetWorldCorners(corners);
                Vector3 rectSize = corners[2] - corners[0];
                arrowMarginSize = new Vector2(rectSize.x, rectSize.y);
            }
        }
        else if (m_currentTutorialData.ObjectType == Tutorial.ObjectType.kBlock ||
            m_currentTutorialData.ObjectType == Tutorial.ObjectType.kBlocks)
        {
            // Block arrows anchor to the tile at BlockArrowPosition, and this replaces
            // m_currentGameObject, which the kBlock touch check compares against; if no tile is
            // found, the position stays at the origin.
            m_currentGameObject = GameManager.Instance.m_tileBoard.GetTutorialTileObject(m_currentTutorialData.BlockArrowPosition);
            if (m_currentGameObject != null)
            {
                arrowOverPos = m_currentGameObject.transform.position;
            }
            arrowMarginSize = new Vector2(TutorialMananger.m_blockArrowMargin, m_blockArrowMargin);
        }

        switch (m_currentTutorialData.ArrowDirection)
        {
            case Tutorial.ArrowDirection.kLeft:
                arrowOverPos.x += arrowMarginSize.x * tempPivot.x;
                break;
            case Tutorial.ArrowDirection.kRight:
                arrowOverPos.x -= arrowMarginSize.x * tempPivot.x;
                break;
            case Tutorial.ArrowDirection.kDown:
                arrowOverPos.y += arrowMarginSize.y * tempPivot.y;
                break;
            case Tutorial.ArrowDirection.kUp:
                arrowOverPos.y -= arrowMarginSize.y * tempPivot.y;
                break;
            // kBlock moves the arrow by the full margin right and down.
            case Tutorial.ArrowDirection.kBlock:
                arrowOverPos.x += arrowMarginSize.x;
                arrowOverPos.y -= arrowMarginSize.y;
                break;
        }

        return arrowOverPos;
    }
    /// <summary>
    /// The running loop sees the flag on its next frame and ends without chaining, then restores
    /// and saves as usual.
    /// </summary>
    public void SkipTutorial()
    {
        m_skipTutorial = true;
        StopCoroutine(tutorialTouchCheck());
    }
}
