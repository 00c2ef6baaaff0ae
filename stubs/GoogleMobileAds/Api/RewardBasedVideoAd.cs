// Stand-in for Google Mobile Ads' GoogleMobileAds.Api.RewardBasedVideoAd: a video that loads and, when shown, rewards and closes.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class RewardBasedVideoAd
	{
		static readonly RewardBasedVideoAd s_instance = new RewardBasedVideoAd();

		bool m_isLoaded;

		public static RewardBasedVideoAd Instance
		{
			get { return s_instance; }
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			MobileAdsEventExecutor.ExecuteInUpdate(() =>
			{
				m_isLoaded = true;
				Raise(OnAdLoaded, EventArgs.Empty);
			});
		}

		public bool IsLoaded()
		{
			return m_isLoaded;
		}

		/// <summary>
		/// A loaded video is used up by one show; the player watches it to the end.
		/// </summary>
		public void Show()
		{
			if (!m_isLoaded)
			{
				return;
			}
			m_isLoaded = false;
			MobileAdsEventExecutor.ExecuteInUpdate(() =>
			{
				Raise(OnAdOpening, EventArgs.Empty);
				Raise(OnAdStarted, EventArgs.Empty);
				Raise(OnAdRewarded, new Reward());
				Raise(OnAdClosed, EventArgs.Empty);
			});
		}

		void Raise<T>(EventHandler<T> handler, T args)
		{
			if (handler != null)
			{
				handler(this, args);
			}
		}
	}
}
