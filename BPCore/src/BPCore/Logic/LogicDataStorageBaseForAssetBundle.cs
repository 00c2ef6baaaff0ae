/*
 * Gives asset-bundle-backed storages the same XML-to-PList pipeline as LogicDataStorageBase, but
 * fetches the TextAsset by bundle name and asset name from the AssetBundleDownLoader singleton.
 * Subclasses implement Load(PList) and must set m_bundleName before calling Load(string).
 */
using BPCore.Data;
using PelbeLor.Library;
using System.IO;
using System.Xml;
using UnityEngine;

namespace BPCore.Logic
{
    public abstract class LogicDataStorageBaseForAssetBundle : ILogicDataStorage
    {
        #region Fields

		/// <summary>
		/// Null until a subclass assigns it; Load(string) passes it unchanged to GetAsset.
		/// </summary>
		protected string m_bundleName;
        #endregion
        #region Constructors

        protected LogicDataStorageBaseForAssetBundle() { }
        #endregion

        #region Methods

        public void Load(string assetName)
        {
            var ab = TMonoSingleton<AssetBundleDownLoader>.Instance.GetAsset<TextAsset>(m_bundleName, assetName);

			MemoryStream stream = new MemoryStream(ab.bytes);
            XmlReaderSettings settings = new XmlReaderSettings();
            // These reader settings match the resource-based base, so a plist DOCTYPE is accepted
            // and no external DTD is resolved.
            settings.ProhibitDtd = false;
            settings.XmlResolver = null;
            Load(new PList(XmlReader.Create(stream, settings)));
        }

        public void LoadFromTextAsset(TextAsset text)
        {
            MemoryStream stream = new MemoryStream(text.bytes);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ProhibitDtd = false;
            settings.XmlResolver = null;
            Load(new PList(XmlReader.Create(stream, settings)));
        }

        public abstract void Load(PList plist);

        #endregion
    }
}
