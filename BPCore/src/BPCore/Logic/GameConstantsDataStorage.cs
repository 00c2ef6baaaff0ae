/*
 * Loads the single-record "GameConstants" plist into one GameConstantsData object of tuning values
 * for life refresh, daily resets, sharing, character slots, prices and the new-user reward. The
 * storage constructor picks local or bundle loading and the inherited Load(string) parses the XML.
 * The Load(PList) override then delegates to GameConstantsData.LoadFromPlist, replacing any
 * earlier instance.
 */
using BPCore.Data;

namespace BPCore.Logic
{
	public class GameConstantsDataStorage : LogicDataStorageBase
	{
		#region Fields

		static private readonly string m_kPlistFileName = "GameConstants";

		private GameConstantsData m_gameConstantsData;

		#endregion

		#region Properties

		public GameConstantsData GameConstantsData { get { return m_gameConstantsData; } }

		#endregion

		#region Methods

		public GameConstantsDataStorage(string path, bool useLocalData = false)
		{
			// Must come before Load, because the base class reads m_useLocalData to choose the
			// loader; only local loading prefixes the path.
			setDataType(useLocalData);
			if (m_useLocalData)
			{
				Load(path + m_kPlistFileName);
			}
			else
			{
				Load(m_kPlistFileName);
			}
		}

		public override void Load(PList plist)
		{
			m_gameConstantsData = GameConstantsData.LoadFromPlist(plist);
		}

		#endregion
	}

	/// <summary>
	/// Apart from NewUserReward, each property is unboxed from the plist key of the same name and
	/// must hold an integer, since the (int) cast throws on any other boxed type.
	/// </summary>
	public class GameConstantsData
	{

		#region properties(serializable)

		public int MaxLife{ get; set; }
		public int LifeRefreshMinute { get; set; }
		public int LifeRefreshAmount { get; set; }
		public int LastStage { get; set; }
		public int DailyRefreshTime { get; set; }
		public int TileBoardInitializeRetryProbMax { get; set; }
		public int TileBoardInitializeRetryProbPerPlay { get; set; }
		public int ShareDailyLimit { get; set; }
		public int ShareRewardGold { get; set; }
		public int SpecialOfferChance { get; set; }
		public int CharacterSlotAddCount { get; set; }					// 각 단계별 추가될 슬롯 개수
        public int CharacterSlotAddPrice { get; set; }
        public int CharacterSlotAddPriceIncrease { get; set; }
		public RewardData NewUserReward { get; set; }
        public int DailyRewardRefreshPrice { get; set; }
        /// <summary>
        /// The price-type values sit beside their prices as plain ints, and this class does not
        /// interpret them.
        /// </summary>
        public int DailyRewardRefreshPriceType { get; set; }
        public int StageContinuePrice { get; set; }
        public int StageContinuePriceType { get; set; }
        #endregion
        public static GameConstantsData LoadFromPlist(PList plist)
		{
			// NewUserReward is assembled from the three flat keys NewUserRewardType,
			// NewUserRewardAmount and NewUserRewardID, not from a nested dictionary; one bad value
			// fails the whole initializer.
			return new GameConstantsData
			{
				MaxLife = (int)plist["MaxLife"],
				LifeRefreshMinute = (int)plist["LifeRefreshMinute"],
				LifeRefreshAmount = (int)plist["LifeRefreshAmount"],
				LastStage = (int)plist["LastStage"],
				DailyRefreshTime = (int)plist["DailyRefreshTime"],
                DailyRewardRefreshPrice = (int)plist["DailyRewardRefreshPrice"],
                DailyRewardRefreshPriceType = (int) plist["DailyRewardRefreshPriceType"],
                StageContinuePrice = (int)plist["StageContinuePrice"],
                StageContinuePriceType = (int)plist["StageContinuePriceType"],
                TileBoardInitializeRetryProbMax = (int)plist["TileBoardInitializeRetryProbMax"],
				TileBoardInitializeRetryProbPerPlay = (int)plist["TileBoardInitializeRetryProbPerPlay"],
				ShareDailyLimit = (int)plist["ShareDailyLimit"],
				ShareRewardGold = (int)plist["ShareRewardGold"],
				SpecialOfferChance = (int)plist["SpecialOfferChance"],
				CharacterSlotAddCount = (int)plist["CharacterSlotAddCount"],
                CharacterSlotAddPrice = (int)plist["CharacterSlotAddPrice"],
                CharacterSlotAddPriceIncrease = (int)plist["CharacterSlotAddPriceIncrease"],
				NewUserReward = new RewardData
				{
					RewardType = (int)plist["NewUserRewardType"],
					RewardAmount = (int)plist["NewUserRewardAmount"],
					RewardId = (int)plist["NewUserRewardID"],
				},
			};
		}
	}
}
