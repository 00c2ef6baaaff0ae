using System.Collections.Generic;
using ProtoBufClientData;

/// <summary>
/// The stage's portals and the drop lines through them: each line runs from a cell that nothing
/// feeds down the cells a falling tile passes, jumping from an Out portal to its Enter portal.
/// </summary>
public class PortalManager
{
	private List<Portal> m_portals = new List<Portal>();
	private List<List<RowColumn>> m_dropLines = new List<List<RowColumn>>();

	public void Initialize(StageSpec stageSpec, TileBoard tileBoard)
	{
		m_portals = stageSpec.PortalList;
		m_dropLines.Clear();
		for (int row = 0; row < tileBoard.Rows; row++)
		{
			for (int column = 0; column < tileBoard.Columns; column++)
			{
				int nextRow, nextColumn;
				if (!tileBoard.IsValidTileLocation(row, column) || tileBoard.GetFeedingCell(row, column, out nextRow, out nextColumn))
					continue;

				var line = new List<RowColumn>();
				nextRow = row;
				nextColumn = column;
				do
				{
					var cell = new RowColumn(nextRow, nextColumn);
					var portal = m_portals.Find(x => x.Row == cell.row && x.Column == cell.column);
					if (portal != null)
						cell.hasPortalType = portal.PortalType;
					line.Add(cell);
				} while (line.Count <= tileBoard.Rows * tileBoard.Columns && tileBoard.GetFedCell(line[line.Count - 1].row, line[line.Count - 1].column, out nextRow, out nextColumn));
				m_dropLines.Add(line);
			}
		}
	}

	/// <summary>
	/// The first drop line through the cell, or null when none passes it.
	/// </summary>
	public List<RowColumn> FindDropLine(int row, int column)
	{
		return m_dropLines.Find(x => x.Exists(rc => rc.row == row && rc.column == column));
	}

	public Portal FindPortal(int row, int column, Portal.Type type)
	{
		return m_portals.Find(x => x.Row == row && x.Column == column && x.PortalType == type);
	}

	public Portal FindLinkinPortal(Portal portal)
	{
		return m_portals.Find(x => x.Index == portal.Index && x.PortalType != portal.PortalType);
	}
}
