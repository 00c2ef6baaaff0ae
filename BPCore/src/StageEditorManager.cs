using PelbeLor.Library;

/// <summary>
/// Exists only while stages are played from the stage editor; the game checks for it to lift
/// booster unlocks and to show tutorials regardless of what was seen.
/// </summary>
public class StageEditorManager : TMonoSingleton<StageEditorManager>
{
	/// <summary>
	/// Name of the stage data file the editor has open.
	/// </summary>
	public string CurrentFileName;

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}
}
