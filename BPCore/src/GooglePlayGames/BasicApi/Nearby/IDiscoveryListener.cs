namespace GooglePlayGames.BasicApi.Nearby
{
	/// <summary>
	/// Receives notice when a nearby endpoint is found, with its details, or lost, by id.
	/// </summary>
	public interface IDiscoveryListener
	{
		void OnEndpointFound(EndpointDetails discoveredEndpoint);

		void OnEndpointLost(string lostEndpointId);
	}
}
