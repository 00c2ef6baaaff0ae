using BPCore.Data;
using System.Collections.Generic;

namespace BPCore.Logic
{
	/// <summary>
	/// Stages that give a reward on the stage map, keyed by stage number.
	/// </summary>
	public class StageRewardDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "StageRewardData";
		private Dictionary<int, StageRewardData> m_stageRewardDataDict;

		public Dictionary<int, StageRewardData> StageRewardDataDict
		{
			get { return m_stageRewardDataDict; }
		}

		public StageRewardDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			Load(m_useLocalData ? path + m_kPlistFileName : m_kPlistFileName);
		}

		public override void Load(PList plist)
		{
			m_stageRewardDataDict = new Dictionary<int, StageRewardData>();

			foreach (var pair in plist)
			{
				m_stageRewardDataDict.Add(int.Parse(pair.Key), new StageRewardData { mapIcon = (string)((PList)pair.Value)["mapIcon"] });
			}
		}
	}

	public class StageRewardData
	{
		/// <summary>
		/// Icon shown on the map; an empty name shows none.
		/// </summary>
		public string mapIcon;
	}
}
