using UnityEngine;

/// <summary>
/// A layer over a tile's cell: a bubble that breaks with the tile, or a fence that holds the tile
/// in place and takes the hit for it.
/// </summary>
public class TileWrapper
{
	public TileKind m_kind;
	public TileColorInfo m_colorInfo;
	public int m_count;
	public int m_row;
	public int m_column;
	public GameObject m_linkedGameObject;

	public TileWrapper(TileKind kind, TileColorInfo colorInfo, int count, int row, int column)
	{
		m_kind = kind;
		m_colorInfo = colorInfo;
		m_count = count;
		m_row = row;
		m_column = column;
	}

	public bool IsFixing()
	{
		return m_kind == TileKind.Fence;
	}
}
