/// <summary>
/// Tile colors; none and random take zero and one, and the six elements reuse CharacterType's
/// values two to seven.
/// </summary>
public enum TileColorInfo
{
	none = 0,
	random = 1,
	Ground = 2,
	Water = 3,
	Fire = 4,
	Wind = 5,
	Light = 6,
	Dark = 7
}
