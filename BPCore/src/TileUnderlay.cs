using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where a conveyor belt cell sends its tile, kept in the belt's m_count. The numbers follow
/// ConveyorBeltDirection, named by the side the tile leaves from: 0, 4 and 6 leave right, 1, 5 and
/// 7 left, 2, 8 and 9 up, 3, 10 and 11 down.
/// </summary>
public enum TileDirectionInfo
{
	right = 0,
	left = 1,
	up = 2,
	down = 3,
	doubleRight = 4,
	doubleLeft = 5,
	portalRight = 6,
	portalLeft = 7,
	doubleUp = 8,
	portalUp = 9,
	doubleDown = 10,
	portalDown = 11,
}

/// <summary>
/// A layer under a tile's cell: a board or honey to clear, or a conveyor belt cell. Belt cells are
/// linked into chains through m_nextUnderlay and m_prevUnderlay; a belt portal's m_count is its
/// pair number times ten plus its direction.
/// </summary>
public class TileUnderlay
{
	public TileKind m_kind;
	public TileColorInfo m_colorInfo;
	public int m_count;
	public int m_row;
	public int m_column;
	public GameObject m_linkedGameObject;

	public TileUnderlay m_nextUnderlay;
	public TileUnderlay m_prevUnderlay;
	public bool m_alreadyChecked;

	public TileUnderlay(TileKind kind, TileColorInfo colorInfo, int count, int row, int column)
	{
		m_kind = kind;
		m_colorInfo = colorInfo;
		m_count = count;
		m_row = row;
		m_column = column;
	}

	public bool IsConveyorBelt()
	{
		return m_kind == TileKind.ConveyorBelt || m_kind == TileKind.ConveyorBeltPortal;
	}

	public bool CanMakeHoney()
	{
		return m_kind == TileKind.UnderlayerHoney;
	}

	public bool CanDestroy()
	{
		return m_kind == TileKind.UnderlayerBoard || m_kind == TileKind.UnderlayerHoney;
	}

	/// <summary>
	/// Links the belt from this cell to its end (or around its loop), then adds the chain's first
	/// cell to startList. Nothing is added when a cell already there leads to this one; on a loop
	/// the first cell linked counts as its start.
	/// </summary>
	public void FindNextUnderlay(TileBoard tileBoard, List<TileUnderlay> startList)
	{
		var visited = new HashSet<TileUnderlay>();
		for (var underlay = this; underlay != null && visited.Add(underlay); underlay = underlay.m_nextUnderlay)
		{
			underlay.m_nextUnderlay = underlay.GetNext(tileBoard);
			if (underlay.m_nextUnderlay != null)
				underlay.m_nextUnderlay.m_prevUnderlay = underlay;
		}

		var head = this;
		visited.Clear();
		while (head.m_prevUnderlay != null && visited.Add(head))
		{
			head = head.m_prevUnderlay;
			if (head == this)
				break;
			if (startList.Contains(head))
				return;
		}

		if (!startList.Contains(head))
			startList.Add(head);
	}

	/// <summary>
	/// The belt cell this one feeds. A belt portal that a belt runs into feeds its pair.
	/// </summary>
	private TileUnderlay GetNext(TileBoard tileBoard)
	{
		if (m_kind == TileKind.ConveyorBeltPortal && IsFedBy(tileBoard))
		{
			foreach (var underlay in tileBoard.m_tileUnderlays)
			{
				if (underlay != null && underlay != this && underlay.m_kind == TileKind.ConveyorBeltPortal && underlay.m_count / 10 == m_count / 10)
					return underlay;
			}
		}

		int row, column;
		GetOutCell(out row, out column);
		var next = tileBoard.GetTileUnderlayAt(row, column);
		return next != null && next.IsConveyorBelt() ? next : null;
	}

	private bool IsFedBy(TileBoard tileBoard)
	{
		for (int i = 0; i < 4; i++)
		{
			var near = tileBoard.GetTileUnderlayAt(m_row + (i == 0 ? -1 : i == 1 ? 1 : 0), m_column + (i == 2 ? -1 : i == 3 ? 1 : 0));
			int row, column;
			if (near != null && near.m_kind == TileKind.ConveyorBelt)
			{
				near.GetOutCell(out row, out column);
				if (row == m_row && column == m_column)
					return true;
			}
		}
		return false;
	}

	public void GetOutCell(out int row, out int column)
	{
		int direction = m_kind == TileKind.ConveyorBeltPortal ? m_count % 10 : m_count;
		row = m_row;
		column = m_column;
		switch ((TileDirectionInfo)direction)
		{
			case TileDirectionInfo.right: case TileDirectionInfo.doubleRight: case TileDirectionInfo.portalRight: column++; break;
			case TileDirectionInfo.left: case TileDirectionInfo.doubleLeft: case TileDirectionInfo.portalLeft: column--; break;
			case TileDirectionInfo.up: case TileDirectionInfo.doubleUp: case TileDirectionInfo.portalUp: row--; break;
			default: row++; break;
		}
	}
}
