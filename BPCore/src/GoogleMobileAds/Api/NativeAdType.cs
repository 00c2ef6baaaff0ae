/*
 * Native ad kinds; CustomTemplate is the single member, valued zero.
 */
namespace GoogleMobileAds.Api
{
	public enum NativeAdType
	{
		CustomTemplate
	}
}
