using System.Collections;
using System.IO;
using System.Reflection;
using BPGameServer;
using UnityEngine;
using Xunit;

namespace BP.Tests
{
	/// <summary>
	/// The stage data reaches the game only through the "stagedata" bundle, so a test that needs it runs the login
	/// scene's patch step first, as the game does.
	/// </summary>
	internal static class BundlePatch
	{
		/// <summary>
		/// Runs SceneMaster.downloadBundle to its end, from the server addresses that ServerStatus set, or from the
		/// local bundle folder when EditorSettingScript.BundleOption says so.
		/// </summary>
		public static void Run()
		{
			AssetBundleDownLoader.UseAssetBundle = false;
			SceneMaster master = new GameObject("SceneMaster").AddComponent<SceneMaster>();
			IEnumerator downloadBundle = (IEnumerator)typeof(SceneMaster).GetMethod("downloadBundle", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(master, null);
			bool done = false;
			master.StartCoroutine(untilDone(master.StartCoroutine(downloadBundle), () => done = true));
			Assert.True(EngineHost.RunUntil(() => done));
		}

		private static IEnumerator untilDone(Coroutine routine, System.Action done)
		{
			yield return routine;
			done();
		}

		/// <summary>
		/// Builds the bundles from a Resources folder (stage files at its top, tables under LogicData) into the local
		/// bundle folder of a project in that folder, and runs the patch from there.
		/// </summary>
		public static void RunLocal(string resourcesPath)
		{
			new GameBundles(resourcesPath).WriteTo(Path.Combine(resourcesPath, "BundleFiles", GameBundles.kFolder));
			string dataPath = EngineHost.DataPath;
			EngineHost.DataPath = Path.Combine(resourcesPath, "Assets");
			EditorSettingScript.BundleOption = EditorSettingScript.AssetBundle.Local;
			try
			{
				Run();
			}
			finally
			{
				EditorSettingScript.BundleOption = EditorSettingScript.AssetBundle.Server;
				EngineHost.DataPath = dataPath;
			}
		}
	}
}
