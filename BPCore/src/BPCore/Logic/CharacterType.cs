/*
 * Character elements numbered two to seven, matching the same-named members of TileColorInfo.
 */
namespace BPCore.Logic
{
	public enum CharacterType
	{
		Ground = 2,
		Water = 3,
		Fire = 4,
		Wind = 5,
		Light = 6,
		Dark = 7
	}
}
