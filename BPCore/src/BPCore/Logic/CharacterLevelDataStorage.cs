/*
 * Loads CharacterLevelData into a dictionary keyed by level, using each top-level key as the level
 * number. Each row holds exp, accumulated_exp, bonus and levelup_gold as read from the plist.
 */
using BPCore.Data;
using System.Collections.Generic;
using UnityEngine;

namespace BPCore.Logic
{
	[System.Serializable]
	public class CharacterLevelDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "CharacterLevelData";
		private Dictionary<int, CharacterLevelData> m_characterLevelDataDict;

		//기본
		public CharacterLevelDataStorage(string path, bool useLocalData = false)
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


		public Dictionary<int, CharacterLevelData> CharacterLevelDataDict
		{
			get { return m_characterLevelDataDict; }
		}


		public override void Load(PList plist)
		{
			m_characterLevelDataDict = new Dictionary<int, CharacterLevelData>();

			foreach (var pair in plist)
			{
				// A non-numeric key makes int.Parse throw, and two keys parsing to the same level
				// make Add throw.
				int id = int.Parse(pair.Key);
				CharacterLevelData tempData = CharacterLevelData.LoadFromPlist((PList)pair.Value, id);
				m_characterLevelDataDict.Add(id, tempData);
			}
		}

		/// <summary>
		/// Returns null for a level with no row rather than throwing.
		/// </summary>
		public CharacterLevelData GetCharacterLevelData(int id)
		{
			CharacterLevelData temp = null;
			if (m_characterLevelDataDict.TryGetValue(id, out temp) == false)
			{
				return null;
			}
			return temp;
		}
	}

	[System.Serializable]
	public class CharacterLevelData
	{
	
		public CharacterLevelData()
		{
		}

		/// <summary>
		/// Always equals the dictionary key the row is stored under, since it is set from the id at
		/// load time.
		/// </summary>
		public int lv{ get; set; }
		public int exp{ get; set; }
		public int accumulated_exp{ get; set; }
		public int bonus{ get; set; }
		public int levelup_gold { get; set; }

		/// <summary>
		/// Each field is an unboxed int, so a missing or non-int value stops the whole load.
		/// </summary>
		public static CharacterLevelData LoadFromPlist(PList plist, int id)
		{
			var data = new CharacterLevelData
			{
				lv = id,
				exp = (int)plist["exp"],
				accumulated_exp = (int)plist["accumulated_exp"],
				bonus = (int)plist["bonus"],
				levelup_gold = (int)plist["levelup_gold"]
			};

			return data;
		}
	}

}
