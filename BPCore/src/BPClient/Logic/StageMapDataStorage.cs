/*
 * Builds a table of StageMapData from one PList whose top-level keys are integer strings and whose
 * values are nested PLists. The constructor picks the file name, prefixing the given path only in
 * local-data mode, and passes it to the base class Load. The PList override replaces the
 * dictionary on each call rather than merging into the old one.
 */
using System.Collections.Generic;
using PelbeLor.Library;
using BPCore.Logic;
using BPCore.Data;


namespace BPClient.Logic
{
    public class StageMapDataStorage : LogicDataStorageBase
    {

        private const string m_kPlistFileName = "StageMapData";

        private Dictionary<int, StageMapData> m_StageMapDataPack;

        public StageMapDataStorage(string path, bool useLocalData = false)
        {
            setDataType(useLocalData);
            if (m_useLocalData)
            {
                Load(path + m_kPlistFileName);
            }
            else
            {
                Load(m_kPlistFileName);
            }
        }

        public Dictionary<int, StageMapData> StageMapDataPack
        {
            get
            {
                return m_StageMapDataPack;
            }
        }

        public override void Load(PList plist)
        {
            m_StageMapDataPack = new Dictionary<int, StageMapData>();
            foreach (KeyValuePair<string, object> item in plist)
            {
                // int.Parse throws on a non-numeric key. Add throws when two keys parse to the
                // same number, such as "7" and "07".
                int num = int.Parse(item.Key);
                StageMapData value = StageMapData.LoadFromPlist((PList)item.Value);
                m_StageMapDataPack.Add(num, value);
            }
        }
    }
}
