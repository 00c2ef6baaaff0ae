namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Chooses whether reads may use cached data or must go to the network.
	/// </summary>
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}
