using UnityEngine;

/// <summary>
/// Board cell to local position and back. The board is centred on its pivot, row 0 at the top:
/// on a 9 by 9 board of 80-unit cells, row 0 column 0 sits at (-320, 320).
/// </summary>
public static class TileUtility
{
	public static Vector3 RowColumnToPosition(int rows, int columns, float width, float height, int row, int column)
	{
		return new Vector3((column - (columns - 1) * 0.5f) * width, ((rows - 1) * 0.5f - row) * height, 0f);
	}

	public static void PositionXToColumn(float x, int columns, float width, out int column)
	{
		column = Mathf.RoundToInt(x / width + (columns - 1) * 0.5f);
	}

	public static void PositionYToRow(float y, int rows, float height, out int row)
	{
		row = Mathf.RoundToInt((rows - 1) * 0.5f - y / height);
	}

	/// <summary>
	/// A point beside the middle of the way, so a path through it curves.
	/// </summary>
	public static Vector3 GetRandomWaypoint(Vector3 from, Vector3 to)
	{
		Vector3 middle = (from + to) * 0.5f;
		Vector3 side = new Vector3(to.y - from.y, from.x - to.x, 0f) * Random.Range(-0.5f, 0.5f);
		return middle + side;
	}
}
