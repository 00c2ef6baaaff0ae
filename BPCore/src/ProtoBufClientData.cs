using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProtoBuf;
using ProtoBuf.Meta;

namespace ProtoBufClientData
{
	/// <summary>
	/// One stage as the stage data files store it. Tiles, Wrappers and Underlays list only the cells
	/// that hold something; a cell with no entry in Tiles gets a spawned tile.
	/// </summary>
	[ProtoContract]
	public class StageSpec
	{
		[ProtoMember(1)] public int Number;
		[ProtoMember(2)] public int Row;
		[ProtoMember(3)] public int Column;
		[ProtoMember(4)] public int MoveLimit;
		[ProtoMember(5)] public int Star1Score;
		[ProtoMember(6)] public int Star2Score;
		[ProtoMember(7)] public int Star3Score;
		[ProtoMember(8)] public List<TileInfo> Tiles = new List<TileInfo>();
		[ProtoMember(9)] public List<TileInfo> Wrappers = new List<TileInfo>();
		[ProtoMember(10)] public List<TileInfo> Underlays = new List<TileInfo>();
		[ProtoMember(11)] public ClearCondition ClearCondition = new ClearCondition();
		[ProtoMember(12)] public List<TileInfo> SpawnInfos = new List<TileInfo>();
		[ProtoMember(13)] public List<TileInfo> MagicHatInfos = new List<TileInfo>();
		[ProtoMember(14)] public List<Portal> PortalList = new List<Portal>();
		[ProtoMember(15)] public List<MultiTile> MultiTiles = new List<MultiTile>();
		[ProtoMember(16)] public List<UnderlayObjectData> UnderlayObjectDatas = new List<UnderlayObjectData>();
	}

	/// <summary>
	/// A tile, wrapper or underlay on a cell, or a spawn choice; rate weighs spawn choices, and count
	/// of a spawn choice caps how many of it may be on the board at once (0: no cap).
	/// </summary>
	[ProtoContract]
	public class TileInfo
	{
		[ProtoMember(1)] public int row;
		[ProtoMember(2)] public int column;
		[ProtoMember(3)] public int kind;
		[ProtoMember(4)] public int color;
		[ProtoMember(5)] public int count;
		[ProtoMember(6)] public int rate;
	}

	/// <summary>
	/// Goals: remaining count per GetKey(kind, color); color 0 takes the kind in any color.
	/// </summary>
	[ProtoContract]
	public class ClearCondition
	{
		[ProtoMember(1)] public Dictionary<int, int> m_clearConditionDictionary = new Dictionary<int, int>();

		public static int GetKey(int kind, int color)
		{
			return kind * 100 + color;
		}
	}

	/// <summary>
	/// A tile falling into an Out portal comes out of the Enter portal with the same Index.
	/// </summary>
	[ProtoContract]
	public class Portal
	{
		public enum Type
		{
			None,
			Enter,
			Out
		}

		[ProtoMember(1)] public int Row;
		[ProtoMember(2)] public int Column;
		[ProtoMember(3)] public Type PortalType;
		[ProtoMember(4)] public int Index;
	}

	[ProtoContract]
	public class MultiTile
	{
		[ProtoMember(1)] public int ID;
		[ProtoMember(2)] public int Count;
		[ProtoMember(3)] public int TopLeftRow;
		[ProtoMember(4)] public int TopLeftColumn;
		[ProtoMember(5)] public int BottomRightRow;
		[ProtoMember(6)] public int BottomRightColumn;
	}

	[ProtoContract]
	public class UnderlayObjectData
	{
		[ProtoMember(1)] public int ID;
		[ProtoMember(2)] public int TopLeftRow;
		[ProtoMember(3)] public int TopLeftColumn;
		[ProtoMember(4)] public int BottomRightRow;
		[ProtoMember(5)] public int BottomRightColumn;
	}

	/// <summary>
	/// Reads the stage records. A list of the game's own StageSpec is read as records and wrapped.
	/// </summary>
	public class ProtoBufClientData_Compiler
	{
		public object Deserialize(Stream source, object value, Type type)
		{
			if (type == typeof(List<global::StageSpec>))
			{
				var records = (List<StageSpec>)RuntimeTypeModel.Default.Deserialize(source, null, typeof(List<StageSpec>));
				return records.Select(x => { var spec = new global::StageSpec(x); spec.Initialize(); return spec; }).ToList();
			}

			return RuntimeTypeModel.Default.Deserialize(source, value, type);
		}
	}
}
