/*
 * Loads AchievementTable into AchievementData keyed by id. The same pass also builds a reverse
 * index from each prerequisite to the achievement that requires it. With that index, callers can
 * move forward through a chain of achievements, while prerequisiteID moves backward.
 */
using BPCore.Data;
using System.Collections.Generic;

namespace BPCore.Logic
{
	public class AchievementDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "AchievementTable";
		private Dictionary<int, AchievementData> m_achievementDataDict;
		/// <summary>
		/// Maps a prerequisite id to its dependent. For example, if achievement 102 lists
		/// prerequisiteID 101, the entry is 101 → 102.
		/// </summary>
		private Dictionary<int, int> m_nextAchievementDict;

		public Dictionary<int, AchievementData> AchievementDataDict
		{
			get
			{
				return m_achievementDataDict;
			}
		}

		public Dictionary<int, int> NextAchievementDict
		{
			get
			{
				return m_nextAchievementDict;
			}
		}

		public AchievementDataStorage(string path, bool useLocalData = false)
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
			m_achievementDataDict = new Dictionary<int, AchievementData>();
			m_nextAchievementDict = new Dictionary<int, int>();

			foreach (var pair in plist)
			{
				int id = int.Parse(pair.Key);
				AchievementData tempData = AchievementData.LoadFromPlist((PList)pair.Value, id);

				m_achievementDataDict.Add(id, tempData);

				// A prerequisiteID of 0 means no prerequisite. Add throws if two achievements name
				// the same prerequisite, so each achievement can lead to at most one next one.
				if (tempData.prerequisiteID != 0)
				{
					m_nextAchievementDict.Add(tempData.prerequisiteID, id);
				}
			}
		}

		/// <summary>
		/// Gives null for an unknown ID rather than throwing.
		/// </summary>
		public AchievementData GetAchievementData(int ID)
		{
			AchievementData data = null;
			if (m_achievementDataDict.TryGetValue(ID, out data) == false)
			{
				return null;
			}

			return data;
		}
	}

	public class AchievementData
	{
		public int ID;
		public string name;
		public string desc;
		public string icon;
		public int isOneLevel;
		public int prerequisiteID;
		public GoalType goalType;
		public int goalCount;
		public int objectValue;
		public int displayValue;
		public string achievementGoogleID;
		public string achievementAppleID;

		public RewardData reward;

		/// <summary>
		/// The plist's "rewardValue" becomes RewardAmount. The direct cast to GoalType only works
		/// when the value is boxed as the enum's underlying type.
		/// </summary>
		public static AchievementData LoadFromPlist(PList plist, int id)
		{
			return new AchievementData
			{
				ID = id,
				name = (string)plist["name"],
				desc = (string)plist["desc"],
				icon = (string)plist["icon"],
				isOneLevel = (int)plist["isOneLevel"],
				goalCount = (int)plist["goalCount"],
				prerequisiteID = (int)plist["prerequisiteID"],
				goalType = (GoalType)plist["goalType"],
				objectValue = (int)plist["objectValue"],
				displayValue = (int)plist["displayValue"],
				reward = new RewardData
				{
					RewardType = (int)plist["rewardType"],
					RewardId = (int)plist["rewardID"],
					RewardAmount = (int)plist["rewardValue"],
				},
				achievementGoogleID = (string)plist["achievementGoogleID"],
				achievementAppleID = (string)plist["achievementAppleID"],
			};
		}
	}
}
