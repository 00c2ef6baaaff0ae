namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Overlay states; Unknown is -1 and Shown starts at one, leaving zero unnamed.
	/// </summary>
	public enum VideoCaptureOverlayState
	{
		Unknown = -1,
		Shown = 1,
		Started,
		Stopped,
		Dismissed
	}
}
