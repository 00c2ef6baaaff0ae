// Stand-in for Unity's UnityEngine.SceneManagement: no scene is in the build here, so every load fails with Unity's own error.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { NotInBuild(sceneName); }

		// Unity returns null from LoadSceneAsync for a scene that is not in the build settings.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			NotInBuild(sceneName);
			return null;
		}

		static void NotInBuild(string sceneName)
		{
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
		}
	}
}
