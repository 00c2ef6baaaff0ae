/*
 * Reads stage specs from the protobuf file "EventStageData.bytes" under the given path, not from a
 * plist, and indexes them by their Number. The file is read whole into memory and deserialized as
 * a List<StageSpec> through the ProtoBufClientData_Compiler model.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ProtoBuf;
using ProtoBufClientData;
namespace BPCore.Logic
{
    public class EventStageSpecDataStorage : ILogicDataStorage
    {
        #region Fields

        static private readonly string m_kStageByteFileName = "EventStageData.bytes";

        private Dictionary<int, StageSpec> m_stageSpecDataDict;

        #endregion Fields

        #region Properties

        public Dictionary<int, StageSpec> StageSpecDataDict { get { return m_stageSpecDataDict; } }

        #endregion Properties

        #region Constructors

        public EventStageSpecDataStorage(string path)
        {
            Load(path + m_kStageByteFileName);
        }

        #endregion Constructors

        #region Methods
        public void Load(string path)
        {
            m_stageSpecDataDict = new Dictionary<int, StageSpec>();
            using (var ifs = new MemoryStream(File.ReadAllBytes(path)))
            {
                var model = new ProtoBufClientData_Compiler();
                var stageSpecList = (List<StageSpec>)model.Deserialize(ifs, null, typeof(List<StageSpec>));

                // Two specs with the same Number make Add throw, leaving the dictionary partly
                // filled.
                stageSpecList.ForEach(x => { m_stageSpecDataDict.Add(x.Number, x); });
            }
        }
        #endregion Methods
    }
}
