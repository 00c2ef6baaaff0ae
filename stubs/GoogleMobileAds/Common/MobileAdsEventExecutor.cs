// Stand-in for Google Mobile Ads' GoogleMobileAds.Common.MobileAdsEventExecutor: raises the ad events on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	public class MobileAdsEventExecutor : MonoBehaviour
	{
		static MobileAdsEventExecutor s_instance;

		static readonly List<Action> s_adEventsQueue = new List<Action>();

		public static void Initialize()
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("MobileAdsMainThreadExecuter");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<MobileAdsEventExecutor>();
			}
		}

		public static void ExecuteInUpdate(Action action)
		{
			Initialize();
			lock (s_adEventsQueue)
			{
				s_adEventsQueue.Add(action);
			}
		}

		private void Update()
		{
			List<Action> stagedAdEvents;
			lock (s_adEventsQueue)
			{
				stagedAdEvents = new List<Action>(s_adEventsQueue);
				s_adEventsQueue.Clear();
			}
			foreach (Action action in stagedAdEvents)
			{
				action();
			}
		}
	}
}
