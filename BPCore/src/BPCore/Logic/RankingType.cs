namespace BPCore.Logic
{
	/// <summary>
	/// kInvalid is 0, so an unset ranking type is neither rank nor percent.
	/// </summary>
	public enum RankingType
	{
		kInvalid,
		kRank,
		kPercent
	}
}
