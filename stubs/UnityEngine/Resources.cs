// Stand-in for Unity's Resources, AssetBundle and Caching: text assets are read from EngineHost.ResourcesPath, art and prefabs are missing assets (null); bundles are zip archives of the stand-in's own format.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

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

		internal Hash128(ulong u0, ulong u1)
		{
			m_u0 = u0;
			m_u1 = u1;
		}

		internal static Hash128 Parse(string hex)
		{
			return new Hash128(Convert.ToUInt64(hex.Substring(0, 16), 16), Convert.ToUInt64(hex.Substring(16, 16), 16));
		}

		public override string ToString() { return m_u0.ToString("x16") + m_u1.ToString("x16"); }
	}

	/// <summary>
	/// A bundle in the stand-in's own format: a zip archive whose entries are the assets, each named by its asset
	/// name. Text and binary assets load as TextAssets; the entry "AssetBundleManifest" of a manifest bundle loads as
	/// the manifest. Names are matched without regard to case, as Unity does.
	/// </summary>
	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> m_assets = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

		// Null when the bytes are not a bundle, as Unity gives no bundle for them.
		internal static AssetBundle Read(byte[] data, string name)
		{
			AssetBundle bundle = new AssetBundle { name = name };
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (var entry in zip.Entries)
						using (var stream = new MemoryStream())
						{
							using (var input = entry.Open())
								input.CopyTo(stream);
							bundle.m_assets[entry.FullName] = stream.ToArray();
						}
			}
			catch (InvalidDataException)
			{
				return null;
			}
			return bundle;
		}

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name) as T; }
		public Object LoadAsset(string name)
		{
			if (!m_assets.TryGetValue(name, out var data))
				return null;
			if (string.Equals(name, "AssetBundleManifest", StringComparison.OrdinalIgnoreCase))
				return new AssetBundleManifest(Encoding.UTF8.GetString(data)) { name = name };
			return new TextAsset(data) { name = name };
		}
		public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { m_done = true }; }
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
	}

	/// <summary>
	/// The manifest's text: a line "name hash" for each bundle, the hash as 32 hex digits.
	/// </summary>
	public class AssetBundleManifest : Object
	{
		readonly List<KeyValuePair<string, Hash128>> m_bundles = new List<KeyValuePair<string, Hash128>>();

		internal AssetBundleManifest(string text)
		{
			foreach (var line in text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = line.Trim().Split(' ');
				m_bundles.Add(new KeyValuePair<string, Hash128>(parts[0], Hash128.Parse(parts[1])));
			}
		}

		public string[] GetAllAssetBundles() { return m_bundles.Select(b => b.Key).ToArray(); }
		// A name the manifest lacks gives the all-zero hash, which no download is cached under.
		public Hash128 GetAssetBundleHash(string assetBundleName) { return m_bundles.FirstOrDefault(b => b.Key == assetBundleName).Value; }
	}

	/// <summary>
	/// Remembers each bundle downloaded through WWW.LoadFromCacheOrDownload, by its URL (less the query) and hash, for
	/// the run; a cached bundle loads again without a request.
	/// </summary>
	public static class Caching
	{
		static readonly Dictionary<string, KeyValuePair<Hash128, byte[]>> s_cache = new Dictionary<string, KeyValuePair<Hash128, byte[]>>();

		public static bool ready { get { return true; } }
		public static bool IsVersionCached(string url, Hash128 hash) { return Find(url, hash) != null; }

		internal static byte[] Find(string url, Hash128 hash)
		{
			lock (s_cache)
				return s_cache.TryGetValue(url.Split('?')[0], out var cached) && cached.Key.Equals(hash) ? cached.Value : null;
		}

		internal static void Keep(string url, Hash128 hash, byte[] data)
		{
			lock (s_cache)
				s_cache[url.Split('?')[0]] = new KeyValuePair<Hash128, byte[]>(hash, data);
		}

		internal static void Clear()
		{
			lock (s_cache)
				s_cache.Clear();
		}
	}
}
