/*
 * Loads the "MissionTable" plist into MissionData records keyed by mission id and offers lookup by
 * id. The constructor picks the source, the inherited Load(string) parses the XML, and the
 * Load(PList) override builds each record through MissionData.LoadFromPlist. That method also
 * receives the parsed key as the record's ID.
 */
using BPCore.Data;
using System.Collections.Generic;

namespace BPCore.Logic
{
    public class MissionDataStorage : LogicDataStorageBase
    {
        #region Fields

        static private readonly string m_kPlistFileName = "MissionTable";

        private Dictionary<int, MissionData> m_missionDataDict;

        #endregion Fields

        #region Properties

        public Dictionary<int, MissionData> MissionDataDict { get { return m_missionDataDict; } }

        #endregion Properties

        #region Constructors

        public MissionDataStorage(string path, bool useLocalData = false)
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
        #endregion Constructors

        #region Methods

        public override void Load(PList plist)
        {
            // Recreated on every load; keys must be numeric and unique, or Parse or Add throws.
            m_missionDataDict = new Dictionary<int, MissionData>();

            foreach (KeyValuePair<string, object> item in plist)
            {
                int itemInt = System.Int32.Parse(item.Key);
                MissionData data = MissionData.LoadFromPlist((PList)item.Value, itemInt);
                m_missionDataDict.Add(itemInt, data);
            }
        }

        /// <summary>
        /// TryGetValue leaves ret null for an unknown ID, so callers get null rather than an
        /// exception and must check for it.
        /// </summary>
        public MissionData GetMissionData(int ID)
        {
            MissionData ret = null;
            if (!m_missionDataDict.TryGetValue(ID, out ret))
            {
                // error
            }
            return ret;
        }
        #endregion Methods
    }

    /// <summary>
    /// One mission row: the id comes from the table key, not from the row, and the reward is
    /// assembled from rewardType, rewardID and rewardValue.
    /// </summary>
    public class MissionData
    {
        #region properties(serializable)
        public int ID;
        public string name;
        public string desc;
        public string icon;
        public int isOneLevel;
        public GoalType goalType;
        public int goalCount;
        public int prerequisiteID;
        public int objectValue;
        public int displayValue;
        public RewardData reward;
        public int missionProb;

        #endregion Properties
        public MissionData() { }

        /// <summary>
        /// Each (int) cast unboxes and throws InvalidCastException if the plist stored a different
        /// type; isOneLevel is kept as a raw int, not a bool.
        /// </summary>
        public static MissionData LoadFromPlist(PList plist, int id)
        {
            return new MissionData
            {
                ID = id,
                name = (string)plist["name"],
                desc = (string)plist["desc"],
                icon = (string)plist["icon"],
                isOneLevel = (int)plist["isOneLevel"],
                goalType = (GoalType)plist["goalType"],
                goalCount = (int)plist["goalCount"],
                prerequisiteID = (int)plist["prerequisiteID"],
                objectValue = (int)plist["objectValue"],
                displayValue = (int)plist["displayValue"],
                reward = new RewardData
                {
                    RewardType = (int)plist["rewardType"],
                    RewardId = (int)plist["rewardID"],
                    RewardAmount = (int)plist["rewardValue"]
                },
                missionProb = (int)plist["missionProb"]
            };
        }
    }

}
