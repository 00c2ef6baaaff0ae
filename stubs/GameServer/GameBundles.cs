// Stand-in for the game's bundle server: the asset bundles the game downloads, built from its Resources folder when the server starts, in the engine stand-in's own bundle format (stubs/UnityEngine/Resources.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BPGameServer
{
	public class GameBundles
	{
		/// <summary>
		/// AssetBundleDownLoader.SetURL puts the bundles in this folder on every platform but iOS.
		/// </summary>
		public const string kFolder = "Android";

		/// <summary>
		/// The bundle folder and manifest bundle of each platform that a status file serves, named as
		/// AssetBundleDownLoader.GetPlatformName names the platform.
		/// </summary>
		private static readonly string[] kManifestNames = { kFolder, "iOS" };

		private readonly Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>();

		/// <summary>
		/// "stagedata" holds the stage files at the top of Resources, "logicdata" the tables under LogicData, each
		/// asset named by its file name less the extension; a bundle with no file is left out. Each manifest lists
		/// the bundles with the MD5 of their bytes as the hash.
		/// </summary>
		public GameBundles(string resourcesPath)
		{
			string logicData = Path.Combine(resourcesPath, "LogicData");
			var bundles = new Dictionary<string, string[]>
			{
				{ "stagedata", Directory.GetFiles(resourcesPath, "*.bytes") },
				{ "logicdata", Directory.Exists(logicData) ? Directory.GetFiles(logicData, "*.xml") : new string[0] },
			};

			StringBuilder manifest = new StringBuilder();
			foreach (var bundle in bundles.Where(x => x.Value.Length > 0))
			{
				m_files[bundle.Key] = zip(bundle.Value.OrderBy(x => x, StringComparer.Ordinal).ToDictionary(x => Path.GetFileNameWithoutExtension(x), File.ReadAllBytes));
				manifest.Append(bundle.Key + " " + Convert.ToHexString(MD5.HashData(m_files[bundle.Key])).ToLowerInvariant() + "\n");
			}

			byte[] manifestBundle = zip(new Dictionary<string, byte[]> { { "AssetBundleManifest", Encoding.UTF8.GetBytes(manifest.ToString()) } });
			foreach (string name in kManifestNames)
				m_files[name] = manifestBundle;
		}

		/// <summary>
		/// The entries carry one fixed time, so a bundle's bytes and hash change only with its assets.
		/// </summary>
		private static byte[] zip(Dictionary<string, byte[]> assets)
		{
			MemoryStream stream = new MemoryStream();
			using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				foreach (var asset in assets)
				{
					ZipArchiveEntry entry = archive.CreateEntry(asset.Key);
					entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
					using (Stream output = entry.Open())
						output.Write(asset.Value, 0, asset.Value.Length);
				}
			}
			return stream.ToArray();
		}

		/// <summary>
		/// Writes the bundle files into a folder, as the game's local bundle folder holds them.
		/// </summary>
		public void WriteTo(string folder)
		{
			Directory.CreateDirectory(folder);
			foreach (var file in m_files)
				File.WriteAllBytes(Path.Combine(folder, file.Key), file.Value);
		}

		/// <summary>
		/// The bundle file at a request path in a platform's bundle folder (the bundles and that platform's manifest) of an
		/// address that a status file names (assetBundle or assetBundle_china), or null.
		/// </summary>
		public byte[] Find(string statusPath, string path)
		{
			foreach (string file in Directory.GetFiles(statusPath, "*.xml"))
			{
				object servers;
				if (!((Dictionary<string, object>)GameServer.ReadPList(file)).TryGetValue("server", out servers))
					continue;
				foreach (Dictionary<string, object> server in ((Dictionary<string, object>)servers).Values)
				{
					foreach (string key in new[] { "assetBundle", "assetBundle_china" })
					{
						object url;
						byte[] data;
						if (server.TryGetValue(key, out url) && Uri.TryCreate((string)url, UriKind.Absolute, out Uri uri) && path.StartsWith(uri.AbsolutePath)
							&& path.Substring(uri.AbsolutePath.Length).Split('/') is [var folder, var name] && kManifestNames.Contains(folder)
							&& (name == folder || !kManifestNames.Contains(name)) && m_files.TryGetValue(name, out data))
							return data;
					}
				}
			}
			return null;
		}
	}
}
