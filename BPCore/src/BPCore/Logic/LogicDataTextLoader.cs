using PelbeLor.Library;
using UnityEngine;

namespace BPCore.Logic
{
	/// <summary>
	/// Finds a table's text asset by name. A missing asset comes back as null.
	/// </summary>
	public abstract class LogicDataTextLoader
	{
		public abstract TextAsset LoadTextAsset(string path);
	}

	/// <summary>
	/// Reads tables shipped under Resources; path is relative to a Resources folder.
	/// </summary>
	public class TextResourcesLoader : LogicDataTextLoader
	{
		public override TextAsset LoadTextAsset(string path)
		{
			return Resources.Load<TextAsset>(path);
		}
	}

	/// <summary>
	/// Reads tables from the downloaded bundle named kBundleName; path is the bare asset name.
	/// </summary>
	public class TextAssetBundleLoader : LogicDataTextLoader
	{
		public const string kBundleName = "logicdata";

		public override TextAsset LoadTextAsset(string path)
		{
			return TMonoSingleton<AssetBundleDownLoader>.Instance.GetAsset<TextAsset>(kBundleName, path);
		}
	}
}
