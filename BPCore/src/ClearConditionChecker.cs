using System.Collections.Generic;
using ProtoBufClientData;

/// <summary>
/// The moves left and the goals left in the stage being played. The goals are a copy of the
/// stage's, counted down as tiles are cleared; a goal of color 0 takes its kind in any color.
/// </summary>
public class ClearConditionChecker
{
	public ClearCondition m_clearCondition;
	private int m_remainMoves;

	public int RemainMoves
	{
		get { return m_remainMoves; }
		set { m_remainMoves = value; }
	}

	public void Initialize(int moveLimit, ClearCondition clearCondition)
	{
		m_remainMoves = moveLimit;
		m_clearCondition = new ClearCondition { m_clearConditionDictionary = new Dictionary<int, int>(clearCondition.m_clearConditionDictionary) };
	}

	public void MoveForward()
	{
		m_remainMoves--;
	}

	public bool IsCleared()
	{
		foreach (var pair in m_clearCondition.m_clearConditionDictionary)
		{
			if (pair.Value > 0)
				return false;
		}
		return true;
	}

	/// <summary>
	/// The goal that a tile of this kind and color counts for, or 0 when none is left. Both missile
	/// directions count as the horizontal one.
	/// </summary>
	private int FindKey(TileKind kind, TileColorInfo colorInfo)
	{
		if (kind == TileKind.special_vertical)
			kind = TileKind.special_horizontal;

		int key = ClearCondition.GetKey((int)kind, (int)colorInfo);
		int count;
		if (m_clearCondition.m_clearConditionDictionary.TryGetValue(key, out count) && count > 0)
			return key;

		key = ClearCondition.GetKey((int)kind, (int)TileColorInfo.none);
		if (m_clearCondition.m_clearConditionDictionary.TryGetValue(key, out count) && count > 0)
			return key;
		return 0;
	}

	public bool NeedThisTile(Tile tile)
	{
		return FindKey(tile.m_kind, tile.m_colorInfo) != 0;
	}

	/// <summary>
	/// Counts one cleared tile. True when it met part of a goal.
	/// </summary>
	public bool AddMatchedTile(TileKind kind, TileColorInfo colorInfo, int count = 1)
	{
		int key = FindKey(kind, colorInfo);
		if (key == 0)
			return false;

		var goals = m_clearCondition.m_clearConditionDictionary;
		goals[key] = System.Math.Max(0, goals[key] - count);
		return true;
	}

	/// <summary>
	/// Counts the tiles a match cleared; a multi tile counts once however many of its cells went.
	/// True when any of them met part of a goal.
	/// </summary>
	public bool AddMatchedTileResult(List<Tile> tiles)
	{
		bool result = false;
		var multiTiles = new List<int>();
		foreach (var tile in tiles)
		{
			if (tile.IsMultiTile())
			{
				if (multiTiles.Contains(tile.m_count))
					continue;
				multiTiles.Add(tile.m_count);
			}
			result |= AddMatchedTile(tile.m_kind, tile.m_colorInfo);
		}
		return result;
	}

	public void AddGeneratedCount(Tile tile, int count)
	{
		AddMatchedTile(tile.m_kind, tile.m_colorInfo, count);
	}

	public bool AddMagicBoxCount(Tile tile)
	{
		return AddMatchedTile(TileKind.MagicBox, tile.m_colorInfo);
	}

	/// <summary>
	/// New ice adds to an ice goal still open, so it has to be cleared too.
	/// </summary>
	public void IncreaseIceCount()
	{
		IncreaseCount(TileKind.Ice);
	}

	public void IncreaseHoneyCount()
	{
		IncreaseCount(TileKind.UnderlayerHoney);
	}

	private void IncreaseCount(TileKind kind)
	{
		int key = FindKey(kind, TileColorInfo.none);
		if (key != 0)
			m_clearCondition.m_clearConditionDictionary[key]++;
	}

	/// <summary>
	/// The goals left for the feedback report, the first four in order (0 past the last).
	/// </summary>
	public void GetRemainClearConditionCount(out int first, out int second, out int third, out int fourth)
	{
		var counts = new List<int>(m_clearCondition.m_clearConditionDictionary.Values);
		counts.AddRange(new int[4]);
		first = counts[0];
		second = counts[1];
		third = counts[2];
		fourth = counts[3];
	}
}
