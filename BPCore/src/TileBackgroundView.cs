/*
 * Refresh rebuilds the background from a TileBackground: it destroys the cell objects made by the
 * last call, then creates one sprite object per non-empty cell, placed by TileUtility from the
 * board size and the current stage's width and height.
 */
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Draws the board's background, one sprite per cell that is not blank, from m_backgroundSprites
/// by BackgroundTileType.
/// </summary>
public class TileBackgroundView : MonoBehaviour
{
	public Sprite[] m_backgroundSprites = new Sprite[0];

	private List<GameObject> m_cellObjects = new List<GameObject>();

	public void Refresh(TileBackground tileBackground)
	{
		m_cellObjects.ForEach(Destroy);
		m_cellObjects.Clear();

		var manager = TMonoSingleton<GameManager>.Instance;
		for (int row = 0; row < tileBackground.Rows; row++)
		{
			for (int column = 0; column < tileBackground.Columns; column++)
			{
				var type = tileBackground.GetTypeAt(row, column);
				if (type == BackgroundTileType.EMPTY)
					continue;

				var cell = new GameObject("TileBackground", typeof(SpriteRenderer));
				cell.transform.SetParent(transform, false);
				cell.transform.localPosition = TileUtility.RowColumnToPosition(tileBackground.Rows, tileBackground.Columns, manager.CurrentStageWidth, manager.CurrentStageHeight, row, column);
				// A type with no sprite in the array gets a null sprite instead of an index error;
				// with two sprites, a type of value 2 shows nothing.
				cell.GetComponent<SpriteRenderer>().sprite = (int)type < m_backgroundSprites.Length ? m_backgroundSprites[(int)type] : null;
				m_cellObjects.Add(cell);
			}
		}
	}
}
