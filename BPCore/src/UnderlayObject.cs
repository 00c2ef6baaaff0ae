using ProtoBufClientData;
using UnityEngine;

/// <summary>
/// An object hidden under board underlays; it shows once no board underlay covers any of its cells.
/// </summary>
public class UnderlayObject
{
	public int m_topLeftRow;
	public int m_topLeftColumn;
	public int m_bottomRightRow;
	public int m_bottomRightColumn;
	public bool m_isRevealed;
	public GameObject m_linkedGameObject;

	public UnderlayObject(UnderlayObjectData data)
	{
		m_topLeftRow = data.TopLeftRow;
		m_topLeftColumn = data.TopLeftColumn;
		m_bottomRightRow = data.BottomRightRow;
		m_bottomRightColumn = data.BottomRightColumn;
	}

	public bool IsCovered(TileBoard tileBoard)
	{
		for (int row = m_topLeftRow; row <= m_bottomRightRow; row++)
		{
			for (int column = m_topLeftColumn; column <= m_bottomRightColumn; column++)
			{
				var underlay = tileBoard.GetTileUnderlayAt(row, column);
				if (underlay != null && underlay.m_kind == TileKind.UnderlayerBoard)
					return true;
			}
		}
		return false;
	}
}
