using System;
using System.Collections.Generic;
using BPCore.Logic;
using BPCore.Data;

namespace BPClient.Logic
{
    /// <summary>
    /// Scene table keyed by SceneType name ("kLogin"). It is read from local data before any bundle
    /// is downloaded, because the first scene change already looks both scenes up.
    /// </summary>
    public class SceneDataStorage : LogicDataStorageBase
    {
        private const string m_kPlistFileName = "SceneData";

        private Dictionary<SceneType, SceneData> m_sceneDataDict;

        public SceneDataStorage(string path, bool useLocalData = false)
        {
            setDataType(useLocalData);
            Load(m_useLocalData ? path + m_kPlistFileName : m_kPlistFileName);
        }

        public Dictionary<SceneType, SceneData> SceneDataDict
        {
            get
            {
                return m_sceneDataDict;
            }
        }

        public override void Load(PList plist)
        {
            m_sceneDataDict = new Dictionary<SceneType, SceneData>();
            foreach (KeyValuePair<string, object> item in plist)
            {
                m_sceneDataDict.Add((SceneType)Enum.Parse(typeof(SceneType), item.Key), SceneData.LoadFromPlist((PList)item.Value));
            }
        }
    }

    public class SceneData
    {
        /// <summary>
        /// Unity scene loaded for this SceneType; preloadSceneName is loaded instead when bundles
        /// have to be disposed or preloaded on the way in.
        /// </summary>
        public string sceneName;
        public string preloadSceneName;
        /// <summary>
        /// Methods of the "SceneMaster" object called in order once the scene is loaded.
        /// </summary>
        public List<string> initializeMethods;
        /// <summary>
        /// Screens bound after the load: path under "UI Root", whose last part names the component.
        /// </summary>
        public Dictionary<UIType, string> uiList;
        public List<string> preloadBundle;
        public List<string> disposeBundle;

        public static SceneData LoadFromPlist(PList plist)
        {
            SceneData sceneData = new SceneData();
            sceneData.sceneName = (string)plist["sceneName"];
            sceneData.preloadSceneName = (string)plist["preloadSceneName"];
            sceneData.initializeMethods = ((List<object>)plist["initializeMethods"]).ConvertAll(x => (string)x);
            sceneData.preloadBundle = ((List<object>)plist["preloadBundle"]).ConvertAll(x => (string)x);
            sceneData.disposeBundle = ((List<object>)plist["disposeBundle"]).ConvertAll(x => (string)x);
            sceneData.uiList = new Dictionary<UIType, string>();
            foreach (KeyValuePair<string, object> ui in (PList)plist["uiList"])
            {
                sceneData.uiList.Add((UIType)Enum.Parse(typeof(UIType), ui.Key), (string)ui.Value);
            }
            return sceneData;
        }
    }
}
