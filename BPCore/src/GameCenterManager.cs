using System;
using GooglePlayGames;
using PelbeLor.Library;

/// <summary>
/// Signs in to Google Play Games and reports achievement progress there.
/// </summary>
public class GameCenterManager : TMonoSingleton<GameCenterManager>
{
	public override void Initialize()
	{
		PlayGamesPlatform.Activate();
		PlayGamesPlatform.Instance.Authenticate((bool success) =>
		{
		});
	}

	public override void Destroy()
	{
	}

	/// <summary>
	/// percent runs from 0 to 100.
	/// </summary>
	public void ReportAchievement(string achievementID, double percent, Action<bool> callback)
	{
		PlayGamesPlatform.Instance.ReportProgress(achievementID, percent, callback);
	}
}
