using BPCore.Data;
using System;
using System.Collections.Generic;

namespace BPCore.Logic
{
	/// <summary>
	/// Weekly ranking seasons keyed by season id. Each season has a time window, a bonus character
	/// element, its reward table and its stages in play order.
	/// </summary>
	public class RankingMapDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "RankingMapData";
		private Dictionary<int, RankingMapData> m_rankingMapDataDict;

		public Dictionary<int, RankingMapData> RankingMapDataDict
		{
			get { return m_rankingMapDataDict; }
		}

		public RankingMapDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			Load(m_useLocalData ? path + m_kPlistFileName : m_kPlistFileName);
		}

		public override void Load(PList plist)
		{
			m_rankingMapDataDict = new Dictionary<int, RankingMapData>();

			foreach (var pair in plist)
			{
				int id = int.Parse(pair.Key);
				m_rankingMapDataDict.Add(id, RankingMapData.LoadFromPlist((PList)pair.Value, id));
			}
		}

		/// <summary>
		/// The season whose window holds referenceTime (start inclusive, end exclusive), or null.
		/// </summary>
		public RankingMapData GetSeasonData(DateTime referenceTime)
		{
			foreach (var data in m_rankingMapDataDict.Values)
			{
				if (data.startTime <= referenceTime && referenceTime < data.endTime)
				{
					return data;
				}
			}
			return null;
		}

		/// <summary>
		/// The id of GetSeasonData's season, or 0 when no season is running.
		/// </summary>
		public int GetSeasonID(DateTime referenceTime)
		{
			RankingMapData data = GetSeasonData(referenceTime);
			return (null == data) ? 0 : data.seasonID;
		}
	}

	public class RankingMapData
	{
		public int seasonID;
		public DateTime startTime;
		public DateTime endTime;
		/// <summary>
		/// A CharacterType value (2 to 7).
		/// </summary>
		public int bonusCharacter;
		/// <summary>
		/// Play closes this many minutes before endTime.
		/// </summary>
		public int closeLimitMinutes;
		public int rankingRewardID;
		public List<RankingStageData> rankingStageDataList;

		public static RankingMapData LoadFromPlist(PList plist, int id)
		{
			var data = new RankingMapData
			{
				seasonID = id,
				startTime = TimeUtility.GetDateTimeByTimeString((string)plist["startTime"]),
				endTime = TimeUtility.GetDateTimeByTimeString((string)plist["endTime"]),
				bonusCharacter = (int)plist["bonusCharacter"],
				closeLimitMinutes = (int)plist["closeLimitMinutes"],
				rankingRewardID = (int)plist["rankingRewardID"],
				rankingStageDataList = new List<RankingStageData>(),
			};

			foreach (var stage in (List<object>)plist["rankingStage"])
			{
				data.rankingStageDataList.Add(new RankingStageData { rankingStage = (int)stage });
			}

			return data;
		}
	}

	public class RankingStageData
	{
		public int rankingStage;
	}
}
