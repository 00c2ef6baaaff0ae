/*
 * Loads the "EventMapStageNewData" plist into EventMapData records keyed by event id. The
 * constructor sets the data source, then the inherited Load(string) reads the file and calls the
 * Load(PList) override, which hands each entry to EventMapData.LoadFromPlist. That method builds
 * the stage list through EventStageData.LoadFromPlist and links each stage to the one read before
 * it.
 */
using BPCore.Data;
using System;
using System.Collections.Generic;

namespace BPCore.Logic
{
    public class EventMapStageNewDataStorage : LogicDataStorageBase
    {
        #region Fields

        static private readonly string m_kPlistFileName = "EventMapStageNewData";

        private Dictionary<int, EventMapData> m_eventMapStageNewDataDict;

        #endregion Fields

        #region Properties

        public Dictionary<int, EventMapData> EventMapStageNewDataDict { get { return m_eventMapStageNewDataDict; } }

        #endregion Properties

        #region Constructors

        public EventMapStageNewDataStorage(string path, bool useLocalData = false)
        {
            // setDataType must run before Load, because the inherited Load(string) picks its
            // loader from m_useLocalData; only local loading prefixes the path.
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
            // Rebuilt on each load, so a reload replaces entries rather than merging them;
            // top-level keys must parse as int and be unique, or Parse or Add throws.
            m_eventMapStageNewDataDict = new Dictionary<int, EventMapData>();

            foreach (KeyValuePair<string, object> item in plist)
            {
                int itemInt = Int32.Parse(item.Key);
                m_eventMapStageNewDataDict.Add(itemInt, EventMapData.LoadFromPlist((PList)item.Value, itemInt));
            }
        }
        #endregion Methods
    }

    public class EventMapData
    {
        #region Fields

        public int eventID;
        public EventMapType mapType;
        public EventContiuneType eventType;
        public DateTime startTime;
        public DateTime endTime;
        public List<string> themePrefabList;
        public List<EventStageData> eventStageDataList;
        public string icon;
        public int lastStage;

        #endregion Fields

        #region Constructors
        public EventMapData()
        {
        }

        #endregion Constructors

        #region Methods

        public static EventMapData LoadFromPlist(PList plist, int id)
        {
            EventMapData eventMapData = new EventMapData();

            eventMapData.eventID = id;

            eventMapData.mapType = (EventMapType)(int)plist["mapType"];

            eventMapData.eventType = (EventContiuneType)(int)plist["eventType"];
            // "0" stands for no bound and maps to DateTime.MinValue; any other text goes through
            // Convert.ToDateTime, which throws on unparseable text.
            eventMapData.startTime = (string)plist["startTime"] == "0" ? DateTime.MinValue : Convert.ToDateTime((string)plist["startTime"]);
            eventMapData.endTime = (string)plist["endTime"] == "0" ? DateTime.MinValue : Convert.ToDateTime((string)plist["endTime"]);

            eventMapData.themePrefabList = new List<string>();
            // Up to four theme prefab names are kept in slot order and empty slots are skipped, so
            // slots "a", "", "b", "" give the two-item list [a, b].
            if (string.Empty != (string)plist["themePrefab1"])
            {
                eventMapData.themePrefabList.Add((string)plist["themePrefab1"]);
            }
            if (string.Empty != (string)plist["themePrefab2"])
            {
                eventMapData.themePrefabList.Add((string)plist["themePrefab2"]);
            }
            if (string.Empty != (string)plist["themePrefab3"])
            {
                eventMapData.themePrefabList.Add((string)plist["themePrefab3"]);
            }
            if (string.Empty != (string)plist["themePrefab4"])
            {
                eventMapData.themePrefabList.Add((string)plist["themePrefab4"]);
            }
            // An empty icon leaves icon null rather than empty.
            if (string.Empty != (string)plist["icon"])
            {
                eventMapData.icon = (string)plist["icon"];
            }

            eventMapData.eventStageDataList = new List<EventStageData>(); ;
            // beforeStage carries the key of the stage read just before: for keys 3, 5, 8 in
            // enumeration order the stages get beforeStage 0, 3, 5 and lastStage becomes 8; with
            // no stages lastStage stays 0.
            int beforeStage = 0;
            foreach (KeyValuePair<string, object> item in (PList)plist["eventStage"])
            {
                int itemInt = Int32.Parse(item.Key);
                EventStageData eventStageData = EventStageData.LoadFromPlist((PList)item.Value, itemInt);
                eventStageData.beforeStage = beforeStage;
                eventMapData.eventStageDataList.Add(eventStageData);
                beforeStage = itemInt;
            }
            eventMapData.lastStage = beforeStage;

            return eventMapData;
        }
        #endregion Methods
    }

    public class EventStageData
    {
        #region properties(serializable)

        public int eventStage;
        public RewardData reward;
        public int beforeStage;

        #endregion

        public EventStageData()
        {
        }

        public static EventStageData LoadFromPlist(PList plist, int id)
        {
            return new EventStageData
            {
                eventStage = id,
                reward = new RewardData
                {
                    RewardType = (int)plist["rewardType"],
                    RewardId = (int)plist["rewardID"],
                    RewardAmount = (int)plist["rewardValue"]
                },
            };
        }
    }
}
