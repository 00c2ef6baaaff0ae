/*
 * Moves tiles one cell along conveyor belts each time the belt process runs, inside the partial
 * GameManager that also holds game tuning constants and board state. InitializeConveyorBelt builds
 * the belt data in a fixed order. It makes links and gathers start underlays, prunes starts that
 * another start can reach, finds an end underlay for each remaining start, then makes portal
 * objects. ConveyorBeltMovementProcess later walks each chain from its start, shifts every tile to
 * the next underlay with a tween, and either closes a loop or pushes the tail tile off the belt;
 * it then refills the board and hands off to ToyMatchProcess. All walks share the underlays'
 * m_alreadyChecked flag, so each one begins with m_tileBoard.UncheckUnderlays() and relies on that
 * flag to stop on loops.
 */
using System.Collections;
using System.Collections.Generic;
using BPCore;
using BPCore.Logic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public partial class GameManager : TMonoSingleton<GameManager>
{
    /// <summary>
    /// Filled by MakeConveyorBeltLink through FindNextUnderlay, then pruned so that no start can be
    /// reached by walking from another. After GetConveyorBeltEndPosition, m_conveyorBeltEndPosition
    /// holds exactly one entry per start in the same order, so index i of both lists describes one
    /// chain.
    /// </summary>
    public List<TileUnderlay> m_conveyorBeltStartPosition = new List<TileUnderlay>();
    public List<TileUnderlay> m_conveyorBeltEndPosition = new List<TileUnderlay>();

    private GameObject m_conveyorBeltPortals;
    private const float FlyingBalloonEffectTime = 1f;
    private const float FlyingBubbleEffectTime = 2f;

    public float m_hintTime = 4.4f;
    
    protected bool m_switchOn = false;

    public const int kStarMaxNum = 3;
    public const int kInGameItemMax = 5;
    public const int kTileColorMax = 6;

    private const float StartItemMakingDelay           = 0.5f;
    private const float AfterSpawnDelay                = 0.0f;
    private const float ToyMatchDelay                  = 0.35f;
    private const float FinalMatchSpawnDelay           = 0.35f;
    private const float ShufflePreDelay                = 0.3f;
    private const float RemainMoveToItemDelay          = 0.3f;
    private const float SuperCubeDelayPerSection       = 0.2f;
    private const float SuperCubeTileDestroyStartTime  = 1.6f;
    private const float SuperCubeEffectFullTime        = 2.5f;
    /// <summary>
    /// Durations in seconds. Of these, only the two conveyor belt values are read in this file.
    /// ConveyorBeltPreDelay is waited before any belt moves. ConveyorBeltPostDelay is both the
    /// length of every move tween and the wait after all chains are shifted, so tiles reach their
    /// cells before the board is refilled.
    /// </summary>
    private const float ConveyorBeltPreDelay           = 0.5f;
    private const float ConveyorBeltPostDelay          = 0.75f;
    private const float ItemCreationTime               = 0.2f;
    private const float TileDestroyDelay               = 0.2f;
    private const float BowlingPinDestroyDelay         = 1.3f;
    private const float MergeObjectPreDelay            = 0.2f;
    private const float MergeObjectMergeTime           = 0.2f;
    private const float IngameItemRandomBoxEffectPreDelay   = 0.87f;
    private const float IngameItemMirrorBallEffectPreDelay  = 1.1f;
    private const float IngameItemMagicHatEffectPreDelay    = 0.8f;
    private const float IngameItemColorClearPreDelay        = 0.5f;
    private const float IngameItemColorClearPostDelay       = 1f;
    private const float IngameItemHammerEffectPreDelay      = 0.87f;
    private const float BombMissileDelay = 0.2f;

    public const float SkillUseDelay    = 1f;
    public const float SkillShootTime   = 0.5f;

    private const float LeaderBonusTrailWaitTime        = 0.3f;
    private const float LeaderBonusAnimationTotalTime   = 1.5f;
    private const float LeaderBonusScoreUpdateTime      = 1f;

    public const int MoveAlertNum = 5;

    private GameState m_gameState;
    public ClearConditionChecker m_clearConditionChecker;

    private StageSpec m_currentStageSpec;
    private GameConstantsData m_gameConstData;

    public TileBoard m_tileBoard;
    public TileBackground m_tileBackground;

    public TileBoardView m_tileBoardView;
    public TileBackgroundView m_tileBackgroundView;
    public TileWrapperBoardView m_tileWrapperBoardView;
    public TileUnderlayBoardView m_tileUnderlayBoardView;
    public UnderlayObjectBoardView m_underlayObjectBoardView;
    protected bool m_inputable = false;
    protected bool m_iceTileCreatedByMagicHat;
    private int m_realCurrentScore = 0;
    private float m_elapsedTime = 0;

    public bool m_useStartItemMissile = false;
    public bool m_useStartItemBomb = false;
    public bool m_useStartItemColorCube = false;
    public IngameItemType m_currentIngameItem = IngameItemType.none;

    private ObscuredInt m_currentScore = 0;

    public Tile m_colorChangeTarget;
    protected int m_currentStarRate = 0;
    private int m_originalCurrentScore = 0;
    public int m_remainMovesForAnalytics;
    private List<GameObject> m_portalList = null;
    private TileSpawnChecker m_tileSpawnChecker = null;
    public int m_addMoveCount = 0;
    protected bool m_shuffleFailed = false;
    public float m_gameStartTime;
    public int m_oneClearItemUseCount = 0;
    public int m_colorClearItemUseCount = 0;
    public int m_colorChangerItemUseCount = 0;
    public int m_shuffleItemUseCount = 0;
    public int m_itemCreateUseCount = 0;

    public bool m_needTileBoardInitializeRetryProbReset;
    public int m_tileBoardInitializeRetryProbabMax;
    public int m_tileBoardInitializeRetryProbCurrent;

    public Dictionary<int, MultiTile> m_multiTileDict = new Dictionary<int, MultiTile>();
    public Dictionary<int, UnderlayObject> m_underlayObjectDict = new Dictionary<int, UnderlayObject>();

    public Animator m_characterAnimator = null;
    private UICurrency m_uiCurrency = null;
    private Animator m_tileBoardPivotAnimator = null;

    private int m_currentUsedMoveCountForServer;
    private int m_currentSkillUseCountForServer;

    private TopCharacterSlot m_characterSlot;
    public List<Tile> m_animatingTile = new List<Tile>();

    private PortalManager m_portalManager;

    public int m_currentStageBonusScore;
    public int m_currentStageBonusRate;

    private float m_encryptionTime = 1f;

    /// <summary>
    /// The order matters. MakeConveyorBeltLink clears both lists and gathers starts, and the
    /// pruning step must see that full start list. GetConveyorBeltEndPosition only appends, so it
    /// must follow the clear and the pruning to stay aligned with the pruned starts.
    /// </summary>
    public void InitializeConveyorBelt()
    {
        MakeConveyorBeltLink();
        VerificationConveyorBeltStartPosition();
        GetConveyorBeltEndPosition();
        MakeConveyorBeltPortalGameObject();
    }

    //////////////// Move Related ////////////////
    private void MakeConveyorBeltLink()
    {
        // This is the only place either list is cleared; GetConveyorBeltEndPosition appends
        // without clearing, so running it again without this step would duplicate ends.
        m_conveyorBeltStartPosition.Clear();
        m_conveyorBeltEndPosition.Clear();

        foreach(TileUnderlay underlay in m_tileBoard.m_tileUnderlays)
        {
            if (underlay == null)
                continue;
            else
            {
                // Only ConveyorBelt underlays trigger a FindNextUnderlay call here;
                // ConveyorBeltPortal underlays do not.
                if (underlay.m_kind != TileKind.ConveyorBelt)
                    continue;

                // The start list is empty after the clear above, so anything in it was added by an
                // earlier FindNextUnderlay call; such underlays are skipped so each start is
                // passed only once.
                if (m_conveyorBeltStartPosition.Contains(underlay))
                    continue;

                underlay.FindNextUnderlay(m_tileBoard, m_conveyorBeltStartPosition);
            }

        }
    }

    /// <summary>
    /// Drops start underlays that can be reached by walking from another start, so each chain is
    /// moved only once. On a loop, every start but the first one walked is dropped.
    /// </summary>
    private void VerificationConveyorBeltStartPosition()
    {
        // Duplicates are collected and removed after the loop, because removing from
        // m_conveyorBeltStartPosition inside the foreach would make its enumerator throw
        // InvalidOperationException.
        List<TileUnderlay> duplicateList = new List<TileUnderlay>();
        foreach (var startUnderlay in m_conveyorBeltStartPosition)
        {
            // A start already found on another start's path is not walked, since that earlier walk
            // already covers its chain.
            if (duplicateList.Contains(startUnderlay))
                continue;

            // Flags are reset for each start so one walk's marks don't cut the next walk short.
            m_tileBoard.UncheckUnderlays();
            TileUnderlay underlay = startUnderlay;
            // Stops at a chain's last underlay or when the next underlay is already marked, which
            // ends the walk on a loop. Example: starts A and C on A->B->C->D; walking from A finds
            // C in the start list, so C is dropped and only A stays. On a loop A->B->A with both
            // as starts, the walk from A adds B, marks A, moves to B, sees A marked and stops, so
            // A is kept.
            while (underlay.m_nextUnderlay != null && !underlay.m_nextUnderlay.m_alreadyChecked)
            {
                if (m_conveyorBeltStartPosition.Contains(underlay.m_nextUnderlay))
                {
                    if (!duplicateList.Contains(underlay.m_nextUnderlay))
                        duplicateList.Add(underlay.m_nextUnderlay);
                }
                underlay.m_alreadyChecked = true;
                underlay = underlay.m_nextUnderlay;
            }
        }

        if (duplicateList.Count > 0)
        {
            m_conveyorBeltStartPosition.RemoveAll(x => duplicateList.Contains(x));
        }
    }

    /// <summary>
    /// Picks one end underlay per start and appends it in the same order as the starts. A start
    /// with no previous underlay has its end found by walking next links to the last one. A start
    /// that has a previous underlay takes that previous underlay as its end without walking; on a
    /// loop this is the cell just before the start.
    /// </summary>
    private void GetConveyorBeltEndPosition()
    {
        //초기화
        m_tileBoard.UncheckUnderlays();

        foreach (var startUnderlay in m_conveyorBeltStartPosition)
        {
            if (startUnderlay.m_prevUnderlay == null)
            {
                TileUnderlay underlay = startUnderlay;
                // This test checks the current underlay's own flag, not the next one's. On A->B->C
                // the walk marks A and B and stops at C, whose next is null, so C becomes the end.
                while (underlay.m_nextUnderlay != null && !underlay.m_alreadyChecked)
                {
                    underlay.m_alreadyChecked = true;
                    underlay = underlay.m_nextUnderlay;
                }

                // Flags are cleared after each walk so the next start's walk is not stopped by
                // these marks.
                m_tileBoard.UncheckUnderlays();
                m_conveyorBeltEndPosition.Add(underlay);
                continue;
            }

            m_conveyorBeltEndPosition.Add(startUnderlay.m_prevUnderlay);
        }
    }

    /// <summary>
    /// Coroutine that shifts every tile on each belt chain forward by one underlay, then refills
    /// the board and runs ToyMatchProcess. It needs InitializeConveyorBelt to have filled
    /// m_conveyorBeltStartPosition. With no starts it ends at once, without the delays, the refill
    /// or matching.
    /// </summary>
    public IEnumerator ConveyorBeltMovementProcess()
    {
        if (m_conveyorBeltStartPosition.Count == 0)
            yield break;

        //n초 딜레이
        yield return Yielders.WaitForSeconds(ConveyorBeltPreDelay);

        //이동 진행
        m_tileBoard.UncheckUnderlays();
        // Each chain is walked from its start, carrying one tile at a time. tileBuffer is the tile
        // leaving the current cell; at each step it is placed on the next underlay, and the tile
        // that was there becomes the new tileBuffer. Underlays are marked as they are left, so a
        // loop, or a cell an earlier chain already handled, stops the walk.
        foreach (var startPosition in m_conveyorBeltStartPosition)
        {
            TileUnderlay startUnderlay = startPosition;
            TileUnderlay nextUnderlay = startUnderlay.m_nextUnderlay;

            Tile tileBuffer = m_tileBoard.GetTileAt(startUnderlay.m_row, startUnderlay.m_column);

            if(tileBuffer != null)
            {
                // The start cell is emptied first so the tile carried out of it is not also left
                // in place; on a closed loop, this emptied cell is the one that receives the last
                // tile.
                m_tileBoard.RemoveTile(tileBuffer.m_row, tileBuffer.m_column);
            }

            // Example: on a line A->B->C holding tiles a, b and c, step one puts a on B and
            // carries b. Step two puts b on C and carries c. The walk then ends with startUnderlay
            // at C and nextUnderlay null.
            while (nextUnderlay != null && !nextUnderlay.m_alreadyChecked) 
            {
                Sprite firstPortalcloseSprite = null;
                Sprite firstPortalOpenSprite = null;
                Sprite secondPortalCloseSprite = null;
                Sprite secondPortalOpenSprite = null;
                //현재 있던 위치에 포탈로 이동시 ( 시작 위치가 포탈인 경우 )
                if (startUnderlay.m_kind == TileKind.ConveyorBeltPortal) 
                {
                    if (startUnderlay.m_prevUnderlay != null && startUnderlay.m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal) //첫번째 포탈
                    {
                        Tile tileT = m_tileBoard.GetTileAt(startUnderlay.m_row, startUnderlay.m_column);
                        if (tileT != null)
                        {
                            DefaultTileView defaultTileView = tileT.m_linkedGameObject.GetComponent<DefaultTileView>();
                            if (defaultTileView != null)
                            {
                                firstPortalcloseSprite = defaultTileView.m_baseSpriteRenderer.sprite;
                                // Only normal tiles also pass their overlay sprite; other kinds
                                // that have a DefaultTileView leave that slot null.
                                if (tileT.m_kind == TileKind.normal)
                                {
                                    secondPortalOpenSprite = defaultTileView.m_overlaySpriteRenderer.sprite;
                                }
                            }
                            else
                            {
                                // Without a DefaultTileView, only IceMaker and ObjectMaker get a
                                // base sprite, fetched from TileSpriteManager with no colour and
                                // index 0; any other kind leaves the portal sprites null.
                                if(tileT.m_kind == TileKind.IceMaker)
                                {
                                    firstPortalcloseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none, 0);
                                }
                                else if (tileT.m_kind == TileKind.ObjectMaker)
                                {
                                    firstPortalcloseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.ObjectMaker, TileColorInfo.none, 0);
                                }
                                else
                                {
                                    firstPortalcloseSprite = null;
                                }
                                secondPortalOpenSprite = null;
                            }
                        }
                        startUnderlay.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(firstPortalOpenSprite, firstPortalcloseSprite, secondPortalCloseSprite, secondPortalOpenSprite);
                    }
                    else if(nextUnderlay != null && nextUnderlay.m_kind == TileKind.ConveyorBeltPortal)
                    {
                        if (tileBuffer != null)
                        {
                            DefaultTileView defaultTileView = tileBuffer.m_linkedGameObject.GetComponent<DefaultTileView>();
                            if (defaultTileView != null)
                            {
                                firstPortalOpenSprite = defaultTileView.m_baseSpriteRenderer.sprite;
                                if (tileBuffer.m_kind == TileKind.normal)
                                {
                                    secondPortalCloseSprite = defaultTileView.m_overlaySpriteRenderer.sprite;
                                }
                            }
                            else
                            {
                                if (tileBuffer.m_kind == TileKind.IceMaker)
                                {
                                    firstPortalOpenSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none, 0);
                                }
                                else if (tileBuffer.m_kind == TileKind.ObjectMaker)
                                {
                                    firstPortalOpenSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.ObjectMaker, TileColorInfo.none, 0);
                                }
                                else
                                {
                                    firstPortalOpenSprite = null;
                                }
                                secondPortalCloseSprite = null;
                            }
                        }
                        startUnderlay.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(firstPortalOpenSprite, firstPortalcloseSprite, secondPortalCloseSprite, secondPortalOpenSprite);
                    }
                }

                // Each underlay's Action fires as the walk leaves it. The underlay where the walk
                // stops fires its Action in one of the two branches after the loop.
                startUnderlay.m_linkedGameObject.GetComponent<TileUnderlayView>().Action();  //언더레이 연출 발생
                startUnderlay.m_alreadyChecked = true;

                // Read before SetTileAt overwrites this cell, because this tile is the one carried
                // on the next step.
                Tile nextTile = m_tileBoard.GetTileAt(nextUnderlay.m_row, nextUnderlay.m_column);
                if (tileBuffer != null)    //후면 타일이 있을 경우
                {
                    TileView tileView = tileBuffer.m_linkedGameObject.GetComponent<TileView>();
                    tileBuffer.m_row = nextUnderlay.m_row;
                    tileBuffer.m_column = nextUnderlay.m_column;

                    // A tile moving from one portal underlay to another has HideSprite called with
                    // the same duration as its move tween.
                    if (startUnderlay.m_kind == TileKind.ConveyorBeltPortal && nextUnderlay.m_kind == TileKind.ConveyorBeltPortal)
                    {
                        if (tileView != null)
                        {
                            tileView.HideSprite(ConveyorBeltPostDelay);
                        }
                    }

                    tileBuffer.m_linkedGameObject.transform.DOLocalMove(nextUnderlay.m_linkedGameObject.transform.localPosition, ConveyorBeltPostDelay)
                        .SetEase(Ease.Linear);          //Move
                    tileView.column = tileBuffer.m_column;
                    tileView.row = tileBuffer.m_row;

                }
                // Runs even when tileBuffer is null, in which case null is passed for the next
                // cell.
                m_tileBoard.SetTileAt(tileBuffer, nextUnderlay.m_row, nextUnderlay.m_column);
                startUnderlay = nextUnderlay;
                nextUnderlay = startUnderlay.m_nextUnderlay;
                tileBuffer = nextTile;
            }
            // nextUnderlay is still set only when the walk stopped on an already marked underlay.
            // This means the chain closed into a loop or ran into a cell handled earlier.
            if (nextUnderlay != null) //한 사이클의 끝에 다다랐을때
            {
                Sprite firstPortalcloseSprite = null;
                Sprite firstPortalOpenSprite = null;
                Sprite secondPortalCloseSprite = null;
                Sprite secondPortalOpenSprite = null;
                //현재 있던 위치에 포탈로 이동시 ( 시작 위치가 포탈인 경우 )
                if (startUnderlay.m_kind == TileKind.ConveyorBeltPortal)
                {
                    if (startUnderlay.m_prevUnderlay != null && startUnderlay.m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal) //first쪽 포탈 
                    {
                        Tile tileT = m_tileBoard.GetTileAt(startUnderlay.m_row, startUnderlay.m_column);
                        if (tileT != null)
                        {
                            DefaultTileView defaultTileView = tileT.m_linkedGameObject.GetComponent<DefaultTileView>();
                            if (defaultTileView != null)
                            {
                                firstPortalcloseSprite = defaultTileView.m_baseSpriteRenderer.sprite;
                                if (tileT.m_kind == TileKind.normal)
                                {
                                    secondPortalOpenSprite = defaultTileView.m_overlaySpriteRenderer.sprite;
                                }
                            }
                            else
                            {
                                if (tileT.m_kind == TileKind.IceMaker)
                                {
                                    firstPortalcloseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none, 0);
                                }
                                else if (tileT.m_kind == TileKind.ObjectMaker)
                                {
                                    firstPortalcloseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.ObjectMaker, TileColorInfo.none, 0);
                                }
                                else
                                {
                                    firstPortalcloseSprite = null;
                                }
                                secondPortalOpenSprite = null;
                            }
                        }
                        startUnderlay.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(firstPortalOpenSprite, firstPortalcloseSprite, secondPortalCloseSprite, secondPortalOpenSprite);
                    }
                    else if (nextUnderlay != null && nextUnderlay.m_kind == TileKind.ConveyorBeltPortal) //second쪽 포탈
                    {
                        if (tileBuffer != null)
                        {
                            DefaultTileView defaultTileView = tileBuffer.m_linkedGameObject.GetComponent<DefaultTileView>();
                            if (defaultTileView != null)
                            {
                                firstPortalOpenSprite = defaultTileView.m_baseSpriteRenderer.sprite;
                                if (tileBuffer.m_kind == TileKind.normal)
                                {
                                    secondPortalCloseSprite = defaultTileView.m_overlaySpriteRenderer.sprite;
                                }
                            }
                            else
                            {
                                if (tileBuffer.m_kind == TileKind.IceMaker)
                                {
                                    firstPortalOpenSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none, 0);
                                }
                                else if (tileBuffer.m_kind == TileKind.ObjectMaker)
                                {
                                    firstPortalOpenSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.ObjectMaker, TileColorInfo.none, 0);
                                }
                                else
                                {
                                    firstPortalOpenSprite = null;
                                }
                                secondPortalCloseSprite = null;
                            }
                        }
                        startUnderlay.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(firstPortalOpenSprite, firstPortalcloseSprite, secondPortalCloseSprite, secondPortalOpenSprite);
                    }
                }

                // If that cell holds a tile whose own row and column match it, the carried tile
                // has nowhere to go. It is destroyed after TileSpawnChecker.RemoveOnBoard is given
                // its kind and colour. Otherwise, as with a loop's start cell emptied by
                // RemoveTile at the beginning, the tile moves in just as in the walk above.
                Tile nextTile = m_tileBoard.GetTileAt(nextUnderlay.m_row, nextUnderlay.m_column);
                if (nextTile != null && nextTile.m_row == nextUnderlay.m_row && nextTile.m_column == nextUnderlay.m_column)
                {
                    if (tileBuffer != null)
                    {
                        TileSpawnChecker.RemoveOnBoard(tileBuffer.m_kind, tileBuffer.m_colorInfo);
                        tileBuffer.DestroyImmediately();
                    }
                }
                else
                {
                    if (tileBuffer != null)
                    {
                        tileBuffer.m_row = nextUnderlay.m_row;
                        tileBuffer.m_column = nextUnderlay.m_column;
                        tileBuffer.m_linkedGameObject.transform.DOLocalMove(nextUnderlay.m_linkedGameObject.transform.localPosition
                            , ConveyorBeltPostDelay).SetEase(Ease.Linear);
                        TileView tileView = tileBuffer.m_linkedGameObject.GetComponent<TileView>();
                        tileView.column = tileBuffer.m_column;
                        tileView.row = tileBuffer.m_row;

                    }
                    m_tileBoard.SetTileAt(tileBuffer, nextUnderlay.m_row, nextUnderlay.m_column);
                }


                // The last underlay of the walk was never left inside the loop, so its Action
                // fires here.
                startUnderlay.m_linkedGameObject.GetComponent<TileUnderlayView>().Action();  //언더레이 연출 발생

            }
            else  //시작 타일 = 끝 타일 즉, 1타일 벨트 // 밖으로 튕김
            {
                // Reached whenever the walk ended because the last underlay has no next link, not
                // only on one-cell belts. The tile on that final cell is pushed one cell off the
                // belt.
                startUnderlay.m_linkedGameObject.GetComponent<TileUnderlayView>().Action();  //언더레이 연출 발생

                if (tileBuffer != null)
                {
                    // Both stay -1 when m_count matches none of the listed directions. Otherwise
                    // the target is one step in the underlay's direction: up lowers the row, down
                    // raises it, left lowers the column and right raises it. For example, a
                    // right-pointing underlay at row 3, column 2 sends its tile to row 3, column
                    // 3. The plain, double and portal variants of a direction give the same step.
                    int nextUnderlayRow = -1;
                    int nextUnderlayColumn = -1;
                    if (startUnderlay.m_count == (int)TileDirectionInfo.up || startUnderlay.m_count == (int)TileDirectionInfo.doubleUp
                    || startUnderlay.m_count == (int)TileDirectionInfo.portalUp)
                    {
                        nextUnderlayRow = startUnderlay.m_row - 1;
                        nextUnderlayColumn = startUnderlay.m_column;
                    }
                    else if (startUnderlay.m_count == (int)TileDirectionInfo.down || startUnderlay.m_count == (int)TileDirectionInfo.doubleDown
                        || startUnderlay.m_count == (int)TileDirectionInfo.portalDown)
                    {
                        nextUnderlayRow = startUnderlay.m_row + 1;
                        nextUnderlayColumn = startUnderlay.m_column;
                    }
                    else if (startUnderlay.m_count == (int)TileDirectionInfo.left || startUnderlay.m_count == (int)TileDirectionInfo.doubleLeft
                        || startUnderlay.m_count == (int)TileDirectionInfo.portalLeft)
                    {
                        nextUnderlayRow = startUnderlay.m_row;
                        nextUnderlayColumn = startUnderlay.m_column - 1;
                    }
                    else if (startUnderlay.m_count == (int)TileDirectionInfo.right || startUnderlay.m_count == (int)TileDirectionInfo.doubleRight
                        || startUnderlay.m_count == (int)TileDirectionInfo.portalRight)
                    {
                        nextUnderlayRow = startUnderlay.m_row;
                        nextUnderlayColumn = startUnderlay.m_column + 1;
                    }

                    // A target that is not a valid board location destroys the tile, after
                    // TileSpawnChecker.RemoveOnBoard is given its kind and colour.
                    if (!m_tileBoard.IsValidTileLocation(nextUnderlayRow, nextUnderlayColumn))
                    {
                        TileSpawnChecker.RemoveOnBoard(tileBuffer.m_kind, tileBuffer.m_colorInfo);
                        tileBuffer.DestroyImmediately();
                    }
                    else
                    {
                        // Any tile already at the target is destroyed the same way so the pushed
                        // tile can take its place.
                        Tile existBufferTile = m_tileBoard.GetTileAt(nextUnderlayRow, nextUnderlayColumn);
                        if (existBufferTile != null)
                        {
                            TileSpawnChecker.RemoveOnBoard(existBufferTile.m_kind, existBufferTile.m_colorInfo);
                            existBufferTile.DestroyImmediately();
                        }

                        tileBuffer.m_row = nextUnderlayRow;
                        tileBuffer.m_column = nextUnderlayColumn;
                        m_tileBoard.SetTileAt(tileBuffer);
                        TileView tileView = tileBuffer.m_linkedGameObject.GetComponent<TileView>();
                        tileView.column = tileBuffer.m_column;
                        tileView.row = tileBuffer.m_row;
                        // The destination is computed from the stage size and the target row and
                        // column rather than taken from an underlay's linked object, because the
                        // target is any board cell.
                        Vector3 position = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, nextUnderlayRow, nextUnderlayColumn);
                        tileBuffer.m_linkedGameObject.transform.DOLocalMove(position, ConveyorBeltPostDelay)
                            .SetEase(Ease.Linear); //Move
                    }
                }
            }
        }
        // Runs once after every chain has been shifted. The wait below matches the length of the
        // move tweens, so all tiles reach their cells before the refill.
        ActivateBeltPortalAnimator();
        yield return Yielders.WaitForSeconds(ConveyorBeltPostDelay);

        // Gaps left by destroyed or pushed-off tiles are filled by falling tiles and new spawns.
        // The board model is updated first and the views are told afterwards.
        List<Tile> movedTiles = m_tileBoard.FillEmptyPlace();
        m_tileBoardView.FillTiles(movedTiles);

        List<Tile> spawnedTiles = m_tileBoard.SpawnNewTiles();
        m_tileBoardView.SpawnTiles(spawnedTiles);
        SpawnNewTileBelowSpawner(spawnedTiles, false);

        // With portals on the stage, the coroutine polls every frame, dropping each moved or
        // spawned tile once its Rigidbody2D reports isKinematic. It keeps looping as long as any
        // tile stays non-kinematic. Without portals it yields once through a zero-second wait.
        if (CurrentStage.HasPortal())
        {
            while (spawnedTiles.Count != 0 || movedTiles.Count != 0)
            {
                List<Tile> settedTile = spawnedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
                if (settedTile != null)
                {
                    spawnedTiles.RemoveAll(t => settedTile.Contains(t));
                }

                List<Tile> moveCompleteTile = movedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
                if (moveCompleteTile != null)
                {
                    movedTiles.RemoveAll(t => moveCompleteTile.Contains(t));
                }

                yield return null;
            }
        }
        else
        {
            yield return Yielders.WaitForSeconds(0f);
        }


        // Matching starts only after the belts and the refill are done, and this coroutine
        // finishes only when ToyMatchProcess does.
        yield return StartCoroutine(ToyMatchProcess());
    }
}
