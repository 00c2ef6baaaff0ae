/*
 * Drives the game engine frame by frame to check board rules, scoring, skills, items, tutorials
 * and server round trips. The constructor finds the shipped resources by walking up from the test
 * binaries, loads localization and logic data, writes a set of test stages as protobuf
 * StageData.bytes into a fresh temp directory, runs the local patch step there, and builds the
 * managers and a minimal game scene. Most tests then use Play to load and start a stage and Touch
 * to tap a tile and run frames until the turn settles. Other tests build a TileBoard straight from
 * Spec without the game loop. Dispose stops any server, resets the engine and deletes the temp
 * directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BPGameServer;
using BPProtocol;
using PelbeLor.Library;
using ProtoBufClientData;
using UnityEngine;
using Xunit;

namespace BP.Tests
{
	/// <summary>
	/// xUnit runs tests that share a collection name one after another, never in parallel, and
	/// makes a new instance for each test, so this constructor and Dispose wrap every test around
	/// the engine's static singletons.
	/// </summary>
	[Collection("Engine")]
	public class BoardTests : IDisposable
	{
		/// <summary>
		/// Fire as the int that clear-condition keys are built from, used for the Fire goal of
		/// every stage.
		/// </summary>
		private const int kFire = (int)TileColorInfo.Fire;

		/// <summary>
		/// The board of the play stages: a group of three Fire tiles at the bottom left, a group of
		/// three Wind tiles on the right that stays after a move there, and a lone Fire tile at the
		/// top right. G, W, F, A are Ground, Water, Fire and Wind.
		/// </summary>
		private static readonly string[] kBoard = { "AGWAF", "GWAGW", "WAGWA", "FGWAA", "FFAGW" };

		/// <summary>
		/// A new directory per test instance; the "N" format gives the GUID as 32 hex digits with
		/// no hyphens.
		/// </summary>
		private readonly string m_dir = Path.Combine(Path.GetTempPath(), "bp-board-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The repository's BPCore/Resources directory, kept so the tutorial test can copy the
		/// shipped StageData.bytes over the test stages.
		/// </summary>
		private readonly string m_resources;
		/// <summary>
		/// Created lazily by the Server property, so it stays null unless a test touches it;
		/// Dispose stops it only then.
		/// </summary>
		private GameServer m_server;

		public BoardTests()
		{
			EngineHost.Reset();
			// Climbs one parent directory at a time from the test binaries until BPCore/Resources
			// exists; at the filesystem root GetDirectoryName returns null and Path.Combine then
			// throws, so a missing folder fails setup.
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "BPCore", "Resources")))
				dir = Path.GetDirectoryName(dir);
			// Localization and logic data are loaded while this points at the shipped resources;
			// only after that does the resource path move to the temp directory holding the test
			// stages.
			EngineHost.ResourcesPath = m_resources = Path.Combine(dir, "BPCore", "Resources");
			TMonoSingleton<LocalizationManager>.Create();
			TMonoSingleton<LogicDataManager>.Create().LoadLogicData();

			// List positions do not match stage numbers: stages[3] is stage 4, stages[4] stage 5,
			// stages[5] stage 6, stages[6] stage 7, and the last entry is stage 10. The arguments
			// are move limit, then Fire goal, so stage 2 fails after its single move and stage 3
			// clears when one group of three Fire tiles is touched.
			var stages = new List<ProtoBufClientData.StageSpec>
			{
				Stage(1, 20, 10, kBoard),
				Stage(2, 1, 99, kBoard),
				Stage(3, 3, 3, kBoard),
				Stage(4, 20, 10, "WAGW", "AGWA", "FFWA", "GWAG"),
				Stage(5, 20, 10, kBoard),
				Stage(6, 5, 10, "FFWA"),
				Stage(7, 20, 10, "FFA", "WAG"),
				Stage(10, 3, 3, "AGWGA", "GWAGA", "WAGWA", "FGWAA", "FFAGW"),
			};
			// Belts: a loop at the top right and a straight run along the bottom, both turning right first.
			foreach (var (row, column, direction) in new[] { (0, 2, TileDirectionInfo.right), (0, 3, TileDirectionInfo.down), (1, 3, TileDirectionInfo.left), (1, 2, TileDirectionInfo.up), (3, 0, TileDirectionInfo.right), (3, 1, TileDirectionInfo.right), (3, 2, TileDirectionInfo.right) })
				stages[3].Underlays.Add(new TileInfo { row = row, column = column, kind = (int)TileKind.ConveyorBelt, count = (int)direction });
			// Stage 5 covers two cells of the bottom-left Fire group, a fence at (4,0) and a wrap
			// at (4,1), and puts underlays under (3,0), which is in the group, and (0,0), which is
			// not, so one touch can break only one of the two underlays.
			stages[4].Wrappers.Add(new TileInfo { row = 4, column = 0, kind = (int)TileKind.Fence, count = 1 });
			stages[4].Wrappers.Add(new TileInfo { row = 4, column = 1, kind = (int)TileKind.UpperlayerWrap, count = 1 });
			stages[4].Underlays.Add(new TileInfo { row = 3, column = 0, kind = (int)TileKind.UnderlayerBoard, count = 1 });
			stages[4].Underlays.Add(new TileInfo { row = 0, column = 0, kind = (int)TileKind.UnderlayerBoard, count = 1 });
			// Wrapper and underlay goals use color 0 in their key. Fence and wrap each need 1, and
			// the underlay needs 2, so after one touch on stage 5 the underlay goal stands at 1.
			foreach (var kind in new[] { TileKind.Fence, TileKind.UpperlayerWrap })
				stages[4].ClearCondition.m_clearConditionDictionary[ClearCondition.GetKey((int)kind, 0)] = 1;
			stages[4].ClearCondition.m_clearConditionDictionary[ClearCondition.GetKey((int)TileKind.UnderlayerBoard, 0)] = 2;
			// Stage 6 spawns nothing but light objects; the shuffle test relies on this so no new
			// group can ever form.
			stages[5].SpawnInfos = new List<TileInfo> { new TileInfo { kind = (int)TileKind.NormalLightObject, rate = 1 } };
			// Tiles are added row by row, so index 5 on stage 7's three-column board is row 1,
			// column 2 (1 × 3 + 2). The random-target skill test reads the light object from that
			// cell.
			stages[6].Tiles[5].kind = (int)TileKind.NormalLightObject;
			stages[6].Tiles[5].color = (int)TileColorInfo.none;
			// Together with the light object, the wrap at (0,0) and the underlay at (1,0) are the
			// three targets that stage 7 holds.
			stages[6].Wrappers.Add(new TileInfo { row = 0, column = 0, kind = (int)TileKind.UpperlayerWrap, count = 1 });
			stages[6].Underlays.Add(new TileInfo { row = 1, column = 0, kind = (int)TileKind.UnderlayerBoard, count = 1 });

			Directory.CreateDirectory(m_dir);
			// protobuf-net writes the whole list as the StageData.bytes stage file.
			using (var file = File.Create(Path.Combine(m_dir, "StageData.bytes")))
				ProtoBuf.Serializer.Serialize(file, stages);
			// From here on the engine reads resources from the temp directory.
			EngineHost.ResourcesPath = m_dir;
			// Runs the local patch step over the directory that now holds the test stage file; the
			// tutorial test reruns it after swapping in the shipped file.
			BundlePatch.RunLocal(m_dir);

			// Effects on. The effect box prefab is editor content, so it is handed to the manager as the
			// scene holds it: a blank prefab for each effect, which disables itself when told.
			TMonoSingleton<QualityManager>.Create();
			// An ArgumentException thrown while creating the effect manager is caught, and setup
			// goes on to wire the effect box.
			try
			{
				TMonoSingleton<EffectManager>.Create();
			}
			catch (ArgumentException)
			{
			}
			var effectBox = new GameObject("EffectBox").AddComponent<EffectBox>();
			// Keeping the parent inactive leaves every blank effect prefab under it inactive in
			// the hierarchy.
			var effectPrefabs = new GameObject("EffectPrefabs");
			effectPrefabs.SetActive(false);
			// Reflection finds each public GameObject field of EffectBox, so every effect slot
			// gets its own blank prefab named after its field.
			foreach (var field in typeof(EffectBox).GetFields().Where(x => x.FieldType == typeof(GameObject)))
			{
				var effect = new GameObject(field.Name, typeof(Disabler), typeof(TMPro.TextMeshPro));
				effect.transform.SetParent(effectPrefabs.transform);
				field.SetValue(effectBox, effect);
			}
			// Initialize runs only after every effect field has been filled.
			effectBox.Initialize();
			effectBox.transform.SetParent(EffectManager.Instance.transform);
			EffectManager.Instance.m_effectBox = effectBox;
			// GameManager is created last, after every other manager it is used with here.
			TMonoSingleton<SystemManager>.Create();
			TMonoSingleton<UIManager>.Create();
			TMonoSingleton<SoundManager>.Create();
			TMonoSingleton<TileSpriteManager>.Create();
			TMonoSingleton<TileAnimatorManager>.Create();
			TMonoSingleton<ScoreCalculator>.Create();
			TMonoSingleton<MissionManager>.Create();
			TMonoSingleton<ClientDataManager>.Create();
			TMonoSingleton<StageManager>.Create();
			TMonoSingleton<GameManager>.Create();

			// The game scene: camera, board pivot, and the board views with a tile prefab.
			var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
			// Touch finds this camera through Camera.main, which looks it up by the MainCamera tag
			// set above.
			camera.GetComponent<Camera>().orthographicSize = 400f;
			var pivot = new GameObject("TileBoardPivot", typeof(Animator)) { tag = "TileBoardPivot" };
			// One object carries the background, wrapper, underlay and underlay-object board
			// views, parented under the pivot.
			var board = new GameObject("Board", typeof(TileBackgroundView), typeof(TileWrapperBoardView), typeof(TileUnderlayBoardView), typeof(UnderlayObjectBoardView));
			board.transform.SetParent(pivot.transform);
			// The 80 × 80 collider matches the 80-unit cell spacing that the first test checks on
			// a tile's local position.
			var tilePrefab = new GameObject("Tile", typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(TileView));
			tilePrefab.GetComponent<BoxCollider2D>().size = new Vector2(80f, 80f);
			// The prefab is kept inactive. TileBoardView is added last, once the prefab is ready
			// to assign.
			tilePrefab.SetActive(false);
			board.AddComponent<TileBoardView>().m_tilePrefab = tilePrefab;
		}

		/// <summary>
		/// Safe to call when no server was created; the recursive delete also removes anything the
		/// patch step wrote.
		/// </summary>
		public void Dispose()
		{
			if (m_server != null)
				m_server.Stop();
			EngineHost.Reset();
			Directory.Delete(m_dir, true);
		}

		/// <summary>
		/// Builds a stage with one normal tile per letter, rows from top to bottom, and its size
		/// taken from the row count and the first row's length. Each letter's color is Ground plus
		/// its position in "GWFA", so F is Ground + 2; a letter not in that string gives IndexOf −1
		/// and therefore the color one below Ground. All four colors spawn at rate 1. Only the Fire
		/// goal is set, and star thresholds are 100, 300 and 600.
		/// </summary>
		private static ProtoBufClientData.StageSpec Stage(int number, int moveLimit, int fireGoal, params string[] rows)
		{
			var stage = new ProtoBufClientData.StageSpec { Number = number, Row = rows.Length, Column = rows[0].Length, MoveLimit = moveLimit, Star1Score = 100, Star2Score = 300, Star3Score = 600 };
			for (int row = 0; row < rows.Length; row++)
				for (int column = 0; column < rows[row].Length; column++)
					stage.Tiles.Add(new TileInfo { row = row, column = column, kind = (int)TileKind.normal, color = (int)TileColorInfo.Ground + "GWFA".IndexOf(rows[row][column]) });
			for (int color = (int)TileColorInfo.Ground; color <= (int)TileColorInfo.Wind; color++)
				stage.SpawnInfos.Add(new TileInfo { kind = (int)TileKind.normal, color = color, rate = 1 });
			stage.ClearCondition.m_clearConditionDictionary[ClearCondition.GetKey((int)TileKind.normal, kFire)] = fireGoal;
			return stage;
		}

		/// <summary>
		/// Wraps a one-move, one-Fire stage numbered 9 in the engine's StageSpec and initializes
		/// it, for tests that build a TileBoard directly without playing.
		/// </summary>
		private static StageSpec Spec(params string[] rows)
		{
			var spec = new StageSpec(Stage(9, 1, 1, rows));
			spec.Initialize();
			return spec;
		}

		private static GameManager Game
		{
			get { return GameManager.Instance; }
		}

		private static Tile At(int row, int column)
		{
			// Row and column index the game's current board, row 0 at the top.
			return Game.m_tileBoard.GetTileAt(row, column);
		}

		/// <summary>
		/// Reads what is still needed of a goal from the checker's own copy of the clear
		/// conditions; it counts down as tiles break. Stage 1's Fire goal of 10 reads 7 after one
		/// group of three. Color defaults to 0, the key used by wrappers and underlays.
		/// </summary>
		private static int Goal(TileKind kind, int color = 0)
		{
			return Game.m_clearConditionChecker.m_clearCondition.m_clearConditionDictionary[ClearCondition.GetKey((int)kind, color)];
		}

		/// <summary>
		/// Loads and starts the stage as a normal play, then runs frames until input is open in the
		/// Playing state; the assert fails if RunUntil gives up first.
		/// </summary>
		private static void Play(int stageNum)
		{
			StageManager.Instance.SetCurrentStageNum(PlayType.kNormal, stageNum);
			Game.LoadStartStage();
			Game.StageStart();
			Assert.True(EngineHost.RunUntil(() => Game.Inputable && Game.GameState == GameState.Playing));
		}

		/// <summary>
		/// Touches the tile on the screen and plays frames until the turn is over.
		/// </summary>
		private static void Touch(Tile tile)
		{
			// A tap is a begin and an end at the tile's screen point, so nothing is dragged.
			var screen = Camera.main.WorldToScreenPoint(tile.m_linkedGameObject.transform.position);
			Game.OnInputBegin(screen);
			Game.OnInputEnd(screen);
			// Besides open input, the turn also ends when the stage moves to Clear or GameOver, as
			// after a last move.
			Assert.True(EngineHost.RunUntil(() => Game.Inputable || Game.GameState == GameState.Clear || Game.GameState == GameState.GameOver));
		}

		[Fact]
		public void TouchingAGroupClearsItTheTilesAboveFallAndNewOnesSpawn_ALoneTileChangesNothing()
		{
			// The lone Fire tile at (0,4) touches only A at (0,3) and W at (1,4), so the tap must
			// leave the tile, the moves and the score unchanged.
			Play(1);
			var lone = At(0, 4);
			Touch(lone);
			Assert.Same(lone, At(0, 4));
			Assert.Equal(20, Game.m_clearConditionChecker.RemainMoves);
			Assert.Equal(0, Game.CurrentScore);

			var group = new[] { At(3, 0), At(4, 0), At(4, 1) };
			var topOfColumn0 = At(0, 0);
			var aboveGroupInColumn1 = At(3, 1);
			// Column 0 loses rows 3 and 4, so its top tile falls two cells to (2,0); column 1
			// loses only row 4, so (3,1) falls one cell.
			Touch(At(4, 0));

			Assert.DoesNotContain(Game.m_tileBoard.m_tiles, x => group.Contains(x));
			Assert.Same(topOfColumn0, At(2, 0));
			Assert.Same(aboveGroupInColumn1, At(4, 1));
			Assert.All(Game.m_tileBoard.m_tiles, x => Assert.True(x != null && x.m_linkedGameObject.activeSelf));
			// With 80-unit cells centred on the board, column 1 sits one cell left of the middle
			// column 2 (−80), and row 4 two cells below the middle row 2 (−160).
			Assert.Equal(new Vector3(-80f, -160f, 0f), At(4, 1).m_linkedGameObject.transform.localPosition);
			Assert.Equal(19, Game.m_clearConditionChecker.RemainMoves);
			// Three Fire tiles at 40 each give 120, which passes the 100 threshold for the first
			// star; the Fire goal of 10 drops to 7.
			Assert.Equal(120, Game.CurrentScore);
			Assert.Equal(1, Game.CurrentStarRate);
			Assert.Equal(7, Goal(TileKind.normal, kFire));
		}

		[Fact]
		public void UsingUpTheMovesEndsInFailureAndMeetingTheGoalsInClear()
		{
			// Stage 2 allows one move against a goal of 99, so that move ends the game and input
			// stays closed.
			Play(2);
			Touch(At(4, 0));
			Assert.Equal(GameState.GameOver, Game.GameState);
			Assert.False(Game.Inputable);

			// Stage 3's goal of 3 is met by the first three-tile group, so the same touch clears
			// the stage with moves to spare and the goal at 0.
			Play(3);
			Touch(At(4, 0));
			Assert.Equal(GameState.Clear, Game.GameState);
			Assert.Equal(0, Goal(TileKind.normal, kFire));
		}

		/// <summary>
		/// Stands in the UI manager's start-goal slot and only counts Open calls; it reports itself
		/// active once opened.
		/// </summary>
		private class GoalPopUp : IUI
		{
			public int m_openCount;
			public bool OnBackPressed() { return false; }
			public void Display(int type) { }
			public void Open() { m_openCount++; }
			public void Close() { }
			public void Initialize() { }
			public void Dispose() { }
			public bool IsActive() { return m_openCount > 0; }
			public UIType GetUIType() { return UIType.kStartGoalPopUp; }
		}

		[Fact]
		public void RetryingInTheGameSceneResetsTheStageAndShowsTheGoalsAgain()
		{
			var goalPopUp = new GoalPopUp();
			UIManager.Instance.AddUI(goalPopUp, UIType.kStartGoalPopUp);
			Play(1);
			Touch(At(4, 0));

			// The state is marked invalid before RestartStage; afterwards the goal popup has
			// opened exactly once and moves, score and goal are back at their stage values.
			Game.SetGameStateInvaild();
			Game.RestartStage();
			Assert.Equal(1, goalPopUp.m_openCount);
			Assert.Equal(GameState.Ready, Game.GameState);
			Assert.Equal(20, Game.m_clearConditionChecker.RemainMoves);
			Assert.Equal(0, Game.CurrentScore);
			Assert.Equal(10, Goal(TileKind.normal, kFire));
		}

		[Fact]
		public void ConveyorBeltsCarryEachTileOneCellAlong_ALoopGoesRoundAndARunPushesItsLastTileOff()
		{
			// Stage 4 is a 4 × 4 board. Its belts form a four-cell loop at the top right and a
			// three-cell run along row 3 that ends at (3,3).
			Play(4);
			var before = new Dictionary<(int, int), Tile>();
			for (int row = 0; row < 4; row++)
				for (int column = 0; column < 4; column++)
					before[(row, column)] = At(row, column);

			// The belt process is started directly, without a touch, and given three seconds of
			// frames to finish.
			Game.StartCoroutine(Game.ConveyorBeltMovementProcess());
			EngineHost.RunSeconds(3f);

			// Around the loop, each tile moves one cell along its belt's direction, and the tile
			// at (1,2) comes back to (0,2).
			Assert.Same(before[(0, 2)], At(0, 3));
			Assert.Same(before[(0, 3)], At(1, 3));
			Assert.Same(before[(1, 3)], At(1, 2));
			Assert.Same(before[(1, 2)], At(0, 2));
			Assert.Same(before[(3, 0)], At(3, 1));
			Assert.Same(before[(3, 1)], At(3, 2));
			Assert.Same(before[(3, 2)], At(3, 3));
			// The run moves (3,2) onto (3,3) and pushes the tile that was there off the board. The
			// tile from (2,0) then falls into the cell the run vacated at (3,0).
			Assert.DoesNotContain(before[(3, 3)], Game.m_tileBoard.m_tiles);
			Assert.Same(before[(2, 0)], At(3, 0));
		}

		[Fact]
		public void APortalLeadsTheFallIntoItsPairedColumn()
		{
			// On this 2 × 2 board the Out portal at (1,0) and the Enter portal at (0,1) share
			// index 1, which is how FindLinkinPortal pairs them.
			var spec = Spec("FW", "AG");
			spec.PortalList.Add(new ProtoBufClientData.Portal { Row = 1, Column = 0, PortalType = ProtoBufClientData.Portal.Type.Out, Index = 1 });
			spec.PortalList.Add(new ProtoBufClientData.Portal { Row = 0, Column = 1, PortalType = ProtoBufClientData.Portal.Type.Enter, Index = 1 });
			var board = new TileBoard(2, 2);
			board.Initialize(spec);
			var portals = new PortalManager();
			portals.Initialize(spec, board);
			var top = board.GetTileAt(0, 0);
			var overPortal = board.GetTileAt(1, 0);
			var underPortal = board.GetTileAt(0, 1);

			// A fall from (0,0) runs down column 0 to the portal at (1,0), continues from the
			// paired cell (0,1) and ends at (1,1).
			var line = portals.FindDropLine(0, 0);
			Assert.Equal(new[] { (0, 0), (1, 0), (0, 1), (1, 1) }, line.Select(x => (x.row, x.column)));
			Assert.Equal(ProtoBufClientData.Portal.Type.Out, line[1].hasPortalType);
			Assert.Same(spec.PortalList[1], portals.FindLinkinPortal(spec.PortalList[0]));

			// Removing (1,1), the end of that line, shifts every tile one step along it. The tile
			// at (0,1) drops to (1,1), (1,0) passes through the portal to (0,1), (0,0) drops to
			// (1,0), and the one new tile spawns at the head (0,0).
			board.RemoveTiles(new List<Tile> { board.GetTileAt(1, 1) });
			board.FillEmptyPlace();
			var spawned = board.SpawnNewTiles();
			Assert.Same(underPortal, board.GetTileAt(1, 1));
			Assert.Same(overPortal, board.GetTileAt(0, 1));
			Assert.Same(top, board.GetTileAt(1, 0));
			Assert.Equal((0, 0), (spawned.Single().m_row, spawned.Single().m_column));
		}

		[Fact]
		public void AMultiTileHoldsItsCellsTakesTheHitOfANearbyMatchAndCountsOnceForItsGoal()
		{
			// The multi tile covers the top-left 2 × 2 block. Each of its four cells reports
			// m_count 7, the ID given, not its Count of 3.
			var spec = Spec("FFW", "GWA", "AGG");
			spec.MultiTiles.Add(new ProtoBufClientData.MultiTile { ID = 7, Count = 3, TopLeftRow = 0, TopLeftColumn = 0, BottomRightRow = 1, BottomRightColumn = 1 });
			var board = new TileBoard(3, 3);
			board.Initialize(spec);
			var cells = new[] { board.GetTileAt(0, 0), board.GetTileAt(0, 1), board.GetTileAt(1, 0), board.GetTileAt(1, 1) };
			Assert.All(cells, x => Assert.True(x.IsMultiTile() && x.m_count == 7));

			// The G pair on row 2 is matched, and (2,1) touches cell (1,1), so the multi tile
			// appears in that match.
			board.FindMatchTiles();
			Assert.Contains(cells[3], board.GetMatchedTiles(board.GetTileAt(2, 1)));

			// Removing (2,0) under the multi tile neither pulls anything down nor spawns a tile,
			// and cell (1,0) keeps its place.
			board.RemoveTiles(new List<Tile> { board.GetTileAt(2, 0) });
			Assert.Empty(board.FillEmptyPlace());
			Assert.Empty(board.SpawnNewTiles());
			Assert.Same(cells[2], board.GetTileAt(1, 0));

			// All four cells together lower a goal of 2 by just one. The goals object passed to
			// Initialize still reads 2, so the checker works on its own copy.
			var checker = new ClearConditionChecker();
			var goals = new ClearCondition();
			goals.m_clearConditionDictionary[ClearCondition.GetKey((int)TileKind.BigMultilayeredObject, 0)] = 2;
			checker.Initialize(5, goals);
			Assert.True(checker.AddMatchedTileResult(cells.ToList()));
			Assert.Equal(1, checker.m_clearCondition.m_clearConditionDictionary.Values.Single());
			Assert.Equal(2, goals.m_clearConditionDictionary.Values.Single());

			// The sprite manager is built by hand here, with only the multi-tile sprite set before
			// Initialize.
			var sprites = new GameObject("TileSprites").AddComponent<TileSpriteManager>();
			sprites.BigMultilayeredObjectMyMelody = new Sprite();
			sprites.Initialize();
			Assert.Same(sprites.BigMultilayeredObjectMyMelody, sprites.GetMultiTileSprite(TileKind.BigMultilayeredObject, TileColorInfo.Fire));
		}

		[Fact]
		public void WrappersAndUnderlaysBreakWithTheMatch_AFenceTakesTheHitForItsTile()
		{
			// Touching (3,0) on stage 5 hits the Fire group (3,0), (4,0), (4,1). The fence at
			// (4,0) takes the hit, so its tile stays and only two Fire tiles count: the goal falls
			// from 10 to 8.
			Play(5);
			var fenced = At(4, 0);
			Touch(At(3, 0));

			Assert.Same(fenced, At(4, 0));
			// Both wrappers and the underlay under (3,0) break in this move, while the underlay at
			// (0,0), away from the group, stays; the underlay goal falls from 2 to 1.
			Assert.Null(Game.m_tileBoard.GetTileWrapperAt(4, 0));
			Assert.Null(Game.m_tileBoard.GetTileWrapperAt(4, 1));
			Assert.Null(Game.m_tileBoard.GetTileUnderlayAt(3, 0));
			Assert.NotNull(Game.m_tileBoard.GetTileUnderlayAt(0, 0));
			Assert.Equal(0, Goal(TileKind.Fence));
			Assert.Equal(0, Goal(TileKind.UpperlayerWrap));
			Assert.Equal(1, Goal(TileKind.UnderlayerBoard));
			Assert.Equal(8, Goal(TileKind.normal, kFire));
			// Three Fire tiles score 120, and the fence and the wrap broken in one move a combo of 60.
			Assert.Equal(180, Game.CurrentScore);
		}

		[Fact]
		public void EachSkillPicksItsTargetsFromTheBoardAndChargesByMatchedTiles()
		{
			Play(5);
			var board = Game.m_tileBoard;
			List<Tile> tiles;
			List<TileWrapper> wrappers;
			List<TileUnderlay> underlays;

			// Each skill returns its picks through the three out lists and returns false when
			// nothing can be picked: MakeTile accepts no fence as a tile kind.
			Assert.True(new MakeTile(new SkillData { targetTile = TileKind.special_bomb, targetNum = 2 }).ActivateForAll(board, out tiles, out wrappers, out underlays));
			Assert.Equal(2, tiles.Count(x => x.m_kind == TileKind.special_bomb && x.m_colorInfo == TileColorInfo.none));
			Assert.False(new MakeTile(new SkillData { targetTile = TileKind.Fence }).ActivateForAll(board, out tiles, out wrappers, out underlays));

			Assert.True(new MakeWrapper(new SkillData { targetTile = TileKind.Fence, targetNum = 3 }).ActivateForAll(board, out tiles, out wrappers, out underlays));
			Assert.Equal(3, tiles.Count);
			Assert.All(tiles, x => Assert.Null(board.GetTileWrapperAt(x.m_row, x.m_column)));

			// A tile-removing skill aimed at normal Fire tiles picks as many as the board
			// currently holds.
			Assert.True(new RemoveTile(new SkillData { targetTile = TileKind.normal, targetColor = TileColorInfo.Fire }).ActivateForAll(board, out tiles, out wrappers, out underlays));
			Assert.Equal(board.m_tiles.Count(x => x.m_kind == TileKind.normal && x.m_colorInfo == TileColorInfo.Fire), tiles.Count);

			Assert.True(new RemoveWrapper(new SkillData { targetTile = TileKind.UpperlayerWrap }).ActivateForAll(board, out tiles, out wrappers, out underlays));
			Assert.Same(board.GetTileWrapperAt(4, 1), wrappers.Single());

			// A random removal of one target picks it from any of the three lists; lists left null
			// count as empty.
			Assert.True(new RemoveRandomTile(new SkillData { targetNum = 1 }).ActivateForAll(board, out tiles, out wrappers, out underlays));
			Assert.Equal(1, (wrappers?.Count ?? 0) + (underlays?.Count ?? 0) + (tiles?.Count ?? 0));

			// AddMove charges from the number of matched tiles: three reach its tileNum of 3, and
			// spending the charge brings progress back to 0.
			var skill = new AddMove(new SkillData { tileNum = 3 });
			Assert.False(skill.CanActivate());
			skill.MatchProgress(new List<Tile> { new Tile(TileKind.normal, TileColorInfo.Fire, 0, 0, 0), new Tile(TileKind.normal, TileColorInfo.Fire, 0, 0, 1), new Tile(TileKind.normal, TileColorInfo.Fire, 0, 0, 2) });
			Assert.True(skill.CanActivate());
			skill.DecreaseSkillResource();
			Assert.Equal(0f, skill.GetProgress());
		}

		[Fact]
		public void AShuffleDealsOnlyLooseTilesAgain_WhenNoShuffleMakesAGroupTheGameIsOver()
		{
			// In a single row of F then alternating W and A, no two neighbours match, so there is
			// no group until a shuffle. The fence holds the F at (0,0) in place.
			var spec = Spec("FWAWAWAW");
			spec.WrapperPreset.Add(new TileInfo { row = 0, column = 0, kind = (int)TileKind.Fence });
			var board = new TileBoard(1, 8);
			board.Initialize(spec);
			var fenced = board.GetTileAt(0, 0);
			var loose = board.m_tiles.Skip(1).ToList();
			// Up to three shuffles are tried before a group is required.
			for (int i = 0; i < 3 && !board.FindMatchTiles(); i++)
				board.Shuffle();
			Assert.True(board.FindMatchTiles());
			Assert.Same(fenced, board.GetTileAt(0, 0));
			// Sorting both sides by hash code compares the loose tiles as sets, so the shuffle may
			// move them but must neither add nor lose one; every tile's own row and column must
			// still name the cell holding it.
			Assert.Equal(loose.OrderBy(x => x.GetHashCode()), board.m_tiles.Skip(1).OrderBy(x => x.GetHashCode()));
			Assert.All(board.m_tiles, x => Assert.Same(x, board.GetTileAt(x.m_row, x.m_column)));

			// Stage 6 spawns only light objects, so after its one group W and A never meet.
			Play(6);
			// Touching the FF pair on stage 6 refills with light objects; W and A are never
			// adjacent to their own color, so the game is over.
			Touch(At(0, 0));
			Assert.Equal(GameState.GameOver, Game.GameState);
			Assert.Equal(TileKind.NormalLightObject, At(0, 0).m_kind);
		}

		[Fact]
		public void ScoresGoByColorWithTheCharacterBonus_AndStarsFollowTheScore()
		{
			var calculator = ScoreCalculator.Instance;
			// A bonus of 15 on Fire raises the three Fire tiles from 3 × 40 = 120 to 138. The
			// light object's 40 is kept under none, and the total sum of 138 leaves it out.
			calculator.ScoreBonusByType[BPCore.Logic.CharacterType.Fire] = 15;
			var tiles = new List<Tile> { new Tile(TileKind.normal, TileColorInfo.Fire, 0, 0, 0), new Tile(TileKind.normal, TileColorInfo.Fire, 0, 0, 1), new Tile(TileKind.normal, TileColorInfo.Fire, 0, 0, 2), new Tile(TileKind.NormalLightObject, TileColorInfo.none, 0, 1, 0) };
			calculator.GetScore(tiles);
			Assert.Equal(138, calculator.TotalScoreByType[TileColorInfo.Fire]);
			Assert.Equal(40, calculator.TotalScoreByType[TileColorInfo.none]);
			Assert.Equal(138, calculator.GetTotalScoreSum());
			Assert.True(calculator.IsBestScore(TileColorInfo.Fire));
			for (int i = 0; i < 4; i++)
				calculator.AddBrokenBlock(TileKind.Ice);
			Assert.Equal(240, calculator.GetScore());

			Play(1);
			var stars = new List<int>();
			// Scores add up, so the running totals are 99, 100, 300, 599 and 600 against
			// thresholds of 100, 300 and 600, giving 0, 1, 2, 2 and 3 stars.
			foreach (var score in new[] { 99, 1, 200, 299, 1 })
			{
				Game.UpdateCurrentScore(score);
				stars.Add(Game.CurrentStarRate);
			}
			Assert.Equal(new[] { 0, 1, 2, 2, 3 }, stars);
		}

		[Fact]
		public void AHammerAimedAtATileRemovesItAndUsesOneHammer_AimedAtNoTileItUsesNone()
		{
			Play(1);
			// Two hammers are granted as a reward; the false flag is passed as given.
			ClientDataManager.Instance.GiveReward(new RewardResultInfo { ItemInfos = new List<ItemInfo> { new ItemInfo { ItemID = (int)IngameItemType.hammer, Count = 2 } } }, false);
			var lone = At(0, 4);
			// Arming the drill and tapping the lone tile removes it even though it has no group,
			// and uses one of the two hammers.
			Game.UseIngameItemDrill();
			Touch(lone);
			Assert.DoesNotContain(lone, Game.m_tileBoard.m_tiles);
			Assert.Equal(1, ClientDataManager.Instance.GetItemCount(IngameItemType.hammer));

			Game.UseIngameItemDrill();
			// World point (0, 300) is above the board, whose top row is centred at y = 160, so
			// this tap hits no tile. The game stays in play with one hammer left.
			Game.OnInputEnd(Camera.main.WorldToScreenPoint(new Vector3(0f, 300f, 0f)));
			Assert.Equal(GameState.Playing, Game.GameState);
			Assert.Equal(1, ClientDataManager.Instance.GetItemCount(IngameItemType.hammer));
		}

		[Fact]
		public void AStagePlayedWithAFireLeaderScoresFireBlocksWithItsBonus()
		{
			// Character 1005 is Fire with a block bonus of 10, and level 1 adds 1; one Fire kind is owned.
			ClientDataManager.Instance.SetCharacters(new List<CharacterInfo> { new CharacterInfo { UID = "leader", DataID = 1005, Level = 1, SlotIndex = 1 } });
			Play(1);
			// The Fire bonus from this leader is 12 and other colors get 0, so the Fire group
			// scores 120 × 1.12 = 134.4, kept as 134.
			Assert.Equal(12, ScoreCalculator.Instance.GetScoreBonus(BPCore.Logic.CharacterType.Fire));
			Assert.Equal(0, ScoreCalculator.Instance.GetScoreBonus(BPCore.Logic.CharacterType.Water));
			Touch(At(4, 0));
			Assert.Equal(134, Game.CurrentScore);
		}

		[Fact]
		public void ACommentSentDuringPlayLogsTheMovesLeftThen()
		{
			// Builds only the UI path the comment input is looked up under, then adds the input
			// field there.
			var uiRoot = Build(new GameObject("UI Root"), new[] { "CanvasOverUI/UIComment/Input" });
			var input = uiRoot.transform.Find("CanvasOverUI/UIComment/Input").gameObject.AddComponent<TMPro.TMP_InputField>();
			Play(1);
			Touch(At(4, 0));
			input.text = "one move made";
			new GameObject("UIGame").AddComponent<UIGame>().SendClickComment();
			// Reads the analytics class's private static list of logged event strings by
			// reflection. After one move of stage 1's 20, the stage progress event must carry 19
			// moves left and the comment text at its end.
			var events = (List<string>)typeof(Firebase.Analytics.FirebaseAnalytics).GetField("s_loggedEvents", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
			Assert.Contains(events, x => x.StartsWith("stage_progress ") && x.Contains(" remain_moves=19 ") && x.EndsWith(" comment=one move made"));
		}

		[Fact]
		public void Tutorial_StageOneStartsItsTutorialStepOnlyInANormalStageNotSeenBefore_AndTheSkipButtonEndsIt()
		{
			// Stage 1 as shipped, from the patch step.
			File.Copy(Path.Combine(m_resources, "StageData.bytes"), Path.Combine(m_dir, "StageData.bytes"), true);
			BundlePatch.RunLocal(m_dir);
			StageManager.Instance.m_stageDataTextAsset = null;
			StageManager.Instance.Initialize();
			// An object named TutorialCamera is created before the tutorial manager's
			// InitTutorialCamera runs.
			new GameObject("TutorialCamera");
			TMonoSingleton<UserManager>.Create();
			var uiRoot = Build(new GameObject("UI Root"), new[] { "Canvas", "CanvasOverUI/AlphaTouchDisabled" });
			// The UI manager's private touch-blocking field is wired to the object built for it.
			Wire(UIManager.Instance, "m_touchDisabledBack", uiRoot.transform.Find("CanvasOverUI/AlphaTouchDisabled").gameObject);
			// The letters after each colon add the components the tutorial screen expects: a text,
			// an image and two rect transforms.
			var tutorialScreen = Build(new GameObject("UITutorial"), new[] { "OverUI", "TextPanel/PanelBack/BgGroup/Text:T", "PopUpTouchDisableBackground:I", "AlphaTouchDisabled", "Arrow:R", "Finger:R" }).AddComponent<UITutorial>();
			tutorialScreen.transform.SetParent(uiRoot.transform.Find("Canvas"));
			tutorialScreen.Initialize();
			UIManager.Instance.AddUI(tutorialScreen, UIType.kTutorial);
			TutorialMananger tutorials = TMonoSingleton<TutorialMananger>.Create();
			tutorials.InitTutorialCamera();

			// The tutorial check is refused for a bonus play, for the clear check type, and for
			// stage 2. It passes only after LoadStartStage in a normal play of stage 1.
			StageManager.Instance.SetCurrentStageNum(PlayType.kBonus, 1);
			Assert.False(tutorials.CheckTutorial(1, Tutorial.CheckType.kGameStart));
			StageManager.Instance.SetCurrentStageNum(PlayType.kNormal, 1);
			Assert.False(tutorials.CheckTutorial(1, Tutorial.CheckType.kGameClear));
			Assert.False(tutorials.CheckTutorial(2, Tutorial.CheckType.kGameStart));

			// As the start goal popup does when it closes.
			Game.LoadStartStage();
			Assert.True(tutorials.CheckTutorial(1, Tutorial.CheckType.kGameStart));
			Game.ChangeGameState(GameState.Tutorial);
			tutorials.ShowTutorial(false);
			Game.StageStart();
			// The tutorial's step tiles are a matching pair on the shipped board and are moved to
			// the tutorial layer while it shows.
			var step = new[] { Game.m_tileBoard.m_tiles[12], Game.m_tileBoard.m_tiles[13] };
			Assert.Contains(step[1], Game.m_tileBoard.GetMatchedTiles(step[0]));
			Assert.All(step, x => Assert.Equal(TutorialMananger.KtutorialLayerNumber, x.m_linkedGameObject.layer));

			// Skipping ends the tutorial, returns the step tiles to layer 0 and opens normal play,
			// where the pair can be touched like any group.
			tutorials.SkipTutorial();
			Assert.True(EngineHost.RunUntil(() => Game.Inputable && Game.GameState == GameState.Playing));
			Assert.False(tutorials.IsShowingTutorial);
			Assert.All(step, x => Assert.Equal(0, x.m_linkedGameObject.layer));
			Touch(step[0]);
			Assert.DoesNotContain(step[1], Game.m_tileBoard.m_tiles);
			Assert.Equal(18, Game.m_clearConditionChecker.RemainMoves);
		}

		private static void Wire(object target, string field, object value)
		{
			// Sets a public or non-public instance field by name. An unknown name makes GetField
			// return null, and the call then throws.
			target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
		}

		/// <summary>
		/// Maps each letter used after the colon in a Build path to the component it adds.
		/// </summary>
		private static readonly Dictionary<char, Type> kParts = new Dictionary<char, Type>
		{
			{ 'I', typeof(UnityEngine.UI.Image) }, { 'A', typeof(Animator) }, { 'T', typeof(TMPro.TextMeshProUGUI) }, { 'G', typeof(UnityEngine.UI.Toggle) },
			{ 'B', typeof(UnityEngine.UI.Button) }, { 'R', typeof(RectTransform) }, { 'N', typeof(UISpriteNumber) }, { 'S', typeof(UIResultCharacterSlot) },
		};

		/// <summary>
		/// Builds what a prefab holds: a child at each path, with the components that the letters
		/// after the colon name.
		/// </summary>
		private static GameObject Build(GameObject root, IEnumerable<string> paths)
		{
			// An entry such as "Bottom/SkillBack/Button:IB" walks or creates Bottom, then
			// SkillBack, then Button, and adds an Image and a Button to the last one.
			foreach (var entry in paths)
			{
				var parts = entry.Split(':');
				var node = root.transform;
				foreach (var name in parts[0].Split('/'))
				{
					// Existing children are reused, so paths that share a prefix share the same
					// objects.
					var child = node.Find(name);
					if (child == null)
					{
						child = new GameObject(name).transform;
						child.SetParent(node);
					}
					node = child;
				}
				// An entry with no colon adds no component. A letter missing from the map throws,
				// and a repeated entry adds its components again, which is why callers pass
				// Distinct paths.
				foreach (var part in parts.Length > 1 ? parts[1] : string.Empty)
					node.gameObject.AddComponent(kParts[part]);
			}
			return root;
		}

		/// <summary>
		/// The game screen as the game scene holds it, with the leader's slots above the board.
		/// </summary>
		private static UIGame GameScreen()
		{
			// Six slot positions each get a transform and a slot info object, set through the
			// private fields named after them.
			var slots = new GameObject("TopCharacterSlot").AddComponent<TopCharacterSlot>();
			foreach (var name in new[] { "Left", "TopLeft", "Top", "TopRight", "Right", "Leader" })
			{
				Wire(slots, name + "Slot", Build(new GameObject(name + "Slot"), new string[0]).transform);
				Wire(slots, name + "SlotInfo", new GameObject(name + "SlotInfo").AddComponent<CharacterSlotInfo>());
			}
			var uiRoot = Build(new GameObject("UI Root"), new[] { "TopmostCanvas/SkipArea", "Canvas" });

			var paths = new List<string> { "Top/MoveBack/UISpriteNumber:AN", "Top/ScoreLayout/StarRate:R", "Top/ScoreLayout/ScoreSlider:R", "Top/ScoreLayout/Score:T",
				"Top/TopDisable/Text:T", "Top/TopDisable/ItemImage:I", "Bottom/ItemLayOut/ItemDisablePanel", "Bottom/InGameButtons/MenuTouchDisabled:B",
				"RemainMoveAlert:A", "MoveCountPlusEffect:A", "Bottom/ColorSelectPanel:A", "Bottom/ColorSelectPanel/Dummy", "Bottom/TextSkip",
				"Bottom/SkillBack:IA", "Bottom/SkillBack/NoSkill:I", "Bottom/SkillBack/Button:IB", "Bottom/SkillBack/Button/SkillFillTop:AI", "Bottom/SkillBack/GlowEffect:I",
				"Bottom/SkillBack/Button/GlowEffect2:I", "Bottom/SkillBack/GlowEffect3:I", "Bottom/SkillBack/TargetBack/Target:I", "Bottom/SkillBack/TargetBack/SkillImage:I" };
			// The modulo indices fold the six passes into four goal items, three star rates, six
			// color buttons and five item toggles. Entries repeated by the fold, such as Item0
			// again at i = 4, are dropped by Distinct before building.
			for (int i = 0; i < 6; i++)
			{
				paths.AddRange(new[] { $"Top/GoalBack/Item{i % 4}:IA", $"Top/GoalBack/Item{i % 4}/Item:I", $"Top/GoalBack/Item{i % 4}/ItemNum:T", $"Top/GoalBack/Item{i % 4}/Clear" });
				paths.AddRange(new[] { $"Top/ScoreLayout/StarRate/StarRate{i % 3}:R", $"Top/ScoreLayout/StarRate/StarRate{i % 3}/ScoreImage", $"Bottom/ColorSelectPanel/Button{i}" });
				paths.AddRange(new[] { $"Bottom/ItemLayOut/ItemToggle{i % 5}:G", $"Bottom/ItemLayOut/ItemToggle{i % 5}/EnableBackground:I", $"Bottom/ItemLayOut/ItemToggle{i % 5}/DisableImage",
					$"Bottom/ItemLayOut/ItemToggle{i % 5}/EnableBackground/Label:T", $"Bottom/ItemLayOut/ItemToggle{i % 5}/EnableBackground/CircleParticle", $"Bottom/ItemLayOut/ItemToggle{i % 5}/EnableBackground/ItemImage:I" });
			}
			paths.AddRange(new[] { "Top/MoveBack/UISpriteNumber/Digit0:RI", "Top/MoveBack/UISpriteNumber/Digit1:RI", "Top/MoveBack/UISpriteNumber/Minus:RI" });
			var screen = Build(new GameObject("UIGame"), paths.Distinct()).AddComponent<UIGame>();
			screen.transform.SetParent(uiRoot.transform.Find("Canvas"));
			var moves = screen.transform.Find("Top/MoveBack/UISpriteNumber").GetComponent<UISpriteNumber>();
			// Two digits, with the same ten blank sprites for normal and alert numbers.
			moves.m_digitCount = 2;
			moves.m_numberSprites = moves.m_alertNumberSprites = Enumerable.Range(0, 10).Select(x => new Sprite()).ToList();
			Wire(screen, "m_imageIngameBackground", new GameObject("Background").AddComponent<UnityEngine.UI.Image>());
			return screen;
		}

		[Fact]
		public void ARandomTargetSkillHitsThePickedTileWrapperAndUnderlay()
		{
			TMonoSingleton<SpriteManager>.Create();
			// The screen is built and initialized before the leader is set and stage 7 starts,
			// then registered and opened as the game UI.
			ClientDataManager.Instance.MaxPlayAbleStage = 99;
			var screen = GameScreen();
			screen.Initialize();
			// Character 1002's leader skill removes up to 8 random targets; stage 7 holds three.
			ClientDataManager.Instance.SetCharacters(new List<CharacterInfo> { new CharacterInfo { UID = "leader", DataID = 1002, Level = 1, SlotIndex = 1 } });
			Play(7);
			UIManager.Instance.AddUI(screen, UIType.kGame);
			UIManager.Instance.Open(UIType.kGame);
			var lightObject = At(1, 2);
			var wrapper = Game.m_tileBoard.GetTileWrapperAt(0, 0);
			var underlay = Game.m_tileBoard.GetTileUnderlayAt(1, 0);

			// The leader's skill is charged directly with 25 normal tiles. SkillProcess must fire
			// it, and once input opens the light object, the wrap and the underlay must all be
			// gone, with their objects inactive.
			ClientDataManager.Instance.GetCurrentCharacter().Skill.MatchProgress(TileKind.normal, TileColorInfo.none, 25);
			Assert.True(Game.SkillProcess());
			Assert.True(EngineHost.RunUntil(() => Game.Inputable));
			Assert.DoesNotContain(lightObject, Game.m_tileBoard.m_tiles);
			Assert.Null(Game.m_tileBoard.GetTileWrapperAt(0, 0));
			Assert.False(wrapper.m_linkedGameObject.activeSelf);
			Assert.Null(Game.m_tileBoard.GetTileUnderlayAt(1, 0));
			Assert.False(underlay.m_linkedGameObject.activeSelf);
		}

		/// <summary>
		/// Logs in to the server stand-in with stages 1 to 9 cleared and enters stage 10, a first
		/// clear with a map reward that one touch of the Fire group wins, as the stage popup does
		/// before the game scene. Its five Wind tiles on the right make a special tile.
		/// </summary>
		private GameServer Server
		{
			// The server object is made on first use and kept for Dispose to stop.
			get { return m_server ?? (m_server = new GameServer()); }
		}

		private UserLoginResultMessage EnterStage10()
		{
			// Binding to port 0 lets the OS pick a free loopback port; the probe is released so
			// the server can start on it.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Server.Start(port);
			// Points the host map at the local server's port before the request URL is set and the
			// network manager logs in.
			Environment.SetEnvironmentVariable("BP_HOST_MAP", "*.example=127.0.0.1:" + port);
			NetworkConfig.SetRequestUrl(false);
			ApplicationMain.Platform = DevicePlatformType.kAndroid;
			ApplicationMain.ClientVersion = "1.0.3";
			TMonoSingleton<UserManager>.Create();
			TMonoSingleton<AchievementManager>.Create();
			TMonoSingleton<StageMapManager>.Create();
			TMonoSingleton<BPNetworkManager>.Create().initNetwork();
			Assert.True(EngineHost.RunUntil(() => BPNetworkManager.Instance.IsLoggedIn));

			var user = Server.Account.User;
			// The server's user and the client both record stage 9 as last cleared, and stage 10
			// is made playable, so entering stage 10 is a first clear.
			user.LastClearStage = ClientDataManager.Instance.LastClearedStage = 9;
			ClientDataManager.Instance.MaxPlayAbleStage = 10;
			bool entered = false;
			// The success callback sets the flag the wait below checks; any error callback fails
			// the test with the error text.
			BPNetworkManager.Instance.SendStageEnter(10, PlayType.kNormal, null, () => entered = true, (request, error) => Assert.Fail(error), false);
			Assert.True(EngineHost.RunUntil(() => entered));
			Play(10);
			return user;
		}

		[Fact]
		public void AFirstClearGivesTheMapItsRewardAndTheResultScreenItsGold_AndKeepsTheServersStarScore()
		{
			// Only the parts of the result popup that this flow reaches are built and wired; the
			// popup is initialized, hidden and registered as the result UI.
			TMonoSingleton<SpriteManager>.Create();
			var uiRoot = Build(new GameObject("UI Root"), new[] { "Canvas", "CanvasOverUI/AlphaTouchDisabled" });
			Wire(UIManager.Instance, "m_touchDisabledBack", uiRoot.transform.Find("CanvasOverUI/AlphaTouchDisabled").gameObject);
			var paths = new List<string> { "ClearSet/ScoreLayout/TextScore:T", "ClearSet/Details/LeaderBonus/Text:T", "ClearSet/Details/Gold/Text:T" };
			for (int i = 0; i < 6; i++)
				paths.AddRange(new[] { $"FailSet/ResultGoal/Grid/Item{i % 4}:I", $"FailSet/ResultGoal/Grid/Item{i % 4}/Text:T", $"FailSet/ResultGoal/Grid/Item{i % 4}/Clear",
					$"FailSet/ResultGoal/Grid/Item{i % 4}/Fail", $"ClearSet/Stars/Star{i % 3}", $"ClearSet/Details/CharacterStatus/CharacterSlot{i}:S" });
			var result = Build(new GameObject("UIResultPopUp", typeof(Animator)), paths.Distinct()).AddComponent<UIResultPopUp>();
			result.transform.SetParent(uiRoot.transform.Find("Canvas"));
			Wire(result, "m_textStageLevelForClear", new GameObject("Level").AddComponent<TMPro.TextMeshProUGUI>());
			foreach (var field in new[] { "m_buttonCancel", "m_tryAgainButtonGo", "m_ShareButtonGo", "m_adButton", "m_disabledAdButton", "m_adBoosterStartButton", "m_adStarRateMaxButtonGo" })
				Wire(result, field, new GameObject(field));
			result.Initialize();
			result.gameObject.SetActive(false);
			UIManager.Instance.AddUI(result, UIType.kPopUpResult);

			var user = EnterStage10();
			// Mission 4 is added on the server user before play, so the clear's play log can count
			// toward it.
			user.MissionList.Add(new MissionInfo { MissionID = 4 });
			// Touching the five connected Wind tiles leaves a special tile at (3,4); touching the
			// Fire group then reaches stage 10's goal of 3 on the second of its three moves.
			Touch(At(3, 4));
			Assert.True(At(3, 4).IsItem());
			Touch(At(4, 0));
			Assert.True(EngineHost.RunUntil(() => result.IsActive()));
			// The Wind touch made one special tile, which the clear's play log counts for mission 4's created power blocks.
			Assert.Equal(1, user.MissionList.Find(x => 4 == x.MissionID).Count);
			var reward = StageMapManager.Instance.GetGiveNormalStageReward();
			Assert.True(reward.Gold > 0);
			// The gold text uses the N0 format: group separators and no decimals, per the current
			// culture.
			Assert.Equal(string.Format("{0:N0}", reward.Gold), result.transform.Find("ClearSet/Details/Gold/Text").GetComponent<TMPro.TextMeshProUGUI>().text);
			// The client's star score equals the server user's and the star rate reached in play.
			Assert.Equal(user.StarScore.Value, ClientDataManager.Instance.StarScore.Value);
			Assert.Equal(Game.CurrentStarRate, ClientDataManager.Instance.StarScore.Value);
		}

		[Fact]
		public void AClearThatPassesAFriendsScoreRanksUp()
		{
			// A friend's stage 10 score of 100 is set on the server before entering, so a clearing
			// score above 100 must report a ranking rise.
			Server.Account.FriendStageClearInfos["friend"] = new List<StageClearInfo> { new StageClearInfo { PlayType = PlayType.kNormal, Stage = 10, Score = 100 } };
			EnterStage10();
			Touch(At(4, 0));
			Assert.True(EngineHost.RunUntil(() => ClientDataManager.Instance.IsRankingUp));
			Assert.True(Game.CurrentScore > 100);
		}
	}
}
