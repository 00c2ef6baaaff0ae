/*
 * Reads the ADPolicy plist into ADPolicyData entries keyed by the integer form of each top-level
 * key. When useLocalData is set, the name is prefixed with path; otherwise the bare name goes to
 * the base class's Load. Each entry holds a count, a refresh type and one reward built from flat
 * fields.
 */
using System.Collections.Generic;
using BPCore.Data;
using UnityEngine;

namespace BPCore.Logic
{
	[System.Serializable]
	public class ADPolicyDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "ADPolicy";
		private Dictionary<int, ADPolicyData> m_ADPolicyData;

		//기본
		public ADPolicyDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData == true)
			{
				Load(path + m_kPlistFileName);
			}
			else
			{
				Load(m_kPlistFileName);
			}
		}


		public Dictionary<int, ADPolicyData> ADPolicyDataDict
		{
			get { return m_ADPolicyData; }
		}


		public override void Load(PList plist)
		{
			m_ADPolicyData = new Dictionary<int, ADPolicyData>();

			foreach (var pair in plist)
			{
				// int.Parse throws on a non-numeric key. Keys such as "01" and "1" both parse to
				// 1, so Add throws on the second.
				int id = int.Parse(pair.Key);
				ADPolicyData tempData = ADPolicyData.LoadFromPlist((PList)pair.Value, id);
				m_ADPolicyData.Add(id, tempData);
			}
		}

		/// <summary>
		/// Returns null for an unknown id instead of throwing, so callers must check the result.
		/// </summary>
		public ADPolicyData GetADPolicyData(int id)
		{
			ADPolicyData temp = null;
			if (m_ADPolicyData.TryGetValue(id, out temp) == false)
			{
				return null;
			}
			return temp;
		}
	}

	[System.Serializable]
	public class ADPolicyData
	{
	
		public ADPolicyData()
		{
		}

		public int count{ get; set; }
		public int refreshType{ get; set; }
		public RewardData reward { get; set; }

		/// <summary>
		/// Each (int) cast unboxes a plist value, and any value not stored as a boxed int throws
		/// InvalidCastException.
		/// </summary>
		public static ADPolicyData LoadFromPlist(PList plist, int id)
		{
			var data = new ADPolicyData
			{
				count = (int)plist["count"],
				refreshType = (int)plist["refreshType"],
				reward = new RewardData()
				{
					RewardType = (int)plist["rewardType"],
					RewardId = (int)plist["rewardID"],
					RewardAmount = (int)plist["rewardAmount"],
				}
			};

			return data;
		}
	}

}
