/*
 * Reads BonusStageData.bytes from the given folder, deserializes it as a protobuf list of
 * StageSpec, and indexes the stages by Number. There is no switch between local and bundled data,
 * so the path is always required.
 */
using BPCore.Data;
using System.Collections.Generic;
using ProtoBufClientData;
using System.IO;

namespace BPCore.Logic
{
	public class BonusStageSpecDataStorage : ILogicDataStorage
	{
		private const string m_kStageByteFileName = "BonusStageData.bytes";
		private Dictionary<int, StageSpec> m_stageSpecDataDict;

		public Dictionary<int, StageSpec> StageSpecDataDict
		{
			get { return m_stageSpecDataDict; }
		}

		public BonusStageSpecDataStorage(string path)
		{
			Load(path + m_kStageByteFileName);
		}

		public void Load(string path)
		{
			m_stageSpecDataDict = new Dictionary<int, StageSpec>();

			// The whole file is read into memory before deserializing; a missing file throws from
			// File.ReadAllBytes.
			using (var file = new MemoryStream(File.ReadAllBytes(path)))
			{
				var model = new ProtoBufClientData_Compiler();
				var text = (List<StageSpec>)model.Deserialize(file, null, typeof(List<StageSpec>));

				// Two specs with the same Number make Add throw ArgumentException.
				text.ForEach(x => { m_stageSpecDataDict.Add(x.Number, x); });
			}
		}
	}
}
