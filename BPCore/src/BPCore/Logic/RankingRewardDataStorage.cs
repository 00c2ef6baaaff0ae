/*
 * Loads the ranking reward table from the "RankingRewardData" plist. Each top-level key is a
 * reward id, parsed with int.Parse, and its dict becomes a RankingRewardData. Inside it, each tier
 * key is also parsed as an int and maps to a RewardData built from rewardType, rewardID and
 * rewardValue. The constructor loads at once through the base class, from path plus the file name
 * when local data is used, otherwise from the bare name.
 */
using BPCore.Data;
using System.Collections.Generic;

namespace BPCore.Logic
{
	/// <summary>
	/// Weekly ranking reward tables keyed by id (RankingMapData.rankingRewardID).
	/// </summary>
	public class RankingRewardDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "RankingRewardData";
		private Dictionary<int, RankingRewardData> m_rankingRewardDataDict;

		public Dictionary<int, RankingRewardData> RankingRewardDataDict
		{
			get { return m_rankingRewardDataDict; }
		}

		public RankingRewardDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			Load(m_useLocalData ? path + m_kPlistFileName : m_kPlistFileName);
		}

		public override void Load(PList plist)
		{
			m_rankingRewardDataDict = new Dictionary<int, RankingRewardData>();

			foreach (var pair in plist)
			{
				// A key that is not a number makes int.Parse throw, and two keys with the same
				// number make Add throw.
				m_rankingRewardDataDict.Add(int.Parse(pair.Key), RankingRewardData.LoadFromPlist((PList)pair.Value));
			}
		}
	}

	public class RankingRewardData
	{
		/// <summary>
		/// Keyed by the last rank of each tier, in table order: keys 1, 2, 3, 10, 50 give ranks 1,
		/// 2, 3, 4 to 10 and 11 to 50.
		/// </summary>
		public Dictionary<int, RewardData> rewardDataDict;

		public static RankingRewardData LoadFromPlist(PList plist)
		{
			var data = new RankingRewardData { rewardDataDict = new Dictionary<int, RewardData>() };

			foreach (var pair in plist)
			{
				var reward = (PList)pair.Value;
				// The table's rewardValue field becomes RewardAmount. A missing field throws
				// KeyNotFoundException from the PList indexer.
				data.rewardDataDict.Add(int.Parse(pair.Key), new RewardData
				{
					RewardType = (int)reward["rewardType"],
					RewardId = (int)reward["rewardID"],
					RewardAmount = (int)reward["rewardValue"],
				});
			}

			return data;
		}
	}
}
