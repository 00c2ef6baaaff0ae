using System.Collections.Generic;
using ProtoBufClientData;

/// <summary>
/// A stage as the game plays it, read from its protobuf record. Initialize must run before the
/// random picks.
/// </summary>
public class StageSpec
{
	private ProtoBufClientData.StageSpec m_data;
	private List<TileInfo> m_spawnInfos;

	public StageSpec(ProtoBufClientData.StageSpec data)
	{
		m_data = data;
	}

	public int Number { get { return m_data.Number; } }
	public int Row { get { return m_data.Row; } }
	public int Column { get { return m_data.Column; } }
	public int MoveLimit { get { return m_data.MoveLimit; } }
	public int Star1Score { get { return m_data.Star1Score; } }
	public int Star2Score { get { return m_data.Star2Score; } }
	public int Star3Score { get { return m_data.Star3Score; } }

	/// <summary>
	/// The end of the score bar, a third past the last star: Star3Score 7,500 gives 10,000.
	/// </summary>
	public int StarMaxScore { get { return Star3Score * 4 / 3; } }

	public ClearCondition ClearCondition { get { return m_data.ClearCondition; } }
	public List<TileInfo> TileKindPreset { get { return m_data.Tiles; } }
	public List<TileInfo> WrapperPreset { get { return m_data.Wrappers; } }
	public List<TileInfo> UnderlayPreset { get { return m_data.Underlays; } }
	public List<ProtoBufClientData.Portal> PortalList { get { return m_data.PortalList; } }
	public List<ProtoBufClientData.MultiTile> MultiTiles { get { return m_data.MultiTiles; } }
	public List<UnderlayObjectData> UnderlayObjectDatas { get { return m_data.UnderlayObjectDatas; } }
	public List<TileInfo> SpawnInfos { get { return m_spawnInfos; } }

	/// <summary>
	/// A stage with no spawn choices spawns normal tiles of all six colors alike.
	/// </summary>
	public void Initialize()
	{
		m_spawnInfos = m_data.SpawnInfos;
		if (m_spawnInfos.Count == 0)
		{
			m_spawnInfos = new List<TileInfo>();
			for (int color = (int)TileColorInfo.Ground; color <= (int)TileColorInfo.Dark; color++)
			{
				m_spawnInfos.Add(new TileInfo { kind = (int)TileKind.normal, color = color, rate = 1 });
			}
		}
	}

	public bool HasPortal()
	{
		return m_data.PortalList.Count > 0;
	}

	/// <summary>
	/// A spawn choice picked by rate.
	/// </summary>
	public TileInfo GetRandomSpawnInfo(List<TileInfo> infos)
	{
		int total = 0;
		infos.ForEach(x => total += x.rate);
		int pick = UnityEngine.Random.Range(0, total);
		foreach (var info in infos)
		{
			pick -= info.rate;
			if (pick < 0)
			{
				return info;
			}
		}
		return infos[infos.Count - 1];
	}

	/// <summary>
	/// A color among the stage's spawn choices of that kind, or of normal tiles when the kind has
	/// none.
	/// </summary>
	public void GetRandomColorBasedOnSpawnableInfo(TileKind kind, out TileColorInfo color)
	{
		var infos = m_spawnInfos.FindAll(x => x.kind == (int)kind && x.color > (int)TileColorInfo.random);
		if (infos.Count == 0)
		{
			infos = m_spawnInfos.FindAll(x => x.kind == (int)TileKind.normal && x.color > (int)TileColorInfo.random);
		}
		color = infos.Count == 0 ? (TileColorInfo)UnityEngine.Random.Range((int)TileColorInfo.Ground, (int)TileColorInfo.Dark + 1) : (TileColorInfo)GetRandomSpawnInfo(infos).color;
	}

	/// <summary>
	/// What a magic box turns into: one of the stage's choices, or a normal tile of a spawned color.
	/// A random color is resolved here.
	/// </summary>
	public TileInfo GetRandomTileInfoCreatedByMagicHat()
	{
		var info = m_data.MagicHatInfos.Count == 0 ? new TileInfo { kind = (int)TileKind.normal, color = (int)TileColorInfo.random } : GetRandomSpawnInfo(m_data.MagicHatInfos);
		var result = new TileInfo { kind = info.kind, color = info.color, count = info.count };
		if (result.color == (int)TileColorInfo.random)
		{
			TileColorInfo color;
			GetRandomColorBasedOnSpawnableInfo((TileKind)result.kind, out color);
			result.color = (int)color;
		}
		return result;
	}
}
