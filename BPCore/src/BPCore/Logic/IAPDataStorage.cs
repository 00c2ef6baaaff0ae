/*
 * Loads the "IAP" plist of in-app purchase products into IAPData records keyed by integer index.
 * Each record holds store product ids, a base price, per-region price strings, the reward granted,
 * a purchase limit and a sale window. The constructor chooses the source, the inherited
 * Load(string) parses the XML, and the Load(PList) override converts each entry.
 */
using BPCore.Data;
using System.Collections.Generic;

namespace BPCore.Logic
{
	public class IAPDataStorage : LogicDataStorageBase
	{
		#region Fields

		public const string m_kPlistFileName = "IAP";

		private Dictionary<int, IAPData> m_dailyRewardData;

		#endregion

		#region Properties

		public Dictionary<int, IAPData> IAPDataDict { get { return m_dailyRewardData; } }

		#endregion

		#region Methods

		public IAPDataStorage(string path, bool useLocalData = false)
		{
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
			// The dictionary is recreated on each load; keys must be numeric strings and unique,
			// or int.Parse or Add throws.
			m_dailyRewardData = new Dictionary<int, IAPData>();

			foreach (KeyValuePair<string, object> item in plist)
			{
				int itemInt = int.Parse(item.Key);
				m_dailyRewardData.Add(itemInt, IAPData.LoadFromPlist((PList)item.Value));
			}
		}

		#endregion
	}

	public class IAPData
	{
		#region properties(serializable)

		public string title { get; set; }
		public string google { get; set; }
		public string apple { get; set; }

		public int base_price { get; set; }

		public string price_kr { get; set; }
		public string price_en { get; set; }
		public string price_jp { get; set; }
		public string price_cn { get; set; }
		public string price_tw { get; set; }
		public string price_de { get; set; }
		public string price_br { get; set; }
		public string price_fr { get; set; }
		public string price_es { get; set; }
		public string price_ru { get; set; }
		public string price_taptap { get; set; }

		public RewardData reward { get; set; }
		public IAPBuyType buy_type { get; set; }
		public int buy_count { get; set; }
		public System.DateTime start_time { get; set; }
		public System.DateTime end_time { get; set; }

		#endregion
		public IAPData() { }

		public static IAPData LoadFromPlist(PList plist)
		{
			IAPData iap = new IAPData();
			iap.title = (string)plist["title"];
			iap.google = (string)plist["google"];
			iap.apple = (string)plist["apple"];
			iap.base_price = (int)plist["base_price"];
			iap.price_kr = (string)plist["price_kr"];
			iap.price_en = (string)plist["price_en"];
			iap.price_jp = (string)plist["price_jp"];
			iap.price_cn = (string)plist["price_cn"];
			iap.price_tw = (string)plist["price_tw"];
			iap.price_de = (string)plist["price_de"];
			iap.price_br = (string)plist["price_br"];
			iap.price_fr = (string)plist["price_fr"];
			iap.price_es = (string)plist["price_es"];
			iap.price_ru = (string)plist["price_ru"];
			// Reward fields come from flat keys, and the amount key here is "amount", not the
			// "rewardValue" used by the mission and event tables.
			iap.reward = new RewardData
			{
				RewardType = (int)plist["rewardType"],
				RewardId = (int)plist["rewardID"],
				RewardAmount = (int)plist["amount"]
			};
			iap.buy_type = (IAPBuyType)plist["buyType"];
			iap.buy_count = (int)plist["buyCount"];
			// A null or empty start time opens the sale from DateTime.MinValue, and a null or
			// empty end time runs it to DateTime.MaxValue, so a record with neither is open
			// indefinitely. Other text is parsed by Convert.ToDateTime with the current culture
			// and throws if it cannot be parsed.
			string strTemp = (string)plist["startTime"];
			if (string.IsNullOrEmpty(strTemp))
			{
				iap.start_time = System.DateTime.MinValue;
			}
			else
			{
				iap.start_time = System.Convert.ToDateTime(strTemp);
			}

			var endTimeString = (string)plist["endTime"];
			if (string.IsNullOrEmpty(endTimeString))
			{
				iap.end_time = System.DateTime.MaxValue;
			}
			else
			{
				iap.end_time = System.Convert.ToDateTime(endTimeString);
			}

			return iap;
		}
	}
}
