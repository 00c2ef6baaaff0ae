using BPCore.Data;
using System;
using System.Collections.Generic;

namespace BPCore.Logic
{
	/// <summary>
	/// Special offers shown outside the shop, keyed by offer id; each sells the IAP product iapID.
	/// </summary>
	public class SpecialOfferDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "SpecialOffer";
		private Dictionary<int, SpecialOfferData> m_specialOfferDataDict;

		public Dictionary<int, SpecialOfferData> SpecialOfferDataDict
		{
			get { return m_specialOfferDataDict; }
		}

		public SpecialOfferDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			Load(m_useLocalData ? path + m_kPlistFileName : m_kPlistFileName);
		}

		public override void Load(PList plist)
		{
			m_specialOfferDataDict = new Dictionary<int, SpecialOfferData>();

			foreach (var pair in plist)
			{
				m_specialOfferDataDict.Add(int.Parse(pair.Key), SpecialOfferData.LoadFromPlist((PList)pair.Value));
			}
		}
	}

	public class SpecialOfferData
	{
		public enum OfferType
		{
			Normal = 1,
			IngameOffer,
			NewUser,
		}

		/// <summary>
		/// An OfferType value.
		/// </summary>
		public int type;
		public int iapID;
		/// <summary>
		/// Weight among the Normal offers that qualify.
		/// </summary>
		public int prob;
		/// <summary>
		/// Among IngameOffer offers the highest order above 0 is shown.
		/// </summary>
		public int order;
		/// <summary>
		/// Prefab name under Prefabs/UI/SpecialOffers.
		/// </summary>
		public string resource;
		public DateTime start_time;
		public DateTime end_time;

		public static SpecialOfferData LoadFromPlist(PList plist)
		{
			return new SpecialOfferData
			{
				type = (int)plist["type"],
				iapID = (int)plist["iapID"],
				prob = (int)plist["prob"],
				order = (int)plist["order"],
				resource = (string)plist["resource"],
				start_time = TimeUtility.GetDateTimeByTimeString((string)plist["startTime"]),
				end_time = TimeUtility.GetDateTimeByTimeString((string)plist["endTime"]),
			};
		}
	}
}
