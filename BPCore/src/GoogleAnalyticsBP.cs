/*
 * Sends play events to Firebase Analytics, one LogEvent call per method, each with a fixed event
 * name and fixed parameter names. The class holds no state, so the methods can be called in any
 * order; each call builds its parameters from its arguments and sends them at once.
 */
using BPProtocol;
using Firebase.Analytics;

/// <summary>
/// Play analytics events, sent through Firebase Analytics.
/// </summary>
public static class GoogleAnalyticsBP
{
	/// <summary>
	/// Logs one use of a start item: the stage goes as an integer parameter and the item name as a
	/// string.
	/// </summary>
	public static void LogUseStartItem(int stageNumber, string itemName)
	{
		FirebaseAnalytics.LogEvent("use_start_item", new Parameter("stage", stageNumber), new Parameter("item", itemName));
	}

	/// <summary>
	/// A snapshot of the stage being played, sent with the player's comment about it.
	/// </summary>
	public static void LogStageProgress(PlayType playType, bool useStartMissile, bool useStartBomb, bool useStartColorCube, int oneClearItemCount, int colorClearItemCount, int colorChangerItemCount, int shuffleItemCount, int itemCreateCount, int stageNumber, string action, int remainMoves, float score, int starRate, int addMoveCount, int playSeconds, int redOneClearCount, int blueOneClearCount, int redBlueOneClearCount, int rainbowTileClearCount, string comment)
	{
		// Booleans are sent as 1 or 0 and playType as its enum name. Score is cast to long, which
		// drops the fraction, so 1234.9 is sent as 1234.
		FirebaseAnalytics.LogEvent("stage_progress",
			new Parameter("play_type", playType.ToString()),
			new Parameter("start_missile", useStartMissile ? 1 : 0),
			new Parameter("start_bomb", useStartBomb ? 1 : 0),
			new Parameter("start_color_cube", useStartColorCube ? 1 : 0),
			new Parameter("one_clear_item", oneClearItemCount),
			new Parameter("color_clear_item", colorClearItemCount),
			new Parameter("color_changer_item", colorChangerItemCount),
			new Parameter("shuffle_item", shuffleItemCount),
			new Parameter("item_create", itemCreateCount),
			new Parameter("stage", stageNumber),
			new Parameter("action", action),
			new Parameter("remain_moves", remainMoves),
			new Parameter("score", (long)score),
			new Parameter("star_rate", starRate),
			new Parameter("add_move", addMoveCount),
			new Parameter("play_seconds", playSeconds),
			new Parameter("red_one_clear", redOneClearCount),
			new Parameter("blue_one_clear", blueOneClearCount),
			new Parameter("red_blue_one_clear", redBlueOneClearCount),
			new Parameter("rainbow_tile_clear", rainbowTileClearCount),
			new Parameter("comment", comment));
	}
}
