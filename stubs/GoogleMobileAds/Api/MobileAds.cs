// Stand-in for Google Mobile Ads' GoogleMobileAds.Api types: requests, event arguments and the SDK's start-up.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		static string s_appId;
		static bool s_iOSAppPauseOnBackground;

		/// <summary>
		/// Only records the id and creates the event executor; no SDK starts.
		/// </summary>
		public static void Initialize(string appId)
		{
			s_appId = appId;
			MobileAdsEventExecutor.Initialize();
		}

		public static void SetiOSAppPauseOnBackground(bool pause)
		{
			s_iOSAppPauseOnBackground = pause;
		}
	}

	public class AdRequest
	{
		AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}

	public class Reward : EventArgs
	{
	}
}
