namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Where a leaderboard listing begins, top scores or around the player, numbered from one.
	/// </summary>
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered
	}
}
