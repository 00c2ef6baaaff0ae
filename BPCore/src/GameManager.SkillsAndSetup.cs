/*
 * Handles the game manager's in-game item taps, character skills, stage setup, portal placement,
 * tile hints and the helpers that mark matched tiles for destruction. An item tap is turned into a
 * board tile through a 2D physics hit and checked against the current item. The item then either
 * starts a match, shuffle or random-box coroutine, or waits for a colour pick. Skills come from
 * the current character's skill; its Target() picks the branch, ActivateForAll fills the target
 * lists, and a SkillMatchProcess or EtcSkillProcess coroutine does the work. Stage setup must run
 * data, background, view and portals in that order, because later steps read the board and stage
 * that InitializeData builds. Most methods share m_gameState, m_tileBoard and
 * m_clearConditionChecker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BPProtocol;
using DG.Tweening;
using ProtoBufClientData;
using PelbeLor.Library;
using UnityEngine;

public partial class GameManager : TMonoSingleton<GameManager>
{
	#region Initialize

	/// <summary>
	/// Resolves a tap while an item is selected. A rejected tap plays the CantSelect animation or
	/// the BlockWrong sound. For magicHat, magicWand and mirrorBall it stores a target or starts a
	/// coroutine and returns. For hammer, line clears and cupid it uses up the item and starts
	/// IngameItemMatchProcess with the collected tiles.
	/// </summary>
	private void ItemUseInputProcess(Vector3 mousePosition)
	{
		// Stays 0 in this method; it is only passed through as the last argument of
		// IngameItemMatchProcess.
		var colorPoint = 0;

		var target = Camera.main.ScreenToWorldPoint(mousePosition);
		// OverlapPoint returns null when no 2D collider sits under the tap, and that case drops to
		// the end, which leaves item mode.
		var touched = Physics2D.OverlapPoint(target);
		var ui = SingletonInstance<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
		
		if (touched != null)
		{
			var tile = touched.GetComponent<TileView>();
			// The collider's TileView only supplies row and column; all checks below use the
			// board's Tile model at that cell.
			var selectedTile = m_tileBoard.GetTileAt(tile.row, tile.column);
			// An item tile or an indestructible tile is accepted only when HasFixingWrapper
			// reports true for its cell. Even then, magicHat and cupid refuse it.
			if (selectedTile.IsItem() || !selectedTile.CanDestroy())
			{
				if (!HasFixingWrapper(selectedTile.m_row, selectedTile.m_column))
				{
					var view = selectedTile.m_linkedGameObject.GetComponent<TileView>();
					view.m_animator.Play(AnimatorHash.CantSelect);
					SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.BlockWrong);
					return;
				}

				if (m_currentIngameItem == IngameItemType.magicHat ||
				    m_currentIngameItem == IngameItemType.cupid)
				{
					var view = selectedTile.m_linkedGameObject.GetComponent<TileView>();
					view.m_animator.Play(AnimatorHash.CantSelect);
					SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.BlockWrong);
					return;
				}
			}
			else
			{
				if (selectedTile.m_kind == TileKind.ObjectMaker)
				{
					// An ObjectMaker tile is accepted only while the clear condition still needs
					// it. Otherwise it is rejected like an invalid tile.
					if (!m_clearConditionChecker.NeedThisTile(selectedTile))
					{
						var view = selectedTile.m_linkedGameObject.GetComponent<TileView>();
						view.m_animator.Play(AnimatorHash.CantSelect);
						SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.BlockWrong);
						return;
					}
				}
			}

			var totalMatchedTiles = new List<Tile>();
			// The state is set before the item branches. Each branch that refuses the tile puts it
			// back to UseItem, so the player can tap another tile without leaving item mode.
			m_gameState = GameState.ItemProcessing;
			if (m_currentIngameItem == IngameItemType.hammer)
			{
				// The hammer affects only the tapped tile, and only the hammer increments
				// m_oneClearItemUseCount.
				totalMatchedTiles.Add(selectedTile);
				SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.BoosterHammerUsed);
			
				m_oneClearItemUseCount++;
			}
			else if (m_currentIngameItem == IngameItemType.horizontalClear)
			{
				// Replaces the list with every tile in the tapped row; the next branch does the
				// same for the column. Neither branch changes a use counter.
				totalMatchedTiles = m_tileBoard.GetHorizontalTiles(selectedTile.m_row);
				PlaySpecialHorizontalEffect(selectedTile);
			}
			else if (m_currentIngameItem == IngameItemType.verticalClear)
			{
				totalMatchedTiles = m_tileBoard.GetVerticalTiles(selectedTile.m_column);
				PlaySpecialVerticalEffect(selectedTile);
			}
			else if (m_currentIngameItem == IngameItemType.cupid)
			{
				// Cupid refuses a colourless tile, a tile with a fixing wrapper, or a tile that a
				// colour cube of its own colour cannot destroy. Otherwise it gathers every tile of
				// that colour.
				if (!selectedTile.CanDestroyByColorCube(selectedTile.m_colorInfo) ||
				    selectedTile.m_colorInfo == TileColorInfo.none || HasFixingWrapper(selectedTile))
				{
					m_gameState = GameState.UseItem;
					SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.BlockWrong);
					return;
				}
				
				totalMatchedTiles = m_tileBoard.GetColorMatchTiles(selectedTile.m_colorInfo);
				m_colorClearItemUseCount++;
			}
			else if (m_currentIngameItem == IngameItemType.magicHat)
			{
				// The magic hat returns before UseUserItem, so the item is not used up here. It
				// only stores the target, waits in ItemWaiting and tells the UI the tile's current
				// colour.
				if (!selectedTile.CanColorChange())
				{
					m_gameState = GameState.UseItem;
					SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.BlockWrong);
					return;
				}
				else
				{
					m_colorChangeTarget = selectedTile;
					m_gameState = GameState.ItemWaiting;
                    if(ui != null)
                        ui.SelectedTileColor(m_colorChangeTarget.m_colorInfo);
                    return;
				}
			}
			else if (m_currentIngameItem == IngameItemType.magicWand)
			{
				// The magic wand also returns before UseUserItem; the tile change is left to
				// IngameItemRandomBoxProcess.
				if (!selectedTile.CanTransformBySkill())
				{
					m_gameState = GameState.UseItem;
					SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.BlockWrong);
					return;
				}
				else
				{
					m_gameState = GameState.ItemDisplaying;
				
					StartCoroutine(IngameItemRandomBoxProcess(selectedTile));
					m_itemCreateUseCount++;
					return;
				}
			}
			else if (m_currentIngameItem == IngameItemType.mirrorBall)
			{
				// The mirror ball ignores which tile was tapped, once that tile has passed the
				// checks above, and shuffles through IngameItemShuffleProcess.
				m_gameState = GameState.ItemDisplaying;
				StartCoroutine(IngameItemShuffleProcess());
				m_shuffleItemUseCount++;
				return;
			}
			else
			{
				// Any other item type goes back to UseItem without doing anything.
				m_gameState = GameState.UseItem;
				return;
			}

			// Only hammer, horizontalClear, verticalClear and cupid reach this point, so only
			// these use up the item here, before their match coroutine starts.
			ClientDataManager.Instance.UseUserItem(m_currentIngameItem);
			if (ui != null)
			{
				ui.UpdateSetItemInfo();
			}

			// The 0f delay makes the match process start at once.
			StartCoroutine(IngameItemMatchProcess(m_currentIngameItem, selectedTile, totalMatchedTiles, 0f, colorPoint));
			return;
		}
		
		// The tap hit no collider: the item UI is refreshed and play resumes, which cancels item
		// mode.
		if (ui != null)
			ui.UpdateSetItemInfo();

		m_gameState = GameState.Playing;
	}

	#endregion

	/// <summary>
	/// 스킬을 사용합니다.<br></br>
	/// 도달하는 매개변수 설정을 진행한 뒤 <c>SkillMatchProcess</c>로 넘깁니다.<br></br>
	/// 탑캐릭터의 대표 캐릭터에 대한 스킬을 사용합니다.<br></br>
	/// </summary>
	public bool SkillProcess()
	{
		// Returns true when a skill effect was started and false when the skill cannot activate or
		// finds no targets. DecreaseSkillResource runs only after the targets are confirmed, so a
		// failed attempt costs nothing.
		var skill = ClientDataManager.Instance.GetCurrentCharacter().Skill;
		if (skill == null || skill.CanActivate() == false)
		{
			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.UISkillFailure);
			return false;
		}
		
		var ui = SingletonInstance<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
		List<Tile> tileList;
		List<TileWrapper> tileWrapperList;
		List<TileUnderlay> tileUnderlayList;
		// For tile skills ActivateForAll fills all three out lists, but only the tile list is
		// checked and passed on. An empty list shows the can't-use animation and returns before
		// the resource is spent.
		if (skill.Target() == AffectTo.TileNormal)
		{
			skill.ActivateForAll(m_tileBoard, out tileList, out tileWrapperList, out tileUnderlayList);
			if (tileList == null || tileList.Count == 0)
			{
				if (ui != null)
				{
					ui.ShowCantUseSkillAnimation();
				}

				return false;
			}

			skill.DecreaseSkillResource();
			PlayCharacterAnimation(AnimatorHash.Use);
			if (ui != null)
			{
				SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect,
					ui.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));
			}

			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.UISkillUsed);
			StartCoroutine(SkillMatchProcess(skill, tileList, 1.0f));
		}
		else if (skill.Target() == AffectTo.TileWrapper)
		{
			skill.ActivateForAll(m_tileBoard, out tileList, out tileWrapperList, out tileUnderlayList);
			// Wrapper skills check the wrapper list instead, and SkillMatchProcess receives the
			// wrappers rather than tiles.
			if (tileWrapperList == null || tileWrapperList.Count == 0)
			{
				if (ui != null)
				{
					ui.ShowCantUseSkillAnimation();
				}

				return false;
			}

			skill.DecreaseSkillResource();
			PlayCharacterAnimation(AnimatorHash.Use);
			if (ui != null)
			{
				SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect,
					ui.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));
			}

			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.UISkillUsed);
			StartCoroutine(SkillMatchProcess(skill, tileWrapperList, 1.0f));
		}
		else if (skill.Target() == AffectTo.Etc)
		{
			// Etc skills have no target check, so they always spend the resource and start
			// EtcSkillProcess.
			skill.DecreaseSkillResource();
			PlayCharacterAnimation(AnimatorHash.Use);
			if (ui != null)
			{
				SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect,
					ui.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));
			}

			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.UISkillUsed);
			StartCoroutine(EtcSkillProcess(skill));
		}
		else if (skill.Target() == AffectTo.TileRandom)
		{
			// Random skills rely on ActivateForAll's return value rather than list counts. They
			// hand all three lists, plus the IsDestroySkill flag, to the longer SkillMatchProcess
			// overload.
			if (skill.ActivateForAll(m_tileBoard, out tileList, out tileWrapperList, out tileUnderlayList) == false)
			{
				if (ui != null)
				{
					ui.ShowCantUseSkillAnimation();
				}

				return false;
			}

			skill.DecreaseSkillResource();
			PlayCharacterAnimation(AnimatorHash.Use);
			if (ui != null)
			{
				SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect,
					ui.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));
			}

			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.UISkillUsed);
			StartCoroutine(SkillMatchProcess(skill.IsDestroySkill(), tileList, tileWrapperList, tileUnderlayList, 1.0f));
		}

		// Every failure path returns early, so this server-side counter counts only skill uses
		// that went ahead.
		m_currentSkillUseCountForServer++;
		return true;
	}

	/// <summary>
	/// Runs the same dispatch as SkillProcess, but only for a passive skill. It never calls
	/// DecreaseSkillResource and gives no failure sound or animation. Most branches yield until
	/// their effect coroutine ends; the TileRandom branch starts its coroutine without yielding.
	/// </summary>
	public IEnumerator PassiveSkillProcess()
	{
		// With no current character the coroutine ends without doing anything.
		if (ClientDataManager.Instance.GetCurrentCharacter() == null)
		{
			yield break;
		}
		
		var currentSkill = ClientDataManager.Instance.GetCurrentCharacter().Skill;
		if (currentSkill == null || currentSkill.IsPassive == false)
		{
			yield break;
		}

		if (currentSkill.CanActivate() == false)
		{
			yield break;
		}

		var gameUI = SingletonInstance<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
		if (currentSkill.Target() == AffectTo.TileNormal)
		{
			currentSkill.ActivateForAll(m_tileBoard, out var tileList, out var wrapperList, out var underlayList);
			if (tileList == null || tileList.Count == 0)
			{
				yield break;
			}

			PlayCharacterAnimation(AnimatorHash.Use);
			if (gameUI != null)
			{
				SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect,
					gameUI.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));
			}

			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.UISkillUsed);
			yield return StartCoroutine(SkillMatchProcess(currentSkill, tileList, 1.0f));
		}
		else if (currentSkill.Target() == AffectTo.TileWrapper)
		{
			currentSkill.ActivateForAll(m_tileBoard, out var tileList, out var wrapperList, out var underlayList);
			if (wrapperList == null || wrapperList.Count == 0)
			{
				yield break;
			}

			PlayCharacterAnimation(AnimatorHash.Use);
			if (gameUI != null)
			{
				SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect,
					gameUI.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));
			}

			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.UISkillUsed);
			yield return StartCoroutine(SkillMatchProcess(currentSkill, wrapperList, 1.0f));
		}
		else if (currentSkill.Target() == AffectTo.Etc)
		{
			PlayCharacterAnimation(AnimatorHash.Use);
			if (gameUI != null)
			{
				SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect,
					gameUI.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));
			}

			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.UISkillUsed);
			yield return StartCoroutine(EtcSkillProcess(currentSkill));
		}
		else if (currentSkill.Target() == AffectTo.TileRandom)
		{
			if (currentSkill.ActivateForAll(m_tileBoard, out var tileList, out var wrapperList, out var underlayList) ==
			    false)
			{
				yield break;
			}

			PlayCharacterAnimation(AnimatorHash.Use);
			if (gameUI != null)
			{
				SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect,
					gameUI.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));
			}

			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.UISkillUsed);
			// Not yielded, so the caller resumes while this effect is still running.
			StartCoroutine(SkillMatchProcess(currentSkill.IsDestroySkill(), tileList, wrapperList, underlayList, 1.0f));
		}

		// Reached only when a branch went ahead; each early yield break skips the count.
		m_currentSkillUseCountForServer++;
	}

	/// <summary>
	/// The order matters: InitializeData builds m_tileBoard and the stage data that the background,
	/// view and portal steps read. The later steps still run if InitializeData returns early.
	/// </summary>
	public void InitializeStage(PlayType stageType, int stageNum)
	{
		InitializeData(stageType, stageNum);
		InitializeBackground();
		InitializeView();

		InitializePortal();
	}

	public void InitializeData(PlayType stageType, int stageNum)
	{
		// 스테이지 로드
		if (stageType == PlayType.kNormal)
		{
			// Event and ranking stages share the event stage manager. Any other play type returns
			// before any state is replaced.
			m_currentStageSpec = SingletonInstance<StageManager>.Instance.GetStageSpec(stageNum);
		}
		else if (stageType == PlayType.kBonus)
		{
			m_currentStageSpec = SingletonInstance<BonusStageManager>.Instance.GetStageSpec(stageNum);
		}
		else if (stageType == PlayType.kEvent || stageType == PlayType.kRanking)
		{
			m_currentStageSpec = SingletonInstance<EventStageManager>.Instance.GetStageSpec(stageNum);
		}
		else
		{
			return;
		}

		if (m_currentStageSpec == null)
		{
			// Returns before the clear checker or board is created, so those keep whatever the
			// previous stage left.
			Logger.LogWarning($"Can't find stageNum {stageNum}", "#FF0000");
			return;
		}

		// 게임 종료 조건 설정
		m_clearConditionChecker = new ClearConditionChecker();
		m_clearConditionChecker.Initialize(m_currentStageSpec.MoveLimit, m_currentStageSpec.ClearCondition);

		// 타일 공급 리듬 설정
		m_tileSpawnChecker = new TileSpawnChecker();

		// 유닛 필드 오브젝트 생성
		m_multiTileDict = new Dictionary<int, MultiTile>();
		if (m_currentStageSpec.MultiTiles != null)
		{
			foreach (var tile in m_currentStageSpec.MultiTiles)
			{
				var multiTile = new MultiTile
				{
					ID = tile.ID,
					Count = tile.Count,
					TopLeftRow = tile.TopLeftRow,
					TopLeftColumn = tile.TopLeftColumn,
					BottomRightRow = tile.BottomRightRow,
					BottomRightColumn = tile.BottomRightColumn
				};
				// Dictionary.Add throws on a duplicate key, so each multi tile ID in the stage
				// spec must be unique; the same holds for underlay IDs below.
				m_multiTileDict.Add(multiTile.ID, multiTile);
			}
		}

		m_underlayObjectDict = new Dictionary<int, UnderlayObject>();
		if (m_currentStageSpec.UnderlayObjectDatas != null)
		{
			foreach (var data in m_currentStageSpec.UnderlayObjectDatas)
			{
				var underlay = new UnderlayObject(data);
				m_underlayObjectDict.Add(data.ID, underlay);
			}
		}

		// 타일보드 생성
		m_tileBoard = new TileBoard(CurrentStageRow, CurrentStageColumn);

		// 매치 가능한 블럭이 생길 때까지 게임 보드를 다시 채운다
		// 플레이 가능한지 체크하기 위함
		do
		{
			// Each attempt resets the spawn checker and unmarks all tiles before refilling, so a
			// retry starts from fresh spawn counts. The loop has no attempt limit and ends only
			// when FindMatchTiles returns true.
			m_tileSpawnChecker.Reset();
			m_tileSpawnChecker.Initialize(m_currentStageSpec);
			m_tileBoard.UncheckAllTiles();
			m_tileBoard.Initialize(CurrentStage);
		} while (!m_tileBoard.FindMatchTiles());
		
		// GA 게임 시작 설정
		int stageNumber = CurrentStage.Number;

		// One analytics event per start item that was switched on, tagged with the stage number.
		if (m_useStartItemMissile)
		{
			GoogleAnalyticsBP.LogUseStartItem(stageNumber, "Missile");
		}

		if (m_useStartItemBomb)
		{
			GoogleAnalyticsBP.LogUseStartItem(stageNumber, "Bomb");
		}

		if (m_useStartItemColorCube)
		{
			GoogleAnalyticsBP.LogUseStartItem(stageNumber, "ColorCube");
		}

		// 스킬설정
		var character = ClientDataManager.Instance.GetCurrentCharacter();
		var ui = SingletonInstance<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;

		if (character != null)
		{
			// The skill returned by SetSkill drives the skill UI. Without a character the UI is
			// still initialised, but with a null skill.
			var skill = ClientDataManager.Instance.GetCurrentCharacter().SetSkill();
			if (ui != null)
			{
				ui.SkillUIInitialize();
				ui.UpdateSkill(skill);
			}
		}
		else
		{
			if (ui != null)
			{
				ui.SkillUIInitialize();
				ui.UpdateSkill(null);
			}
		}
	}

	public void InitializeBackground()
	{
		m_tileBackground = new TileBackground(CurrentStageRow, CurrentStageColumn);
		// The background is sized from the current stage's rows and columns and laid out from its
		// tile kind preset before the view is refreshed.
		m_tileBackground.Initialize(CurrentStage.TileKindPreset);

		// Apply
		m_tileBackgroundView.Refresh(m_tileBackground);
	}

	/// <summary>
	/// 메모리 상에 구성해 두었던 정보들을 뷰에 반영합니다 :: 새로고침
	/// </summary>
	public void InitializeView()
	{
		// main board
		m_tileBoardView.Refresh(m_tileBoard);

		// Overlay state is updated after the main board view is refreshed and before the wrapper
		// and underlay views.
		UpdateTileOverlayState();

		// 랩퍼
		m_tileWrapperBoardView.Refresh(m_tileBoard);

		// 바닥
		m_tileUnderlayBoardView.Refresh(m_tileBoard);

		// 컨베이어 벨트
		InitializeConveyorBelt();

		// 필드 오브젝트
		m_underlayObjectBoardView.Refresh(m_underlayObjectDict);
	}

	/// <summary>
	/// Null when the current stage has no portals.
	/// </summary>
	public PortalManager PortalManager => m_portalManager;

	/// <summary>
	/// Destroys the portal objects of the previous stage, then builds a portal manager and one
	/// prefab per portal. The list is reused from stage to stage, so this can run again for each
	/// stage.
	/// </summary>
	public void InitializePortal()
	{
		//포탈 리스트 생성
		if (m_portalList == null)
		{
			m_portalList = new List<GameObject>();
		}

		//기존 포탈 리스트가 있다면 제거 
		foreach (var oldPortal in m_portalList)
		{
			if (oldPortal != null)
			{
				Destroy(oldPortal);
			}
		}
		m_portalList.Clear();

		// 포탈이 없을 경우 반환
		if (CurrentStage.HasPortal() == false)
		{
			m_portalManager = null;
			return;
		}

		m_portalManager = new PortalManager(); // 스테이지에 포탈 추가
		m_portalManager.Initialize(CurrentStage, m_tileBoard);

		//스테이지에 포탈 배치
		foreach (var portal in CurrentStage.PortalList)
		{
			GameObject portalOut = null;

			// Converts the portal's row and column into a local position on the board. An entry
			// portal is then moved down 10 units and an exit portal up 10, which sets the two
			// apart on the same cell grid.
			var pos = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, portal.Row, portal.Column);

			//포탈인일 경우
			if (portal.PortalType == Portal.Type.Enter)
			{
				portalOut = Instantiate(Resources.Load<GameObject>("Prefabs/PortalIN"));
				portalOut.transform.SetParent(m_tileBoardPivotAnimator.transform, false); // false : 기본 크기로 설정
				pos.y -= 10;
			}
			//포탈아웃일 경우
			else
			{
				portalOut = Instantiate(Resources.Load<GameObject>("Prefabs/PortalOUT"));
				portalOut.transform.SetParent(m_tileBoardPivotAnimator.transform, false);
				pos.y += 10;
			}

			// 포탈 위치값 설정
			portalOut.transform.localPosition = pos;

			//포탈 추가
			m_portalList.Add(portalOut);
		}
	}

	///<summary>
	/// 일치하는 타일 힌트를 보여줍니다.
	/// </summary>
	protected void ShowHint()
	{
		// Hints show only during normal play, and only when the board reports a hint list.
		if (m_gameState != GameState.Playing) return;
		var selectableTilesHint = m_tileBoard.GetAvailableTileHint();
		if (selectableTilesHint == null)
		{
			return;
		}

		foreach (var target in selectableTilesHint)
		{
			target.m_linkedGameObject.GetComponent<Animator>().Play(AnimatorHash.Hint);
			// Each tile is recorded once so StopHint can reset every hinted tile exactly once.
			if (m_animatingTile.Contains(target) == false)
			{
				m_animatingTile.Add(target);
			}
		}

		SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.BlockHint);
	}

	/// <summary>
	/// 타일 힌트 제거
	/// </summary>
	protected void StopHint()
	{
		if (m_animatingTile.Count == 0)
		{
			return;
		}

		foreach (var target in m_animatingTile)
		{
			// Tiles whose game object is gone are skipped, but the list is still cleared.
			if (target.m_linkedGameObject == null)
			{
				continue;
			}

			target.m_linkedGameObject.GetComponent<Animator>().Play(AnimatorHash.Idle);
		}

		m_animatingTile.Clear();
	}
	
	/// <summary>
	/// 리스트 상의 타일 중 섞을 수 없거나 랩퍼가 있는 타일의 수를 제외한 수를 반환합니다.
	/// </summary>
	protected int ValidTileCountInList(List<Tile> tiles)
	{
		// Each tile is counted once even if both conditions hold. Example: 5 tiles, one that
		// cannot mix and one under a fixing wrapper, gives 5 - 2 = 3.
		var exceptionCount = tiles.FindAll(tile =>
			tile.CanMix() == false ||
			HasFixingWrapper(tile.m_row, tile.m_column)
		).Count;

		return tiles.Count - exceptionCount;
	}

	/// <summary>
	/// Decrements the tile's count and refreshes its sprite first. If the tile still reports
	/// HasMultiLife, it scores a broken block, plays the destroy effect and returns true so it
	/// stays on the board. Otherwise it calls Destroy and returns false.
	/// </summary>
	protected virtual bool DetectMultiLifeTileAndProcess(Tile multiLifeTile, ref List<Tile> matchedTiles, DestroyBy destroyBY = DestroyBy.Default)
	{
		var hasMultiLife = false;
		multiLifeTile.m_count--;
		if (multiLifeTile.m_linkedGameObject != null)
		{
			var view = multiLifeTile.m_linkedGameObject.GetComponent<TileView>();
			view.SetSpriteFor(multiLifeTile);
		}

		if (multiLifeTile.HasMultiLife())
		{
			hasMultiLife = true;
			SingletonInstance<ScoreCalculator>.Instance.AddBrokenBlock(multiLifeTile.m_kind);
			multiLifeTile.PlayDestroyFX();
		}
		else
		{
			multiLifeTile.Destroy(destroyBY);
		}

		return hasMultiLife;
	}

	/// <summary>
	/// magic box tile과 연관된 action을 실행합니다.
	/// magic box tile을 다른 tile로 바꾸고 목표 개수를 감소 시킵니다.
	/// </summary>
	/// <param name="magicBoxTile">마법상자 Tile</param>
	/// <param name="destroyBY">Destroy 방식</param>
	/// <returns>무지개색블록 생성 여부</returns>
	protected virtual bool DetectMagicBoxTileAndProcess(Tile magicBoxTile, DestroyBy destroyBY = DestroyBy.Default)
	{
		var createRainbow = false;
		// The magic box is removed from spawn tracking before it is replaced, and the new kind is
		// added back afterwards.
		TileSpawnChecker.RemoveOnBoard(magicBoxTile.m_kind, magicBoxTile.m_colorInfo);
		var decreaseCount = m_clearConditionChecker.AddMagicBoxCount(magicBoxTile);
		// When the goal count dropped, an ordinary hit flies a trail effect to the goal icon and
		// updates the goal on arrival. A SuperOrb hit skips the trail and reports true instead.
		if (decreaseCount == true && destroyBY != DestroyBy.SuperOrb)
		{
			var effect = SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.TrailParticle, magicBoxTile.m_linkedGameObject.transform);
			var ui = SingletonInstance<UIManager>.Instance.GetUI(UIType.kGame) as UIGame;
			var goal = ui == null? Vector3.zero : ui.GetGoalImagePosition(magicBoxTile);

			var waypoint = TileUtility.GetRandomWaypoint(magicBoxTile.m_linkedGameObject.transform.position, goal);
			// A 0.7 second Catmull-Rom path through a random waypoint to the goal. The goal is
			// Vector3.zero when the game UI is missing.
			effect.transform.DOPath(new Vector3[] { waypoint, goal }, 0.7f, PathType.CatmullRom, PathMode.Full3D, 10)
				.SetEase(Ease.InOutQuart)
				.OnComplete(() =>
				{
					effect.SendMessage("Disable");
					ui.UpdateGameGoal(TileKind.none, TileColorInfo.none);
					SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.GoalEffect, goal);
				});
		}
		else if(decreaseCount == true && destroyBY == DestroyBy.SuperOrb)
		{
			createRainbow = true;
		}

		var info = CurrentStage.GetRandomTileInfoCreatedByMagicHat();
		// A magic box that turns into ice also raises the ice goal count, so the new ice becomes
		// part of the clear condition.
		if (info.kind == (int)TileKind.Ice)
		{
			m_iceTileCreatedByMagicHat = true;
			m_clearConditionChecker.IncreaseIceCount();
		}

		magicBoxTile.m_kind = (TileKind)info.kind;
		magicBoxTile.m_colorInfo = (TileColorInfo)info.color;
		magicBoxTile.m_count = info.count;
		// Clears the colour cube and destroy markers, so the transformed tile starts fresh.
		magicBoxTile.destroyByCube = false;
		magicBoxTile.cubeSequenceNum = 0;
		magicBoxTile.destroyedBy = TileKind.none;
		TileSpawnChecker.AddSpawn(magicBoxTile.m_kind, magicBoxTile.m_colorInfo);
		if (magicBoxTile.m_linkedGameObject != null)
		{
			var view = magicBoxTile.m_linkedGameObject.GetComponent<TileView>();
			view.SetSpriteFor(magicBoxTile);
			view.kind = magicBoxTile.m_kind;
			view.colorinfo = magicBoxTile.m_colorInfo;
			SingletonInstance<SoundManager>.Instance.PlayFX(SoundType.BlockMagicBox);
			SingletonInstance<EffectManager>.Instance.ShowEffect(EffectType.MagicBoxExplosion, magicBoxTile.m_linkedGameObject.transform);
		}

		// Cleared so the transformed tile is no longer marked for destruction.
		magicBoxTile.waitForDestroy = false;
		SingletonInstance<ScoreCalculator>.Instance.AddBrokenBlock(TileKind.MagicBox);
		return createRainbow;
	}

	/// <summary>
	/// 원도우 처럼 막고 있는 타일 실제 파괴 처리
	/// </summary>
	protected bool MatchDestroyProcess(ref List<TileWrapper> totalMatchedTileWrappers)
	{
		// Destroys every listed wrapper and always returns true.
		foreach (var matchedTileWrapper in totalMatchedTileWrappers)
		{
			DestroyWrapper(matchedTileWrapper);
		}

		return true;
	}

	/// <summary>
	/// 실제적인 타일의 파괴 처리
	/// 특수블럭의 실제 파괴 처리는 다른 루틴에서.
	/// </summary>
	protected bool MatchDestroyProcess(Tile selectedTile, ref List<Tile> totalMatchedTiles, int destroySequence)
	{
		// Returns true without touching the list when the selected tile is normal and at least
		// MinimumItemCount tiles are valid. In every other case it marks the tiles and triggers
		// the special blocks among them, then returns false.
		if (selectedTile == null || selectedTile?.IsNormalTile() == false ||
		    ValidTileCountInList(totalMatchedTiles) < MinimumItemCount)
		{
			var removeTiles = new List<Tile>();
			for (var i = 0; i < totalMatchedTiles.Count; ++i)
			{
				var child = totalMatchedTiles[i];
				// Marking keeps the first destroySequence a tile received. The second loop walks
				// this snapshot, so tiles the specials add to totalMatchedTiles are neither marked
				// nor walked by this method.
				removeTiles.Add(child);
				if (child.waitForDestroy == false)
				{
					child.waitForDestroy = true;
					child.destroySequence = destroySequence;
				}
			}

			for (var i = 0; i < removeTiles.Count; ++i)
			{
				var child = removeTiles[i];
				
				// 콤보매칭 처리 -> 선택된 아이템은 소유권을 넘겨주지 않음
				if (child == selectedTile)
				{
					continue;
				}
				
				// 콤보매칭 처리 -> 다른 아이템에 의해 파괴되고 있는 블록은 건너뜀
				if (child.touchedByOtherItem)
				{
					continue;
				}
				
				// 래퍼에 막혀 있는 타일은 건너뜀
				if (HasFixingWrapper(child.m_row, child.m_column))
				{
					continue;
				}

				// Each special fires one step later than its own sequence. Example: a bomb marked
				// with 2 becomes 3 and passes 3 to UseSpecialBomb, which can add tiles to
				// totalMatchedTiles through the ref.
				if (child.m_kind == TileKind.special_bomb)
				{
					child.destroySequence++;
					m_tileBoard.UseSpecialBomb(child, ref totalMatchedTiles, child.destroySequence);
				}
				else if (child.m_kind == TileKind.special_vertical || child.m_kind == TileKind.special_horizontal)
				{
					child.destroySequence++;
					m_tileBoard.UseSpecialMissile(child, ref totalMatchedTiles, child.destroySequence);
				}
				else if (child.m_kind == TileKind.special_colorcube)
				{
					child.destroySequence++;
					m_tileBoard.UseColorCube(child, ref totalMatchedTiles, child.destroySequence);
				}
			}

			return false;
		}

		return true;
	}

	/// <summary>
	/// 큐피드의 화살 전용, 열 순서로 매치된 타일 실제 파괴 처리
	/// </summary>
	protected bool CupidMatchDestroyProcess(Tile selectedTile, ref List<Tile> totalMatchedTiles, int destroySequence)
	{
		// Uses the same rules as MatchDestroyProcess, except each newly marked tile gets its
		// column as destroySequence.
		if (selectedTile == null || selectedTile?.IsNormalTile() == false || ValidTileCountInList(totalMatchedTiles) < MinimumItemCount)
		{
			var removeTiles = new List<Tile>();
			for (var i = 0; i < totalMatchedTiles.Count; ++i)
			{
				var child = totalMatchedTiles[i];
				removeTiles.Add(child);
				if (child.waitForDestroy == false)
				{
					child.waitForDestroy = true;
					// The column becomes the sequence. Example: a bomb in column 4 is marked 4 and
					// fires with 5, one step after its own column.
					child.destroySequence = child.m_column;
				}
			}

			for (var i = 0; i < removeTiles.Count; ++i)
			{
				var child = removeTiles[i];
				
				// 콤보매칭 처리 -> 선택된 아이템은 소유권을 넘겨주지 않음
				if (child == selectedTile)
				{
					continue;
				}
				
				// 콤보매칭 처리 -> 다른 아이템에 의해 파괴되고 있는 블록은 건너뜀
				if (child.touchedByOtherItem)
				{
					continue;
				}
				
				// 래퍼에 막혀 있는 타일은 건너뜀
				if (HasFixingWrapper(child.m_row, child.m_column))
				{
					continue;
				}

				if (child.m_kind == TileKind.special_bomb)
				{
					child.destroySequence++;
					m_tileBoard.UseSpecialBomb(child, ref totalMatchedTiles, child.destroySequence);
				}
				else if (child.m_kind == TileKind.special_vertical || child.m_kind == TileKind.special_horizontal)
				{
					child.destroySequence++;
					m_tileBoard.UseSpecialMissile(child, ref totalMatchedTiles, child.destroySequence);
				}
				else if (child.m_kind == TileKind.special_colorcube)
				{
					child.destroySequence++;
					m_tileBoard.UseColorCube(child, ref totalMatchedTiles, child.destroySequence);
				}
			}

			return false;
		}

		return true;
	}
}
