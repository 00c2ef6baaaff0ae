namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>
	/// Policies for settling saved-game conflicts, from longest playtime to manual or most recently
	/// saved.
	/// </summary>
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged,
		UseManual,
		UseLastKnownGood,
		UseMostRecentlySaved
	}
}
