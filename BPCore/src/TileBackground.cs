/*
 * Keeps one background type per cell in a flat array indexed row * columns + column. Initialize
 * marks every cell filled, then marks empty each cell that the stage preset lists as Blank;
 * GetTypeAt reads the result.
 */
using System.Collections.Generic;
using ProtoBufClientData;

/// <summary>
/// The board's background: a cell is filled unless the stage marks it blank.
/// </summary>
public class TileBackground
{
	private BackgroundTileType[] m_backgroundTypes;
	private int m_rows;
	private int m_columns;

	public int Rows { get { return m_rows; } }
	public int Columns { get { return m_columns; } }

	public TileBackground(int rows, int columns)
	{
		m_rows = rows;
		m_columns = columns;
		m_backgroundTypes = new BackgroundTileType[rows * columns];
	}

	public void Initialize(List<TileInfo> tileKindPreset)
	{
		// Filling every cell first lets Initialize run again on the same board without keeping the
		// blanks of an earlier stage.
		for (int i = 0; i < m_backgroundTypes.Length; i++)
		{
			m_backgroundTypes[i] = BackgroundTileType.Fill;
		}

		foreach (var info in tileKindPreset)
		{
			if (info.kind == (int)TileKind.Blank)
			{
				m_backgroundTypes[info.row * m_columns + info.column] = BackgroundTileType.EMPTY;
			}
		}
	}

	public BackgroundTileType GetTypeAt(int row, int column)
	{
		return m_backgroundTypes[row * m_columns + column];
	}
}
