namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>
	/// Resolves a conflict by choosing metadata, or by choosing it along with an update and new
	/// data.
	/// </summary>
	public interface IConflictResolver
	{
		void ChooseMetadata(ISavedGameMetadata chosenMetadata);

		void ResolveConflict(ISavedGameMetadata chosenMetadata, SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);
	}
}
