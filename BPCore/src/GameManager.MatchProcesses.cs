/*
 * Runs the board-side sequence that follows a player action: a super cube blast, an ordinary
 * match, a tile- or wrapper-targeting skill, or another kind of skill. Each coroutine turns input
 * off, clears the affected tiles and their wrappers and underlays, then updates score, clear
 * conditions and the goal UI. After that it refills the board and runs a fixed chain of follow-up
 * board processes, which ends in a reshuffle check. The match coroutines share m_inputable,
 * m_gameState, m_shuffleFailed and the move counter. Input is turned back on only when a chain
 * runs to its end. On an early exit for mission success, mission failure, a time bomb or a failed
 * shuffle, input stays off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBufClientData;
using System;
using PelbeLor.Library;
using DG.Tweening;
using System.Linq;

public partial class GameManager : TMonoSingleton<GameManager>
{
    #region Super Cube Match Process
    /// <summary>
    /// Clears the board in random 3x3 sections, one section every 0.2 seconds, and destroys only
    /// those cells that are also in matchedTiles. Special tiles such as generators, switches,
    /// multi-life tiles and magic boxes are kept on the board through removeList. Tiles protected
    /// by a fixing wrapper lose only the wrapper.
    /// </summary>
    protected IEnumerator SuperCubeMatchProcess(Tile selectedTile, List<Tile> matchedTiles, float preDelay)
    {
        // Set when any wrapper or underlay break, or the clear-condition checker, reports progress
        // toward a clear condition. When set, the trail effect flies to the goal UI near the end.
        var needUpdateClearConditionUI = false;
        // Underlays broken under matched tiles are collected here. Honey generation is later
        // skipped when any of them CanMakeHoney.
        var matchedUnderlayTiles = new List<TileUnderlay>();
        // Input is blocked for the whole sequence. It is restored only on the last line, when no
        // early exit has happened.
        m_inputable = false;
        yield return Yielders.WaitForSeconds(preDelay);
        EffectManager.Instance.ShowEffect(EffectType.SuperNova, selectedTile.m_linkedGameObject.transform);
        SoundManager.Instance.PlayFX(SoundType.ComboStarStar, false);
        m_tileBoardPivotAnimator.SetTrigger(AnimatorHash.RainbowHole);
        // The selected cube's own wrapper and underlay are broken before the cube itself is
        // destroyed, and only when the cube reports that bubbles are destroyed too.
        yield return Yielders.WaitForSeconds(SuperCubeTileDestroyStartTime);

        // 선택된 타일 부셔야한다?
        if (selectedTile.IsDestroyBubbleToo())
        {
            var wrapDestroyResult = DestroyWrapper(selectedTile.m_row, selectedTile.m_column,DestroyBy.SuperOrb);
            if (wrapDestroyResult != DestroyResult.Fail)
            {
                m_tileBoard.RemoveTileWrapper(selectedTile.m_row, selectedTile.m_column);
                ScoreCalculator.Instance.AddBrokenBlock(TileKind.UpperlayerWrap);

                if (wrapDestroyResult == DestroyResult.SuccessWithClearCondition)
                {
                	needUpdateClearConditionUI = true;
                }
            }

            var underlayDestroyResult = DestroyUnderlay(selectedTile.m_row, selectedTile.m_column, DestroyBy.SuperOrb);
            if (underlayDestroyResult != DestroyResult.Fail)
            {
                m_tileBoard.RemoveTileUnderlay(selectedTile.m_row, selectedTile.m_column);

                if (underlayDestroyResult == DestroyResult.SuccessWithClearCondition)
                {
                    needUpdateClearConditionUI = true;
                }
            }
        }

        // The cube is destroyed with DestroyBy.Default, while every tile it hits uses
        // DestroyBy.SuperOrb.
        selectedTile.Destroy(DestroyBy.Default);   // 죽어줘

        #region Lightning Mark
        // Created lazily, so it stays null when no tile needs to survive. That is why every later
        // Add is preceded by a null check.
        List<Tile> removeList = null;

        // Rounds up to whole 3-cell sections. For example, 9 columns give (9+2)/3 = 3 sections,
        // and 10 columns give 12/3 = 4, so the last section overhangs the board edge.
        var totalColumnLightningCount = (CurrentStageColumn + 2) / 3;
        var totalRowLightningCount = (CurrentStageRow + 2) / 3;

        // Holds one index per section, numbered row-major as sectionRow * columnSections +
        // sectionColumn, running from 0 to rowSections*columnSections-1.
        var rowColumnList = new List<int>();
        for(int i = 0; i < totalRowLightningCount; i++)
        {
            for(int j = 0; j < totalColumnLightningCount; j++)
            {
                rowColumnList.Add(i * totalColumnLightningCount + j);
            }
        }

        // Fisher-Yates shuffle. Random.Range with int arguments excludes its upper bound, so each
        // position i swaps with a random index from i to Count-1. The sections therefore strike in
        // random order with no repeats.
        for(int i = 0; i < rowColumnList.Count - 1; i++)
        {
            var temp = rowColumnList[i];
            var index = UnityEngine.Random.Range(i, rowColumnList.Count);
            rowColumnList[i] = rowColumnList[index];
            rowColumnList[index] = temp;
        }

        // Records whether a bowling pin was fully cleared. It also records the last lightning step
        // z at which that happened, and that step later lengthens the final wait.
        var isBowlingpinDestroyed = false;
        var bowlingpinDestroyTime = 0;
        

        // Sums the 0.2-second pauses between sections. The value is subtracted from
        // SuperCubeEffectFullTime, so the whole effect lasts about that long.
        float usedTime = 0.0f;
        for(int z = 0; z < rowColumnList.Count; z++)
        {
            int currentRowColumnCount = rowColumnList[z];
            // Converts the section index back to cell ranges, using the same column-section count
            // that built it. For example, index 5 on a 9x9 board gives rows 5/3*3 = 3 to 5 and
            // columns 5%3*3 = 6 to 8.
            var sectionRowStart = currentRowColumnCount / ((CurrentStageColumn + 2) / 3) * 3;
            var sectionRowEnd = sectionRowStart + 2;
            var sectionColumnStart = currentRowColumnCount % ((CurrentStageColumn + 2) / 3) * 3;
            var sectionColumnEnd = sectionColumnStart + 2;

            for (var i = sectionRowStart; i <= sectionRowEnd; i++)
            {
                for (var j = sectionColumnStart; j <= sectionColumnEnd; j++)
                {
                    // Only the middle cell of each section shows lightning, whether or not that
                    // cell holds a tile. The two effect variants alternate by strike order.
                    if (i == sectionRowStart + 1 && j == sectionColumnStart + 1)
                    {
                        if (z % 2 == 0)
                        {
                            var pos = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, i, j);
                            EffectManager.Instance.ShowEffect(EffectType.SuperNovaLightning1, pos);
                        }
                        else
                        {
                            var pos = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, i, j);
                            EffectManager.Instance.ShowEffect(EffectType.SuperNovaLightning2, pos);
                        }
                    }

                    // In an overhanging edge section, i or j can pass the stage size. Cells
                    // without a tile are skipped by the null check below.
                    var tile = m_tileBoard.GetTileAt(i, j);

                    if (tile == null) continue;
                    // Only tiles that were already chosen as matched are affected. Other tiles
                    // inside the section are left alone.
                    if (matchedTiles.Contains(tile) == false) continue;

                    // A fixing wrapper absorbs the hit. The wrapper is broken, but the tile is
                    // taken out of matchedTiles and its waitForDestroy is cleared, so the tile
                    // stays on the board.
                    if (HasFixingWrapper(tile.m_row, tile.m_column))
                    {
                        var wrapDestroyResult = DestroyWrapper(tile.m_row, tile.m_column, DestroyBy.SuperOrb);

                        if (wrapDestroyResult != DestroyResult.Fail)
                        {
                            tile.waitForDestroy = false;

                            matchedTiles.Remove(tile);
                            m_tileBoard.RemoveTileWrapper(tile.m_row, tile.m_column);
                            ScoreCalculator.Instance.AddBrokenBlock(TileKind.Fence);

                            if (wrapDestroyResult == DestroyResult.SuccessWithClearCondition)
                            {
                                needUpdateClearConditionUI = true;
                            }
                        }
                    }
                    else if (tile.IsGenerator())
                    {
                        // A generator is processed in place and added to removeList, so it is
                        // taken out of matchedTiles before RemoveTiles and is not removed. Score
                        // is counted only when GeneratorTileMatchProcess returns true.
                        if (GeneratorTileMatchProcess(tile))
                        {
                            ScoreCalculator.Instance.AddBrokenBlock(tile.m_kind);
                        }

                        if (removeList == null)
                            removeList = new List<Tile>();

                        removeList.Add(tile);
                    }
                    else if (tile.IsSwitch())
                    {
                        // Switches are triggered but kept on the board through removeList, the
                        // same way as generators.
                        SwitchTileMatchProcess(tile);

                        if (removeList == null)
                            removeList = new List<Tile>();

                        removeList.Add(tile);
                    }
                    else if (!tile.CanDestroy())
                    {
                        // Indestructible tiles are dropped from the match, so they are neither
                        // scored nor removed.
                        matchedTiles.Remove(tile);
                    }
                    else
                    {
                        // Bubble-breaking tiles take their wrapper and underlay with them. The
                        // underlay is fetched before RemoveTileUnderlay, because after removal it
                        // can no longer be looked up for the honey check.
                        if (tile.IsDestroyBubbleToo())
                        {
                            var wrapDestroyResult = DestroyWrapper(tile.m_row, tile.m_column,DestroyBy.SuperOrb);
                            if (wrapDestroyResult != DestroyResult.Fail)
                            {
                                m_tileBoard.RemoveTileWrapper(tile.m_row, tile.m_column);
                                ScoreCalculator.Instance.AddBrokenBlock(TileKind.UpperlayerWrap);

                                if (wrapDestroyResult == DestroyResult.SuccessWithClearCondition)
                                {
                                    needUpdateClearConditionUI = true;
                                }
                            }

                            var underlayDestroyResult = DestroyUnderlay(tile.m_row, tile.m_column, DestroyBy.SuperOrb);
                            if (underlayDestroyResult != DestroyResult.Fail)
                            {
                                matchedUnderlayTiles.Add(m_tileBoard.GetTileUnderlayAt(tile.m_row, tile.m_column));
                                m_tileBoard.RemoveTileUnderlay(tile.m_row, tile.m_column);

                                if (underlayDestroyResult == DestroyResult.SuccessWithClearCondition)
                                {
                                    needUpdateClearConditionUI = true;
                                }
                            }
                        }

                        // Tiles that spawn another tile after destruction skip normal destruction.
                        // Only the MagicBox kind among them is handled here.
                        if (!tile.IsSpawnAnotherTileAfterDestroy())
                        {
                            if(tile.HasMultiLife())
                            {
                                if(tile.IsMultiTile())
                                {
                                    // A true result means the bowling pin survives and is kept
                                    // through removeList. A false result means it was cleared at
                                    // this step, and the step is recorded to extend the closing
                                    // wait.
                                    if(BowlingPinProcess(tile, ref matchedTiles, ref removeList))
                                    {
                                        if (removeList == null)
                                            removeList = new List<Tile>();

                                        removeList.Add(tile);
                                    }
                                    else
                                    {
                                        isBowlingpinDestroyed = true;
                                        bowlingpinDestroyTime = z;
                                    }
                                }
                                else
                                {
                                    // A true result means the multi-life tile still has life left,
                                    // so it is kept on the board instead of being removed.
                                    if(DetectMultiLifeTileAndProcess(tile, ref matchedTiles, DestroyBy.SuperOrb))
                                    {
                                        if (removeList == null)
                                            removeList = new List<Tile>();

                                        removeList.Add(tile);
                                    }
                                }
                            }
                            else
                            {
                                // Single-life tiles are destroyed right away. They stay in
                                // matchedTiles and are taken off the board later by RemoveTiles.
                                tile.Destroy(DestroyBy.SuperOrb);
                            }
                        }
                        else
                        {
                            // A magic box is always kept through removeList. Its process can also
                            // report clear-condition progress.
                            if (tile.m_kind == TileKind.MagicBox)
                            {
                                var needUpdateScrollRate = DetectMagicBoxTileAndProcess(tile, DestroyBy.SuperOrb);
                                if(needUpdateScrollRate)
                                {
                                    needUpdateClearConditionUI = true;
                                }

                                if (removeList == null)
                                    removeList = new List<Tile>();

                                removeList.Add(tile);
                            }
                        }
                    }
                }
            }

            yield return Yielders.WaitForSeconds(0.2f);
            usedTime += 0.2f;
        }
        #endregion
        // The remaining time of the full effect. For example, if a bowling pin was cleared at step
        // z = 8, the wait grows by 0.2 * (8 - 5) = 0.6 seconds. Clears at step 5 or earlier add
        // nothing.
        var destroyDelayTime = SuperCubeEffectFullTime - usedTime;
        if(isBowlingpinDestroyed && bowlingpinDestroyTime > 5)
        {
            destroyDelayTime += 0.2f * (bowlingpinDestroyTime - 5);
        }
        yield return Yielders.WaitForSeconds(destroyDelayTime);

        // Survivors get their destroy flags reset and are taken out of matchedTiles. Scoring,
        // RemoveTiles and the clear-condition checker then see only tiles that are actually gone.
        if (removeList != null && removeList.Count > 0)
        {
            removeList.ForEach(t => {
                t.destroySequence = 0;
                t.waitForDestroy = false;
            });
            matchedTiles.RemoveAll(tile => removeList.Contains(tile));
        }

        if(ClientDataManager.Instance.GetCurrentCharacter() != null)
        {
            ClientDataManager.Instance.GetCurrentCharacter().MatchProgress(matchedTiles);
        }

        UpdateCurrentScore(matchedTiles);
        // The position is read before RemoveTiles, because the trail effect starts from the cube's
        // spot once the board no longer holds the matched tiles.
        var selectedTilePosition = selectedTile.m_linkedGameObject.transform.position;
        m_tileBoard.RemoveTiles(matchedTiles);
        // 죽은 애들 판단해
        var result = m_clearConditionChecker.AddMatchedTileResult(matchedTiles);
        if (!needUpdateClearConditionUI)
        {
            needUpdateClearConditionUI = result;
        }
        m_clearConditionChecker.MoveForward();
        // A super cube counts as one move for both the clear-condition checker and the count
        // reported to the server.
        m_currentUsedMoveCountForServer++;

        var uiGame = (UIGame)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
        if(uiGame != null)
        {
            if (needUpdateClearConditionUI)
            {
                var targetPosition = uiGame == null ? UnityEngine.Vector3.zero : uiGame.GetGoalCenterPosition();
                var effect = EffectManager.Instance.ShowEffect(EffectType.TrailParticleAfterBlackhole, selectedTilePosition);
                var randomWaypointPosition = TileUtility.GetRandomWaypoint(selectedTilePosition, targetPosition);
                // The trail curves through a random waypoint and reaches the goal in 0.7 seconds.
                // The goal UI refreshes only in OnComplete, so the count changes when the trail
                // lands.
                effect.transform.DOPath(new Vector3[] { randomWaypointPosition, targetPosition }, 0.7f, PathType.CatmullRom, PathMode.TopDown2D, 10)
                    .SetEase(Ease.InQuad)
                    .OnComplete(() =>
                    {
                        effect.SendMessage("Disable");
                        uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
                        EffectManager.Instance.ShowEffect(EffectType.GoalEffectAfterBlackhole, targetPosition);
                    });
            }

            uiGame.UpdateStarRate();
            uiGame.UpdateMoveText();
        }

        // 타일 옮겨
        List<Tile> movedTiles = m_tileBoard.FillEmptyPlace();
        m_tileBoardView.FillTiles(movedTiles);

        // 타일 스폰해
        List<Tile> spawnedTiles = m_tileBoard.SpawnNewTiles();
        // Spawning runs after FillEmptyPlace, so new tiles fill only the gaps left after the
        // existing tiles have dropped.
        m_tileBoardView.SpawnTiles(spawnedTiles);
        SpawnNewTileBelowSpawner(spawnedTiles, false);

        ShowMatchResult(matchedTiles.Count);

        // 포탈 스테이지면 떨어지는 동안 대기해야할 듯.
        if (CurrentStage.HasPortal())
        {
            // On portal stages, tiles fall under physics. The loop polls each frame and drops each
            // moved or spawned tile whose Rigidbody2D has become kinematic, which is taken to mean
            // it has settled. The chain continues only when both lists are empty.
            while(spawnedTiles.Count != 0 || movedTiles.Count != 0)
            {
                var settedTile = spawnedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
                if(settedTile != null)
                    spawnedTiles.RemoveAll(t=> settedTile.Contains(t));

                var moveCompleteTile = movedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
                if(moveCompleteTile != null)
                    movedTiles.RemoveAll(t=> moveCompleteTile.Contains(t));

                yield return null;
            }
        }
        else
        {
            yield return Yielders.WaitForSeconds(0.0f);
        }

        // The follow-up processes run one after another, each awaited in full. The conveyor
        // direction depends on whether the switch is on.
        yield return StartCoroutine(ToyMatchProcess());
        yield return StartCoroutine(UnderlayObjectRevealProcess());
        
        if (!m_switchOn)
        {
            yield return StartCoroutine( ConveyorBeltMovementProcess());
        }
        else
        {
            yield return StartCoroutine(ConveyorBeltMovementProcessReverse());
        }

        // On mission success the coroutine ends here. Input stays off, and the remaining board
        // processes are skipped.
        var missionSuccess = CheckMissionSuccess();
        if (missionSuccess)
        {
            yield break;
        }

        // Ice generation runs only when no matched tile CanMakeIce, and honey generation only when
        // no broken underlay CanMakeHoney.
        if(matchedTiles.Find(t => t.CanMakeIce()) == null)
        {
            yield return StartCoroutine(IceGenerateProcess());
        }

        if (matchedUnderlayTiles.Find(t => t.CanMakeHoney()) == null)
        {
            yield return StartCoroutine(HoneyGenerateProcess());
        }
        UpdateColorChanger(spawnedTiles);

        yield return StartCoroutine(SwitchTileProcess());

        yield return StartCoroutine(GeneratorTileProcess());

        // A time bomb that ran out ends the game before any mission-failure or shuffle check.
        if(!UpdateTimeBomb(spawnedTiles, out var timeOutTile))
        {
            GameOver(spawnedTiles, timeOutTile);
            yield break;
        }

        if(CheckMissionFailed())
        {
            yield break;
        }

        // The shuffle runs last, after every board change, so the check for available matches sees
        // the final layout.
        yield return StartCoroutine(ShuffleProcess());

        if (m_shuffleFailed)
        {
            yield break;
        }

        UpdateTileOverlayState();

        yield return StartCoroutine(PassiveSkillProcess());
        m_inputable = true;
    }

    /// <summary>
    /// Reshuffles the board when no match is possible. It allows at most 3 shuffles: the do-while
    /// shuffles with failCount at 0, 1 and 2, and on a fourth pass with failCount at 3 it calls
    /// GameOver instead. Callers read m_shuffleFailed right after awaiting this coroutine.
    /// </summary>
    private IEnumerator ShuffleProcess()
    {
        // The flag is reset on every call, so a failure from an earlier run cannot stop a later
        // chain.
        m_shuffleFailed = false;

        if (m_tileBoard.FindMatchTiles() == false)
        {
            SoundManager.Instance.PlayFX(SoundType.BlockRealocateInform, false);
            yield return Yielders.WaitForSeconds(0.3f);

            int failCount = 0;
            do
            {
                if(failCount >= 3)
                {
                    GameOver(null, null);
                    m_shuffleFailed = true;
                    yield break;
                }
                m_tileBoard.Shuffle();
                SoundManager.Instance.PlayFX(SoundType.BlockRealocateAction, false);
                yield return StartCoroutine(m_tileBoardView.Shuffle(m_tileBoard));
                failCount++;
            } while (m_tileBoard.FindMatchTiles() == false);
        }
    }
    #endregion


    #region Match Process
    // 노멀, 십자, 광역, 등등..
    protected IEnumerator MatchProcess(Tile selectedTile, List<Tile> matchedTiles, float preDelay, int destroySequence)
    {
        // Handles ordinary matches. MatchDestroyProcess decides which tiles break and whether the
        // combination creates an item. The item is placed after the matched tiles are removed and
        // before gaps are filled, so falling tiles stop on top of it.
        var matchedUnderlayTiles = new List<TileUnderlay>();
        m_inputable = false;

        yield return Yielders.WaitForSeconds(preDelay);

        var uiGame = (UIGame)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);

        // 몇몇 조합은 아이템 생성..해야함.
        var itemCreated = MatchDestroyProcess(selectedTile, ref matchedTiles, destroySequence);
        // When an item is created, this branch updates character progress, score and star rate
        // itself. The plain branch leaves those updates to whatever MatchViewProcess does.
        if (itemCreated)
        {
            yield return StartCoroutine(MatchViewProcessWhenItemCreated(selectedTile, matchedTiles, matchedUnderlayTiles));
            if (ClientDataManager.Instance.GetCurrentCharacter() != null)
            {
                ClientDataManager.Instance.GetCurrentCharacter().MatchProgress(matchedTiles);
            }

            UpdateCurrentScore(matchedTiles);
            if (uiGame != null)
            {
                uiGame.UpdateStarRate();
            }
        }
        else // 그냥 일반 기본 콤보 매치
        {
            yield return StartCoroutine(MatchViewProcess(matchedTiles, matchedUnderlayTiles));
        }

        // Removal, clear-condition recording and the move count happen only after the view process
        // has finished animating.
        m_tileBoard.RemoveTiles(matchedTiles);
        m_clearConditionChecker.AddMatchedTileResult(matchedTiles);
        m_clearConditionChecker.MoveForward();
        m_currentUsedMoveCountForServer++;

        if (uiGame != null)
        {
            // Only a bomb-missile match refreshes the goal UI here. Other matches do not call
            // UpdateGameGoal in this method.
            if(selectedTile.m_kind == TileKind.special_bombmissile)
            {
                uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
            }
            uiGame.UpdateMoveText();
        }

        // 몇몇 조합은 아이템 생성..해야함.
        if (itemCreated)
        {
            // The item's strength comes from ValidTileCountInList, counted on the final
            // matchedTiles list.
            var item = m_tileBoard.CreateItem(selectedTile, ValidTileCountInList(matchedTiles));
            m_tileBoardView.CreateItem(item, item.m_colorInfo);
        }

        // 타일 옮겨
        List<Tile> movedTiles = m_tileBoard.FillEmptyPlace();
        m_tileBoardView.FillTiles(movedTiles);

        // Overlay state is refreshed between the drop and the spawn, so it reflects tile positions
        // after the fall.
        UpdateTileOverlayStateOnDrop();

        // 타일 스폰해
        List<Tile> spawnedTiles = m_tileBoard.SpawnNewTiles();
        m_tileBoardView.SpawnTiles(spawnedTiles);
        SpawnNewTileBelowSpawner(spawnedTiles, false);

        ShowMatchResult(matchedTiles.Count);

        // 포탈 스테이지면 떨어지는 동안 대기해야할 듯.
        if (CurrentStage.HasPortal())
        {
            while(spawnedTiles.Count != 0 || movedTiles.Count != 0)
            {
                var settedTile = spawnedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
                if(settedTile != null)
                    spawnedTiles.RemoveAll(t=> settedTile.Contains(t));

                var moveCompleteTile = movedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
                if(moveCompleteTile != null)
                    movedTiles.RemoveAll(t=> moveCompleteTile.Contains(t));

                yield return null;
            }
        }
        else
        {
            yield return Yielders.WaitForSeconds(0.0f);
        }

        yield return StartCoroutine(ToyMatchProcess());
        yield return StartCoroutine(UnderlayObjectRevealProcess());

        // 위치 교환이 있으면 먼저 진행 해야함.
        yield return StartCoroutine(LocationChangeProcess());

        if (!m_switchOn)
        {
            yield return StartCoroutine(ConveyorBeltMovementProcess());
        }
        else
        {
            yield return StartCoroutine(ConveyorBeltMovementProcessReverse());
        }

        // The rest of the chain matches the super cube sequence: early exits leave input off, and
        // only a full run reaches the PassiveSkillProcess and re-enables input.
        var missionSuccess = CheckMissionSuccess();
        if (missionSuccess)
        {
            yield break;
        }

        if(matchedTiles.Find(t => t.CanMakeIce()) == null)
        {
            yield return StartCoroutine(IceGenerateProcess());
        }

        if (matchedUnderlayTiles.Find(t => t.CanMakeHoney()) == null)
        {
            yield return StartCoroutine(HoneyGenerateProcess());
        }
        UpdateColorChanger(spawnedTiles);

        yield return StartCoroutine(SwitchTileProcess());

        yield return StartCoroutine(GeneratorTileProcess());

        if(!UpdateTimeBomb(spawnedTiles, out var timeOutTile))
        {
            GameOver(spawnedTiles, timeOutTile);
            yield break;
        }

        if(CheckMissionFailed())
        {
            yield break;
        }

        yield return StartCoroutine(ShuffleProcess());

        if (m_shuffleFailed)
        {
            yield break;
        }

        UpdateTileOverlayState();

        yield return StartCoroutine(PassiveSkillProcess());
        m_inputable = true;
    }
    

    /// <summary>
    /// Applies a tile-targeting skill. Unlike MatchProcess, it never calls MoveForward or
    /// increments m_currentUsedMoveCountForServer, and it skips the conveyor, ice, honey, switch,
    /// generator, time-bomb and passive-skill steps.
    /// </summary>
    protected IEnumerator SkillMatchProcess(Skill currentSkill, List<Tile> matchedTiles, float preDelay, int destroySequence = 0)
    {
        var matchedUnderlayTiles = new List<TileUnderlay>();
        m_inputable = false;
        // The game state stays SkillProcessing until one of the two successful endings sets it
        // back to Playing. Early exits leave it as SkillProcessing.
        m_gameState = global::GameState.SkillProcessing;

        // The two waits add up to preDelay. The character shot starts 0.5 seconds before the tiles
        // react.
        yield return Yielders.WaitForSeconds(preDelay - 0.5f);
        ShootCharacterToTiles(matchedTiles, null, null);
        yield return Yielders.WaitForSeconds(0.5f);

        var uiGame = (UIGame)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);

        // Non-destroy skills change tiles in place. MakeWrapper puts the skill's wrapper kind and
        // color on each target. Any other skill only redraws each tile's sprite from its current
        // data.
        if (!currentSkill.IsDestroySkill())
        {
            if(currentSkill is MakeWrapper)
            {
                foreach(var tile in matchedTiles)
                {
                    AddNewWrapper(currentSkill.TargetTile, currentSkill.TargetTileColor, 0, tile.m_row, tile.m_column);
                    EffectManager.Instance.ShowEffect(EffectType.SkillTargetEffect, tile.m_linkedGameObject.transform);
                }
            }
            else
            {
                foreach(var tile in matchedTiles)
                {
                    tile.m_linkedGameObject.GetComponent<TileView>().SetSpriteFor(tile);
                    EffectManager.Instance.ShowEffect(EffectType.SkillTargetEffect, tile.m_linkedGameObject.transform);
                }
            }

            if (uiGame != null)
            {
                uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
                uiGame.UpdateStarRate();
            }

            // No tiles were removed, so the board is not refilled. It goes straight to the mission
            // and shuffle checks.
            if (CheckMissionSuccess())
                yield break;

            yield return StartCoroutine(ShuffleProcess());

            if (m_shuffleFailed)
                yield break;

            UpdateTileOverlayState();
            m_gameState = global::GameState.Playing;
            m_inputable = true;
            yield break;
        }

        foreach (var t in matchedTiles)
        {
            EffectManager.Instance.ShowEffect(EffectType.SkillTargetEffect, t.m_linkedGameObject.transform);
        }
        // A null selected tile is passed in, and the item-creation result is ignored, so a skill
        // never creates an item.
        MatchDestroyProcess(null, ref matchedTiles, destroySequence);
        yield return StartCoroutine(MatchViewProcess(matchedTiles, matchedUnderlayTiles));

        m_tileBoard.RemoveTiles(matchedTiles);

        // Destroyed tiles count toward clear conditions, but MoveForward is not called, so the
        // skill does not use up a move.
        m_clearConditionChecker.AddMatchedTileResult(matchedTiles);
        if (uiGame != null)
        {
            uiGame.UpdateMoveText();
        }

        // 타일 옮겨
        List<Tile> movedTiles = m_tileBoard.FillEmptyPlace();
        m_tileBoardView.FillTiles(movedTiles);
        // The same drop, spawn and portal-settle sequence as in MatchProcess, so the board is full
        // again before the mission checks.
        UpdateTileOverlayStateOnDrop();
        List<Tile> spawnedTiles = m_tileBoard.SpawnNewTiles();
        m_tileBoardView.SpawnTiles(spawnedTiles);
        SpawnNewTileBelowSpawner(spawnedTiles,false);
        ShowMatchResult(matchedTiles.Count);

        // 포탈 스테이지면 떨어지는 동안 대기해야할 듯.
        if (CurrentStage.HasPortal())
        {
            while(spawnedTiles.Count != 0 || movedTiles.Count != 0)
            {
                var settedTile = spawnedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
                if(settedTile != null)
                    spawnedTiles.RemoveAll(t=> settedTile.Contains(t));

                var moveCompleteTile = movedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
                if(moveCompleteTile != null)
                    movedTiles.RemoveAll(t=> moveCompleteTile.Contains(t));

                yield return null;
            }
        }
        else
        {
            yield return Yielders.WaitForSeconds(0.0f);
        }

        yield return StartCoroutine(ToyMatchProcess());
        yield return StartCoroutine(UnderlayObjectRevealProcess());

        // The chain is shorter here: after the toy and underlay-reveal processes it goes directly
        // to the mission checks and the shuffle.
        var missionSuccess = CheckMissionSuccess();
        if (missionSuccess)
        {
            yield break;
        }

        if(CheckMissionFailed())
        {
            yield break;
        }

        yield return StartCoroutine(ShuffleProcess());

        if (m_shuffleFailed)
        {
            yield break;
        }

        UpdateTileOverlayState();

        m_gameState = global::GameState.Playing;
        m_inputable = true;
    }

    /// <summary>
    /// Wrapper-targeting skill. Wrappers are broken only when the skill is a destroy skill.
    /// Otherwise the targets only get the effect, and the chain goes on to the shuffle.
    /// </summary>
    protected IEnumerator SkillMatchProcess(Skill skill, List<TileWrapper> matchedTileWrappers, float preDelay, int destroySequence = 0)
    {
        m_inputable = false;
        m_gameState = global::GameState.SkillProcessing;

        yield return Yielders.WaitForSeconds(preDelay - 0.5f);
        ShootCharacterToTiles(null, matchedTileWrappers, null);
        yield return Yielders.WaitForSeconds(0.5f);

        foreach (var t in matchedTileWrappers)
        {
            EffectManager.Instance.ShowEffect(EffectType.SkillTargetEffect, t.m_linkedGameObject.transform);
        }

        if (skill.IsDestroySkill())
        {
            // The 0.7-second wait lets the break effects play before the wrappers are removed from
            // the board data.
            MatchDestroyProcess(ref matchedTileWrappers);
            yield return Yielders.WaitForSeconds(0.7f);
            m_tileBoard.RemoveTileWrappers(matchedTileWrappers);
            if (CheckMissionSuccess() || CheckMissionFailed())
            {
                yield break;
            }
        }

        // Also reached by non-destroy skills, and by destroy skills that neither won nor lost the
        // stage, without any board refill. Wrapper removal does not move tiles.
        yield return StartCoroutine(ShuffleProcess());

        if (m_shuffleFailed)
        {
            yield break;
        }

        UpdateTileOverlayState();

        // The result popup uses the number of targeted wrappers, and it is shown only after a
        // successful shuffle.
        ShowMatchResult(matchedTileWrappers.Count);

        m_gameState = global::GameState.Playing;
        m_inputable = true;
    }

    /// <summary>
    /// Runs a skill's own Activate coroutine with input locked and the state set to
    /// SkillProcessing. Both are restored only after the skill has finished.
    /// </summary>
    protected IEnumerator EtcSkillProcess(Skill currentSkill)
    {
        m_inputable = false;
        m_gameState = global::GameState.SkillProcessing;
        
        yield return StartCoroutine(currentSkill.Activate());

        m_gameState = global::GameState.Playing;
        m_inputable = true;
    }
    #endregion
}
