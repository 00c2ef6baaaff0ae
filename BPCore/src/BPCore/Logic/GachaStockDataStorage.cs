/*
 * Loads the gacha stock table from a property list into a lookup by stock id and, in parallel,
 * into per-gachaType pools sorted newest start first, then answers queries about which entry is
 * active at a given time. A row's active window is its start-to-expiry range, which can be
 * narrowed to a repeating slot of length duration every period. Time fields stored as "0" are
 * loaded as open-ended sentinels by GachaStockData.LoadFromPlist. The constructor loads at once,
 * so both dictionaries are filled before any query runs. The colour and sprite helpers on each row
 * resolve its display fields.
 */
using BPCore.Data;
using System.Collections.Generic;
using System;

namespace BPCore.Logic
{
    /// <summary>
    /// Gacha stock table. Entries are indexed by stock id and also grouped into pools by gachaType.
    /// </summary>
    public class GachaStockDataStorage : LogicDataStorageBase
    {
        #region Fields
        /// <summary>
        /// Used as the file name alone for non-local data, or appended to the caller's path when
        /// local data is requested.
        /// </summary>
        public const string m_kPlistFileName = "GachaStock";

        private Dictionary<int, GachaStockData> m_gachaStockDataPack;

        /// <summary>
        /// Built by Load alongside the id lookup, and holding the same row objects; each list is
        /// sorted by descending startDate, so lookups that stop at the first match prefer the entry
        /// that started most recently.
        /// </summary>
        public Dictionary<int, List<GachaStockData>> m_gachaStockPool;

        #endregion
        #region Properties
        public Dictionary<int, GachaStockData> GachaStockDataPack { get { return m_gachaStockDataPack; } }
        #endregion

        #region Methods

        public GachaStockDataStorage(string path, bool useLocalData = false)
        {
            // Must run first because it sets m_useLocalData, which picks the load path below.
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
            // Both dictionaries are replaced on each load, so a reload drops earlier rows rather
            // than merging with them.
            m_gachaStockDataPack = new Dictionary<int, GachaStockData>();
            m_gachaStockPool = new Dictionary<int, List<GachaStockData>>();
            foreach (KeyValuePair<string, object> item in plist)
            {
                // Table keys must be integer strings; a non-numeric key makes int.Parse throw and
                // aborts the load.
                int itemInt = int.Parse(item.Key);
                var info = GachaStockData.LoadFromPlist((PList)item.Value);
                // stockId is not in the row itself. It comes from the table key.
                info.stockId = itemInt;
                m_gachaStockDataPack.Add(itemInt, info);

                // Assign Pool
                if (!m_gachaStockPool.ContainsKey(info.gachaType))
                {
                    // Pools are created lazily, so only gachaTypes that appear in at least one row
                    // get a key.
                    m_gachaStockPool.Add(info.gachaType, new List<GachaStockData>());
                }
                m_gachaStockPool[info.gachaType].Add(info);
            }

            // sort older
            foreach (var item in m_gachaStockPool.Values)
            {
                // Comparing y to x sorts descending, so a row whose startDate was stored as "0"
                // (MinValue) always ends up last in its pool.
                item.Sort((x, y) => y.startDate.CompareTo(x.startDate));
            }
        }

        /// <summary>
        /// 현재 참조시간에서 id에 기반한 갯챠 데이터를 반환
        /// </summary>
        /// <param name="referenceTime">현재 시간</param>
        /// <returns>gacha data</returns>
        public GachaStockData GetEventGachaDataFromPool(DateTime referenceTime)
        {
            // Scans every pool and returns the first active timed entry found; which pool is
            // checked first follows dictionary enumeration order.
            foreach (var poolItem in m_gachaStockPool)
            {
                foreach (var item in poolItem.Value)
                {
                    // 64. 상시 가챠의 경우 : minvalue
                    if (item.startDate == DateTime.MinValue && item.expireDate == DateTime.MaxValue) { continue; }
                    // Together with the next check, the range is inclusive at both ends: active
                    // when startDate <= referenceTime <= expireDate.
                    if (item.startDate > referenceTime) { continue; }
                    if (item.expireDate < referenceTime) { continue; }
                    // A duration of "0" loads as TimeSpan.MaxValue and means active for the whole
                    // start-to-expiry range.
                    if (item.duration == TimeSpan.MaxValue)
                    {
                        return item;
                    }
                    // Finds the repeat window that contains referenceTime. Example: start 00:00,
                    // period 1 day, duration 2 h, reference 3 days 1 h later gives 3 periods. The
                    // window then runs from day 3 00:00 to 02:00, so the entry matches.
                    TimeSpan timeSpanBetweenRef = referenceTime - item.startDate;
                    // When period is "0" (TimeSpan.MaxValue), this count is 0 and the only window
                    // starts at startDate.
                    int matchPeriodNumber = (int)Math.Truncate(timeSpanBetweenRef.TotalSeconds / item.period.TotalSeconds);
                    // Rebuilds the start of the matched slot from whole seconds of period.
                    DateTime latestStartTimeMatchReferenceTimeWithPeriod = item.startDate.AddSeconds(item.period.TotalSeconds * matchPeriodNumber);
                    DateTime latestEndTimeMatchReferenceTimeWithPeriod = latestStartTimeMatchReferenceTimeWithPeriod + item.duration;
                    if (latestStartTimeMatchReferenceTimeWithPeriod > referenceTime) { continue; }
                    // A reference that falls in the gap between one slot's end and the next
                    // period's start is rejected here.
                    if (latestEndTimeMatchReferenceTimeWithPeriod < referenceTime) { continue; }
                    // Because pools are newest-first, overlapping active entries resolve to the
                    // one with the latest start.
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// 현재 참조시간에서 gachaType 식별된 데이터를 반환
        /// </summary>
        /// <param name="gachaType"></param>
        /// <param name="referenceTime">현재 시간</param>
        /// <returns>gacha data</returns>
        public GachaStockData GetGachaDataFromPool(int gachaType, DateTime referenceTime)
        {
            // An unknown gachaType yields null rather than throwing.
            if (!m_gachaStockPool.ContainsKey(gachaType)) { return null; }

            // Unlike the event lookup, permanent rows are not skipped; because they sort last, a
            // dated row active at referenceTime wins, and the permanent row is reached only when
            // no dated row matched.
            foreach (var item in m_gachaStockPool[gachaType])
            {
                if (item.startDate > referenceTime) {continue;}
                if (item.expireDate < referenceTime) {continue;}
                if (item.duration == TimeSpan.MaxValue)
                {
                    return item;
                }
                TimeSpan timeSpanBetweenRef = referenceTime - item.startDate;
                // Same slot arithmetic as the event lookup: for start 10:00, period 12 h, duration
                // 1 h and a reference at 10:30 the next day, 24.5 h / 12 h truncates to 2, the
                // slot runs from 10:00 to 11:00 that day, and the entry matches.
                int matchPeriodNumber = (int)Math.Truncate(timeSpanBetweenRef.TotalSeconds / item.period.TotalSeconds);
                DateTime latestStartTimeMatchReferenceTimeWithPeriod = item.startDate.AddSeconds(item.period.TotalSeconds * matchPeriodNumber);
                DateTime latestEndTimeMatchReferenceTimeWithPeriod = latestStartTimeMatchReferenceTimeWithPeriod + item.duration;
                if (latestStartTimeMatchReferenceTimeWithPeriod > referenceTime) {continue;}
                if (latestEndTimeMatchReferenceTimeWithPeriod < referenceTime) {continue;}
                return item;
            }

            return null;
        }



        #endregion
    }

    /// <summary>
    /// One gacha stock row. Times stored as "0" become the open-ended sentinel values set in
    /// LoadFromPlist.
    /// </summary>
    public class GachaStockData
    {
        #region properties(serializable)
        public int stockId;
        public int gachaType;
        public int gachaID;
        public string description;
        public int priceType;
        public int priceValue;
        public int priceValueTen;
        public int bonusRandomTable;
        public int couponID;
        public DateTime startDate;
        public DateTime expireDate;
        public TimeSpan period;
        public TimeSpan duration;
        public string colorBg;
        public string imageBg;
        public string imageMain;
        public float prob1;
        public float prob2;
        public float prob3;
        public float prob4;
        public float prob5;
        #endregion
        public GachaStockData() { }

        /// <summary>
        /// Builds one row from a property-list dictionary; stockId stays 0 here and is set by the
        /// storage from the table key. Every field is read with a direct cast, so a value of
        /// another type makes the cast throw and stops the whole table load.
        /// </summary>
        public static GachaStockData LoadFromPlist(PList plist)
        {

            // Only the exact string "0" maps to a sentinel; any other text, such as "00", is
            // passed to TimeUtility for parsing.
            return new GachaStockData
            {
                gachaID = (int)plist["gachaID"],
                gachaType = (int)plist["gachaType"],
                description = (string)plist["description"],
                priceType = (int)plist["priceType"],
                priceValue = (int)plist["priceValue"],
                priceValueTen = (int)plist["priceValueTen"],
                bonusRandomTable = (int)plist["bonusRandomTable"],
                couponID = (int)plist["couponID"],
                startDate = (string)plist["startDate"] == "0" ? System.DateTime.MinValue : TimeUtility.GetDateTimeByTimeString((string)plist["startDate"]),
                expireDate = (string)plist["expireDate"] == "0" ? System.DateTime.MaxValue : TimeUtility.GetDateTimeByTimeString((string)plist["expireDate"]),
                period = (string)plist["period"] == "0" ? TimeSpan.MaxValue : TimeUtility.GetTimeSpanByTimeString((string)plist["period"]),
                duration = (string)plist["duration"] == "0" ? TimeSpan.MaxValue : TimeUtility.GetTimeSpanByTimeString((string)plist["duration"]),
                colorBg = (string)plist["colorBg"],
                imageBg = (string)plist["imageBg"],
                imageMain = (string)plist["imageMain"],
                prob1 = (float)plist["prob1"],
                prob2 = (float)plist["prob2"],
                prob3 = (float)plist["prob3"],
                prob4 = (float)plist["prob4"],
                prob5 = (float)plist["prob5"],
            };
        }

        /// <summary>
        /// Falls back to white when no colour is set.
        /// </summary>
        public UnityEngine.Color GetPreminumBgColor()
        {
            // A null or empty colour string gives white without calling the hex parser.
            if (string.IsNullOrEmpty(colorBg)) { return UnityEngine.Color.white; }
            return BPUtillity.hexToColor(colorBg);
        }

        /// <summary>
        /// Returns null when no image name is set. Otherwise loads from Sprites/GachaPanel.
        /// </summary>
        public UnityEngine.Sprite GetPreminumPatternSprite()
        {
            if (string.IsNullOrEmpty(imageBg)) { return null; }
            // The sprite is resolved through the shared ResourceManager singleton under
            // Sprites/GachaPanel, with imageBg as the file name.
            return PelbeLor.Library.TMonoSingleton<PelbeLor.Library.ResourceManager>.Instance.Load<UnityEngine.Sprite>(string.Format("Sprites/GachaPanel/{0}", imageBg));
        }

        /// <summary>
        /// Same lookup as the pattern sprite but keyed by imageMain; returns null when imageMain is
        /// null or empty.
        /// </summary>
        public UnityEngine.Sprite GetPreminumCharacterSprite()
        {
            if (string.IsNullOrEmpty(imageMain)) { return null; }
            return PelbeLor.Library.TMonoSingleton<PelbeLor.Library.ResourceManager>.Instance.Load<UnityEngine.Sprite>(string.Format("Sprites/GachaPanel/{0}", imageMain));
        }
    }
}
