/*
 * Loads BonusStageData into BonusStageData entries keyed by id. Each entry holds a stage number,
 * an unlock stage and three rewards keyed 1 to 3. Each reward is read from numbered flat fields
 * rather than a nested list.
 */
using BPCore.Data;
using System.Collections.Generic;
using ProtoBufClientData;

namespace BPCore.Logic
{
	public class BonusStageDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "BonusStageData";
		private Dictionary<int, BonusStageData> m_bonusStageDataDict;

		public Dictionary<int, BonusStageData> BonusStageDataDict
		{
			get { return m_bonusStageDataDict; }
		}

		public BonusStageDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData == true)
			{
				Load(path + m_kPlistFileName);
			}
			else
			{
				Load(m_kPlistFileName);
			}
		}

		public override void Load(PList plist)
		{
			m_bonusStageDataDict = new Dictionary<int, BonusStageData>();

			foreach (var pair in plist)
			{
				int id = int.Parse(pair.Key);
				m_bonusStageDataDict.Add(id, BonusStageData.LoadFromPlist((PList)pair.Value, id));
			}
		}
	}

	public class BonusStageData
	{
		/// <summary>
		/// Fixes both how many numbered reward field sets are read and the keys 1 to 3 of
		/// rewardDatas.
		/// </summary>
		private const int m_kStarRateCount = 3;
		public int bonusStageNumber;
		public int unlockStage;
		public Dictionary<int, RewardData> rewardDatas;

		public BonusStageData()
		{
		}

		public static BonusStageData LoadFromPlist(PList plist, int id)
		{
			var tempData = new BonusStageData();

			// The stage number comes from the entry's own field; the dictionary key is kept
			// separately by the storage.
			tempData.bonusStageNumber = (int)plist["bonusStageNumber"];
			tempData.unlockStage = (int)plist["unlockStage"];
			tempData.rewardDatas = new Dictionary<int, RewardData>();

			// Example: i = 2 reads "rewardType2", "rewardID2" and "rewardValue2". A missing or
			// non-int field for any of the three stops the load with an exception.
			for (int i = 1; i <= m_kStarRateCount; ++i)
			{
				tempData.rewardDatas.Add(i, new RewardData
				{
					RewardType = (int)plist["rewardType" + i],
					RewardId = (int)plist["rewardID" + i],
					RewardAmount = (int)plist["rewardValue" + i],
				});
			}

			return tempData;
		}
	}
}
