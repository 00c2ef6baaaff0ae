namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Leaderboard collection choice, numbered from one, so zero matches no member.
	/// </summary>
	public enum LeaderboardCollection
	{
		Public = 1,
		Social
	}
}
