using System;
using System.Globalization;

namespace BPCore.Data
{
	/// <summary>
	/// Server-based time. ServerBaseUtcNow is the device's UTC clock moved by the offset set from
	/// the server's time with SetServerTime.
	/// </summary>
	public static class TimeUtility
	{
		private static readonly DateTime m_kUnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		private static TimeSpan m_serverTimeOffset = TimeSpan.Zero;

		public static DateTime ServerBaseUtcNow
		{
			get { return DateTime.UtcNow + m_serverTimeOffset; }
		}

		public static void SetServerTime(DateTime serverUtcNow)
		{
			m_serverTimeOffset = serverUtcNow - DateTime.UtcNow;
		}

		/// <summary>
		/// The latest time at resetHour o'clock not after currentTime: with resetHour 5, 04:00
		/// gives 05:00 of the day before and 06:00 gives 05:00 of the same day.
		/// </summary>
		public static DateTime CalculateLastHourResetTime(DateTime currentTime, int resetHour)
		{
			DateTime resetTime = currentTime.Date.AddHours(resetHour);
			return (resetTime > currentTime) ? resetTime.AddDays(-1) : resetTime;
		}

		/// <summary>
		/// Table time such as "2024-01-31 23:59:59", read as UTC.
		/// </summary>
		public static DateTime GetDateTimeByTimeString(string timeString)
		{
			return DateTime.Parse(timeString, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		}

		/// <summary>
		/// Table span in "d.hh:mm:ss" or "hh:mm:ss" form, e.g. "1.00:00:00" for a day.
		/// </summary>
		public static TimeSpan GetTimeSpanByTimeString(string timeString)
		{
			return TimeSpan.Parse(timeString, CultureInfo.InvariantCulture);
		}

		public static DateTime GetTimeFromTimestamp(long timestamp)
		{
			return m_kUnixEpoch.AddSeconds(timestamp);
		}

		/// <summary>
		/// Seconds since 1970-01-01, reading the time as UTC whatever its Kind.
		/// </summary>
		public static long GetUnixTimestamp(DateTime time)
		{
			return (long)(DateTime.SpecifyKind(time, DateTimeKind.Utc) - m_kUnixEpoch).TotalSeconds;
		}
	}
}
