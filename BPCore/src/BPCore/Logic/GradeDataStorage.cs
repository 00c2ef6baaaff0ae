/*
 * Loads grade rows keyed by integer id from the GradeData property list at construction, exposes
 * them by id, and maps a stage number to the grade id it belongs to. Each GradeData holds only the
 * maximum level read from its row.
 */
using BPCore.Data;
using System.Collections.Generic;

namespace BPCore.Logic
{
	/// <summary>
	/// Grade table keyed by grade id.
	/// </summary>
	[System.Serializable]
	public class GradeDataStorage : LogicDataStorageBase
	{
		#region Fields

		static private readonly string m_kPlistFileName = "GradeData";

		private Dictionary<int, GradeData> m_gradeData;

		#endregion

		#region Properties

		public Dictionary<int, GradeData> GradeDataDict { get { return m_gradeData; } }

		#endregion

		#region Constructors
		public GradeDataStorage(string path, bool useLocalData = false)
		{
			// Sets m_useLocalData, which selects between the path-prefixed and the plain file
			// name.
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
		#endregion

		#region Methods

		public override void Load(PList plist)
		{
			// Rebuilt on each load; Add throws if the same id appears twice.
			m_gradeData = new Dictionary<int, GradeData>();

			foreach (KeyValuePair<string, object> item in plist)
			{
                int itemInt = int.Parse(item.Key);
				GradeData data = GradeData.LoadFromPlist((PList)item.Value, itemInt);
				m_gradeData.Add(itemInt, data);
            }
		}

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public GradeData GetGradeData(int id)
        {
            GradeData ret = null;
            // TryGetValue leaves ret null on a miss, so callers must check for null.
            if(!m_gradeData.TryGetValue(id, out ret))
            {
                // error
            }
            return ret;
        }
        /// <summary>
        /// Grades span 15 stages. Stage 1 and stage 15 give grade 1, and stage 16 gives grade 2.
        /// </summary>
        public int GetGradeID(int currentStageNum)
        {
            // 아직 진행하기 전에 체크하기때문에 +1을 처리함
            return (currentStageNum - 1) / StageMapManager.kStageMaxValue + 1;
        }
        #endregion
    }

    [System.Serializable]
    public class GradeData
	{
        public GradeData() { }

		#region properties(serializable)
		public int maxLevel { get; set; }
        #endregion

        /// <summary>
        /// Reads only maxLevel; a value that is not an int makes the cast throw.
        /// </summary>
        public static GradeData LoadFromPlist(PList plist, int id)
		{
			return new GradeData
			{
				maxLevel = (int)plist["maxLevel"]
			};
		}
	}
}
