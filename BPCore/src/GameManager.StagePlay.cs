using System;
using System.Collections;
using System.Collections.Generic;
using BPCore.Logic;
using BPProtocol;
using DG.Tweening;
using PelbeLor.Library;
using UnityEngine;

public partial class GameManager : TMonoSingleton<GameManager>
{
	/// <summary>
	/// Width and height of a board cell in the board's local units.
	/// </summary>
	private const float kTileSize = 80f;

	#region Properties
	public StageSpec CurrentStage { get { return m_currentStageSpec; } }
	public int CurrentStageRow { get { return m_currentStageSpec.Row; } }
	public int CurrentStageColumn { get { return m_currentStageSpec.Column; } }
	public float CurrentStageWidth { get { return kTileSize; } }
	public float CurrentStageHeight { get { return kTileSize; } }
	public int CurrentScore { get { return m_currentScore; } }
	public int CurrentStarRate { get { return m_currentStarRate; } }
	public GameState GameState { get { return m_gameState; } }
	public bool Inputable { get { return m_inputable; } }
	public TileSpawnChecker TileSpawnChecker { get { return m_tileSpawnChecker; } }
	#endregion

	#region Stage
	/// <summary>
	/// Sets up the stage that StageManager names on the board views of the game scene. Play begins
	/// with StageStart, once the goals have been shown.
	/// </summary>
	public void LoadStartStage()
	{
		m_tileBoardView = FindObjectOfType<TileBoardView>();
		m_tileBackgroundView = FindObjectOfType<TileBackgroundView>();
		m_tileWrapperBoardView = FindObjectOfType<TileWrapperBoardView>();
		m_tileUnderlayBoardView = FindObjectOfType<TileUnderlayBoardView>();
		m_underlayObjectBoardView = FindObjectOfType<UnderlayObjectBoardView>();
		ResetStage();
	}

	/// <summary>
	/// Plays the stage again in the game scene: the game UI takes the new goals and the goal popup
	/// starts play, as on entering the scene.
	/// </summary>
	public void RestartStage()
	{
		ResetStage();
		var uiGame = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
		if (uiGame != null)
			uiGame.Open();
		TMonoSingleton<UIManager>.Instance.Open(UIType.kStartGoalPopUp);
	}

	private void ResetStage()
	{
		StopAllCoroutines();
		StopHint();
		m_currentScore = 0;
		m_currentStarRate = 0;
		m_addMoveCount = 0;
		m_oneClearItemUseCount = 0;
		m_colorClearItemUseCount = 0;
		m_colorChangerItemUseCount = 0;
		m_shuffleItemUseCount = 0;
		m_itemCreateUseCount = 0;
		m_currentUsedMoveCountForServer = 0;
		m_currentSkillUseCountForServer = 0;
		m_currentStageBonusScore = 0;
		m_currentStageBonusRate = 0;
		m_currentIngameItem = IngameItemType.none;
		m_colorChangeTarget = null;
		m_switchOn = false;
		m_iceTileCreatedByMagicHat = false;
		m_inputable = false;
		TMonoSingleton<ScoreCalculator>.Instance.InitScoreByType();
		TMonoSingleton<ScoreCalculator>.Instance.InitScoreBonus(GetSlotCharacter(CharacterType.Fire), GetSlotCharacter(CharacterType.Wind), GetSlotCharacter(CharacterType.Water),
			GetSlotCharacter(CharacterType.Dark), GetSlotCharacter(CharacterType.Ground), GetSlotCharacter(CharacterType.Light));
		TMonoSingleton<MissionManager>.Instance.ResetProgres();

		InitializeStage(TMonoSingleton<StageManager>.Instance.CurrentStageType, TMonoSingleton<StageManager>.Instance.CurrentStageNum);
		m_remainMovesForAnalytics = m_clearConditionChecker.RemainMoves;
		m_gameState = GameState.Ready;
	}

	/// <summary>
	/// The first character of the element in the player's slots, the leader first.
	/// </summary>
	private Character GetSlotCharacter(CharacterType type)
	{
		for (int slot = (int)TopCharacterSlot.SlotNum.Leader; slot <= (int)TopCharacterSlot.SlotNum.Top; slot++)
		{
			var character = ClientDataManager.Instance.GetCharacterIn(slot);
			if (character != null && LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(character.m_id).type == (int)type)
				return character;
		}
		return null;
	}

	/// <summary>
	/// Opens the board for input, waits out a tutorial, sets the chosen start items and runs a start
	/// skill, then play begins.
	/// </summary>
	public void StageStart()
	{
		StartCoroutine(StageStartProcess());
	}

	private IEnumerator StageStartProcess()
	{
		m_gameStartTime = Time.time;
		m_elapsedTime = 0;
		m_inputable = true;
		while (m_gameState == GameState.Tutorial)
		{
			yield return null;
		}

		m_gameState = GameState.StartItemSetting;
		var startItems = new List<TileKind>();
		if (m_useStartItemMissile)
			startItems.Add(UnityEngine.Random.Range(0, 2) == 0 ? TileKind.special_horizontal : TileKind.special_vertical);
		if (m_useStartItemBomb)
			startItems.Add(TileKind.special_bomb);
		if (m_useStartItemColorCube)
			startItems.Add(TileKind.special_colorcube);
		foreach (var kind in startItems)
		{
			var targets = GetTransformableTiles();
			if (targets.Count == 0)
				break;
			yield return Yielders.WaitForSeconds(StartItemMakingDelay);
			var tile = targets[UnityEngine.Random.Range(0, targets.Count)];
			ChangeTile(tile, kind, kind == TileKind.special_colorcube ? tile.m_colorInfo : TileColorInfo.none);
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BoosterAppear);
		}

		var character = ClientDataManager.Instance.GetCurrentCharacter();
		if (character != null && character.Skill != null && character.Skill.InvokeType == InvokeType.start)
		{
			m_gameState = GameState.StartSkill;
			yield return StartCoroutine(character.Skill.ActivateStartSkill());
		}

		UpdateTileOverlayState();
		m_gameState = GameState.Playing;
		m_inputable = true;
	}

	public void ChangeGameState(GameState gameState)
	{
		m_gameState = gameState;
	}

	public void SetGameStateInvaild()
	{
		StopAllCoroutines();
		m_gameState = GameState.Invalid;
		m_inputable = false;
	}

	/// <summary>
	/// Leaves the stage before its end; isRetry tells whether the player stays to play it again,
	/// which the caller's onQuit sees to.
	/// </summary>
	public void GameQuit(bool isRetry, Action onQuit)
	{
		SetGameStateInvaild();
		onQuit();
	}

	/// <summary>
	/// Shows the hint after m_hintTime seconds without a touch.
	/// </summary>
	private void Update()
	{
		if (m_gameState != GameState.Playing || !m_inputable)
		{
			m_elapsedTime = 0;
			return;
		}

		m_elapsedTime += Time.deltaTime;
		if (m_elapsedTime >= m_hintTime)
		{
			m_elapsedTime = 0;
			ShowHint();
		}
	}
	#endregion

	#region Input
	public void OnInputBegin(Vector3 mousePosition)
	{
		m_elapsedTime = 0;
		StopHint();
	}

	/// <summary>
	/// A touch released over the board: in item mode it aims the item; in play it clears the
	/// touched tile's group, or sets off a special tile with the specials next to it. A lone tile
	/// only shakes.
	/// </summary>
	public void OnInputEnd(Vector3 mousePosition)
	{
		m_elapsedTime = 0;
		if (!m_inputable)
			return;

		if (m_gameState == GameState.UseItem)
		{
			ItemUseInputProcess(mousePosition);
			return;
		}

		if (m_gameState != GameState.Playing && m_gameState != GameState.Tutorial)
			return;

		var selectedTile = GetTileAtScreenPosition(mousePosition);
		if (selectedTile == null)
			return;

		StopHint();
		if (selectedTile.IsItem())
		{
			ItemTouchProcess(selectedTile);
			return;
		}

		var matchedTiles = m_tileBoard.GetMatchedTiles(selectedTile);
		if (matchedTiles.Count == 0)
		{
			selectedTile.m_linkedGameObject.GetComponent<TileView>().m_animator.Play(AnimatorHash.CantSelect);
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockWrong);
			return;
		}

		StartCoroutine(MatchProcess(selectedTile, matchedTiles, 0f, 0));
	}

	private Tile GetTileAtScreenPosition(Vector3 mousePosition)
	{
		var position = m_tileBoardView.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(mousePosition));
		int row, column;
		TileUtility.PositionXToColumn(position.x, CurrentStageColumn, CurrentStageWidth, out column);
		TileUtility.PositionYToRow(position.y, CurrentStageRow, CurrentStageHeight, out row);
		return m_tileBoard.GetTileAt(row, column);
	}

	/// <summary>
	/// Two color cubes side by side strike the whole board; a bomb or missile next to another bomb
	/// or missile joins it into a bigger blast (missile and missile: cross, bomb and bomb: super
	/// bomb, bomb and missile: bomb missile).
	/// </summary>
	private void ItemTouchProcess(Tile selectedTile)
	{
		var matchedTiles = new List<Tile> { selectedTile };
		selectedTile.waitForDestroy = true;
		selectedTile.destroySequence = 0;

		Tile partner = null;
		foreach (var near in new[] { m_tileBoard.GetTileAt(selectedTile.m_row - 1, selectedTile.m_column), m_tileBoard.GetTileAt(selectedTile.m_row + 1, selectedTile.m_column),
			m_tileBoard.GetTileAt(selectedTile.m_row, selectedTile.m_column - 1), m_tileBoard.GetTileAt(selectedTile.m_row, selectedTile.m_column + 1) })
		{
			if (near != null && near.IsItem() && (near.m_kind == TileKind.special_colorcube) == (selectedTile.m_kind == TileKind.special_colorcube) && partner == null)
				partner = near;
		}

		if (partner != null)
		{
			bool bomb = selectedTile.m_kind == TileKind.special_bomb, partnerBomb = partner.m_kind == TileKind.special_bomb;
			partner.touchedByOtherItem = true;
			partner.waitForDestroy = true;
			partner.destroySequence = 0;
			matchedTiles.Add(partner);
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SpecialMerged);

			if (selectedTile.m_kind == TileKind.special_colorcube)
			{
				selectedTile.m_kind = TileKind.special_supercube;
				StartCoroutine(SuperCubeMatchProcess(selectedTile, new List<Tile>(Array.FindAll(m_tileBoard.m_tiles, x => x != null)), SuperCubeDelayPerSection));
				return;
			}

			selectedTile.m_kind = bomb && partnerBomb ? TileKind.special_superbomb : bomb || partnerBomb ? TileKind.special_bombmissile : TileKind.special_cross;
		}

		m_tileBoard.UseItem(selectedTile, ref matchedTiles, 0);
		StartCoroutine(MatchProcess(selectedTile, matchedTiles, 0f, 0));
	}
	#endregion

	#region Ingame items
	public void UseIngameItemDrill()
	{
		SelectIngameItem(IngameItemType.hammer);
	}

	public void UseIngameItemRandomBox()
	{
		SelectIngameItem(IngameItemType.magicWand);
	}

	public void UseIngameItemColorClear()
	{
		SelectIngameItem(IngameItemType.cupid);
	}

	public void UseIngameItemColorChanger()
	{
		SelectIngameItem(IngameItemType.magicHat);
	}

	public void UseIngameItemShuffle()
	{
		SelectIngameItem(IngameItemType.mirrorBall);
	}

	/// <summary>
	/// The next touch on the board aims the item.
	/// </summary>
	private void SelectIngameItem(IngameItemType itemType)
	{
		m_currentIngameItem = itemType;
		m_gameState = GameState.UseItem;
	}

	public void CancelItemUse()
	{
		if (m_gameState != GameState.UseItem && m_gameState != GameState.ItemWaiting)
			return;

		m_currentIngameItem = IngameItemType.none;
		m_colorChangeTarget = null;
		m_gameState = GameState.Playing;
	}

	/// <summary>
	/// Repaints the tile the magic hat picked; the hat is used up here.
	/// </summary>
	public IEnumerator ChangeTargetColor(TileColorInfo colorInfo)
	{
		m_gameState = GameState.ItemDisplaying;
		m_inputable = false;
		ClientDataManager.Instance.UseUserItem(IngameItemType.magicHat);
		m_colorChangerItemUseCount++;
		TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.IngameItemMagicHat, m_colorChangeTarget.m_linkedGameObject.transform);
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BoosterMagichatUsed);
		yield return Yielders.WaitForSeconds(IngameItemMagicHatEffectPreDelay);

		ChangeTile(m_colorChangeTarget, m_colorChangeTarget.m_kind, colorInfo);
		yield return StartCoroutine(EndIngameItemProcess());
	}

	/// <summary>
	/// Hammer, line clears and cupid: clears the tiles without using a move.
	/// </summary>
	protected IEnumerator IngameItemMatchProcess(IngameItemType itemType, Tile selectedTile, List<Tile> matchedTiles, float preDelay, int colorPoint)
	{
		m_inputable = false;
		var matchedUnderlayTiles = new List<TileUnderlay>();
		if (itemType == IngameItemType.hammer)
		{
			TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.IngameItemHammer, selectedTile.m_linkedGameObject.transform);
			preDelay += IngameItemHammerEffectPreDelay;
		}
		else if (itemType == IngameItemType.cupid)
		{
			TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.IngameItemCupid, selectedTile.m_linkedGameObject.transform);
			PlayCleanerEffect(selectedTile, matchedTiles);
			preDelay += IngameItemColorClearPreDelay;
		}
		yield return Yielders.WaitForSeconds(preDelay);

		if (itemType == IngameItemType.cupid)
			CupidMatchDestroyProcess(null, ref matchedTiles, colorPoint);
		else
			MatchDestroyProcess(null, ref matchedTiles, colorPoint);
		yield return StartCoroutine(MatchViewProcess(matchedTiles, matchedUnderlayTiles));

		m_tileBoard.RemoveTiles(matchedTiles);
		m_clearConditionChecker.AddMatchedTileResult(matchedTiles);
		ShowMatchResult(matchedTiles.Count);
		yield return StartCoroutine(RefillProcess());
		yield return StartCoroutine(ToyMatchProcess());
		yield return StartCoroutine(UnderlayObjectRevealProcess());
		yield return StartCoroutine(EndIngameItemProcess());
	}

	/// <summary>
	/// Magic wand: turns the tile into a random special tile.
	/// </summary>
	protected IEnumerator IngameItemRandomBoxProcess(Tile selectedTile)
	{
		m_inputable = false;
		ClientDataManager.Instance.UseUserItem(IngameItemType.magicWand);
		TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.IngameItemRandomItem, selectedTile.m_linkedGameObject.transform);
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BoosterMagicwandUsed);
		yield return Yielders.WaitForSeconds(IngameItemRandomBoxEffectPreDelay);

		TileKind[] kinds = { TileKind.special_horizontal, TileKind.special_vertical, TileKind.special_bomb };
		ChangeTile(selectedTile, kinds[UnityEngine.Random.Range(0, kinds.Length)], TileColorInfo.none);
		yield return StartCoroutine(EndIngameItemProcess());
	}

	/// <summary>
	/// Mirror ball: shuffles the board until a match can be made, three tries at most.
	/// </summary>
	protected IEnumerator IngameItemShuffleProcess()
	{
		m_inputable = false;
		ClientDataManager.Instance.UseUserItem(IngameItemType.mirrorBall);
		TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.IngameItemMirrorBall, m_tileBoardView.transform);
		yield return Yielders.WaitForSeconds(IngameItemMirrorBallEffectPreDelay);

		int count = 0;
		do
		{
			m_tileBoard.Shuffle();
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockRealocateAction, false);
			yield return StartCoroutine(m_tileBoardView.Shuffle(m_tileBoard));
		} while (!m_tileBoard.FindMatchTiles() && ++count < 3);
		yield return StartCoroutine(EndIngameItemProcess());
	}

	private IEnumerator EndIngameItemProcess()
	{
		m_currentIngameItem = IngameItemType.none;
		m_colorChangeTarget = null;
		var uiGame = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
		if (uiGame != null)
		{
			uiGame.UpdateSetItemInfo();
			uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
			uiGame.UpdateStarRate();
		}

		if (CheckMissionSuccess())
			yield break;

		yield return StartCoroutine(ShuffleProcess());
		if (m_shuffleFailed)
			yield break;

		UpdateTileOverlayState();
		m_gameState = GameState.Playing;
		m_inputable = true;
	}
	#endregion

	#region Skills
	/// <summary>
	/// This overload is for a skill aimed at random targets: the picked wrappers, underlays and
	/// tiles are all hit, in that order, so a tile under a picked wrapper breaks too. Any list may be
	/// null. Like the other skill overloads it uses up no move.
	/// </summary>
	protected IEnumerator SkillMatchProcess(bool isDestroySkill, List<Tile> matchedTiles, List<TileWrapper> matchedTileWrappers, List<TileUnderlay> matchedTileUnderlays, float preDelay)
	{
		matchedTiles = matchedTiles ?? new List<Tile>();
		matchedTileWrappers = matchedTileWrappers ?? new List<TileWrapper>();
		matchedTileUnderlays = matchedTileUnderlays ?? new List<TileUnderlay>();
		m_inputable = false;
		m_gameState = GameState.SkillProcessing;

		yield return Yielders.WaitForSeconds(preDelay - 0.5f);
		ShootCharacterToTiles(matchedTiles, matchedTileWrappers, matchedTileUnderlays);
		yield return Yielders.WaitForSeconds(0.5f);

		foreach (var tile in matchedTiles)
			TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.SkillTargetEffect, tile.m_linkedGameObject.transform);
		foreach (var wrapper in matchedTileWrappers)
			TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.SkillTargetEffect, wrapper.m_linkedGameObject.transform);
		foreach (var underlay in matchedTileUnderlays)
			TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.SkillTargetEffect, underlay.m_linkedGameObject.transform);

		if (isDestroySkill)
		{
			MatchDestroyProcess(ref matchedTileWrappers);
			m_tileBoard.RemoveTileWrappers(matchedTileWrappers);
			foreach (var underlay in matchedTileUnderlays)
			{
				if (DestroyUnderlay(underlay.m_row, underlay.m_column, DestroyBy.Default) != DestroyResult.Fail)
					m_tileBoard.RemoveTileUnderlay(underlay.m_row, underlay.m_column);
			}

			MatchDestroyProcess(null, ref matchedTiles, 0);
			yield return StartCoroutine(MatchViewProcess(matchedTiles, new List<TileUnderlay>()));
			m_tileBoard.RemoveTiles(matchedTiles);
			m_clearConditionChecker.AddMatchedTileResult(matchedTiles);
			ShowMatchResult(matchedTiles.Count + matchedTileWrappers.Count + matchedTileUnderlays.Count);
			yield return StartCoroutine(RefillProcess());
			yield return StartCoroutine(ToyMatchProcess());
			yield return StartCoroutine(UnderlayObjectRevealProcess());

			var uiGame = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
			if (uiGame != null)
			{
				uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
				uiGame.UpdateStarRate();
			}

			if (CheckMissionSuccess() || CheckMissionFailed())
				yield break;
		}

		yield return StartCoroutine(ShuffleProcess());
		if (m_shuffleFailed)
			yield break;

		UpdateTileOverlayState();
		m_gameState = GameState.Playing;
		m_inputable = true;
	}
	#endregion

	#region Board helpers
	private List<Tile> GetTransformableTiles()
	{
		return new List<Tile>(Array.FindAll(m_tileBoard.m_tiles, x => x != null && x.CanTransformBySkill() && m_tileBoard.GetTileWrapperAt(x.m_row, x.m_column) == null));
	}

	/// <summary>
	/// Gives a tile another kind or color, keeping the spawn tally and its view in step.
	/// </summary>
	private void ChangeTile(Tile tile, TileKind kind, TileColorInfo colorInfo)
	{
		m_tileSpawnChecker.RemoveOnBoard(tile.m_kind, tile.m_colorInfo);
		tile.m_kind = kind;
		tile.m_colorInfo = colorInfo;
		m_tileSpawnChecker.AddSpawn(kind, colorInfo);
		var view = tile.m_linkedGameObject.GetComponent<TileView>();
		view.Initialize(kind, colorInfo, tile.m_row, tile.m_column);
		view.SetSpriteFor(tile);
	}

	/// <summary>
	/// Drops the tiles into the holes a match left, spawns new ones and waits for them to land.
	/// </summary>
	private IEnumerator RefillProcess()
	{
		var movedTiles = m_tileBoard.FillEmptyPlace();
		m_tileBoardView.FillTiles(movedTiles);
		UpdateTileOverlayStateOnDrop();
		var spawnedTiles = m_tileBoard.SpawnNewTiles();
		m_tileBoardView.SpawnTiles(spawnedTiles);
		SpawnNewTileBelowSpawner(spawnedTiles, false);
		while (CurrentStage.HasPortal() && (spawnedTiles.Exists(x => !x.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic)
			|| movedTiles.Exists(x => !x.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic)))
		{
			yield return null;
		}
		yield return Yielders.WaitForSeconds(m_tileBoardView.m_dropTime);
	}

	public void GetRandomColorBasedOnSpawnableInfo(out TileColorInfo colorInfo)
	{
		CurrentStage.GetRandomColorBasedOnSpawnableInfo(TileKind.normal, out colorInfo);
	}

	public bool HasFixingWrapper(int row, int column)
	{
		var wrapper = m_tileBoard.GetTileWrapperAt(row, column);
		return wrapper != null && wrapper.IsFixing();
	}

	public bool HasFixingWrapper(Tile tile)
	{
		return HasFixingWrapper(tile.m_row, tile.m_column);
	}

	public void AddNewWrapper(TileKind kind, TileColorInfo colorInfo, int count, int row, int column)
	{
		m_tileWrapperBoardView.Show(m_tileBoard.CreateTileWrapper(kind, colorInfo, count, row, column));
	}

	/// <summary>
	/// Breaks the wrapper's view and counts it toward the goals; the board still holds it.
	/// </summary>
	public DestroyResult DestroyWrapper(TileWrapper wrapper)
	{
		bool counted = m_clearConditionChecker.AddMatchedTile(wrapper.m_kind, wrapper.m_colorInfo);
		TMonoSingleton<EffectManager>.Instance.ShowEffect(wrapper.IsFixing() ? EffectType.DefaultWrapperExplosion : EffectType.BubbleExplosion, wrapper.m_linkedGameObject.transform);
		wrapper.m_linkedGameObject.SetActive(false);
		TMonoSingleton<SoundManager>.Instance.PlayFX(wrapper.IsFixing() ? SoundType.BlockJail : SoundType.BlockBubbleExplosion);
		UpdateGoalUI(counted, wrapper.m_kind, wrapper.m_colorInfo);
		return counted ? DestroyResult.SuccessWithClearCondition : DestroyResult.Success;
	}

	/// <summary>
	/// Fail when the cell has no wrapper, or when a bubble only lost one of its layers; a fence
	/// always breaks, as the tile under it stays only when it does.
	/// </summary>
	public DestroyResult DestroyWrapper(int row, int column, DestroyBy destroyBy)
	{
		var wrapper = m_tileBoard.GetTileWrapperAt(row, column);
		if (wrapper == null)
			return DestroyResult.Fail;

		if (wrapper.m_count > 1 && !wrapper.IsFixing())
		{
			wrapper.m_count--;
			m_tileWrapperBoardView.Show(wrapper);
			return DestroyResult.Fail;
		}
		return DestroyWrapper(wrapper);
	}

	/// <summary>
	/// Fail when the cell has no board or honey underlay, or when it only lost one of its layers.
	/// </summary>
	public DestroyResult DestroyUnderlay(int row, int column, DestroyBy destroyBy)
	{
		var underlay = m_tileBoard.GetTileUnderlayAt(row, column);
		if (underlay == null || !underlay.CanDestroy())
			return DestroyResult.Fail;

		if (underlay.m_count > 1)
		{
			underlay.m_count--;
			underlay.m_linkedGameObject.GetComponent<TileUnderlayView>().SetSprite(underlay);
			return DestroyResult.Fail;
		}

		bool counted = m_clearConditionChecker.AddMatchedTile(underlay.m_kind, underlay.m_colorInfo);
		TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.UnderlayerExplosion, underlay.m_linkedGameObject.transform);
		underlay.m_linkedGameObject.SetActive(false);
		UpdateGoalUI(counted, underlay.m_kind, underlay.m_colorInfo);
		return counted ? DestroyResult.SuccessWithClearCondition : DestroyResult.Success;
	}

	private void UpdateGoalUI(bool counted, TileKind kind, TileColorInfo colorInfo)
	{
		var uiGame = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
		if (counted && uiGame != null)
			uiGame.UpdateGameGoal(kind, colorInfo);
	}

	/// <summary>
	/// A hit on a cell of a multi tile takes one from its count; at zero every cell of it breaks and
	/// joins the match, out of the destroy waves. True while it stands.
	/// </summary>
	protected bool BowlingPinProcess(Tile tile, ref List<Tile> matchedTiles, ref List<Tile> removeList)
	{
		MultiTile multiTile;
		if (!m_multiTileDict.TryGetValue(tile.m_count, out multiTile) || multiTile.Count <= 0)
			return false;

		if (multiTile.DecreaseCount(tile))
			return true;

		multiTile.Destroy();
		foreach (var cell in Array.FindAll(m_tileBoard.m_tiles, x => x != null && x.IsMultiTile() && x.m_count == tile.m_count))
		{
			cell.Destroy();
			if (removeList != null)
				removeList.Remove(cell);
			if (!matchedTiles.Contains(cell))
			{
				cell.waitForDestroy = true;
				cell.destroySequence = -1;
				matchedTiles.Add(cell);
			}
		}
		return false;
	}

	/// <summary>
	/// A lever hit in a match turns the conveyor belts the other way.
	/// </summary>
	protected void SwitchTileMatchProcess(Tile tile)
	{
		m_switchOn = !m_switchOn;
		tile.m_linkedGameObject.GetComponent<Animator>().SetTrigger(AnimatorHash.Action);
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockLever);
	}

	/// <summary>
	/// Every switch shows the belts' direction (count 1 when reversed).
	/// </summary>
	protected IEnumerator SwitchTileProcess()
	{
		foreach (var tile in Array.FindAll(m_tileBoard.m_tiles, x => x != null && x.IsSwitch() && x.m_count != (m_switchOn ? 1 : 0)))
		{
			tile.m_count = m_switchOn ? 1 : 0;
			tile.m_linkedGameObject.GetComponent<TileView>().SetSpriteFor(tile);
		}
		yield break;
	}

	/// <summary>
	/// Wrap and balloon makers that were hit act once per hit: a bubble over a plain tile, or a
	/// plain tile turned into a light object.
	/// </summary>
	protected IEnumerator GeneratorTileProcess()
	{
		bool acted = false;
		foreach (var maker in Array.FindAll(m_tileBoard.m_tiles, x => x != null && x.m_count > 0 && (x.m_kind == TileKind.WrapMaker || x.m_kind == TileKind.BalloonMaker)))
		{
			for (; maker.m_count > 0; maker.m_count--)
			{
				var targets = GetTransformableTiles();
				if (targets.Count == 0)
					break;
				var target = targets[UnityEngine.Random.Range(0, targets.Count)];
				if (maker.m_kind == TileKind.WrapMaker)
					AddNewWrapper(TileKind.UpperlayerWrap, TileColorInfo.none, 1, target.m_row, target.m_column);
				else
					ChangeTile(target, TileKind.NormalLightObject, TileColorInfo.none);
			}
			maker.m_count = 0;
			maker.m_linkedGameObject.GetComponent<TileView>().SetCount(0);
			acted = true;
		}

		if (acted)
		{
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.BlockGenerator);
			yield return Yielders.WaitForSeconds(ItemCreationTime);
		}
	}

	/// <summary>
	/// Block makers drop a new tile into the empty cell under them until it stays filled.
	/// </summary>
	public void SpawnNewTileBelowSpawner(List<Tile> spawnedTiles, bool addToSpawnedTiles = true)
	{
		foreach (var spawner in Array.FindAll(m_tileBoard.m_tiles, x => x != null && x.m_kind == TileKind.BlockMaker))
		{
			int row, column;
			while (m_tileBoard.GetFedCell(spawner.m_row, spawner.m_column, out row, out column) && m_tileBoard.GetTileAt(row, column) == null)
			{
				var tile = m_tileBoard.SpawnRandomTile(row, column);
				m_tileBoardView.SpawnTiles(new List<Tile> { tile });
				m_tileBoardView.FillTiles(m_tileBoard.FillEmptyPlace());
				if (addToSpawnedTiles)
					spawnedTiles.Add(tile);
			}
		}
	}

	/// <summary>
	/// Hidden objects no board underlay covers any more show and count toward their goal.
	/// </summary>
	protected IEnumerator UnderlayObjectRevealProcess()
	{
		bool revealed = false;
		foreach (var underlayObject in m_underlayObjectDict.Values)
		{
			if (underlayObject.m_isRevealed || underlayObject.IsCovered(m_tileBoard))
				continue;

			underlayObject.m_isRevealed = true;
			revealed = true;
			bool counted = m_clearConditionChecker.AddMatchedTile(TileKind.UnderlayerObject, TileColorInfo.none);
			TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.StageClear, underlayObject.m_linkedGameObject.transform);
			UpdateGoalUI(counted, TileKind.UnderlayerObject, TileColorInfo.none);
		}

		if (revealed)
			yield return Yielders.WaitForSeconds(MergeObjectMergeTime);
	}

	/// <summary>
	/// Each location changer swaps places with a random loose tile beside it.
	/// </summary>
	protected IEnumerator LocationChangeProcess()
	{
		bool moved = false;
		foreach (var changer in Array.FindAll(m_tileBoard.m_tiles, x => x != null && (x.m_kind == TileKind.obstacle_locationChanger || x.m_kind == TileKind.normal_locationChanger)))
		{
			var nears = Array.FindAll(new[] { m_tileBoard.GetTileAt(changer.m_row - 1, changer.m_column), m_tileBoard.GetTileAt(changer.m_row + 1, changer.m_column),
				m_tileBoard.GetTileAt(changer.m_row, changer.m_column - 1), m_tileBoard.GetTileAt(changer.m_row, changer.m_column + 1) },
				x => x != null && x.CanMix() && !HasFixingWrapper(x));
			if (nears.Length == 0)
				continue;

			var near = nears[UnityEngine.Random.Range(0, nears.Length)];
			int row = changer.m_row, column = changer.m_column;
			changer.m_row = near.m_row;
			changer.m_column = near.m_column;
			near.m_row = row;
			near.m_column = column;
			foreach (var tile in new[] { changer, near })
			{
				m_tileBoard.SetTileAt(tile);
				tile.m_linkedGameObject.GetComponent<TileView>().Initialize(tile.m_kind, tile.m_colorInfo, tile.m_row, tile.m_column);
				tile.m_linkedGameObject.transform.DOLocalMove(TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, tile.m_row, tile.m_column), MergeObjectMergeTime);
			}
			moved = true;
		}

		if (moved)
			yield return Yielders.WaitForSeconds(MergeObjectMergeTime);
	}

	/// <summary>
	/// Color changers take a new color each turn, except those that just came onto the board.
	/// </summary>
	protected void UpdateColorChanger(List<Tile> spawnedTiles)
	{
		foreach (var tile in Array.FindAll(m_tileBoard.m_tiles, x => x != null && x.m_kind == TileKind.normal_colorchanger && !spawnedTiles.Contains(x)))
		{
			TileColorInfo colorInfo;
			GetRandomColorBasedOnSpawnableInfo(out colorInfo);
			ChangeTile(tile, tile.m_kind, colorInfo);
			tile.m_linkedGameObject.GetComponent<TileView>().ShowPinkBoom();
		}
	}

	/// <summary>
	/// Counts every time bomb down, except those that just came onto the board. False when any
	/// reached zero; those are handed out in timeOverBombs.
	/// </summary>
	protected bool UpdateTimeBomb(List<Tile> spawnedTiles, out List<Tile> timeOverBombs)
	{
		timeOverBombs = new List<Tile>();
		foreach (var tile in Array.FindAll(m_tileBoard.m_tiles, x => x != null && x.m_kind == TileKind.normal_timebomb && !spawnedTiles.Contains(x)))
		{
			tile.m_count--;
			tile.m_linkedGameObject.GetComponent<TileView>().SetCountdownText(tile.m_count, tile.m_colorInfo);
			if (tile.m_count <= 0)
				timeOverBombs.Add(tile);
		}
		return timeOverBombs.Count == 0;
	}

	/// <summary>
	/// Shows on each plain tile what its group would make: a missile, bomb or color cube overlay,
	/// lit, for groups big enough.
	/// </summary>
	protected void UpdateTileOverlayState()
	{
		m_tileBoard.FindMatchTiles();
		UpdateTileOverlayStateOnDrop();
		foreach (var group in m_tileBoard.MatchedList)
		{
			int count = ValidTileCountInList(group);
			var kind = count >= ColorCubeMinCount ? TileKind.special_colorcube : count >= BombMinCount ? TileKind.special_bomb : count >= MissileMinCount ? TileKind.special_horizontal : TileKind.normal;
			if (kind == TileKind.normal)
				continue;

			foreach (var tile in group.FindAll(x => x.IsNormalTile()))
			{
				var view = tile.m_linkedGameObject.GetComponent<TileView>();
				view.SetOverlay(TMonoSingleton<TileSpriteManager>.Instance.GetOverlaySprite(kind, tile.m_colorInfo, 0));
				view.SetHighlight(true);
			}
		}
	}

	/// <summary>
	/// Puts every plain tile back to its plain overlay while the board is still moving.
	/// </summary>
	protected void UpdateTileOverlayStateOnDrop()
	{
		foreach (var tile in Array.FindAll(m_tileBoard.m_tiles, x => x != null && x.IsNormalTile()))
		{
			var view = tile.m_linkedGameObject.GetComponent<TileView>();
			view.SetOverlay(TMonoSingleton<TileSpriteManager>.Instance.GetOverlaySprite(tile.m_kind, tile.m_colorInfo, 0));
			view.SetHighlight(false);
		}
	}
	#endregion

	#region Score and moves
	/// <summary>
	/// Scores cleared tiles by color. The game UI adds the score when its trail lands; with no game
	/// UI it is added here.
	/// </summary>
	protected void UpdateCurrentScore(List<Tile> tiles)
	{
		var totals = TMonoSingleton<ScoreCalculator>.Instance.TotalScoreByType;
		int before = 0;
		foreach (var score in totals.Values)
			before += score;

		TMonoSingleton<ScoreCalculator>.Instance.GetScore(tiles);
		if (TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) == null)
		{
			int after = 0;
			foreach (var score in totals.Values)
				after += score;
			UpdateCurrentScore(after - before);
		}
	}

	public void UpdateCurrentScore(int score)
	{
		m_currentScore += score;
		m_currentStarRate = CurrentScore >= CurrentStage.Star3Score ? 3 : CurrentScore >= CurrentStage.Star2Score ? 2 : CurrentScore >= CurrentStage.Star1Score ? 1 : 0;
	}

	public void SetStarRateMax()
	{
		m_currentStarRate = kStarMaxNum;
	}

	public void AddMove(int count)
	{
		m_clearConditionChecker.RemainMoves += count;
		m_remainMovesForAnalytics = m_clearConditionChecker.RemainMoves;
		var uiGame = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
		if (uiGame != null)
			uiGame.UpdateMoveText();
	}

	/// <summary>
	/// Adds the combo score of the obstacles the move broke, counts the cleared tiles for the
	/// missions and cheers a big clear.
	/// </summary>
	protected void ShowMatchResult(int count)
	{
		int comboScore = TMonoSingleton<ScoreCalculator>.Instance.GetScore();
		if (comboScore > 0)
			UpdateCurrentScore(comboScore);

		TMonoSingleton<MissionManager>.Instance.AddBrokenBlock(count);
		TMonoSingleton<MissionManager>.Instance.RecordBlockDestroyCountInOneMove(count);
		if (count >= ColorCubeMinCount)
			TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.AwesomeEffect, m_tileBoardView.transform);
	}
	#endregion

	#region End of stage
	/// <summary>
	/// True once every goal is met; the clear then plays out on its own.
	/// </summary>
	protected bool CheckMissionSuccess()
	{
		if (m_gameState == GameState.Clear)
			return true;
		if (!m_clearConditionChecker.IsCleared())
			return false;

		m_inputable = false;
		m_gameState = GameState.Clear;
		StartCoroutine(StageClearProcess());
		return true;
	}

	/// <summary>
	/// Checked after each move, which keeps the moves left for the analytics. True when the moves
	/// ran out with goals left; the stage then ends as a game over.
	/// </summary>
	protected bool CheckMissionFailed()
	{
		m_remainMovesForAnalytics = m_clearConditionChecker.RemainMoves;
		if (m_clearConditionChecker.RemainMoves > 0 || m_clearConditionChecker.IsCleared())
			return false;

		GameOver(null, null);
		return true;
	}

	/// <summary>
	/// Offers more moves when the game UI has the pop-up for it; without it, or when the player
	/// turns it down, the stage is failed. Time bombs that ran out get five more turns with the moves.
	/// </summary>
	protected void GameOver(List<Tile> spawnedTiles, List<Tile> timeOverBombs)
	{
		m_inputable = false;
		m_remainMovesForAnalytics = m_clearConditionChecker.RemainMoves;
		var addMovePopUp = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kAddMove) as UIAddMovePopUp;
		if (addMovePopUp == null)
		{
			StageFail();
			return;
		}

		m_gameState = GameState.Paused;
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIIngameLevelFail);
		TMonoSingleton<UIManager>.Instance.Open(UIType.kAddMove);
		addMovePopUp.SetAddMovePopUp(m_addMoveCount, () =>
		{
			m_addMoveCount++;
			if (timeOverBombs != null)
				timeOverBombs.ForEach(x => x.m_count += 5);
			AddMove(5);
			m_gameState = GameState.Playing;
			m_inputable = true;
		}, StageFail);
		addMovePopUp.SetDescriptionText(timeOverBombs, m_clearConditionChecker.RemainMoves);
	}

	private void StageFail()
	{
		m_gameState = GameState.GameOver;
		m_inputable = false;
		ShowResult(false);
	}

	/// <summary>
	/// The moves left turn into missiles worth GetRemainChangeScore each, every special tile on the
	/// board goes off, the leader's bonus is added, and the clear is reported.
	/// </summary>
	private IEnumerator StageClearProcess()
	{
		m_remainMovesForAnalytics = m_clearConditionChecker.RemainMoves;
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIIngameLevelClear);
		var uiGame = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
		if (uiGame != null)
			uiGame.SetActiveSkip(true);

		while (m_clearConditionChecker.RemainMoves > 0)
		{
			var targets = GetTransformableTiles();
			if (targets.Count == 0)
				break;
			yield return Yielders.WaitForSeconds(RemainMoveToItemDelay);
			m_clearConditionChecker.MoveForward();
			ChangeTile(targets[UnityEngine.Random.Range(0, targets.Count)], UnityEngine.Random.Range(0, 2) == 0 ? TileKind.special_horizontal : TileKind.special_vertical, TileColorInfo.none);
			UpdateCurrentScore(TMonoSingleton<ScoreCalculator>.Instance.GetRemainChangeScore());
			if (uiGame != null)
				uiGame.UpdateMoveText();
		}

		for (var item = Array.Find(m_tileBoard.m_tiles, x => x != null && x.IsItem()); item != null; item = Array.Find(m_tileBoard.m_tiles, x => x != null && x.IsItem()))
		{
			var matchedTiles = new List<Tile> { item };
			MatchDestroyProcess(null, ref matchedTiles, 0);
			yield return StartCoroutine(MatchViewProcess(matchedTiles, new List<TileUnderlay>()));
			m_tileBoard.RemoveTiles(matchedTiles);
			m_tileBoard.RemoveTile(item.m_row, item.m_column);
			yield return StartCoroutine(RefillProcess());
		}

		var leader = ClientDataManager.Instance.GetCurrentCharacter();
		m_currentStageBonusRate = leader == null ? 0 : leader.GetLeaderBonus();
		if (m_currentStageBonusRate > 0)
		{
			m_currentStageBonusScore = CurrentScore * m_currentStageBonusRate / 100;
			if (uiGame != null)
			{
				uiGame.ShowLeaderBonusEffect();
				yield return Yielders.WaitForSeconds(LeaderBonusTrailWaitTime);
				uiGame.ShowLeaderBonusTrailEffect();
				yield return Yielders.WaitForSeconds(LeaderBonusScoreUpdateTime);
			}
			UpdateCurrentScore(m_currentStageBonusScore);
			if (uiGame != null)
				uiGame.UpdateStarRate();
		}

		if (uiGame != null)
			uiGame.SetSkipOver();
		ShowResult(true);
	}

	/// <summary>
	/// Reports a clear with its play log and shows the result with what the server sent back; a
	/// failure, or a game with no server, shows the result at once.
	/// </summary>
	private void ShowResult(bool isClear)
	{
		var network = TMonoSingleton<BPNetworkManager>.Instance;
		if (!isClear || network == null || network.IsNoneServer)
		{
			TMonoSingleton<UIManager>.Instance.Open(UIType.kPopUpResult);
			return;
		}

		var stageType = TMonoSingleton<StageManager>.Instance.CurrentStageType;
		var stageNum = TMonoSingleton<StageManager>.Instance.CurrentStageNum;
		bool isFirstClear = stageType == PlayType.kNormal && stageNum > ClientDataManager.Instance.LastClearedStage;
		int starTier = ClientDataManager.Instance.GetStarTier(stageType, stageNum);
		int bestScore = ClientDataManager.Instance.GetBestScore(stageType, stageNum);
		var playLog = TMonoSingleton<MissionManager>.Instance.ReportProgressToServer(m_currentUsedMoveCountForServer, m_clearConditionChecker.RemainMoves, m_currentSkillUseCountForServer);
		network.SendStageClear(stageType, stageNum, CurrentScore, m_currentStarRate, playLog, (result) =>
		{
			if (stageType == PlayType.kNormal)
				ClientDataManager.Instance.StarScore.Value += ClientDataManager.Instance.GetStarTier(stageType, stageNum) - starTier;

			StageRewardData stageReward;
			if (isFirstClear && LogicDataManager.Instance.StageRewardDataStorage.StageRewardDataDict.TryGetValue(stageNum, out stageReward) && !string.IsNullOrEmpty(stageReward.mapIcon))
				TMonoSingleton<StageMapManager>.Instance.SetGiveNormalStageReward(result.RewardResult);

			CheckRankingUp(stageNum, bestScore, result.ScoreInfos);

			var uiResult = TMonoSingleton<UIManager>.Instance.Open(UIType.kPopUpResult) as UIResultPopUp;
			if (uiResult != null)
			{
				uiResult.SetClearRewardText(result.RewardResult == null ? 0 : result.RewardResult.Gold);
				uiResult.SetCharacterStatusTo(result.CharacterInfos);
			}
		}, (requestType, message) => TMonoSingleton<UIManager>.Instance.OpenErrorMessage(requestType, message, string.Empty));
	}

	/// <summary>
	/// A score that passes friends' scores it stayed under before ranks the player up past the best
	/// of them, who is shown on the ranking-up screen.
	/// </summary>
	private void CheckRankingUp(int stageNum, int bestScore, List<ScoreInfo> scoreInfos)
	{
		ScoreInfo passed = null;
		int myRanking = 1;
		foreach (var scoreInfo in scoreInfos ?? new List<ScoreInfo>())
		{
			if (scoreInfo.Score >= CurrentScore)
				myRanking++;
			else if (scoreInfo.Score >= bestScore && (passed == null || scoreInfo.Score > passed.Score))
				passed = scoreInfo;
		}

		ClientDataManager.Instance.IsRankingUp = passed != null;
		var rankingUp = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kRankingUp) as UIRankingUp;
		if (passed != null && rankingUp != null)
			rankingUp.SetRankingUpInfo(stageNum, myRanking, myRanking + 1, passed);
	}
	#endregion
}
