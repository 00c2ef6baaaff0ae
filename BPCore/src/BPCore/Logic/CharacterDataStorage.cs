/*
 * Loads the Character plist into CharacterData keyed by id. It also provides two static helpers
 * that build display text through LogicDataManager's StringBagStorage, for skill descriptions and
 * character types.
 */
using BPCore.Data;
using System.Collections.Generic;
using System;

namespace BPCore.Logic
{
	public class CharacterDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "Character";
		private Dictionary<int, CharacterData> m_characterDataDict;

		public Dictionary<int, CharacterData> CharacterDataDict
		{
			get { return m_characterDataDict; }
		}

		public CharacterDataStorage(string path, bool useLocalData = false)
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
			m_characterDataDict = new Dictionary<int, CharacterData>();

			foreach (var pair in plist)
			{
				int id = int.Parse(pair.Key);
				m_characterDataDict.Add(id, CharacterData.LoadFromPlist((PList)pair.Value, id));
			}
		}

		/// <summary>
		/// Returns null for an unknown ID instead of throwing.
		/// </summary>
		public CharacterData GetCharacterData(int ID)
		{
			CharacterData data = null;
			if (m_characterDataDict.TryGetValue(ID, out data) == false)
			{
				return null;
			}
			return data;
		}
	}

	public class CharacterData
	{
		public int ID;
		public int type;
		public int grade;
		public string fileName;
		public string name;
		public string description;
		public int next_grade;
		public int gold;
		public int sell_price;
		public int skill;
		public int leader_bonus;
		public int block_bonus;
		public bool IsLimited;

		public static CharacterData LoadFromPlist(PList plist, int id)
		{
			var tempCharacterData = new CharacterData();

			tempCharacterData.ID = id;
			tempCharacterData.type = (int)plist["type"];
			tempCharacterData.grade = (int)plist["grade"];
			tempCharacterData.fileName = (string)plist["fileName"];
			tempCharacterData.name = (string)plist["name"];
			tempCharacterData.description = (string)plist["description"];
			tempCharacterData.next_grade = (int)plist["next_grade"];
			tempCharacterData.gold = (int)plist["gold"];
			tempCharacterData.skill = (int)plist["skill"];
			tempCharacterData.leader_bonus = (int)plist["leader_bonus"];
			tempCharacterData.block_bonus = (int)plist["block_bonus"];
			// Any nonzero "limited" value counts as true.
			tempCharacterData.IsLimited = ((int)plist["limited"]) == 0 ? false : true;
			tempCharacterData.sell_price = (int)plist["sell_price"];

			return tempCharacterData;
		}

		/// <summary>
		/// The description template is looked up as a key. Its {0} is filled with the localized
		/// skillParamString when that is non-empty, otherwise with tileNum, and {1} always gets
		/// targetNum. For example, a template "Hits {0} tiles and {1} targets" with tileNum 3 and
		/// targetNum 2 gives "Hits 3 tiles and 2 targets". If formatting throws, for instance when
		/// a template uses {2}, the unformatted template is returned instead.
		/// </summary>
		public static string GetCharacterDescription(SkillData sData)
		{
			try
			{
				if (!string.IsNullOrEmpty(sData.skillParamString))
				{
					return string.Format(LogicDataManager.Instance.StringBagStorage.GetString(sData.description), LogicDataManager.Instance.StringBagStorage.GetString(sData.skillParamString), sData.targetNum);
				}
				else
				{
					return string.Format(LogicDataManager.Instance.StringBagStorage.GetString(sData.description), sData.tileNum, sData.targetNum);
				}
			}
			catch (Exception)
			{
				return LogicDataManager.Instance.StringBagStorage.GetString(sData.description);
			}
		}

		/// <summary>
		/// The key ends in the enum's integer value, so value 2 looks up "common.ui.attribute.2".
		/// </summary>
		public static string GetCharacterTypeString(CharacterType cType)
		{
			return LogicDataManager.Instance.StringBagStorage.GetString(string.Format("common.ui.attribute.{0}", (int)cType));
		}
	}
}
