namespace GooglePlayGames.BasicApi.Events
{
	/// <summary>
	/// Event visibility states, numbered from one, so zero names no member.
	/// </summary>
	public enum EventVisibility
	{
		Hidden = 1,
		Revealed
	}
}
