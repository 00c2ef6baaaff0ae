/// <summary>
/// A cell and the tile on it, if any.
/// </summary>
public class TileRowColumn
{
	public int row;
	public int column;
	public Tile tile;

	public TileRowColumn(int row, int column, Tile tile)
	{
		this.row = row;
		this.column = column;
		this.tile = tile;
	}
}
