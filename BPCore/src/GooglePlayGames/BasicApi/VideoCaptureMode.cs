namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Capture modes; Unknown is -1, so File is zero and Stream is one.
	/// </summary>
	public enum VideoCaptureMode
	{
		Unknown = -1,
		File,
		Stream
	}
}
