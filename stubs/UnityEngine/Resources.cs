// Stand-in for Unity's Resources, AssetBundle and Caching: text assets are read from EngineHost.ResourcesPath; art, prefabs and bundles are missing assets (null).
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_textExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv", ".html", ".htm", ".yaml", ".fnt" };

		public static T Load<T>(string path) where T : Object
		{
			if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
				return null;
			string file = Find(EngineHost.ResourcesPath, path.Replace('\\', '/').Trim('/').Split('/'));
			return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) } as T;
		}

		// Unity looks assets up without regard to case, so the folders are matched the same way here.
		static string Find(string folder, string[] parts)
		{
			if (!Directory.Exists(folder))
				return null;
			if (parts.Length > 1)
			{
				string sub = Directory.GetDirectories(folder).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[0], StringComparison.OrdinalIgnoreCase));
				return sub == null ? null : Find(sub, parts.Skip(1).ToArray());
			}
			return Directory.GetFiles(folder).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts[0], StringComparison.OrdinalIgnoreCase)
				&& s_textExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}

		public static Object GetBuiltinResource(Type type, string path) { return type == typeof(Font) ? new Font { name = Path.GetFileNameWithoutExtension(path) } : null; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
	}

	public struct Hash128
	{
		readonly ulong m_u0, m_u1;
		public override string ToString() { return m_u0.ToString("x16") + m_u1.ToString("x16"); }
	}

	// No bundle file can be read here; a bundle only exists if code makes one, and it holds no assets.
	public class AssetBundle : Object
	{
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public Object LoadAsset(string name) { return null; }
		public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { m_done = true }; }
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
	}

	public class AssetBundleManifest : Object
	{
		public string[] GetAllAssetBundles() { return new string[0]; }
		public Hash128 GetAssetBundleHash(string assetBundleName) { return new Hash128(); }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool IsVersionCached(string url, Hash128 hash) { return false; }
	}
}
