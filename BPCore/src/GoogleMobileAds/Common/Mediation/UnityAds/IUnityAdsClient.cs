using GoogleMobileAds.Common;
using GoogleMobileAds.Common.Mediation.UnityAds;

namespace GoogleMobileAds.Common.Mediation.UnityAds
{
	/// <summary>
	/// Passes the user's GDPR consent flag to the mediation client as metadata.
	/// </summary>
	public interface IUnityAdsClient
	{
		void SetGDPRConsentMetaData(bool consent);
	}
}
