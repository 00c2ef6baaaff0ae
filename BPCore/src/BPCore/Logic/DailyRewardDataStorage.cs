/*
 * Loads DailyRewardClient, where each id maps to a list of reward rows. Each row is turned into
 * one RewardData, which goes into two parallel weighted lists. One list pairs the reward with
 * probRoulette and the other with probSelect.
 */
using System.Collections.Generic;
using BPCore.Data;
using PelbeLor.Library;

namespace BPCore.Logic
{
	public class DailyRewardDataStorage : LogicDataStorageBase
	{
		public const string m_kPlistFileName = "DailyRewardClient";
		private Dictionary<int, DailyRewardData> m_dailyRewardData;

		public Dictionary<int, DailyRewardData> DailyRewardDataDict
		{
			get
			{
				return m_dailyRewardData;
			}
		}
	
		public DailyRewardDataStorage(string path, bool useLocalData = false)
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
			m_dailyRewardData = new Dictionary<int, DailyRewardData>();

			foreach (var pair in plist)
			{
				int id = int.Parse(pair.Key);
				// Each top-level value must be a list, not a dictionary; any other type throws
				// InvalidCastException.
				m_dailyRewardData.Add(id, DailyRewardData.LoadFromPlist((List<object>)pair.Value));
			}
		}
	}

	public class DailyRewardData
	{
		/// <summary>
		/// Index i here and index i in rewardProbData hold the same RewardData instance, so a
		/// change made through one list shows in the other.
		/// </summary>
		public List<Tuple<int, RewardData>> rouletteProbData;
		public List<Tuple<int, RewardData>> rewardProbData;

		public static DailyRewardData LoadFromPlist(List<object> targetList)
		{
			var tempData = new DailyRewardData();
			tempData.rouletteProbData = new List<Tuple<int, RewardData>>();
			tempData.rewardProbData = new List<Tuple<int, RewardData>>();

			// The foreach casts each element to PList, so a non-dictionary element throws
			// InvalidCastException.
			foreach (PList tempPlist in targetList)
			{
				int probSelect = (int)tempPlist["probSelect"];
				int probRoulette = (int)tempPlist["probRoulette"];
				var reward = new RewardData()
				{
					RewardType = (int)tempPlist["rewardType"],
					RewardId = (int)tempPlist["rewardID"],
					RewardAmount = (int)tempPlist["amount"],
				};
				// Example: a row with probRoulette 10 and probSelect 30 adds (10, reward) here and
				// (30, reward) to the other list, at the same index.
				tempData.rouletteProbData.Add(new PelbeLor.Library.Tuple<int, RewardData>(probRoulette, reward));
				tempData.rewardProbData.Add(new PelbeLor.Library.Tuple<int, RewardData>(probSelect, reward));
			}
			return tempData;
		}
	}
}
