using System.Collections.Generic;
using ProtoBufClientData;

/// <summary>
/// Counts the tiles of each kind and color on the board, so spawning can keep a kind under the cap
/// its spawn choice sets.
/// </summary>
public class TileSpawnChecker
{
	private Dictionary<int, int> m_onBoardCounts = new Dictionary<int, int>();
	private StageSpec m_stageSpec;

	public void Initialize(StageSpec stageSpec)
	{
		m_stageSpec = stageSpec;
	}

	public void Reset()
	{
		m_onBoardCounts.Clear();
	}

	public void AddSpawn(TileKind kind, TileColorInfo colorInfo)
	{
		int key = ClearCondition.GetKey((int)kind, (int)colorInfo);
		m_onBoardCounts[key] = GetOnBoardCount(kind, colorInfo) + 1;
	}

	public void RemoveOnBoard(TileKind kind, TileColorInfo colorInfo)
	{
		int key = ClearCondition.GetKey((int)kind, (int)colorInfo);
		m_onBoardCounts[key] = System.Math.Max(0, GetOnBoardCount(kind, colorInfo) - 1);
	}

	/// <summary>
	/// The stage's spawn choices not yet at their cap on the board.
	/// </summary>
	public List<TileInfo> GetSpawnableInfos()
	{
		return m_stageSpec.SpawnInfos.FindAll(x => x.count <= 0 || GetOnBoardCount((TileKind)x.kind, (TileColorInfo)x.color) < x.count);
	}

	private int GetOnBoardCount(TileKind kind, TileColorInfo colorInfo)
	{
		int count;
		m_onBoardCounts.TryGetValue(ClearCondition.GetKey((int)kind, (int)colorInfo), out count);
		return count;
	}
}
