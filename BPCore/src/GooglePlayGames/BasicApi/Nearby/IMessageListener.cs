namespace GooglePlayGames.BasicApi.Nearby
{
	/// <summary>
	/// Receives message bytes from a remote endpoint with a reliability flag, and is told when that
	/// endpoint disconnects.
	/// </summary>
	public interface IMessageListener
	{
		void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

		void OnRemoteEndpointDisconnected(string remoteEndpointId);
	}
}
