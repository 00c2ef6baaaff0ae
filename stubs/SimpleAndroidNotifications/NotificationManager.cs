// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): keeps the scheduled notifications by id.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		public bool Sound;
		public bool Vibrate;
		public bool Light;
		public NotificationIcon SmallIcon;
		public Color SmallIconColor;
		public string LargeIcon;
		public string SmallIconName;
	}

	public static class NotificationManager
	{
		static readonly Dictionary<int, NotificationParams> s_scheduled = new Dictionary<int, NotificationParams>();

		/// <summary>
		/// A notification with the id of a scheduled one replaces it, as on the device.
		/// </summary>
		public static int SendCustom(NotificationParams notificationParams)
		{
			s_scheduled[notificationParams.Id] = notificationParams;
			return notificationParams.Id;
		}

		public static void CancelAll()
		{
			s_scheduled.Clear();
		}
	}
}
