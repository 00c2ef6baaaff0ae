using PelbeLor.Library;

/// <summary>
/// Exists only while stage data is edited; the popups check for it to restart a stage locally and
/// to go back to the editor instead of the map.
/// </summary>
public class EditorStageDataManager : TMonoSingleton<EditorStageDataManager>
{
	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}
}
