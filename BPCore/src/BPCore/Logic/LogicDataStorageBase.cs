/*
 * Provides the shared text-to-PList pipeline for plist-backed storages. Load(string) picks a
 * resources loader or an asset-bundle loader from m_useLocalData, wraps the asset bytes in an
 * XmlReader, builds a PList and passes it to the subclass's Load(PList). LoadFromTextAsset does
 * the same from a TextAsset the caller already has.
 */
using BPCore.Data;
using System.Xml;
using System.IO;
using UnityEngine;

namespace BPCore.Logic
{
    public abstract class LogicDataStorageBase : ILogicDataStorage
    {
        #region Fields

        /// <summary>
        /// Defaults to true, so a subclass that never calls setDataType loads from resources.
        /// </summary>
        protected bool m_useLocalData = true;

        #endregion

        #region Constructors

        protected LogicDataStorageBase() { }
        #endregion
        protected void setDataType(bool useLocalData)
        {
            m_useLocalData = useLocalData;
        }

        #region Methods

        public void Load(string path)
        {
            LogicDataTextLoader loader;
            if (m_useLocalData)
            {
                loader = new TextResourcesLoader();
            }
            else
            {
                loader = new TextAssetBundleLoader();
            }
            var textAsset = loader.LoadTextAsset(path);
            MemoryStream stream = new MemoryStream(textAsset.bytes);
            XmlReaderSettings settings = new XmlReaderSettings();
            // Allowing the DTD lets the plist's DOCTYPE declaration be read instead of rejected,
            // and the null resolver keeps the reader from fetching any external DTD.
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
