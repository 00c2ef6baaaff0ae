using System.Collections.Generic;
using PelbeLor.Library;
using ProtoBufClientData;
using UnityEngine;

/// <summary>
/// The board model: tiles, wrappers and underlays by cell (row * Columns + column, row 0 at the
/// top). Tiles fall down their column, through blank cells, and from an Out portal to the Enter
/// portal of the same index; a cell that nothing feeds spawns new tiles.
/// </summary>
public class TileBoard
{
	public Tile[] m_tiles;
	public TileWrapper[] m_tileWrappers;
	public TileUnderlay[] m_tileUnderlays;

	private int m_rows;
	private int m_columns;
	private bool[] m_blanks;
	private StageSpec m_stageSpec;
	private List<List<Tile>> m_matchedList = new List<List<Tile>>();

	public int Rows { get { return m_rows; } }
	public int Columns { get { return m_columns; } }

	/// <summary>
	/// The groups a touch can clear, as FindMatchTiles last found them: same-colored neighbours,
	/// and each special tile on its own.
	/// </summary>
	public List<List<Tile>> MatchedList { get { return m_matchedList; } }

	public TileBoard(int rows, int columns)
	{
		m_rows = rows;
		m_columns = columns;
		m_tiles = new Tile[rows * columns];
		m_tileWrappers = new TileWrapper[rows * columns];
		m_tileUnderlays = new TileUnderlay[rows * columns];
		m_blanks = new bool[rows * columns];
	}

	private TileSpawnChecker SpawnChecker
	{
		get { return TMonoSingleton<GameManager>.Instance.TileSpawnChecker; }
	}

	#region Initialize
	/// <summary>
	/// Lays out the stage: blank cells, multi tiles, the preset tiles, spawned tiles everywhere
	/// else, then wrappers and underlays.
	/// </summary>
	public void Initialize(StageSpec stageSpec)
	{
		m_stageSpec = stageSpec;
		for (int i = 0; i < m_tiles.Length; i++)
		{
			m_tiles[i] = null;
			m_tileWrappers[i] = null;
			m_tileUnderlays[i] = null;
			m_blanks[i] = false;
		}

		stageSpec.TileKindPreset.ForEach(x => m_blanks[x.row * m_columns + x.column] = x.kind == (int)TileKind.Blank);

		foreach (var multiTile in stageSpec.MultiTiles)
		{
			for (int row = multiTile.TopLeftRow; row <= multiTile.BottomRightRow; row++)
				for (int column = multiTile.TopLeftColumn; column <= multiTile.BottomRightColumn; column++)
					CreateTile(TileKind.BigMultilayeredObject, TileColorInfo.none, multiTile.ID, row, column);
		}

		foreach (var info in stageSpec.TileKindPreset)
		{
			if (info.kind == (int)TileKind.Blank || GetTileAt(info.row, info.column) != null)
				continue;

			TileColorInfo color = (TileColorInfo)info.color;
			if (color == TileColorInfo.random)
				stageSpec.GetRandomColorBasedOnSpawnableInfo((TileKind)info.kind, out color);
			CreateTile((TileKind)info.kind, color, info.count, info.row, info.column);
		}

		for (int row = 0; row < m_rows; row++)
			for (int column = 0; column < m_columns; column++)
				if (IsValidTileLocation(row, column) && GetTileAt(row, column) == null)
					SpawnRandomTile(row, column);

		stageSpec.WrapperPreset.ForEach(x => CreateTileWrapper((TileKind)x.kind, (TileColorInfo)x.color, x.count, x.row, x.column));
		stageSpec.UnderlayPreset.ForEach(x => CreateTileUnderlay((TileKind)x.kind, (TileColorInfo)x.color, x.count, x.row, x.column));
	}
	#endregion

	#region Cells
	public bool IsValidTileLocation(int row, int column)
	{
		return row >= 0 && row < m_rows && column >= 0 && column < m_columns && !m_blanks[row * m_columns + column];
	}

	public Tile GetTileAt(int row, int column)
	{
		return IsValidTileLocation(row, column) ? m_tiles[row * m_columns + column] : null;
	}

	public TileUnderlay GetTileUnderlayAt(int row, int column)
	{
		return IsValidTileLocation(row, column) ? m_tileUnderlays[row * m_columns + column] : null;
	}

	public TileWrapper GetTileWrapperAt(int row, int column)
	{
		return IsValidTileLocation(row, column) ? m_tileWrappers[row * m_columns + column] : null;
	}

	public void SetTileAt(Tile tile, int row, int column)
	{
		m_tiles[row * m_columns + column] = tile;
	}

	public void SetTileAt(Tile tile)
	{
		SetTileAt(tile, tile.m_row, tile.m_column);
	}

	public void RemoveTile(int row, int column)
	{
		m_tiles[row * m_columns + column] = null;
	}

	/// <summary>
	/// Takes destroyed tiles off the board and off the spawn tally.
	/// </summary>
	public void RemoveTiles(List<Tile> tiles)
	{
		foreach (var tile in tiles)
		{
			if (m_tiles[tile.m_row * m_columns + tile.m_column] != tile)
				continue;
			m_tiles[tile.m_row * m_columns + tile.m_column] = null;
			if (SpawnChecker != null)
				SpawnChecker.RemoveOnBoard(tile.m_kind, tile.m_colorInfo);
		}
	}

	public void RemoveTileWrapper(int row, int column)
	{
		m_tileWrappers[row * m_columns + column] = null;
	}

	public void RemoveTileWrappers(List<TileWrapper> wrappers)
	{
		wrappers.ForEach(x => RemoveTileWrapper(x.m_row, x.m_column));
	}

	public void RemoveTileUnderlay(int row, int column)
	{
		m_tileUnderlays[row * m_columns + column] = null;
	}

	public Tile CreateTile(TileKind kind, TileColorInfo colorInfo, int count, int row, int column)
	{
		var tile = new Tile(kind, colorInfo, count, row, column);
		SetTileAt(tile);
		if (SpawnChecker != null)
			SpawnChecker.AddSpawn(kind, colorInfo);
		return tile;
	}

	public TileUnderlay CreateTileUnderlay(TileKind kind, TileColorInfo colorInfo, int count, int row, int column)
	{
		var underlay = new TileUnderlay(kind, colorInfo, count, row, column);
		m_tileUnderlays[row * m_columns + column] = underlay;
		return underlay;
	}

	public TileWrapper CreateTileWrapper(TileKind kind, TileColorInfo colorInfo, int count, int row, int column)
	{
		var wrapper = new TileWrapper(kind, colorInfo, count, row, column);
		m_tileWrappers[row * m_columns + column] = wrapper;
		return wrapper;
	}

	/// <summary>
	/// The special tile a big match leaves where it was touched: a missile from 5 tiles, a bomb
	/// from 7, a color cube of the touched color from 9.
	/// </summary>
	public Tile CreateItem(Tile selectedTile, int matchedCount)
	{
		TileKind kind = UnityEngine.Random.Range(0, 2) == 0 ? TileKind.special_horizontal : TileKind.special_vertical;
		TileColorInfo color = TileColorInfo.none;
		if (matchedCount >= GameManager.ColorCubeMinCount)
		{
			kind = TileKind.special_colorcube;
			color = selectedTile.m_colorInfo;
		}
		else if (matchedCount >= GameManager.BombMinCount)
		{
			kind = TileKind.special_bomb;
		}
		TMonoSingleton<MissionManager>.Instance.AddSpecialBlockCreationCount(kind, 1);
		return CreateTile(kind, color, 0, selectedTile.m_row, selectedTile.m_column);
	}

	private bool IsHeld(int row, int column)
	{
		var wrapper = GetTileWrapperAt(row, column);
		return wrapper != null && wrapper.IsFixing();
	}

	private IEnumerable<Tile> Neighbours(int row, int column)
	{
		yield return GetTileAt(row - 1, column);
		yield return GetTileAt(row + 1, column);
		yield return GetTileAt(row, column - 1);
		yield return GetTileAt(row, column + 1);
	}
	#endregion

	#region Fall and spawn
	private Portal FindPortal(int row, int column, Portal.Type type)
	{
		return m_stageSpec.PortalList.Find(x => x.Row == row && x.Column == column && x.PortalType == type);
	}

	/// <summary>
	/// The cell whose tile falls into this one: the linked Out portal for an Enter portal, else the
	/// first valid cell above, unless that cell sends its tiles through an Out portal.
	/// </summary>
	public bool GetFeedingCell(int row, int column, out int feedRow, out int feedColumn)
	{
		var enter = FindPortal(row, column, Portal.Type.Enter);
		var source = enter == null ? null : m_stageSpec.PortalList.Find(x => x.Index == enter.Index && x.PortalType == Portal.Type.Out);
		feedRow = source != null ? source.Row : row - 1;
		feedColumn = source != null ? source.Column : column;
		if (source != null)
			return true;

		while (feedRow >= 0 && !IsValidTileLocation(feedRow, feedColumn))
			feedRow--;
		return feedRow >= 0 && FindPortal(feedRow, feedColumn, Portal.Type.Out) == null;
	}

	/// <summary>
	/// The cell that this one's tile falls into, the reverse of GetFeedingCell.
	/// </summary>
	public bool GetFedCell(int row, int column, out int fedRow, out int fedColumn)
	{
		var exit = FindPortal(row, column, Portal.Type.Out);
		var target = exit == null ? null : m_stageSpec.PortalList.Find(x => x.Index == exit.Index && x.PortalType == Portal.Type.Enter);
		fedRow = target != null ? target.Row : row + 1;
		fedColumn = target != null ? target.Column : column;
		if (target != null)
			return true;

		while (fedRow < m_rows && !IsValidTileLocation(fedRow, fedColumn))
			fedRow++;
		return fedRow < m_rows && exit == null && FindPortal(fedRow, fedColumn, Portal.Type.Enter) == null;
	}

	/// <summary>
	/// Drops tiles into the empty cells below them until nothing moves; fixed tiles and tiles
	/// held by a fence stay. Returns the tiles that moved, at their new cells.
	/// </summary>
	public List<Tile> FillEmptyPlace()
	{
		var movedTiles = new List<Tile>();
		bool moved = true;
		while (moved)
		{
			moved = false;
			for (int row = m_rows - 1; row >= 0; row--)
			{
				for (int column = 0; column < m_columns; column++)
				{
					int feedRow, feedColumn;
					if (!IsValidTileLocation(row, column) || GetTileAt(row, column) != null || !GetFeedingCell(row, column, out feedRow, out feedColumn))
						continue;

					var tile = GetTileAt(feedRow, feedColumn);
					if (tile == null || tile.IsFixed() || IsHeld(feedRow, feedColumn))
						continue;

					RemoveTile(feedRow, feedColumn);
					tile.m_row = row;
					tile.m_column = column;
					SetTileAt(tile);
					if (!movedTiles.Contains(tile))
						movedTiles.Add(tile);
					moved = true;
				}
			}
		}
		return movedTiles;
	}

	/// <summary>
	/// Fills the board from the cells nothing feeds, letting each new tile fall before the next.
	/// </summary>
	public List<Tile> SpawnNewTiles()
	{
		var spawnedTiles = new List<Tile>();
		bool spawned = true;
		while (spawned)
		{
			spawned = false;
			for (int row = 0; row < m_rows; row++)
			{
				for (int column = 0; column < m_columns; column++)
				{
					int feedRow, feedColumn;
					if (IsValidTileLocation(row, column) && GetTileAt(row, column) == null && !GetFeedingCell(row, column, out feedRow, out feedColumn))
					{
						spawnedTiles.Add(SpawnRandomTile(row, column));
						spawned = true;
					}
				}
			}
			FillEmptyPlace();
		}
		return spawnedTiles;
	}

	/// <summary>
	/// A tile of the stage's spawn choices, by rate, leaving out the choices already at their cap on
	/// the board.
	/// </summary>
	public Tile SpawnRandomTile(int row, int column)
	{
		var infos = SpawnChecker == null ? m_stageSpec.SpawnInfos : SpawnChecker.GetSpawnableInfos();
		var info = m_stageSpec.GetRandomSpawnInfo(infos.Count > 0 ? infos : m_stageSpec.SpawnInfos);
		TileColorInfo color = (TileColorInfo)info.color;
		if (color == TileColorInfo.random)
			m_stageSpec.GetRandomColorBasedOnSpawnableInfo((TileKind)info.kind, out color);
		return CreateTile((TileKind)info.kind, color, 0, row, column);
	}

	/// <summary>
	/// Drop objects that reached the last cell of their line.
	/// </summary>
	public List<Tile> CheckToyApproachAtBottom()
	{
		int row, column;
		return new List<Tile>(System.Array.FindAll(m_tiles, x => x != null && x.m_kind == TileKind.DropObject && !GetFedCell(x.m_row, x.m_column, out row, out column)));
	}
	#endregion

	#region Match
	public void UncheckAllTiles()
	{
		foreach (var tile in m_tiles)
		{
			if (tile != null)
				tile.m_alreadyChecked = false;
		}
	}

	public void UncheckUnderlays()
	{
		foreach (var underlay in m_tileUnderlays)
		{
			if (underlay != null)
				underlay.m_alreadyChecked = false;
		}
	}

	/// <summary>
	/// Rebuilds MatchedList. True when at least one touch would clear something.
	/// </summary>
	public bool FindMatchTiles()
	{
		m_matchedList.Clear();
		UncheckAllTiles();
		foreach (var tile in m_tiles)
		{
			if (tile == null || tile.m_alreadyChecked)
				continue;

			if (tile.IsItem())
			{
				m_matchedList.Add(new List<Tile> { tile });
				continue;
			}

			if (!tile.IsMatchable())
				continue;

			var group = new List<Tile> { tile };
			tile.m_alreadyChecked = true;
			for (int i = 0; i < group.Count; i++)
			{
				foreach (var near in Neighbours(group[i].m_row, group[i].m_column))
				{
					if (near != null && !near.m_alreadyChecked && near.IsMatchable() && near.m_colorInfo == tile.m_colorInfo)
					{
						near.m_alreadyChecked = true;
						group.Add(near);
					}
				}
			}

			if (group.Count >= 2)
				m_matchedList.Add(group);
		}
		UncheckAllTiles();
		return m_matchedList.Count > 0;
	}

	/// <summary>
	/// What a touch on the tile clears: its group, and the obstacles next to the group that a
	/// match breaks (colored ones only by their own color). Empty for a lone tile.
	/// </summary>
	public List<Tile> GetMatchedTiles(Tile selectedTile)
	{
		var group = m_matchedList.Find(x => x.Contains(selectedTile));
		var matchedTiles = group == null ? new List<Tile>() : new List<Tile>(group);
		if (group == null || selectedTile.IsItem())
			return matchedTiles;

		foreach (var tile in group)
		{
			foreach (var near in Neighbours(tile.m_row, tile.m_column))
			{
				if (near != null && !matchedTiles.Contains(near) && IsBrokenByNearMatch(near, selectedTile.m_colorInfo))
					matchedTiles.Add(near);
			}
		}
		return matchedTiles;
	}

	private static bool IsBrokenByNearMatch(Tile tile, TileColorInfo color)
	{
		switch (tile.m_kind)
		{
			case TileKind.ColorLightObject:
				return tile.m_colorInfo == color;
			case TileKind.NormalLightObject:
			case TileKind.MultilayeredHeavyObject:
			case TileKind.Ice:
			case TileKind.MagicBox:
			case TileKind.DurableLightObject:
			case TileKind.MergeObject:
			case TileKind.MultilayeredLightObject:
			case TileKind.SinglelayeredHeavyObject:
			case TileKind.BigMultilayeredObject:
				return true;
		}
		return tile.IsGenerator() || tile.IsSwitch();
	}

	public List<Tile> GetAvailableTileHint()
	{
		var hint = m_matchedList.Find(x => x.Count >= 2);
		return hint != null ? hint : m_matchedList.Count > 0 ? m_matchedList[0] : null;
	}

	public List<Tile> GetColorMatchTiles(TileColorInfo colorInfo)
	{
		return new List<Tile>(System.Array.FindAll(m_tiles, x => x != null && x.CanDestroyByColorCube(colorInfo)));
	}

	public List<Tile> GetHorizontalTiles(int row)
	{
		return new List<Tile>(System.Array.FindAll(m_tiles, x => x != null && x.m_row == row));
	}

	public List<Tile> GetVerticalTiles(int column)
	{
		return new List<Tile>(System.Array.FindAll(m_tiles, x => x != null && x.m_column == column));
	}
	#endregion

	#region Specials
	/// <summary>
	/// Claims a tile for a blast at the sequence; a special tile it reaches fires one step later,
	/// and is marked so the match does not fire it again.
	/// </summary>
	private void AddBlastTarget(Tile tile, TileKind blastKind, ref List<Tile> matchedTiles, int destroySequence)
	{
		if (tile == null || matchedTiles.Contains(tile))
			return;

		tile.waitForDestroy = true;
		tile.destroySequence = destroySequence;
		tile.destroyedBy = blastKind;
		matchedTiles.Add(tile);
		if (tile.IsItem() && !tile.touchedByOtherItem)
		{
			tile.touchedByOtherItem = true;
			tile.destroySequence++;
			UseItem(tile, ref matchedTiles, tile.destroySequence);
		}
	}

	/// <summary>
	/// Sets off a special tile of any kind.
	/// </summary>
	public void UseItem(Tile item, ref List<Tile> matchedTiles, int destroySequence)
	{
		if (item.m_kind == TileKind.special_bomb || item.m_kind == TileKind.special_superbomb)
			UseSpecialBomb(item, ref matchedTiles, destroySequence);
		else if (item.m_kind == TileKind.special_colorcube)
			UseColorCube(item, ref matchedTiles, destroySequence);
		else if (item.IsItem())
			UseSpecialMissile(item, ref matchedTiles, destroySequence);
	}

	/// <summary>
	/// The 3 by 3 square around a bomb, 5 by 5 for a super bomb.
	/// </summary>
	public void UseSpecialBomb(Tile bomb, ref List<Tile> matchedTiles, int destroySequence)
	{
		int range = bomb.m_kind == TileKind.special_superbomb ? 2 : 1;
		for (int row = bomb.m_row - range; row <= bomb.m_row + range; row++)
			for (int column = bomb.m_column - range; column <= bomb.m_column + range; column++)
				AddBlastTarget(GetTileAt(row, column), bomb.m_kind, ref matchedTiles, destroySequence);
	}

	/// <summary>
	/// The missile's row or column; a cross takes both, a bomb missile three of each.
	/// </summary>
	public void UseSpecialMissile(Tile missile, ref List<Tile> matchedTiles, int destroySequence)
	{
		int range = missile.m_kind == TileKind.special_bombmissile ? 1 : 0;
		bool horizontal = missile.m_kind != TileKind.special_vertical;
		bool vertical = missile.m_kind != TileKind.special_horizontal;
		foreach (var tile in m_tiles)
		{
			if (tile != null && ((horizontal && Mathf.Abs(tile.m_row - missile.m_row) <= range) || (vertical && Mathf.Abs(tile.m_column - missile.m_column) <= range)))
				AddBlastTarget(tile, missile.m_kind, ref matchedTiles, destroySequence);
		}
	}

	/// <summary>
	/// Every tile of the cube's color, tagged with the cube's sequence for its effect.
	/// </summary>
	public void UseColorCube(Tile cube, ref List<Tile> matchedTiles, int destroySequence)
	{
		foreach (var tile in GetColorMatchTiles(cube.m_colorInfo))
		{
			if (tile == cube || matchedTiles.Contains(tile))
				continue;
			tile.destroyByCube = true;
			tile.cubeSequenceNum = destroySequence;
			AddBlastTarget(tile, cube.m_kind, ref matchedTiles, destroySequence);
		}
	}
	#endregion

	#region Spread
	private List<TileRowColumn> GetSpreadCells(System.Predicate<int> isSource, System.Predicate<int> canTake)
	{
		var cells = new List<TileRowColumn>();
		for (int i = 0; i < m_tiles.Length; i++)
		{
			if (!isSource(i))
				continue;
			int row = i / m_columns, column = i % m_columns;
			int[,] nears = { { row - 1, column }, { row + 1, column }, { row, column - 1 }, { row, column + 1 } };
			for (int n = 0; n < 4; n++)
			{
				int nearRow = nears[n, 0], nearColumn = nears[n, 1];
				if (IsValidTileLocation(nearRow, nearColumn) && canTake(nearRow * m_columns + nearColumn) && !cells.Exists(x => x.row == nearRow && x.column == nearColumn))
					cells.Add(new TileRowColumn(nearRow, nearColumn, GetTileAt(nearRow, nearColumn)));
			}
		}
		return cells;
	}

	/// <summary>
	/// Empty cells and plain colored tiles next to ice, free of wrappers.
	/// </summary>
	public List<TileRowColumn> GetIceableTiles()
	{
		return GetSpreadCells(i => m_tiles[i] != null && m_tiles[i].CanMakeIce(),
			i => m_tileWrappers[i] == null && (m_tiles[i] == null || m_tiles[i].IsMatchable()));
	}

	/// <summary>
	/// Cells with no underlay next to honey.
	/// </summary>
	public List<TileRowColumn> GetHoneyableTiles()
	{
		return GetSpreadCells(i => m_tileUnderlays[i] != null && m_tileUnderlays[i].CanMakeHoney(), i => m_tileUnderlays[i] == null);
	}

	public Tile FindNearIceTile(int row, int column)
	{
		foreach (var tile in Neighbours(row, column))
		{
			if (tile != null && tile.CanMakeIce())
				return tile;
		}
		return null;
	}

	public TileUnderlay FindNearHoneyTile(int row, int column)
	{
		TileUnderlay[] nears = { GetTileUnderlayAt(row - 1, column), GetTileUnderlayAt(row + 1, column), GetTileUnderlayAt(row, column - 1), GetTileUnderlayAt(row, column + 1) };
		return System.Array.Find(nears, x => x != null && x.CanMakeHoney());
	}
	#endregion

	#region Shuffle and tutorial
	/// <summary>
	/// Deals the loose colored and special tiles out again over their own cells at random.
	/// </summary>
	public void Shuffle()
	{
		var tiles = new List<Tile>(System.Array.FindAll(m_tiles, x => x != null && x.CanMix() && !x.IsFixed() && !IsHeld(x.m_row, x.m_column)));
		var cells = tiles.ConvertAll(x => x.m_row * m_columns + x.m_column);
		for (int i = tiles.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			var temp = tiles[i];
			tiles[i] = tiles[j];
			tiles[j] = temp;
		}

		for (int i = 0; i < tiles.Count; i++)
		{
			tiles[i].m_row = cells[i] / m_columns;
			tiles[i].m_column = cells[i] % m_columns;
			SetTileAt(tiles[i]);
		}
	}

	/// <summary>
	/// Moves the tiles at the cell indexes to the layer, so a tutorial can show them above its
	/// cover.
	/// </summary>
	public List<GameObject> ChangeLayerTargetTiles(List<int> tileIndexes, int layer)
	{
		var gameObjects = new List<GameObject>();
		foreach (var index in tileIndexes)
		{
			var tile = m_tiles[index];
			if (tile != null)
			{
				tile.m_linkedGameObject.layer = layer;
				gameObjects.Add(tile.m_linkedGameObject);
			}
		}
		return gameObjects;
	}

	public GameObject GetTutorialTileObject(int tileIndex)
	{
		var tile = m_tiles[tileIndex];
		return tile == null ? null : tile.m_linkedGameObject;
	}
	#endregion
}
