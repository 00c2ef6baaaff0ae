/*
 * Loads the "PackageTable" plist, where each numeric key maps to an array of reward dictionaries,
 * into PackageTableData objects that hold the rewards as a list. The storage constructor selects
 * the source and the inherited Load(string) parses the XML. The Load(PList) override then converts
 * each array through PackageTableData.LoadFromPlist.
 */
using System.Collections.Generic;
using BPCore.Data;

namespace BPCore.Logic
{
    public class PackageTableDataStorage : LogicDataStorageBase
    {
        #region Fields
        static private readonly string m_kPlistFileName = "PackageTable";

        private Dictionary<int, PackageTableData> m_packageTableDataDict;
        #endregion

        #region Properties
        public Dictionary<int, PackageTableData> PackageTableDataDict { get { return m_packageTableDataDict; } }
        #endregion

        #region Methods
        public PackageTableDataStorage(string path, bool useLocalData = false)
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
            m_packageTableDataDict = new Dictionary<int, PackageTableData>();
            foreach (KeyValuePair<string, object> item in plist)
            {
                int tableId = int.Parse(item.Key);

                // The value is cast to List<object>, so each table entry must be a plist array
                // rather than a dictionary; a duplicate id makes Add throw.
                m_packageTableDataDict.Add(tableId, PackageTableData.LoadFromPlist((List<object>)item.Value));
            }
        }
        #endregion
    }

    public class PackageTableData
    {
        public List<RewardData> rewardList;

        public PackageTableData() { }

        public static PackageTableData LoadFromPlist(List<object> targetList)
        {
            PackageTableData ret = new PackageTableData();

            ret.rewardList = new List<RewardData>();
            // Rewards keep the array's order, and an empty array gives an empty, non-null list;
            // each element must be a dictionary with rewardType, rewardID and amount.
            foreach(var item in targetList)
            {
                var p = (PList)item;
                ret.rewardList.Add(
                    new RewardData
                    {
                        RewardType = (int)p["rewardType"],
                        RewardId = (int)p["rewardID"],
                        RewardAmount = (int)p["amount"],
                    });
            }

            return ret;
        }
    }
}
