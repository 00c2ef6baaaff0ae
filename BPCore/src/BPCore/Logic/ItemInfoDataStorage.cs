/*
 * Loads the "ItemInfoData" plist into ItemInfoData records keyed by item id, each with a
 * description id and the stage number that unlocks the item. The constructor selects local or
 * bundle loading, and the inherited Load(string) calls the Load(PList) override.
 */
using BPCore.Data;
using System.Collections.Generic;
namespace BPCore.Logic
{
    public class ItemInfoDataStorage : LogicDataStorageBase
    {
        #region Fields

        public const string m_kPlistFileName = "ItemInfoData";

        private Dictionary<int, ItemInfoData> m_ItemInfoDataPack;

        #endregion

        #region Properties

        public Dictionary<int, ItemInfoData> ItemInfoDataPack { get { return m_ItemInfoDataPack; } }

        #endregion

        #region Methods

        public ItemInfoDataStorage(string path, bool useLocalData = false)
        {
            // setDataType runs first so the ternary and the base loader see the same flag; local
            // loading prefixes the path, while bundle loading uses the bare name.
            setDataType(useLocalData); Load(m_useLocalData ? path + m_kPlistFileName : m_kPlistFileName);
        }

        public override void Load(PList plist)
        {
            m_ItemInfoDataPack = new Dictionary<int, ItemInfoData>();
            // Keys must parse as int and be unique, or Parse or Add throws.
            foreach (KeyValuePair<string, object> item in plist)
            {
                int itemInt = int.Parse(item.Key);
                var data = ItemInfoData.LoadFromPlist((PList)item.Value);
                m_ItemInfoDataPack.Add(itemInt, data);
            }
        }

        #endregion
    }

    public class ItemInfoData
    {
        #region Fields

        public string DescriptionID;
        public int UnlockStageNum;


        #endregion

        #region Methods
        public ItemInfoData() { }

        public static ItemInfoData LoadFromPlist(PList plist)
        {
            return new ItemInfoData
            {
                DescriptionID = (string)plist["DescriptionID"],
                UnlockStageNum = (int)plist["UnlockStageNum"],
            };
        }

        #endregion
    }
}
