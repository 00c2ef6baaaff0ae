namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Quality levels with Unknown at -1, then SD at zero rising to FullHD at three.
	/// </summary>
	public enum VideoQualityLevel
	{
		Unknown = -1,
		SD,
		HD,
		XHD,
		FullHD
	}
}
