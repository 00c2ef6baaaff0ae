/*
 * Loads the CharacterCollection plist into CharacterCollectionData keyed by id. Each collection
 * holds a title, one reward and the list of character ids it contains.
 */
using BPCore.Data;
using System.Collections.Generic;

namespace BPCore.Logic
{
	public class CharacterCollectionDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "CharacterCollection";
		private Dictionary<int, CharacterCollectionData> m_characterCollectionDataDict;

		public Dictionary<int, CharacterCollectionData> CharacterCollectionDataDict
		{
			get
			{
				return m_characterCollectionDataDict;
			}
		}

		public CharacterCollectionDataStorage(string path, bool useLocalData = false)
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

		public override void Load(PList plist)
		{
			m_characterCollectionDataDict = new Dictionary<int, CharacterCollectionData>();

			foreach (var pair in plist)
			{
				int id = int.Parse(pair.Key);
				m_characterCollectionDataDict.Add(id, CharacterCollectionData.LoadFromPlist((PList)pair.Value, id));
			}
		}
	}

	public class CharacterCollectionData
	{
		public int ID;
		public RewardData rewardData;
		public string title;
		/// <summary>
		/// Filled from the plist array "character", in the order the plist gives.
		/// </summary>
		public List<int> characterList;

		public static CharacterCollectionData LoadFromPlist(PList plist, int id)
		{
			var tempData = new CharacterCollectionData();

			tempData.ID = id;
			tempData.title = (string)plist["title"];
			tempData.rewardData = new RewardData()
			{
				RewardType = (int)plist["rewardType"],
				RewardId = (int)plist["rewardID"],
				RewardAmount = (int)plist["amount"],
			};

			tempData.characterList = new List<int>();
			// The field must be a List<object> whose elements are boxed ints; any other element
			// type throws on unboxing.
			foreach (var charInfo in (List<object>)plist["character"])
			{
				tempData.characterList.Add((int)charInfo);
			}

			return tempData;
		}
	}
}
