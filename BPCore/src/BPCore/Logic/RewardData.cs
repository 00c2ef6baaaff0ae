namespace BPCore.Logic
{
	/// <summary>
	/// One reward as the tables give it. RewardType holds a BPProtocol.RewardType value as int.
	/// </summary>
	public class RewardData
	{
		public int RewardType { get; set; }
		public int RewardId { get; set; }
		public int RewardAmount { get; set; }
	}
}
