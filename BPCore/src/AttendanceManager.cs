/*
 * Builds and serves the list of attendance boards the player can currently use, and shows their
 * reward popup. UpdateAttendanceData clears and refills m_currentAbleDataList from the boards in
 * LogicDataManager, the player's records in ClientDataManager and the server clock. Every reader
 * of that list (CurrentAttendanceList, GetTypeAttendanceData, AutoDisplayAtttendPopup) sees only
 * what the last rebuild left, so the rebuild must run first; the coroutine calls it itself. Both
 * the filter and isGetRewardAble compare each record's RewardLastcheck with a reset boundary
 * derived from DailyRefreshTime. IsCrossAttendaceEventIconShow scans the player's records directly
 * and does not use the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BPCore.Data;
using BPCore.Logic;
using PelbeLor.Library;
using UnityEngine;

public class AttendanceManager : TMonoSingleton<AttendanceManager>
{
	/// <summary>
	/// Used both as the dictionary key of a board's final-day reward and as the Day value a player
	/// record holds once that board is finished.
	/// </summary>
	public const int kMaxAttendanceDay = 7;
	/// <summary>
	/// Rebuilt in place by UpdateAttendanceData, and CurrentAttendanceList hands out this same
	/// instance, so a caller holding it sees later clears and refills.
	/// </summary>
	private List<AttendanceData> m_currentAbleDataList = new List<AttendanceData>();

	public List<AttendanceData> CurrentAttendanceList
	{
		get
		{
			return m_currentAbleDataList;
		}
	}

	public AttendanceManager()
		: base()
	{
	}

	#region implemented abstract members of TMonoSingleton

	public override void Destroy()
	{
	}

	public override void Initialize()
	{
	}

	#endregion

	public void UpdateAttendanceData()
	{
		m_currentAbleDataList.Clear();

		DateTime currentDateTime = TimeUtility.ServerBaseUtcNow;
		// A record whose RewardLastcheck is earlier than this boundary was last claimed before the
		// current daily period began.
		DateTime lastResetTime = TimeUtility.CalculateLastHourResetTime(currentDateTime, LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRefreshTime);

		// A board is listed only if now lies in [startTime, endTime] and the player's join date
		// lies in [joinStartTime, joinEndTime], both inclusive. A chained board also needs its
		// previous board finished and last claimed before the boundary. A non-repeating board the
		// player has finished is dropped once its last claim falls before the boundary, so it
		// stays listed for the rest of the day it was completed.
		foreach (var attendanceData in LogicDataManager.Instance.AttendanceDataStorage.AttendanceDataDict.Values)
		{
			// 기간 체크
			if (attendanceData.startTime <= currentDateTime && attendanceData.endTime >= currentDateTime && attendanceData.joinStartTime <= ClientDataManager.Instance.JoinDate && attendanceData.joinEndTime >= ClientDataManager.Instance.JoinDate)
			{
				// 이전 출석부가 있는 출석부
				if (attendanceData.preAttendanceID != 0)
				{
					// 이전 출석부 존재
					var previousAttendance = ClientDataManager.Instance.AttendanceList.Find(x => x.AttendanceID == attendanceData.preAttendanceID && x.Day == kMaxAttendanceDay);
					// With no finished record for the previous board, this board is not added,
					// whatever its own state.
					if (previousAttendance != null)
					{
						// 마지막 수령일 이후
						if (lastResetTime > previousAttendance.RewardLastcheck)
						{
							// 반복 아님
							if (attendanceData.repeat == false)
							{
								// 마지막 보상 검사
								var myAttendance = ClientDataManager.Instance.AttendanceList.Find(x => x.AttendanceID == attendanceData.dataID);
								if (myAttendance != null && myAttendance.Day == kMaxAttendanceDay)
								{
									// 마지막 보상 수령 후 초기화 시간이 지났다면
									if (lastResetTime > myAttendance.RewardLastcheck)
									{
										// Finished, non-repeating and claimed in an earlier
										// period: the board is left out of the list.
										continue;
									}
								}
							}

							m_currentAbleDataList.Add(attendanceData);
						}
					}
				}
				else
				{
					// 반복 아님
					if (attendanceData.repeat == false)
					{
						// 마지막 보상 검사
						var myAttendance = ClientDataManager.Instance.AttendanceList.Find(x => x.AttendanceID == attendanceData.dataID);
						if (myAttendance != null && myAttendance.Day == kMaxAttendanceDay)
						{
							// 마지막 보상 수령 후 초기화 시간이 지났다면
							if (lastResetTime > myAttendance.RewardLastcheck)
							{
								continue;
							}
						}
					}

					m_currentAbleDataList.Add(attendanceData);
				}
			}
		}
	}

	/// <summary>
	/// With a player record, this returns true only when the last claim precedes the reset boundary
	/// and either dayData has a key for Day + 1 or the board repeats and Day is 7. For example, Day
	/// 3 looks up key 4, and Day 7 on a board without key 8 passes only if repeat is set. With no
	/// record, it returns true unless a record of the previous board was claimed at or after the
	/// boundary. Here that record is matched by ID only, without requiring Day 7.
	/// </summary>
	public bool isGetRewardAble(AttendanceData attendanceData)
	{
		var serverDate = ClientDataManager.Instance.AttendanceList.Find(x => x.AttendanceID == attendanceData.dataID);
		DateTime currentDateTime = TimeUtility.ServerBaseUtcNow;
		DateTime lastResetTime = TimeUtility.CalculateLastHourResetTime(currentDateTime, LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRefreshTime);

		if (serverDate != null)
		{
			if (lastResetTime > serverDate.RewardLastcheck)
			{
				if (attendanceData.dayData.ContainsKey(serverDate.Day + 1))
				{
					return true;
				}

				if (attendanceData.repeat && serverDate.Day == kMaxAttendanceDay)
				{
					return true;
				}
			}

		}
		else // serverDate는 null
		{
			// 이전 출석부 존재
			if (attendanceData.preAttendanceID != 0)
			{
				var previousAttendance = ClientDataManager.Instance.AttendanceList.Find(x => x.AttendanceID == attendanceData.preAttendanceID);
				if (previousAttendance != null)
				{
					// 마지막 수령일 이후가 아니라면
					if (lastResetTime <= previousAttendance.RewardLastcheck)
					{
						return false;
					}
				}
			}

			return true;
		}

		// A record exists but was claimed in the current period, or has no next day and no repeat.
		return false;
	}

	public void ShowAttendancePopup(AttendanceData attendanceData)
	{
		// SetInfo runs before Open so the popup is filled when it appears; null input opens
		// nothing.
		if (attendanceData != null)
		{
			((UIAttendanceEventPopup)UIManager.Instance.GetUI(UIType.kAttendancePopup)).SetInfo(attendanceData);
			UIManager.Instance.Open(UIType.kAttendancePopup);
		}
	}

	public IEnumerator AutoDisplayAtttendPopup()
	{
		// The wait of one frame after the rebuild comes before the popup is fetched.
		UpdateAttendanceData();
		yield return null;

		var popup = (UIAttendanceEventPopup)UIManager.Instance.GetUI(UIType.kAttendancePopup);

		for (int i = 0; i < m_currentAbleDataList.Count; ++i)
		{
			var attendanceData = m_currentAbleDataList[i];
			if (isGetRewardAble(m_currentAbleDataList[i]))
			{
				if (popup != null)
				{
					popup.SetInfo(attendanceData);
					UIManager.Instance.Open(UIType.kAttendancePopup);
				}
			}

			// Waits after every entry, eligible or not, while any popup is open, so the boards'
			// popups appear one at a time. If the popup lookup returned null, nothing opens, but
			// the loop still waits.
			while (UIManager.Instance.IsPopupOpened())
			{
				yield return null;
			}
		}
	}

	//여름 이벤트 종료후 다른 이벤트 출석부로 배너띄움을 막기위해
	public bool	IsCrossAttendaceEventIconShow()
	{
		// Returns false at the first record whose board has a day-7 reward accepted by
		// IsSpecialRewardForDV, whose Day is 7 and whose last claim is more than seven days old.
		// Before returning, it writes and saves the PlayerPrefs flag. Records with no matching
		// board, or boards without key 7, are skipped. An empty record list gives true.
		foreach (var clientAttendance in ClientDataManager.Instance.AttendanceList)
		{
			AttendanceData attendanceData;
			AttendanceDayData attendanceDayData;
			if (LogicDataManager.Instance.AttendanceDataStorage.AttendanceDataDict.TryGetValue(clientAttendance.AttendanceID, out attendanceData))
			{
				if (attendanceData.dayData.TryGetValue(kMaxAttendanceDay, out attendanceDayData))
				{
					if (IsSpecialRewardForDV(attendanceDayData) && clientAttendance.Day == kMaxAttendanceDay)
					{
						// Example: a last claim on the 1st at 10:00 makes this true from just
						// after the 8th at 10:00.
						if (TimeUtility.ServerBaseUtcNow > clientAttendance.RewardLastcheck.AddDays(7))
						{
							PlayerPrefs.SetInt("CorssEventEnd", 1);
							PlayerPrefs.Save();

							return false;
						}
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// True only for an item-type reward with exactly the ID compared here; the reward amount is
	/// not checked.
	/// </summary>
	public bool IsSpecialRewardForDV(AttendanceDayData lastDayData)
	{
		if (lastDayData.reward.RewardType == (int)BPProtocol.RewardType.kItem && lastDayData.reward.RewardId == 6002)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the first listed board of that type, or null if none matches or the list has not
	/// been built yet.
	/// </summary>
	public AttendanceData GetTypeAttendanceData(AttendanceType aType)
	{
		return m_currentAbleDataList.Find(x => x.type == aType);
	}
}
