/// <summary>
/// Static holder of achievement id constants; a const string is inlined into every caller at
/// compile time.
/// </summary>
public static class spasgpgsids
{
	public const string achievement_send = "YOUR_ACHIEVEMENT_ID";
}
