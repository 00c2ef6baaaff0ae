/*
 * Builds a table of TutorialData keyed by integer id from one PList whose top-level keys are
 * numeric strings and whose values are nested PLists. The constructor picks the file name, with
 * the path prepended only in local-data mode, and passes it to the base class Load. The PList
 * override replaces the whole dictionary each time.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library;

namespace BPClient.Logic
{
    public class TutorialDataStorage : BPCore.Logic.LogicDataStorageBase
    {
        public const string m_kPlistFileName = "TutorialData";

        private Dictionary<int, TutorialData> m_tutorialDataPack;

        public TutorialDataStorage(string path, bool useLocalData = false)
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

        public Dictionary<int, TutorialData> TutorialDataPack
        {
            get 
            { 
                return m_tutorialDataPack;
            }
        }

        public override void Load(BPCore.Data.PList plist)
        {
            m_tutorialDataPack = new Dictionary<int, TutorialData>();
            foreach(var data in plist)
            {
                // int.Parse throws on a non-numeric key. A repeated id, such as "3" and "03",
                // makes Add throw.
                int id = int.Parse(data.Key);
                TutorialData tutorialData = TutorialData.LoadFromPlist((BPCore.Data.PList)data.Value);
                m_tutorialDataPack.Add(id, tutorialData);
            }
        }       
    }
}
