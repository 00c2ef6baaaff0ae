/*
 * Shifts every tile on each conveyor belt one underlay backward and plays the visual effects for
 * special tiles, color cubes, cleaners and generator tiles. ConveyorBeltMovementProcessReverse
 * starts at each belt's end underlay and follows m_prevUnderlay links, moving each tile into the
 * previous cell. Portal underlays get fake sprites so a tile appears to cross between linked
 * portals. After the walk it triggers the portal animators, refills and spawns tiles, and chains
 * into ToyMatchProcess. MakeConveyorBeltPortalGameObject has to build m_conveyorBeltPortals before
 * ActivateBeltPortalAnimator runs, because that method iterates the container's children. The
 * effect methods spawn effects through EffectManager, move them with DOTween and fire triggers on
 * m_tileBoardPivotAnimator.
 */
using DG.Tweening;
using PelbeLor.Library;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public partial class GameManager : TMonoSingleton<GameManager>
{
	/// <summary>
	/// Coroutine for one backward belt step. If there are no belt end positions, it returns at once
	/// and ToyMatchProcess is never started from here.
	/// </summary>
	public IEnumerator ConveyorBeltMovementProcessReverse()
	{
		if (m_conveyorBeltEndPosition.Count == 0)
			yield break;

		yield return Yielders.WaitForSeconds(0.5f);

		// Clears every m_alreadyChecked flag, so the loop below can tell which underlays of a
		// circular belt it has already shifted.
		m_tileBoard.UncheckUnderlays();
		var endPositionEnumerator = m_conveyorBeltEndPosition.GetEnumerator();
		while (endPositionEnumerator.MoveNext())
		{
			var underlay = endPositionEnumerator.Current;
			var prevUnderlay = underlay.m_prevUnderlay;
			// targetTile is the tile being carried back. The end cell is emptied first, so moving
			// its tile into the previous cell leaves no second reference behind.
			var targetTile = m_tileBoard.GetTileAt(underlay.m_row, underlay.m_column);
					
			if (targetTile != null)
				m_tileBoard.RemoveTile(targetTile.m_row, targetTile.m_column);

			// Each pass moves targetTile from underlay into prevUnderlay and then steps one link
			// back. The tile that was in prevUnderlay becomes the next targetTile. The loop stops
			// at the first underlay of an open belt, where prevUnderlay is null, or when it
			// reaches an underlay already shifted on a closed belt.
			while (prevUnderlay != null && !prevUnderlay.m_alreadyChecked)
			{
				Sprite srcSprite = null;
				Sprite targetSprite = null;
				Sprite targetOverlaySprite = null;
				Sprite srcOverlaySprite = null;
				// Sprites are gathered only on portal underlays. If the next underlay is a portal,
				// the tile now in this cell supplies the source sprites. If the previous underlay
				// is a portal, targetTile supplies the target sprites. In both cases the base
				// sprite comes from DefaultTileView, plus the overlay for normal tiles only. Tiles
				// without that view fall back to the IceMaker or ObjectMaker base sprite, or to
				// null.
				if (underlay.m_kind == TileKind.ConveyorBeltPortal)
				{
					if (underlay.m_nextUnderlay != null && underlay.m_nextUnderlay.m_kind == TileKind.ConveyorBeltPortal) {
						var currentTile = m_tileBoard.GetTileAt(underlay.m_row, underlay.m_column);
						if (currentTile != null) {
							DefaultTileView view = currentTile.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (view != null) {
								srcSprite = view.m_baseSpriteRenderer.sprite;
								if (currentTile.m_kind == TileKind.normal) {
									srcOverlaySprite = view.m_overlaySpriteRenderer.sprite;
								}
							} else {
								if (currentTile.m_kind == TileKind.IceMaker) {
									srcSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none, 0);
								} else if (currentTile.m_kind == TileKind.ObjectMaker) {
									srcSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.ObjectMaker, TileColorInfo.none, 0);
								} else {
									srcSprite = null;
								}
								srcOverlaySprite = null;
							}
						}
						underlay.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(targetSprite, srcSprite, targetOverlaySprite, srcOverlaySprite);
					} else if (underlay.m_prevUnderlay != null && underlay.m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal) {
						if (targetTile != null) {
							DefaultTileView view = targetTile.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (view != null) {
								targetSprite = view.m_baseSpriteRenderer.sprite;
								if (targetTile.m_kind == TileKind.normal) {
									targetOverlaySprite = view.m_overlaySpriteRenderer.sprite;
								}
							} else {
								if (targetTile.m_kind == TileKind.IceMaker) {
									targetSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none, 0);
								} else if (targetTile.m_kind == TileKind.ObjectMaker) {
									targetSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.ObjectMaker, TileColorInfo.none, 0);
								} else {
									targetSprite = null;
								}
								targetOverlaySprite = null;
							}
						}
						underlay.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(targetSprite, srcSprite, targetOverlaySprite, srcOverlaySprite);
					}
				}
                
				underlay.m_linkedGameObject.GetComponent<TileUnderlayView>().ActionReverse();

				// Marks the underlay whose tile has just been handed on. On a closed belt the walk
				// ends when it comes back to this underlay.
				underlay.m_alreadyChecked = true;
				// The occupant of the previous cell is read before it is overwritten, so it can be
				// carried one step further on the next pass.
				Tile savedTile = m_tileBoard.GetTileAt(prevUnderlay.m_row, prevUnderlay.m_column);
				if(targetTile!=null)
				{
					var targetTileView = targetTile.m_linkedGameObject.GetComponent<TileView>();
					targetTile.m_row = prevUnderlay.m_row;
					targetTile.m_column = prevUnderlay.m_column;
					// Moving from one portal to its linked portal hides the real tile for the
					// length of the tween, while the underlay's fake sprite shows the crossing.
					if(underlay.m_kind == TileKind.ConveyorBeltPortal
						&& prevUnderlay.m_kind == TileKind.ConveyorBeltPortal
						&& targetTileView != null)
					{
						targetTileView.HideSprite(ConveyorBeltPostDelay);
					}	
					targetTile.m_linkedGameObject.transform.DOLocalMove(prevUnderlay.m_linkedGameObject.transform.localPosition, ConveyorBeltPostDelay).SetEase(Ease.Linear);
					targetTileView.column = targetTile.m_column;
					targetTileView.row = targetTile.m_row;
				}
				// This runs whether or not targetTile is null, so an empty cell moves backward the
				// same way a tile does.
				m_tileBoard.SetTileAt(targetTile, prevUnderlay.m_row, prevUnderlay.m_column);

				underlay = prevUnderlay;
				prevUnderlay = underlay.m_prevUnderlay;
				targetTile = savedTile;
			}

			// Reached only when the walk stopped at an already-checked underlay, which means the
			// belt is a closed loop. The last carried tile has to go into that underlay's cell.
			if(prevUnderlay != null)
			{
				Sprite srcSprite = null;
				Sprite targetSprite = null;
				Sprite targetOverlaySprite = null;
				Sprite srcOverlaySprite = null;
				if (underlay.m_kind == TileKind.ConveyorBeltPortal)
				{
					if (underlay.m_nextUnderlay != null && underlay.m_nextUnderlay.m_kind == TileKind.ConveyorBeltPortal) {
						var currentTile = m_tileBoard.GetTileAt(underlay.m_row, underlay.m_column);
						if (currentTile != null) {
							DefaultTileView view = currentTile.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (view != null) {
								srcSprite = view.m_baseSpriteRenderer.sprite;
								if (currentTile.m_kind == TileKind.normal) {
									srcOverlaySprite = view.m_overlaySpriteRenderer.sprite;
								}
							} else {
								if (currentTile.m_kind == TileKind.IceMaker) {
									srcSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none, 0);
								} else if (currentTile.m_kind == TileKind.ObjectMaker) {
									srcSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.ObjectMaker, TileColorInfo.none, 0);
								} else {
									srcSprite = null;
								}
								srcOverlaySprite = null;
							}
						}
						underlay.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(targetSprite, srcSprite, targetOverlaySprite, srcOverlaySprite);
					} else if (underlay.m_prevUnderlay != null && underlay.m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal) {
						if (targetTile != null) {
							DefaultTileView view = targetTile.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (view != null) {
								targetSprite = view.m_baseSpriteRenderer.sprite;
								if (targetTile.m_kind == TileKind.normal) {
									targetOverlaySprite = view.m_overlaySpriteRenderer.sprite;
								}
							} else {
								if (targetTile.m_kind == TileKind.IceMaker) {
									targetSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none, 0);
								} else if (targetTile.m_kind == TileKind.ObjectMaker) {
									targetSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.ObjectMaker, TileColorInfo.none, 0);
								} else {
									targetSprite = null;
								}
								targetOverlaySprite = null;
							}
						}
						underlay.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(targetSprite, srcSprite, targetOverlaySprite, srcOverlaySprite);
					}
				}
				
				var fillTile = m_tileBoard.GetTileAt(prevUnderlay.m_row, prevUnderlay.m_column);
				// If a tile already sits at exactly that cell, the carried tile has nowhere to go.
				// It is destroyed and removed from the TileSpawnChecker counts.
				if (fillTile!=null && fillTile.m_row == prevUnderlay.m_row && fillTile.m_column == prevUnderlay.m_column)
				{
					if (targetTile != null)
					{
						TileSpawnChecker.RemoveOnBoard(targetTile.m_kind, targetTile.m_colorInfo);
						targetTile.DestroyImmediately();
					}
				}
				else
				{
					if(targetTile!=null)
					{
						targetTile.m_row = prevUnderlay.m_row;
						targetTile.m_column = prevUnderlay.m_column;
						targetTile.m_linkedGameObject.transform.DOLocalMove(prevUnderlay.m_linkedGameObject.transform.localPosition, ConveyorBeltPostDelay).SetEase(Ease.Linear);
						var tileView = targetTile.m_linkedGameObject.GetComponent<TileView>();
						tileView.column = targetTile.m_column;
						tileView.row = targetTile.m_row;
					}
					m_tileBoard.SetTileAt(targetTile, prevUnderlay.m_row, prevUnderlay.m_column);
				}
			}
			else
			{
				// Open belt: the tile on the first underlay leaves the belt into the neighbouring
				// cell chosen by the underlay's m_count.
				underlay.m_linkedGameObject.GetComponent<TileUnderlayView>().ActionReverse();
				if(targetTile!=null)
				{
					int validatedRow = -1;
					int validatedColumn = -1;
					
					// For example, m_count 2 with the underlay at (3,4) gives (4,4), and m_count 0
					// gives (3,3). Any m_count outside these twelve values leaves (-1,-1) for
					// IsValidTileLocation to judge.
					if (underlay.m_count == 2 || underlay.m_count == 8 || underlay.m_count == 9)
					{
						validatedRow = underlay.m_row + 1;
						validatedColumn = underlay.m_column;
					}
					else if (underlay.m_count == 3 || underlay.m_count == 10 || underlay.m_count == 11)
					{
						validatedRow = underlay.m_row - 1;
						validatedColumn = underlay.m_column;
					}
					else if (underlay.m_count == 1 || underlay.m_count == 5 || underlay.m_count == 7)
					{
						validatedRow = underlay.m_row;
						validatedColumn = underlay.m_column + 1;
					}
					else if (underlay.m_count == 0 || underlay.m_count == 4 || underlay.m_count == 6)
					{
						validatedRow = underlay.m_row;
						validatedColumn = underlay.m_column - 1;
					}

					// A step-out off the board destroys the tile. On the board, the current
					// occupant of the target cell is destroyed and the belt tile replaces it.
					if (!m_tileBoard.IsValidTileLocation(validatedRow, validatedColumn))
					{
						TileSpawnChecker.RemoveOnBoard(targetTile.m_kind, targetTile.m_colorInfo);
						targetTile.DestroyImmediately();
					}
					else
					{
						var stepOutTile = m_tileBoard.GetTileAt(validatedRow, validatedColumn);
						if (stepOutTile != null)
						{
							TileSpawnChecker.RemoveOnBoard(stepOutTile.m_kind, stepOutTile.m_colorInfo);
							stepOutTile.DestroyImmediately();
						}
						targetTile.m_row = validatedRow;
						targetTile.m_column = validatedColumn;

						// This overload takes no coordinates, so m_row and m_column have to be set
						// before the call.
						m_tileBoard.SetTileAt(targetTile);

						var tileView = targetTile.m_linkedGameObject.GetComponent<TileView>();
						tileView.column = targetTile.m_column;
						tileView.row = targetTile.m_row;
						// No underlay exists at the step-out cell to copy a position from, so the
						// local position is computed from the stage grid.
						var targetPosition = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, validatedRow, validatedColumn);
						targetTile.m_linkedGameObject.transform.DOLocalMove(targetPosition, ConveyorBeltPostDelay).SetEase(Ease.Linear);
					}
				}
			}

			underlay.m_linkedGameObject.GetComponent<TileUnderlayView>().ActionReverse();
		}

		ActivateBeltPortalAnimator();
		
		// Waits out the DOLocalMove tweens started above, which last ConveyorBeltPostDelay, before
		// gravity fill and spawning read the board.
		yield return Yielders.WaitForSeconds(ConveyorBeltPostDelay);

		var movedTiles = m_tileBoard.FillEmptyPlace();
		m_tileBoardView.FillTiles(movedTiles);
		
		var spawnedTiles = m_tileBoard.SpawnNewTiles();
		m_tileBoardView.SpawnTiles(spawnedTiles);
		SpawnNewTileBelowSpawner(spawnedTiles);

		// With portals on the stage, the coroutine polls every frame. It waits until every spawned
		// or moved tile's Rigidbody2D is kinematic, which it treats as the sign that the tile has
		// settled.
		if(CurrentStage.HasPortal())
		{
			while (spawnedTiles.Count != 0 || movedTiles.Count != 0)
			{
				var settedTile = spawnedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
				if(settedTile != null)
					spawnedTiles.RemoveAll(t => settedTile.Contains(t));

				var moveCompleteTile = movedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
				if(moveCompleteTile != null)
					movedTiles.RemoveAll(t => moveCompleteTile.Contains(t));

				yield return null;
			}
		}
		else
		{
			yield return Yielders.WaitForSeconds(0);
		}

		yield return StartCoroutine(ToyMatchProcess());
	}

	/// <summary>
	/// Returns the first portal underlay other than inPortal whose m_count divided by 10 equals
	/// portalIndex, or null if there is none. For example, m_count 23 belongs to pair 2. The same
	/// value's remainder, 3, is the rotation index used below.
	/// </summary>
	public TileUnderlay FindLinkedPortal(TileUnderlay inPortal, int portalIndex)
	{
		foreach (TileUnderlay t in m_tileBoard.m_tileUnderlays)
		{
			if (t == null)
				continue;
			if (t.m_kind != TileKind.ConveyorBeltPortal)
				continue;
			if (t == inPortal)
				continue;
			if (t.m_count / 10 != portalIndex)
				continue;
			return t;
		}
		return null;
	}


	/// <summary>
	/// Rebuilds one sprite object per portal underlay under a new container parented to the board
	/// pivot. The pivot animator is looked up by the TileBoardPivot tag only if it isn't cached
	/// yet.
	/// </summary>
	public void MakeConveyorBeltPortalGameObject()
	{
		if (m_conveyorBeltPortals != null)
		{
			// Unity's Destroy takes effect at the end of the frame. The new container is a
			// separate object, so the old one's children never mix with it.
			Destroy(m_conveyorBeltPortals);
		}

		m_conveyorBeltPortals = new GameObject("ConveyorBeltPortals");
		if (m_tileBoardPivotAnimator == null)
		{
			m_tileBoardPivotAnimator = GameObject.FindGameObjectWithTag("TileBoardPivot").GetComponent<Animator>();
		}
		m_conveyorBeltPortals.transform.SetParent(m_tileBoardPivotAnimator.transform);

		if (m_conveyorBeltPortals.transform.childCount > 0)
			return;
		
		foreach (TileUnderlay t in m_tileBoard.m_tileUnderlays)
		{
			if (t == null)
				continue;
			if (t.m_kind != TileKind.ConveyorBeltPortal)
				continue;
			
			var clone = Object.Instantiate(Resources.Load<GameObject>("Prefabs/ConveyorBeltPortal"));
			clone.transform.SetParent(m_conveyorBeltPortals.transform, false);
			clone.transform.localPosition = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, t.m_row, t.m_column);
			
			// m_count % 10 picks the facing. For example, m_count 21 gives index 1, which rotates
			// by 90 degrees when the next underlay is a portal and by -90 when the previous one
			// is. An index outside 0–3 keeps the prefab's rotation.
			int index = t.m_count % 10;
			// A portal that follows another portal gets the sprite for false, and one that leads
			// into a portal gets the sprite for true. A portal with neither neighbour a portal
			// keeps the prefab's default sprite and rotation.
			if (t.m_prevUnderlay != null && t.m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal)
			{
				if (index == 0)
				{
					clone.transform.localRotation = Quaternion.Euler(0, 0, -90);
				}
				else if (index == 1)
				{
					clone.transform.localRotation = Quaternion.Euler(0, 0, 90);
				}
				else if (index == 2)
				{
					clone.transform.localRotation = Quaternion.Euler(0, 0, 0);
				}
				else if (index == 3)
				{
					clone.transform.localRotation = Quaternion.Euler(0, 0, 180);
				}
				clone.GetComponent<SpriteRenderer>().sprite = TileSpriteManager.Instance.GetConveyorBeltPortalSprite(false);
			}
			else if (t.m_nextUnderlay != null && t.m_nextUnderlay.m_kind == TileKind.ConveyorBeltPortal)
			{
				if (index == 0)
				{
					clone.transform.localRotation = Quaternion.Euler(0, 0, 90);
				}
				else if (index == 1)
				{
					clone.transform.localRotation = Quaternion.Euler(0, 0, -90);
				}
				else if (index == 2)
				{
					clone.transform.localRotation = Quaternion.Euler(0, 0, 180);
				}
				else if (index == 3)
				{
					clone.transform.localRotation = Quaternion.Euler(0, 0, 0);
				}
				clone.GetComponent<SpriteRenderer>().sprite = TileSpriteManager.Instance.GetConveyorBeltPortalSprite(true);
			}
		}
	}

	/// <summary>
	/// Plays the belt sound once and fires the Action trigger on every portal clone. It needs
	/// m_conveyorBeltPortals to exist.
	/// </summary>
	private void ActivateBeltPortalAnimator()
	{
		SoundManager.Instance.PlayFX(SoundType.BlockBelt);
		foreach (Transform t in m_conveyorBeltPortals.transform)
		{
			t.GetComponent<Animator>().SetTrigger(AnimatorHash.Action);
		}
	}

	/// <summary>
	/// Places the bomb explosion at the tile's world position, plays the sound and shakes the board
	/// through the pivot animator.
	/// </summary>
	protected virtual void PlaySpecialBombEffect(Tile tile)
	{
		var pos = tile.m_linkedGameObject.transform.position;
		GameObject bombExplosion = EffectManager.Instance.ShowEffect(EffectType.BombExplosion);
		if (bombExplosion != null)
		{
			bombExplosion.transform.position = pos;
			bombExplosion.transform.localScale = new Vector3(1, 1, 1);
		}
				
		SoundManager.Instance.PlayFX(SoundType.SpecialBombUsed);
		m_tileBoardPivotAnimator.SetTrigger(AnimatorHash.Bomb);
	}

	protected virtual void PlaySpecialHorizontalEffect(Tile tile)
	{
		// A tile destroyed by a horizontal special plays no missile of its own.
		if(tile.destroyedBy == TileKind.special_horizontal)
			return;
		
		// The missile starts at x = -700 at the tile's world height and flies to x = 900 in one
		// second. The x scale of -1 mirrors the sprite so it faces the direction of travel.
		var startPos = new Vector3(-700, tile.m_linkedGameObject.transform.position.y, 0);
		GameObject missile = EffectManager.Instance.ShowEffect(EffectType.Missile, startPos);
		if (missile != null)
		{
			missile.transform.localScale = new Vector3(-1, 1, 1);
			missile.transform.DOMove(new Vector3(900, tile.m_linkedGameObject.transform.position.y, 0), 1.0f);
		}
		m_tileBoardPivotAnimator.SetTrigger(AnimatorHash.Missile);
	}

	protected virtual void PlaySpecialVerticalEffect(Tile tile)
	{
		// A tile destroyed by a vertical special plays no missile of its own.
		if(tile.destroyedBy == TileKind.special_vertical)
			return;
		
		// Rotated -90 degrees, the missile flies upward from y = -600 to y = 1200 in 1.125 seconds
		// along the tile's column.
		var pos = new Vector3(tile.m_linkedGameObject.transform.position.x, -600, 0);
		GameObject missile = EffectManager.Instance.ShowEffect(EffectType.Missile, pos);
		if (missile != null)
		{
			missile.transform.localScale = Vector3.one;
			missile.transform.Rotate(0, 0, -90);
			missile.transform.DOMove(new Vector3(tile.m_linkedGameObject.transform.position.x, 1200, 0), 1.125f);
		}
				
		m_tileBoardPivotAnimator.SetTrigger(AnimatorHash.Missile);
	}

	/// <summary>
	/// Sends one trail particle from the selected tile to every other matched tile. Each particle
	/// starts after a random delay of 0–0.3 seconds and travels for 0.3 seconds, so arrivals spread
	/// over 0.3–0.6 seconds. Each one is disabled on arrival.
	/// </summary>
	protected virtual void PlayColorCubeEffect(Tile selectedTile, List<Tile> matchedTiles)
	{
		var enumerator = matchedTiles.GetEnumerator();
		SoundManager.Instance.PlayFX(SoundType.SpecialStarUsed);
		while (enumerator.MoveNext())
		{
			var matchedTile = enumerator.Current;
			if (selectedTile == matchedTile)
				continue;

			var trailParticle = EffectManager.Instance.ShowEffect(EffectType.OrbTrailParticle, selectedTile.m_linkedGameObject.transform);
			if (trailParticle != null)
			{
				trailParticle.transform.DOMove(matchedTile.m_linkedGameObject.transform.position, 0.3f).SetEase(Ease.OutQuart)
					.SetDelay(UnityEngine.Random.Range(0f, 0.3f)).OnComplete(() =>
				{
					trailParticle.SendMessage("Disable");
				});
			}
		}
	}

	/// <summary>
	/// Spawns an orb explosion on every matched tile except the selected one.
	/// </summary>
	protected virtual void PlayColorCubeExplosionEffect(Tile selectedTile, List<Tile> matchedTiles)
	{
		var enumerator = matchedTiles.GetEnumerator();
		while (enumerator.MoveNext())
		{
			var matchedTile = enumerator.Current;
			if (selectedTile == matchedTile)
				continue;

			var explosionEffect =
				EffectManager.Instance.ShowEffect(EffectType.OrbExplosion, matchedTile.m_linkedGameObject.transform);
		}
	}

	/// <summary>
	/// Unlike the color cube, this sends a trail to every tile in matchedTiles, including
	/// selectedTile. The particle keeps whatever start position ShowEffect gives it.
	/// </summary>
	protected virtual void PlayCleanerEffect(Tile selectedTile, List<Tile> matchedTiles)
	{
		var enumerator = matchedTiles.GetEnumerator();
		SoundManager.Instance.PlayFX(SoundType.BoosterBowUsed);
		while (enumerator.MoveNext())
		{
			var matchedTile = enumerator.Current;
			var trailParticle = EffectManager.Instance.ShowEffect(EffectType.CupidTrailParticle);
			if (trailParticle != null)
			{
				trailParticle.transform.DOMove(matchedTile.m_linkedGameObject.transform.position, 0.3f).SetEase(Ease.OutQuart)
					.SetDelay(UnityEngine.Random.Range(0f, 0.3f)).OnComplete(() =>
				{
					trailParticle.SendMessage("Disable");
				});
			}
		}
	}

	/// <summary>
	/// Same as the bomb effect but with the super-bomb explosion and pivot trigger, and no sound.
	/// </summary>
	protected virtual void PlaySpecialSuperBombEffect(Tile tile)
	{
		var pos = tile.m_linkedGameObject.transform.position;
		GameObject bombExplosion = EffectManager.Instance.ShowEffect(EffectType.SuperBombExplosion);
		if (bombExplosion != null)
		{
			bombExplosion.transform.position = pos;
			bombExplosion.transform.localScale = new Vector3(1, 1, 1);
		}

		m_tileBoardPivotAnimator.SetTrigger(AnimatorHash.SuperBomb);
	}

	/// <summary>
	/// Same flight as the horizontal missile, using the bomb-missile effect and pivot trigger.
	/// </summary>
	protected virtual void PlaySpecialBombMissileHorizontalEffect(Tile tile)
	{
		var startPos = new Vector3(-700, tile.m_linkedGameObject.transform.position.y, 0);
		GameObject missile = EffectManager.Instance.ShowEffect(EffectType.BombMissile, startPos);
		if (missile != null)
		{
			missile.transform.localScale = new Vector3(-1, 1, 1);
			missile.transform.DOMove(new Vector3(900, tile.m_linkedGameObject.transform.position.y, 0), 1.0f);
		}
		m_tileBoardPivotAnimator.SetTrigger(AnimatorHash.BombMissile);
	}

	/// <summary>
	/// Same flight as the vertical missile, using the bomb-missile effect and pivot trigger.
	/// </summary>
	protected virtual void PlaySpecialBombMissileVerticalEffect(Tile tile)
	{
		var pos = new Vector3(tile.m_linkedGameObject.transform.position.x, -600, 0);
		GameObject missile = EffectManager.Instance.ShowEffect(EffectType.BombMissile, pos);
		if (missile != null)
		{
			missile.transform.localScale = Vector3.one;
			missile.transform.Rotate(0, 0, -90);
			missile.transform.DOMove(new Vector3(tile.m_linkedGameObject.transform.position.x, 1200, 0), 1.125f);
		}
				
		m_tileBoardPivotAnimator.SetTrigger(AnimatorHash.BombMissile);
	}

	/// <summary>
	/// Reacts when a generator tile is matched. It returns false only for an ObjectMaker the clear
	/// condition doesn't need, and true in every other case, including ItemMaker, which does
	/// nothing here.
	/// </summary>
	protected bool GeneratorTileMatchProcess(Tile tile)
	{
				
		if (tile.m_kind == TileKind.ObjectMaker)
		{
			if (!m_clearConditionChecker.NeedThisTile(tile))
			{
				return false;
			}
			
			var ui = (UIGame) UIManager.Instance.GetUI(UIType.kGame);
			// With no game UI, the goal position falls back to the world origin.
			var goalPosition = ui == null ? Vector3.zero : ui.GetGoalImagePosition(tile);
			
			EffectManager.Instance.ShowEffect(EffectType.ToasterOverlayAnimation, tile.m_linkedGameObject.transform);
			var view = tile.m_linkedGameObject.GetComponent<AnimationTileView>();
			if (view != null)
			{
				// Replays the Action state from its start on the default layer, even if it is
				// already playing.
				view.m_animator.Play(AnimatorHash.Action, -1, 0);
			}
			SoundManager.Instance.PlayFX(SoundType.BlockPiggyBankCoin);
			var flyToast = EffectManager.Instance.ShowEffect(EffectType.FlyingToast, tile.m_linkedGameObject.transform);
			// The generated count is recorded at once, before the flying toast reaches the goal
			// icon.
			m_clearConditionChecker.AddGeneratedCount(tile, 1);
			var wayPoint = TileUtility.GetRandomWaypoint(tile.m_linkedGameObject.transform.position, goalPosition);
			if (flyToast != null)
			{
				// Kills any tweens still attached to the effect's transform before the new path
				// starts.
				DOTween.Kill(flyToast.transform);
				// The toast flies a 0.7-second Catmull-Rom curve through a random waypoint to the
				// goal icon. On arrival it disables itself, refreshes the goal UI and shows the
				// goal effect.
				flyToast.transform.DOPath(new Vector3[] { wayPoint, goalPosition }, 0.7f, PathType.CatmullRom, PathMode.Full3D, 10)
					.SetEase(Ease.InOutQuart).OnComplete(() =>
					{
						flyToast.SendMessage("Disable");
						ui.UpdateGameGoal(TileKind.none, TileColorInfo.none);		
						EffectManager.Instance.ShowEffect(EffectType.GoalEffect, goalPosition);						
					});
			}
		}
		else if (tile.m_kind == TileKind.ItemMaker)
		{
				
		}
		else
		{
			EffectManager.Instance.ShowEffect(EffectType.NormalExplosion, tile.m_linkedGameObject.transform);
			// Any other generator counts one hit and shows the new count in its view.
			tile.m_count++;
			tile.m_linkedGameObject.GetComponent<TileView>().SetCount(tile.m_count);
		}

		return true;
	}

}
