/*
 * Strips rich-text tags from notification text and schedules or cancels local Android
 * notifications through two routes. One route fills a parameter object for the
 * SimpleAndroidNotifications manager. The other calls static methods on a Java plugin class
 * through AndroidJavaClass, converting seconds to milliseconds and packing the colour into one
 * integer. Every send method cleans the message with RemoveRichTags first.
 */
using System;

using UnityEngine;
using Assets.SimpleAndroidNotifications;

class LocalNotification
{
   /// <summary>
   /// True only strictly between 10:00 and 22:00 of the given time's day, so exactly 10:00 returns
   /// false and 21:59 returns true.
   /// </summary>
   private static bool checkTimeCBTServerOpened(DateTime time)
   {
      return time.TimeOfDay.TotalHours > 10 && time.TimeOfDay.TotalHours < 22;
   }

   /// <summary>
   /// Removes the first "&lt;...&gt;" span, meaning the first '&lt;' up to the first '&gt;' after
   /// it, and recurses while another '&lt;' remains. For example, "&lt;b&gt;Hi&lt;/b&gt;" becomes
   /// "Hi&lt;/b&gt;" and then "Hi". A '&lt;' with no later '&gt;' stops the recursion, and the text
   /// is returned as it stands.
   /// </summary>
   public static string RemoveRichTags(string message)
   {
      int indexOfStart = message.IndexOf("<");
      int indexOfEnd = indexOfStart != -1 ? message.IndexOf(">", indexOfStart) : -1;

      if (indexOfStart != -1 && indexOfEnd != -1)
      {
         message = message.Remove(indexOfStart, (indexOfEnd + 1) - indexOfStart);

         int indexOfTag = message.IndexOf("<");
         if (indexOfTag != -1)
         {
            return RemoveRichTags(message);
         }
      }

      return message;
   }

   /// <summary>
   /// Delay is in seconds. The ticker repeats the message text, and the small icon enum is fixed to
   /// Heart with a gray tint; the icon names given by the caller are passed through as strings.
   /// </summary>
   public static void SendNotification(int id, int delay, long repeatingTime, string title, string message, string iconName, string smallIconName)
   {
      message = RemoveRichTags(message);

      var notificationParams = new Assets.SimpleAndroidNotifications.NotificationParams
      {
         Id = id,
         Delay = System.TimeSpan.FromSeconds(delay),
         Title = title,
         Message = message,
         Ticker = message,
         Sound = true,
         Vibrate = true,
         Light = true,
         SmallIcon = Assets.SimpleAndroidNotifications.NotificationIcon.Heart,
         SmallIconColor = new Color(0.62f, 0.62f, 0.62f),
         LargeIcon = iconName,
         SmallIconName = smallIconName,
      };

      NotificationManager.SendCustom(notificationParams);
   }

   public static void ClearBadgeCount()
   {

   }
   public static void CancelNotification(int id)
   {

   }

   public static void CancelAllNotifications()
   {
      NotificationManager.CancelAll();
   }

   /// <summary>
   /// Delay is in seconds and is sent as milliseconds. The message is sent twice, and the flags go
   /// as 1 or 0.
   /// </summary>
   public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor, string bigIconName, string smallIconName, bool sound = true, bool vibrate = true, bool lights = true)
   {
      message = RemoveRichTags(message);

      // Call plugin
      AndroidJavaClass mUnityNotificationManager = new AndroidJavaClass("net.agasper.unitynotification.UnityNotificationManager");
      if (mUnityNotificationManager != null)
      {
         mUnityNotificationManager.CallStatic("SetNotification",
                   id,
                   delay * 1000,
                   title,
                   message,
                   message,
                   (sound == true ? 1 : 0),
                   (vibrate == true ? 1 : 0),
                   (lights == true ? 1 : 0),
                   bigIconName,
                   smallIconName,
                   (bgColor.r * 65536) + (bgColor.g * 256) + (bgColor.b),
                   0,
                   "com.unity3d.player.UnityPlayerNativeActivity");
      }
   }

   /// <summary>
   /// Same as the one-shot plugin call, but it also passes the repeat interval, converted from
   /// seconds to milliseconds.
   /// </summary>
   public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor, string bigIconName, string smallIconName, bool sound = true, bool vibrate = true, bool lights = true)
   {
      message = RemoveRichTags(message);

      // Call plugin
      AndroidJavaClass mUnityNotificationManager = new AndroidJavaClass("net.agasper.unitynotification.UnityNotificationManager");
      if (mUnityNotificationManager != null)
      {
         mUnityNotificationManager.CallStatic("SetRepeatingNotification",
                   id,
                   delay * 1000,
                   title,
                   message,
                   message,
                   timeout * 1000,
                   (sound == true ? 1 : 0),
                   (vibrate == true ? 1 : 0),
                   (lights == true ? 1 : 0),
                   bigIconName,
                   smallIconName,
                   (bgColor.r * 65536) + (bgColor.g * 256) + (bgColor.b),
                   "com.unity3d.player.UnityPlayerNativeActivity");
      }
   }
}
