/*
 * Turns a PList supplied by the caller, not a file it loads itself, into EventPopupData entries
 * keyed by popup index. The constructor calls Load right away. Load rebuilds the dictionary from
 * scratch, so calling it again replaces the earlier entries.
 */
using BPCore.Data;
using System.Collections.Generic;

[System.Serializable]
public class EventPopupDataWebStorage
{
    #region Fields

    private Dictionary<int, EventPopupData> m_eventPopupDataDict;

    #endregion Fields

    #region Properties

    public Dictionary<int, EventPopupData> EventPopupDataDict { get { return m_eventPopupDataDict; } }

    #endregion Properties

    #region Constructors

    public EventPopupDataWebStorage(PList plist)
    {
        Load(plist);
    }

    #endregion Constructors

    #region Methods

    public void Load(PList plist)
    {
        m_eventPopupDataDict = new Dictionary<int, EventPopupData>();

        foreach (KeyValuePair<string, object> item in plist)
        {
            // Keys must parse as int and be unique, or Parse or Add throws.
            int index = int.Parse(item.Key);
            EventPopupData data = EventPopupData.LoadFromPlist((PList)item.Value);
            m_eventPopupDataDict.Add(index, data);
        }
    }

    #endregion Methods
}

[System.Serializable]
public class EventPopupData
{
    #region properties(serializable)
    public int type { get; set; }

    public string path { get; set; }

    public string path2 { get; set; }


    public string resource_en { get; set; }

    public string resource_kr { get; set; }

    public string resource_jp { get; set; }

    public int priority { get; set; }

    public int shortcut { get; set; }

    public int version { get; set; }

    public int level { get; set; }

    public string url { get; set; }

    public System.DateTime start_time { get; set; }

    public System.DateTime end_time { get; set; }
    #endregion
    public EventPopupData()
    {
    }

    /// <summary>
    /// Unlike IAPData, the start and end times have no fallback value: Convert.ToDateTime maps a
    /// null string to DateTime.MinValue but throws FormatException on an empty or unparseable one,
    /// so both keys need real dates.
    /// </summary>
    public static EventPopupData LoadFromPlist(PList plist)
    {
        return new EventPopupData
        {
            type = (int)plist["type"],
            path = (string)plist["path"],
            path2 = (string)plist["path2"],

            resource_en = (string)plist["resource_en"],
            resource_kr = (string)plist["resource_kr"],
            resource_jp = (string)plist["resource_jp"],
            priority = (int)plist["priority"],
            shortcut = (int)plist["shortcut"],
            version = (int)plist["version"],
            level = (int)plist["level"],
            url = (string)plist["url"],

            start_time = System.Convert.ToDateTime((string)plist["start_time"]),
            end_time = System.Convert.ToDateTime((string)plist["end_time"])
        };
    }
}
