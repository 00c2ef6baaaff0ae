/*
 * Parses the Attendance plist into AttendanceData keyed by id, the boards that AttendanceManager
 * filters and checks. Each board carries its active window, a join-date window, an optional link
 * to a previous board, a repeat flag and per-day rewards keyed by day number. The largest day key
 * is kept in maxDay while the rewards are read.
 */
using BPCore.Data;
using System;
using System.Collections.Generic;

namespace BPCore.Logic
{
	public class AttendanceDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "Attendance";
		private Dictionary<int, AttendanceData> m_attendanceDataDict;

		public Dictionary<int, AttendanceData> AttendanceDataDict
		{
			get { return m_attendanceDataDict; }
		}

		public AttendanceDataStorage(string path, bool useLocalData = false)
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
			m_attendanceDataDict = new Dictionary<int, AttendanceData>();

			foreach (var pair in plist)
			{
				int id = int.Parse(pair.Key);
				m_attendanceDataDict.Add(id, AttendanceData.LoadFromPlist((PList)pair.Value, id));
			}
		}
	}

	public class AttendanceData
	{
		public int dataID;
		public AttendanceType type;
		/// <summary>
		/// 0 means the board has no predecessor; AttendanceManager treats any other value as a
		/// board id it must find in the player's records.
		/// </summary>
		public int preAttendanceID;
		/// <summary>
		/// Both join bounds are compared with the player's join date; the start and end fields
		/// bound the current server time.
		/// </summary>
		public DateTime joinStartTime;
		public DateTime joinEndTime;
		public DateTime startTime;
		public DateTime endTime;
		/// <summary>
		/// Keyed by the day number parsed from the reward keys; isGetRewardAble probes Day + 1 here
		/// to decide whether a next reward exists.
		/// </summary>
		public Dictionary<int, AttendanceDayData> dayData;
		public string name;
		public bool repeat;
		/// <summary>
		/// Remains 0 when the reward dictionary is empty.
		/// </summary>
		public int maxDay;

		public static AttendanceData LoadFromPlist(PList plist, int id)
		{
			var tempData = new AttendanceData();

			tempData.dataID = id;
			// The value is unboxed to int first, then converted, so the plist may store a plain
			// integer.
			tempData.type = (AttendanceType)(int)plist["type"];
			tempData.preAttendanceID = (int)plist["preAttendance"];
			// The string "0" maps to DateTime.MinValue. Any other string goes through
			// Convert.ToDateTime, which parses with the current culture and throws FormatException
			// on text it cannot read.
			tempData.joinStartTime = (((string)plist["joinStartTime"]) == "0") ? DateTime.MinValue : Convert.ToDateTime((string)plist["joinStartTime"]);
			tempData.joinEndTime = (((string)plist["joinEndTime"]) == "0") ? DateTime.MinValue : Convert.ToDateTime((string)plist["joinEndTime"]);
			tempData.startTime = (((string)plist["startTime"]) == "0") ? DateTime.MinValue : Convert.ToDateTime((string)plist["startTime"]);
			tempData.endTime = (((string)plist["endTime"]) == "0") ? DateTime.MinValue : Convert.ToDateTime((string)plist["endTime"]);
			tempData.name = (string)plist["name"];
			// Only exactly 1 counts as repeating; 0, 2 or any other value gives false.
			tempData.repeat = (1 == ((int)plist["repeat"]));
			tempData.dayData = new Dictionary<int, AttendanceDayData>();

			foreach (var pair in (PList)plist["AttendanceReward"])
			{
				int dayID = int.Parse(pair.Key);
				AttendanceDayData tempDayData = AttendanceDayData.LoadFromPlist((PList)pair.Value);
				tempData.dayData.Add(dayID, tempDayData);

				// Example: keys 1 through 7 leave maxDay at 7, whatever order the keys come in.
				if (tempData.maxDay < dayID)
				{
					tempData.maxDay = dayID;
				}
			}

			return tempData;
		}
	}

	public class AttendanceDayData
	{
		public RewardData reward;

		/// <summary>
		/// The plist's "rewardValue" feeds RewardAmount.
		/// </summary>
		public static AttendanceDayData LoadFromPlist(PList plist)
		{
			var tempData = new AttendanceDayData();

			tempData.reward = new RewardData()
			{
				RewardType = (int)plist["rewardType"],
				RewardId = (int)plist["rewardID"],
				RewardAmount = (int)plist["rewardValue"],
			};
			return tempData;
		}
	}
}
