/*
 * Builds the shop's stock table from the StoreStock plist. The constructor records the data source
 * with setDataType before the inherited Load by name runs, and that Load hands the parsed plist to
 * the Load override. The override turns each entry into a StoreStockData, whose reward repeats the
 * row's amount, so one purchase of a stock with amount 5 gives a RewardData with RewardAmount 5.
 */
using BPCore.Data;
using System.Collections.Generic;

namespace BPCore.Logic
{
	/// <summary>
	/// Items sold for in-game currency (hearts, jam, items), keyed by stock id.
	/// </summary>
	public class StoreStockDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "StoreStock";
		private Dictionary<int, StoreStockData> m_storeStockDataDict;

		public Dictionary<int, StoreStockData> StoreStockDataDict
		{
			get { return m_storeStockDataDict; }
		}

		public StoreStockDataStorage(string path, bool useLocalData = false)
		{
			// m_useLocalData is set here, so this call has to come before Load, which reads it to
			// choose between path plus the file name and the bare file name.
			setDataType(useLocalData);
			Load(m_useLocalData ? path + m_kPlistFileName : m_kPlistFileName);
		}

		public override void Load(PList plist)
		{
			// A fresh dictionary on each Load means a second load replaces the table instead of
			// merging into it.
			m_storeStockDataDict = new Dictionary<int, StoreStockData>();

			foreach (var pair in plist)
			{
				// Keys must be integer strings: a key such as "x" makes int.Parse throw
				// FormatException, and keys such as "7" and "07" both parse to 7, so Add throws
				// ArgumentException.
				m_storeStockDataDict.Add(int.Parse(pair.Key), StoreStockData.LoadFromPlist((PList)pair.Value));
			}
		}
	}

	public class StoreStockData
	{
		/// <summary>
		/// StringBag keys.
		/// </summary>
		public string name;
		public string description;
		public int amount;
		/// <summary>
		/// A BPProtocol.CurrencyType value.
		/// </summary>
		public int priceType;
		public int priceValue;
		/// <summary>
		/// What one purchase gives; RewardAmount equals amount.
		/// </summary>
		public RewardData reward;

		public static StoreStockData LoadFromPlist(PList plist)
		{
			// Each field is cast straight from the plist, so a missing key throws
			// KeyNotFoundException and a value of another type throws InvalidCastException.
			return new StoreStockData
			{
				name = (string)plist["name"],
				description = (string)plist["description"],
				amount = (int)plist["amount"],
				priceType = (int)plist["priceType"],
				priceValue = (int)plist["priceValue"],
				reward = new RewardData
				{
					RewardType = (int)plist["rewardType"],
					RewardId = (int)plist["rewardID"],
					RewardAmount = (int)plist["amount"],
				},
			};
		}
	}
}
