// Stand-in for Google Mobile Ads' GoogleMobileAds.Api.InterstitialAd: an ad that loads and, when shown, closes.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		string m_adUnitId;
		bool m_isLoaded;
		bool m_isDestroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId)
		{
			m_adUnitId = adUnitId;
		}

		/// <summary>
		/// Loading here always succeeds on the next Update and never raises OnAdFailedToLoad,
		/// unlike the real SDK, which can fail.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			MobileAdsEventExecutor.ExecuteInUpdate(() =>
			{
				if (m_isDestroyed)
				{
					return;
				}
				m_isLoaded = true;
				if (OnAdLoaded != null)
				{
					OnAdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public void Show()
		{
			if (!m_isLoaded || m_isDestroyed)
			{
				return;
			}
			m_isLoaded = false;
			MobileAdsEventExecutor.ExecuteInUpdate(() =>
			{
				if (OnAdOpening != null)
				{
					OnAdOpening(this, EventArgs.Empty);
				}
				if (OnAdClosed != null)
				{
					OnAdClosed(this, EventArgs.Empty);
				}
			});
		}

		public void Destroy()
		{
			m_isDestroyed = true;
		}
	}
}
