/*
 * Kinds of player goals, numbered by declaration order from none at zero.
 */
namespace BPCore.Logic
{
	public enum GoalType
	{
		none,
		getStars,
		getThreeStarLevels,
		getThreeStarTimes,
		clearLevelTimes,
		clearLevelNumber,
		completeBonusLevels,
		brokenBlocks,
		createdPowerBlocks,
		/// <summary>
		/// Explicit 11 leaves 9 and 10 unused after createdPowerBlocks at 8; later members run 12
		/// to 23.
		/// </summary>
		useItems = 11,
		obtainedCharacters,
		obtainedFurniture,
		achievedCollections,
		gachaNumbers,
		combineNumbers,
		sendHearts,
		useSkills,
		useRoulette,
		clearLevelTouchNumber,
		clearLevelLastTouch,
		brokenBlocksOneTouch,
		clearDailyMission
	}
}
