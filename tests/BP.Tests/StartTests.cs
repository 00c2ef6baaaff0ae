/*
 * Starts the application entry component in a simulated engine and follows its startup. Managers
 * are created, the client version is read, and after the splash wait the change to the login scene
 * is attempted. Exceptions written to the log are collected so the test can check when the first
 * one appears.
 */
using System.Collections.Generic;
using System.IO;
using GoogleMobileAds.Api;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

namespace BP.Tests
{
	[Collection("Engine")]
	public class StartTests
	{
		[Fact]
		public void ApplicationMainCreatesTheManagersReadsTheVersionWaitsOnTheSplashThenChangesToLogin()
		{
			string root = System.AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(root, "BPCore")))
				root = Path.GetDirectoryName(root);
			EngineHost.Reset();
			EngineHost.ResourcesPath = Path.Combine(root, "BPCore", "Resources");
			EngineHost.StreamingAssetsPath = Path.Combine(root, "BPCore", "StreamingAssets");
			EngineHost.Platform = RuntimePlatform.LinuxPlayer;
			// Cleared first so that RunUntil can wait for startup to set it again.
			ApplicationMain.ClientVersion = null;
			List<string> exceptions = new List<string>();
			Application.LogCallback log = (condition, stackTrace, type) =>
			{
				if (type == LogType.Exception)
					exceptions.Add(condition);
			};
			Application.logMessageReceived += log;
			try
			{
				new GameObject("ApplicationMain").AddComponent<ApplicationMain>();
				Assert.True(EngineHost.RunUntil(() => ApplicationMain.ClientVersion != null));

				Assert.Equal("1.0.3", ApplicationMain.ClientVersion);
				Assert.NotNull(TMonoSingleton<UserManager>.Instance);
				Assert.NotNull(TMonoSingleton<SoundManager>.Instance);
				Assert.NotNull(TMonoSingleton<UIManager>.Instance);
				Assert.True(TMonoSingleton<LogicDataManager>.Instance.SceneDataStorage.SceneDataDict.ContainsKey(SceneType.kLogin));
				Assert.Equal("OK", TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.ok"));

				// By 1.5 seconds the ad manager exists and a rewarded video is loaded, with no
				// exception logged.
				EngineHost.RunSeconds(1.5f);
				Assert.NotNull(TMonoSingleton<ADManager>.Instance);
				Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
				Assert.Empty(exceptions);

				EngineHost.RunSeconds(1f);
				// One more second brings a single logged exception, and the scene is reported as
				// not loaded.
				Assert.Equal(new[] { "ArgumentException: The Object you want to instantiate is null." }, exceptions);
				Assert.False(TMonoSingleton<SceneManager>.Instance.IsSceneLoaded);
			}
			finally
			{
				// The platform is set back to Android and the log handler is removed so that later
				// engine tests are unaffected.
				EngineHost.Platform = RuntimePlatform.Android;
				Application.logMessageReceived -= log;
			}
		}
	}
}
