/*
 * Reads chapter definitions from a plist whose top-level keys are chapter numbers, turning each
 * entry into a ChapterData held in a dictionary by that number. The constructor loads either from
 * the given path with the file name appended or from the bare file name, depending on the
 * local-data flag. The dictionary stays null until Load(PList) runs, and GetChapterID works from
 * the stage number alone.
 */
using BPCore.Data;
using System.Collections.Generic;
using UnityEngine;

namespace BPCore.Logic
{
	[System.Serializable]
	public class ChapterDataStorage : LogicDataStorageBase
	{
		private const string m_kPlistFileName = "ChapterData";
		private Dictionary<int, ChapterData> m_chapterData;

		//기본
		public ChapterDataStorage(string path, bool useLocalData = false)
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


		public Dictionary<int, ChapterData> ChapterDataDict
		{
			get { return m_chapterData; }
		}


		public override void Load(PList plist)
		{
			m_chapterData = new Dictionary<int, ChapterData>();

			foreach (var pair in plist)
			{
				// A non-numeric key makes int.Parse throw, and two keys that parse to the same
				// number make Add throw, so either one stops the load partway.
				int id = int.Parse(pair.Key);
				ChapterData tempData = ChapterData.LoadFromPlist((PList)pair.Value, id);
				m_chapterData.Add(id, tempData);
			}
		}

		public ChapterData GetChapterData(int id)
		{
			ChapterData temp = null;
			if (m_chapterData.TryGetValue(id, out temp) == false)
			{
				// An unknown id gives null rather than an exception, so callers must check the
				// result.
				return null;
			}
			return temp;
		}

		/// <summary>
		/// Stages are grouped 15 to a chapter. For example, stages 1 to 15 map to chapter 1 and
		/// stage 16 maps to chapter 2. Stage 0 or a negative stage also maps to chapter 1, because
		/// integer division truncates toward zero.
		/// </summary>
		public int GetChapterID(int currentStageNum)
		{
			
			return (currentStageNum - 1)/StageMapManager.kStageMaxValue +1;
		}
	}

	[System.Serializable]
	public class ChapterData
	{
	
		public ChapterData()
		{
		}

		public int chapter{ get; set; }
		public int unlock_star{ get; set; }
		public int exp_first{ get; set; }
		public int gold_first{ get; set; }
		public int exp_second{ get; set; }
		public int gold_second{ get; set; }
		public RewardData reward { get; set; }

		public static ChapterData LoadFromPlist(PList plist, int id)
		{
			// The chapter number comes from the dictionary key rather than a plist field. The
			// reward is built from three flat keys in the same entry.
			var data = new ChapterData
			{
				chapter = id,
				unlock_star = (int)plist["unlock_star"],
				exp_first = (int)plist["exp_first"],
				gold_first = (int)plist["gold_first"],
				exp_second = (int)plist["exp_second"],
				gold_second = (int)plist["gold_second"],
				reward = new RewardData()
				{
					RewardType = (int)plist["rewardType"],
					RewardId = (int)plist["rewardID"],
					RewardAmount = (int)plist["amount"],
				}
			};

			return data;
		}
	}

}
