/*
 * Coroutines on the game manager that play out what happens on the board after a match and between
 * moves. MatchViewProcessWhenItemCreated handles the tiles that merge into a newly created special
 * item. MatchViewProcess destroys matched tiles in waves ordered by destroySequence. The rest
 * handle toys reaching the bottom and ice or honey spreading. Both match coroutines collect the
 * tiles that must stay on the board into removeList, reset their destroySequence and
 * waitForDestroy, and strip them from matchedTiles, so the caller's list ends up holding only
 * tiles that were really cleared. Callers must run them with StartCoroutine and wait for them,
 * because their pacing comes from Yielders.WaitForSeconds delays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using DG.Tweening;
using ProtoBuf;
using System;
using BPProtocol;
using Stores;

public partial class GameManager : TMonoSingleton<GameManager>
{
    /// <summary>
    /// Processes tiles that merge into selectedTile. For each tile: a fixing wrapper is broken
    /// instead of the tile; otherwise a bubble and underlay are cleared, generators and switches
    /// run their own logic and stay, and other tiles are destroyed or lose a life. All but magic
    /// boxes and destroy-without-move tiles then slide onto the selected tile. After one shared
    /// effect, sound and delay, a trail flies to the goal image if the clear condition still needs
    /// the new item.
    /// </summary>
    protected IEnumerator MatchViewProcessWhenItemCreated( Tile selectedTile, List< Tile > matchedTiles, List<TileUnderlay> matchedUnderlayTiles)
    {
        // Created only when the first surviving tile is found; a null list at the end means
        // nothing survived, and the cleanup step is skipped.
        List<Tile> removeList = null;

        // Set when BowlingPinProcess returns false, which adds BowlingPinDestroyDelay to the wait
        // before the goal trail.
        bool isBowlingpinDestroyed = false;

        for (int matchedindex = 0; matchedindex < matchedTiles.Count; matchedindex++)
        {
            Tile t = matchedTiles[matchedindex];
            // The wrapper absorbs the match. When it breaks, the tile itself is kept and scored as
            // a broken Fence, so it is added to removeList rather than destroyed.
            if (HasFixingWrapper(t.m_row, t.m_column))
            {
                if (DestroyWrapper(t.m_row, t.m_column, DestroyBy.Default) != DestroyResult.Fail)
                {
                    if (removeList == null)
                        removeList = new List<Tile>();
                    removeList.Add(t);
                    m_tileBoard.RemoveTileWrapper(t.m_row, t.m_column);
                    TMonoSingleton<ScoreCalculator>.Instance.AddBrokenBlock(TileKind.Fence);
                }
            }
            else
            {
                // A tile flagged to destroy its bubble too also clears the wrapper and underlay in
                // its cell. Each step is taken only if its DestroyWrapper or DestroyUnderlay call
                // does not return Fail.
                if (t.IsDestroyBubbleToo())
                {
                    if (DestroyWrapper(t.m_row, t.m_column, DestroyBy.Default) != DestroyResult.Fail)
                    {
                        m_tileBoard.RemoveTileWrapper(t.m_row, t.m_column);
                        TMonoSingleton<ScoreCalculator>.Instance.AddBrokenBlock(TileKind.UpperlayerWrap);
                    }

                    if (DestroyUnderlay(t.m_row, t.m_column, DestroyBy.Default) != DestroyResult.Fail)
                    {
                        // The underlay is read before RemoveTileUnderlay, so the list receives the
                        // underlay that sat in this cell.
                        matchedUnderlayTiles.Add(m_tileBoard.GetTileUnderlayAt(t.m_row, t.m_column));
                        m_tileBoard.RemoveTileUnderlay(t.m_row, t.m_column);
                    }
                }
                if (t.IsGenerator())
                {
                    // A score is added only when GeneratorTileMatchProcess returns true, but the
                    // generator is kept either way.
                    if( GeneratorTileMatchProcess(t))
                    {
                        TMonoSingleton<ScoreCalculator>.Instance.AddBrokenBlock(t.m_kind);
                    }
                    if (removeList == null)
                        removeList = new List<Tile>();
                    removeList.Add(t);
                }
                else if (t.IsSwitch())
                {
                    SwitchTileMatchProcess(t);
                    if (removeList == null)
                        removeList = new List<Tile>();
                    removeList.Add(t);
                }
                else
                {
                    // Tiles that spawn another tile after destruction are not destroyed here.
                    // Apart from MagicBox, they fall through to the slide animation below.
                    if (!(t.IsSpawnAnotherTileAfterDestroy()))
                    {
                        if (t.HasMultiLife())
                        {
                            if (t.IsMultiTile())
                            {
                                // A true result keeps the pin on the board. False means it was
                                // knocked down, so the longer delay is flagged and an effect plays
                                // at the selected tile.
                                if (BowlingPinProcess(t, ref matchedTiles, ref removeList))
                                {
                                    if (removeList == null)
                                        removeList = new List<Tile>();
                                    removeList.Add(t);
                                }
                                else
                                {
                                    isBowlingpinDestroyed = true;
                                    TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.SpecialBlockCreateDuringMultiTileDelay, selectedTile.m_linkedGameObject.transform);
                                }
                            }
                            else
                            {
                                // Passes DestroyBy.ItemCreation, the same cause used for plain
                                // tiles on the other branch. A true result keeps the tile.
                                if (DetectMultiLifeTileAndProcess(t, ref matchedTiles, DestroyBy.ItemCreation))
                                {
                                    if (removeList == null)
                                        removeList = new List<Tile>();
                                    removeList.Add(t);
                                }
                            }
                        }
                        else
                        {
                            t.Destroy(DestroyBy.ItemCreation);
                        }
                    }
                    else if (t.m_kind == TileKind.MagicBox)
                    {
                        DetectMagicBoxTileAndProcess(t);
                        if (removeList == null)
                            removeList = new List<Tile>();
                        removeList.Add(t);
                        // Skips the slide animation, so the magic box stays in its cell.
                        continue;
                    }


                    if (!(t.IsDestroyWithoutMove()))
                    {
                        // Any tween already running on this transform is killed first so it cannot
                        // fight the 0.2 s slide toward the selected tile.
                        DOTween.Kill(t.m_linkedGameObject.transform);
                        t.m_linkedGameObject.transform.DOLocalMove(selectedTile.m_linkedGameObject.transform.localPosition, 0.2f).SetEase(Ease.OutSine);
                    }
                }

            }

        }

        TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.NormalTileToItem, selectedTile.m_linkedGameObject.transform);
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SpecialCreated);      

        if (removeList != null && removeList.Count > 0)
        {
            // Kept tiles are reset so they are no longer seen as scheduled for destruction, then
            // dropped from matchedTiles.
            removeList.ForEach(t => { t.destroySequence = 0; t.waitForDestroy = false; });
            matchedTiles.RemoveAll(tile => removeList.Contains(tile));
        }


        // 0.2 s matches the slide duration above, so the goal trail starts after the tiles have
        // converged.
        float tileDestroyDelay = 0.2f;
        if (isBowlingpinDestroyed)
            tileDestroyDelay += BowlingPinDestroyDelay;

        //tiledestroy & traillers
        yield return Yielders.WaitForSeconds(tileDestroyDelay);

        // Only when the clear condition counts the created item does a trail particle travel from
        // it to that goal's image in the game UI.
        if (m_clearConditionChecker.NeedThisTile(selectedTile))
        {
            UIGame uiGame = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
            Vector3 targetPosition = (uiGame == null) ? Vector3.zero : uiGame.GetGoalImagePosition(selectedTile.m_kind, selectedTile.m_colorInfo);
            GameObject effect = TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.TrailParticleAfterBlackhole, selectedTile.m_linkedGameObject.transform);
            // The random waypoint bends the 0.7 s CatmullRom path, so each trail takes a slightly
            // different curve.
            Vector3 randPosition = TileUtility.GetRandomWaypoint(selectedTile.m_linkedGameObject.transform.position, targetPosition);
            effect.transform.DOPath(new Vector3[] { randPosition, targetPosition }, 0.7f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.InOutQuart).OnComplete(() =>
            {
                // When the trail lands, it is disabled, the goal display refreshes, and an arrival
                // effect plays at the target.
                effect.SendMessage("Disable");
                uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
                TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.GoalEffectAfterBlackhole, targetPosition);
            });
        }

    }


    /// <summary>
    /// Destroys matched tiles wave by wave. Wave n holds the tiles whose destroySequence equals n.
    /// Within a wave, item tiles come first and then the rest. Each wave destroys or processes its
    /// tiles and plays the effects for specials, then updates character progress, score and star
    /// rate, and waits. The loop ends once the number of processed entries reaches the list's
    /// starting size.
    /// </summary>
    protected IEnumerator MatchViewProcess( List< Tile > matchedTiles, List<TileUnderlay> matchedUnderlayTiles)
    {

        int currentSequence = 0;
        int processCount = 0;
        List<Tile> removeList = null;
        bool isBombMissileProcess = false;
        // Captured before the loop because matchedTiles shrinks during it (CanDestroy removals and
        // the ref calls). Tiles removed that way still count, since processCount adds every entry
        // of currentDestroyTiles.
        int matchedTileCount = matchedTiles.Count;
        // Example: 5 tiles with sequences 0,0,2,2,2. Wave 0 processes 2, so processCount is 2.
        // Wave 1 is empty and continues straight to the condition, 2 < 5. Wave 2 processes 3,
        // processCount reaches 5, and the loop ends.
        do
        {
            bool isBowlingpinDestroyed = false;
            // Items are listed first so special items in a wave fire their effects before the
            // ordinary tiles of that wave.
            List<Tile> currentDestroyTiles = matchedTiles.FindAll(tile => tile.destroySequence == currentSequence && tile.IsItem() == true);
            currentDestroyTiles.AddRange(matchedTiles.FindAll(tile => tile.destroySequence == currentSequence && !tile.IsItem()));

            for (int index = 0; index < currentDestroyTiles.Count; index++)
            {
                Tile tile = currentDestroyTiles[index];
                if( tile == null)
                    continue;
                // Same wrapper rule as for item creation: a broken fixing wrapper saves the tile,
                // which is kept and scored as a Fence.
                if (HasFixingWrapper(tile.m_row, tile.m_column))
                {
                    if (DestroyWrapper(tile.m_row, tile.m_column, DestroyBy.Default) != DestroyResult.Fail)
                    {
                        if (removeList == null)
                            removeList = new List<Tile>();
                        removeList.Add(tile);
                        m_tileBoard.RemoveTileWrapper(tile.m_row, tile.m_column);
                        TMonoSingleton<ScoreCalculator>.Instance.AddBrokenBlock(TileKind.Fence);
                    }
                }
                else if (tile.IsGenerator())
                {
                    if (!GeneratorTileMatchProcess(tile))
                        currentDestroyTiles[index] = null;
                    if (removeList == null)
                        removeList = new List<Tile>();
                    removeList.Add(tile);
                }
                else if (tile.IsSwitch())
                {
                    SwitchTileMatchProcess(tile);
                    if (removeList == null)
                        removeList = new List<Tile>();
                    removeList.Add(tile);
                }
                else
                {
                    // A tile that cannot be destroyed leaves matchedTiles and gets no effect, yet
                    // it still counts toward processCount.
                    if (!tile.CanDestroy())
                    {
                        matchedTiles.Remove(tile);
                        continue;
                    }
                    if (tile.IsDestroyBubbleToo())
                    {
                        if (DestroyWrapper(tile.m_row, tile.m_column, DestroyBy.Default) != DestroyResult.Fail)
                        {
                            m_tileBoard.RemoveTileWrapper(tile.m_row, tile.m_column);
                            TMonoSingleton<ScoreCalculator>.Instance.AddBrokenBlock(TileKind.UpperlayerWrap);
                        }

                        if (DestroyUnderlay(tile.m_row, tile.m_column, DestroyBy.Default) != DestroyResult.Fail)
                        {
                            matchedUnderlayTiles.Add(m_tileBoard.GetTileUnderlayAt(tile.m_row, tile.m_column));
                            m_tileBoard.RemoveTileUnderlay(tile.m_row, tile.m_column);
                        }

                    }
                    // The kind is read before Destroy, so the effect branch below uses the kind
                    // the tile had when it was matched.
                    TileKind tilekind = tile.m_kind;
                    // Tiles that spawn a successor or have several lives are not destroyed
                    // outright. The multi-life branch below handles the latter.
                    if (!(tile.IsSpawnAnotherTileAfterDestroy() || tile.HasMultiLife()))
                    {
                        tile.Destroy();

                    }


                    if (tilekind == TileKind.special_bomb)
                    {
                        PlaySpecialBombEffect(tile);
                    }
                    else if (tilekind == TileKind.special_vertical)
                    {
                        PlaySpecialVerticalEffect(tile);
                        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SpecialMissileUsed);
                    }
                    else if (tilekind == TileKind.special_horizontal)
                    {
                        PlaySpecialHorizontalEffect(tile);
                        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SpecialMissileUsed);
                    }
                    else if (tilekind == TileKind.special_cross)
                    {
                        PlaySpecialVerticalEffect(tile);
                        PlaySpecialHorizontalEffect(tile);
                        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.ComboMissileMissile);
                    }
                    else if (tilekind == TileKind.special_bombmissile)
                    {
                        // Horizontal blast, a 0.3 s pause, then the vertical blast. The flag adds
                        // a final 0.2 s wait after all waves.
                        PlaySpecialBombMissileHorizontalEffect(tile);
                        yield return Yielders.WaitForSeconds(0.3f);
                        PlaySpecialBombMissileVerticalEffect(tile);
                        isBombMissileProcess = true;
                    }
                    else if (tilekind == TileKind.special_superbomb)
                    {
                        PlaySpecialSuperBombEffect(tile);
                        // The super bomb effect gets 0.5 s before the next tile in the wave is
                        // handled.
                        yield return Yielders.WaitForSeconds(0.5f);
                    }
                    else if (tile.HasMultiLife())
                    {
                        if (tile.IsMultiTile())
                        {
                            if (BowlingPinProcess(tile,ref matchedTiles,ref removeList))
                            {
                                if (removeList == null)
                                    removeList = new List<Tile>();
                                removeList.Add(tile);
                            }
                            else
                            {
                                isBowlingpinDestroyed = true;
                            }
                        }
                        else
                        {
                            if (DetectMultiLifeTileAndProcess(tile, ref matchedTiles))
                            {
                                if (removeList == null)
                                    removeList = new List<Tile>();
                                removeList.Add(tile);
                            }
                        }
                    }
                    else if (tilekind == TileKind.MagicBox)
                    {
                        DetectMagicBoxTileAndProcess(tile);
                        if (removeList == null)
                            removeList = new List<Tile>();
                        removeList.Add(tile);
                    }
                    else if (tilekind == TileKind.special_colorcube)
                    {
                        // Finds the tiles this cube is clearing. Its effects and their 1 s of
                        // waits play only if at least one such tile exists.
                        List<Tile> sameSequenceTiles = DetectDestroyedByCube(tile, matchedTiles);
                        if (sameSequenceTiles.Count != 0)
                        {                           

                            PlayColorCubeEffect(tile, sameSequenceTiles);

                            yield return Yielders.WaitForSeconds(0.3f);

                            PlayColorCubeExplosionEffect(tile, sameSequenceTiles);
                            yield return Yielders.WaitForSeconds(0.7f);
                        }
                    }
                }
            }
            // Counts all entries of the wave, including nulled generators and CanDestroy removals,
            // so the loop condition still converges.
            processCount += currentDestroyTiles.Count;
            currentSequence++;
            
            if (ClientDataManager.Instance.GetCurrentCharacter() != null)
                ClientDataManager.Instance.GetCurrentCharacter().MatchProgress(currentDestroyTiles);

            // An empty wave skips score, star rate and the delay. In a do-while, continue jumps to
            // the condition, so currentSequence has already advanced.
            if( currentDestroyTiles.Count > 0)
                UpdateCurrentScore(currentDestroyTiles);
            else
                continue;


            UIGame uiGame = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
            if( uiGame != null)
                uiGame.UpdateStarRate();           

            float tileDestroyDelay = 0.2f;
            if (isBowlingpinDestroyed)
                tileDestroyDelay += BowlingPinDestroyDelay;

            yield return Yielders.WaitForSeconds(tileDestroyDelay);

        } while (processCount < matchedTileCount);

        // Runs once after every wave, so tiles kept in any wave are reset and stripped from
        // matchedTiles together.
        if (removeList != null && removeList.Count > 0)
        {
            removeList.ForEach(t => { t.destroySequence = 0; t.waitForDestroy = false; });
            matchedTiles.RemoveAll(tile => removeList.Contains(tile));
        }

        if (isBombMissileProcess)
            yield return Yielders.WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Returns the tiles marked as destroyed by a cube whose cubeSequenceNum equals the cube's
    /// destroySequence, leaving out the cube itself. Example: a cube with destroySequence 2
    /// collects tiles with destroyByCube set and cubeSequenceNum 2. When none match, the list is
    /// empty, never null.
    /// </summary>
    protected List<Tile> DetectDestroyedByCube(Tile cubeTile, List<Tile> tileList)
    {
        List<Tile> cubeDestroyList = new List<Tile>();
        foreach (Tile t in tileList)
        {
            if (cubeTile == t)
                continue;
            if (!t.destroyByCube)
                continue;
            if( t.cubeSequenceNum == cubeTile.destroySequence)
                cubeDestroyList.Add(t);
        }

        return cubeDestroyList;

    }
    /// <summary>
    /// Repeats while toys sit at the bottom. Each round waits 0.35 s, destroys the toys and removes
    /// them from the board, records them for the clear condition, then refills and spawns. The
    /// check runs again because the refill can bring more toys to the bottom. It ends when
    /// CheckToyApproachAtBottom returns null or an empty list.
    /// </summary>
    protected IEnumerator ToyMatchProcess()
    {

        bool toyApproached = false;
        do
        {
            toyApproached = false;

            List<Tile> approachedToyList = m_tileBoard.CheckToyApproachAtBottom();
            if (approachedToyList != null && approachedToyList.Count > 0)
            {
                yield return Yielders.WaitForSeconds(0.35f);
                toyApproached = true;


                foreach (Tile t in approachedToyList)
                {
                    t.Destroy();
                }

                m_tileBoard.RemoveTiles(approachedToyList);


                // Records the toys against the clear condition once they are gone from the board.
                m_clearConditionChecker.AddMatchedTileResult(approachedToyList);

                TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockJewel);

                UIGame uiGame = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
                if (uiGame != null)
                    uiGame.UpdateStarRate();

                // Existing tiles fall into the gaps first, then new tiles spawn into what remains
                // at the top.
                List<Tile> movedTiles = m_tileBoard.FillEmptyPlace();
                m_tileBoardView.FillTiles(movedTiles);

                List<Tile> spawnedTiles = m_tileBoard.SpawnNewTiles();
                m_tileBoardView.SpawnTiles(spawnedTiles);
                SpawnNewTileBelowSpawner(spawnedTiles);
            }

        } while (toyApproached);
    }

    /// <summary>
    /// Spreads ice to one cell per call, preferring to convert an occupied cell over filling a
    /// blank one. If m_iceTileCreatedByMagicHat is set, the call only clears the flag and returns,
    /// so the next call spreads normally.
    /// </summary>
    protected IEnumerator IceGenerateProcess()
    {
        if (m_iceTileCreatedByMagicHat)
        {
            m_iceTileCreatedByMagicHat = false;
            yield break;
        }

        List<TileRowColumn> iceableTiles = m_tileBoard.GetIceableTiles();
        if (iceableTiles.Count == 0)
            yield break;


        List<TileRowColumn> noblankList = iceableTiles.FindAll(t => t.tile != null);
        List<TileRowColumn> blankList = iceableTiles.FindAll(t => t.tile == null);
        if (noblankList.Count > 0)
        {

            // Random.Range with integers excludes the upper bound, so the index is always from 0
            // to Count-1.
            TileRowColumn randomTileLoc = noblankList[UnityEngine.Random.Range(0, noblankList.Count)];
            // The tile's old kind and colour are taken off the spawn checker before they are
            // overwritten with Ice.
            this.TileSpawnChecker.RemoveOnBoard(randomTileLoc.tile.m_kind, randomTileLoc.tile.m_colorInfo);
            randomTileLoc.tile.m_kind = TileKind.Ice;
            randomTileLoc.tile.m_colorInfo = TileColorInfo.none;
            TileView tileView = randomTileLoc.tile.m_linkedGameObject.GetComponent<TileView>();
            tileView.Initialize(TileKind.Ice, TileColorInfo.none, randomTileLoc.row, randomTileLoc.column);
            m_clearConditionChecker.IncreaseIceCount();

            UIGame uiGame = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
            if (uiGame != null)
            {
                uiGame.UpdateGameGoal(TileKind.Ice, TileColorInfo.none);
                uiGame.UpdateStarRate();
            }
            // The spread effect plays from a neighbouring ice tile. The ice sprite is applied 0.3
            // s after that effect finishes.
            yield return StartCoroutine(ShowIceEffect(randomTileLoc.row, randomTileLoc.column));

            yield return Yielders.WaitForSeconds(0.3f);
            tileView.SetSpriteFor(randomTileLoc.tile);
        }
        else if (blankList.Count > 0)
        {
            TileRowColumn randomblankTileLoc = blankList[UnityEngine.Random.Range(0, blankList.Count)];
            // A new Ice tile is created in the blank cell. Its object is popped from the board
            // view's pool, reset, initialised and placed at its cell's position.
            Tile newTile = m_tileBoard.CreateTile(TileKind.Ice, TileColorInfo.none, 0, randomblankTileLoc.row, randomblankTileLoc.column);
            newTile.m_linkedGameObject = m_tileBoardView.Pop();
            newTile.m_linkedGameObject.SetActive(true);
            TileView tileView = newTile.m_linkedGameObject.GetComponent<TileView>();

            tileView.Reset();
            tileView.Initialize(newTile.m_kind, newTile.m_colorInfo, newTile.m_row, newTile.m_column);            

            newTile.m_linkedGameObject.transform.localPosition = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, newTile.m_row, newTile.m_column);
            // The base renderer stays hidden until the spread effect and the 0.3 s wait are over,
            // and it is shown again below.
            tileView.HideBaseRenderer();

            m_clearConditionChecker.IncreaseIceCount();

            UIGame uiGame = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
            if (uiGame != null)
            {
                uiGame.UpdateGameGoal(TileKind.Ice, TileColorInfo.none);
                uiGame.UpdateStarRate();
            }
            yield return StartCoroutine(ShowIceEffect(randomblankTileLoc.row, randomblankTileLoc.column));

            yield return Yielders.WaitForSeconds(0.3f);
            tileView.ShowBaseRenderer();
            tileView.SetSpriteFor(newTile);
        }
    }
    
    /// <summary>
    /// Spreads honey by placing an UnderlayerHoney underlay in one random cell from
    /// GetHoneyableTiles. It mirrors the blank-cell ice path, with an underlay view pooled from
    /// m_tileUnderlayBoardView.
    /// </summary>
    protected IEnumerator HoneyGenerateProcess()
    {

        List<TileRowColumn> honeyableTiles = m_tileBoard.GetHoneyableTiles();
        if (honeyableTiles.Count == 0)
            yield break;


        if (honeyableTiles.Count > 0)
        {
            TileRowColumn randomblankTileLoc = honeyableTiles[UnityEngine.Random.Range(0, honeyableTiles.Count)];
            TileUnderlay newTileUnderlay = m_tileBoard.CreateTileUnderlay(TileKind.UnderlayerHoney, TileColorInfo.none, 0, randomblankTileLoc.row, randomblankTileLoc.column);
            newTileUnderlay.m_linkedGameObject = m_tileUnderlayBoardView.Pop();
            newTileUnderlay.m_linkedGameObject.SetActive(true);
            TileUnderlayView tileView = newTileUnderlay.m_linkedGameObject.GetComponent<TileUnderlayView>();

            tileView.Reset();
            tileView.Initialize(newTileUnderlay.m_kind, newTileUnderlay.m_colorInfo, newTileUnderlay.m_row, newTileUnderlay.m_column);

            newTileUnderlay.m_linkedGameObject.transform.localPosition = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, newTileUnderlay.m_row, newTileUnderlay.m_column);
            tileView.HideBaseRenderer();

            m_clearConditionChecker.IncreaseHoneyCount();

            UIGame uiGame = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
            if (uiGame != null)
            {
                uiGame.UpdateGameGoal(TileKind.UnderlayerHoney, TileColorInfo.none);
                uiGame.UpdateStarRate();
            }

            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockIceSpread);
            // ShowHoneyEffect is not a coroutine, so the fixed 0.3 s wait below is the only pause
            // before the sprite appears.
            ShowHoneyEffect(randomblankTileLoc.row, randomblankTileLoc.column);

            yield return Yielders.WaitForSeconds(0.3f);
            tileView.ShowBaseRenderer();
            tileView.SetSprite(newTileUnderlay);
        }
    }
    /// <summary>
    /// Plays the ice spread effect from an ice tile next to the target cell. It does nothing if
    /// none is found. An IceMaker with an AnimationTileView first plays its Action animation, and
    /// the coroutine waits 0.5 s for it.
    /// </summary>
    IEnumerator ShowIceEffect(int row, int column)
    {
        Tile iceTile = m_tileBoard.FindNearIceTile(row, column);
        if (iceTile == null)
            yield break;

        if (iceTile.m_kind == TileKind.IceMaker)
        {
            AnimationTileView animationTileView = iceTile.m_linkedGameObject.GetComponent<AnimationTileView>();
            if (animationTileView != null)
            {
                animationTileView.m_animator.SetTrigger( AnimatorHash.Action);
                yield return Yielders.WaitForSeconds(0.5f);
            }
        }


        GameObject icemokeEffect = TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.Icemoke2, iceTile.m_linkedGameObject.transform);
        if ( icemokeEffect != null)
        {
            // The effect is scaled by LeaderBonusAnimationTotalTime and turned toward the target.
            // Example: a source at row 4 spreading to row 3 keeps 0 degrees, and a source at row 2
            // gets 180 degrees. Column offsets give 90 or -90 degrees. When the source matches
            // neither row nor column test, the rotation is left as ShowEffect set it.
            icemokeEffect.transform.localScale = new Vector3(LeaderBonusAnimationTotalTime, LeaderBonusAnimationTotalTime, 1);
            if ( iceTile.m_row > row)
                icemokeEffect.transform.rotation = Quaternion.Euler(0, 0, 0);
            else if (iceTile.m_row < row)
                icemokeEffect.transform.rotation = Quaternion.Euler(0, 0, 180);
            else if (iceTile.m_column > column)
                icemokeEffect.transform.rotation = Quaternion.Euler(0, 0, 90);
            else if (iceTile.m_column < column)
                icemokeEffect.transform.rotation = Quaternion.Euler(0, 0, -90);

        }

        // The sound plays even when ShowEffect returned no effect object.
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockIceSpread);
    }

    /// <summary>
    /// Same direction and scale rule as ShowIceEffect, but it starts from a neighbouring honey
    /// underlay and has no source animation, no wait and no sound.
    /// </summary>
    void ShowHoneyEffect(int row, int column)
    {

        TileUnderlay honeyTile = m_tileBoard.FindNearHoneyTile(row, column);
        if (honeyTile == null)
            return;
        GameObject icemokeEffect = TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.Icemoke2, honeyTile.m_linkedGameObject.transform);
        if (icemokeEffect != null)
        {
            icemokeEffect.transform.localScale = new Vector3(LeaderBonusAnimationTotalTime, LeaderBonusAnimationTotalTime, 1);
            if (honeyTile.m_row > row)
                icemokeEffect.transform.rotation = Quaternion.Euler(0, 0, 0);
            else if (honeyTile.m_row < row)
                icemokeEffect.transform.rotation = Quaternion.Euler(0, 0, 180);
            else if (honeyTile.m_column > column)
                icemokeEffect.transform.rotation = Quaternion.Euler(0, 0, 90);
            else if (honeyTile.m_column < column)
                icemokeEffect.transform.rotation = Quaternion.Euler(0, 0, -90);

        }

    }
    
        
}
