/*
 * Purchase limit periods, from kNoLimit at zero through daily, weekly and monthly.
 */
namespace BPCore.Logic
{
	public enum IAPBuyType
	{
		kNoLimit,
		kDaily,
		kWeekly,
		kMonthly
	}
}
