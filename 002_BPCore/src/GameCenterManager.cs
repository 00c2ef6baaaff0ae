using System;
using GooglePlayGames;
using PelbeLor.Library;

/// <summary>
/// Signs in to Google Play Games and reports achievement progress there.
/// </summary>
public class GameCenterManager : TMonoSingleton<GameCenterManager>
{
	private bool m_isAuthenticated;

	public override void Initialize()
	{
		PlayGamesPlatform.Activate();
		PlayGamesPlatform.Instance.Authenticate((bool success) =>
		{
			m_isAuthenticated = success;
		});
	}

	public override void Destroy()
	{
	}

	/// <summary>
	/// percent runs from 0 to 100. Without a signed-in player the report fails at once.
	/// </summary>
	public void ReportAchievement(string achievementID, double percent, Action<bool> callback)
	{
		if (!m_isAuthenticated)
		{
			callback(false);
			return;
		}

		PlayGamesPlatform.Instance.ReportProgress(achievementID, percent, callback);
	}
}
