/*
 * Holds one stage map entry read from a PList: a background type number, an inverse flag and an
 * ordered list of object prefab names. Only LoadFromPlist fills these fields; the empty
 * constructor leaves ObjectPrefabList null.
 */
using System.Collections.Generic;

namespace BPClient.Logic
{
    public class StageMapData
    {
        public List<string> ObjectPrefabList { get; set; }

        public int BgType { get; set; }

        public bool IsInverse { get; set; }

        public StageMapData()
        {
        }

        public static StageMapData LoadFromPlist(BPCore.Data.PList plist)
        {
            StageMapData stageMapData = new StageMapData();
            stageMapData.ObjectPrefabList = new List<string>();
            stageMapData.BgType = (int)plist["BgType"];
            // Any nonzero stored integer counts as inverse, so 2 and -1 both give true.
            stageMapData.IsInverse = ((int)plist["IsInverse"] != 0) ? true : false;
            List<object> list = (List<object>)plist["ObjectPrefabList"];
            foreach (object item in list)
            {
                stageMapData.ObjectPrefabList.Add(item.ToString());
            }
            return stageMapData;
        }
    }
}
