/*
 * Keeps the player's mission entries and the counters gathered during one play. CreateMission
 * builds a UI entry from logic data the first time an id is seen and updates its progress on every
 * call. UpdateProgress posts a completion notice whenever the entry's own UpdateProgress returns
 * true. ReportProgressToServer reads the play counters into a PlayLogInfo, and ResetProgres clears
 * them for the next play.
 */
using System.Collections.Generic;
using BPProtocol;
using BPCore.Logic;
using PelbeLor.Library;

public class MissionManager : TMonoSingleton<MissionManager>
{
    private int m_currentBrokenBlockCount;
    private List<UIMissionItemData> m_uiMissionItemDataList = new List<UIMissionItemData>();
    /// <summary>
    /// Holds every created mission by id, including the all-clear mission, which the list leaves
    /// out.
    /// </summary>
    private Dictionary<int, UIMissionItemData> m_uiMissionItemDataDict = new Dictionary<int, UIMissionItemData>();

    private Dictionary<TileKind, int> m_itemCreationCount = new Dictionary<TileKind, int>();
    private int m_blockDestroyCountInOneMove;

    private const int AllClearMissionID = 1;

    public List<UIMissionItemData> MissionItemDataList
    {
        get { return m_uiMissionItemDataList; }
    }

    public Dictionary<int, UIMissionItemData> MissionItemDataDict
    {
        get { return m_uiMissionItemDataDict; }
    }

    public UIMissionItemData AllClearMission
    {
        // Uses the dictionary indexer, so reading this before mission 1 is created throws
        // KeyNotFoundException.
        get { return m_uiMissionItemDataDict[AllClearMissionID]; }
    }

    public override void Destroy()
    {
    }

    public override void Initialize()
    {
    }

    public void ResetAll()
    {
        ResetProgres();
        m_uiMissionItemDataList.Clear();
        m_uiMissionItemDataDict.Clear();
 
    }    

    public void CreateMission(int id, int progressCount, bool isCleared)
    {
        MissionData missionData;
        // Ids without logic data are ignored. An existing entry is reused, so a second call for
        // the same id only updates its progress.
        if (LogicDataManager.Instance.MissionDataStorage.MissionDataDict.TryGetValue(id, out missionData))
        {
            UIMissionItemData itemData;
            if (!m_uiMissionItemDataDict.TryGetValue(id, out itemData))
            {
                itemData = new UIMissionItemData();
                itemData.Initialize(missionData);

                m_uiMissionItemDataDict.Add(missionData.ID, itemData);
                if (id != AllClearMissionID)
                {
                    m_uiMissionItemDataList.Add(itemData);
                }
  
            }

            m_uiMissionItemDataDict[id].UpdateProgress(progressCount, isCleared);
        }
    }
    
    public void UpdateProgress(int id, int progressValue, bool isCleared)
    {
        UIMissionItemData itemData;
        if (m_uiMissionItemDataDict.TryGetValue(id, out itemData))
        {
            if (itemData.UpdateProgress(progressValue, isCleared))
            {
                string descString = itemData.GetDescriptionString();
                NoticeManager.Instance.CreateNotice(NoticeType.Mission, id, null, LogicDataManager.Instance.StringBagStorage.GetString("common.notice.missioncomplete"), descString);
            }
        
        }
    }

    public void ClearMission(int id)
    {
        UIMissionItemData itemData;
        if (m_uiMissionItemDataDict.TryGetValue(id, out itemData))
        {
            // Only sets the flag; progress is unchanged and no notice is shown.
            itemData.IsAlreadyCleared = true;
        }
    }

    public void ResetProgres()
    {
        m_currentBrokenBlockCount = 0;
        m_itemCreationCount.Clear();
        m_blockDestroyCountInOneMove = 0;
    }

    public void AddBrokenBlock(int count)
    {
        m_currentBrokenBlockCount += count;       
    }

    public void AddSpecialBlockCreationCount(TileKind kind, int count)
    {
        int itemCount = 0;
        // The key is added with 0 first so the += below never indexes a missing key. Adding 2 and
        // then 3 for one kind leaves 5.
        if (!m_itemCreationCount.TryGetValue(kind, out itemCount))
        {
            m_itemCreationCount.Add(kind, 0);
        }
        m_itemCreationCount[kind] += count;
    }

    public void AddUseItemCount(IngameItemType itemType)
    {
    }

    public void AddUseSkillCount()
    {
    }

    public void StageClearInMove(int count)
    {
        
    }

    public void RecordBlockDestroyCountInOneMove(int count)
    {
        // Keeps the largest count reported for a single move: 4, then 7, then 3 leaves 7.
        if (m_blockDestroyCountInOneMove < count)
        {
            m_blockDestroyCountInOneMove = count;
        }
    }

    public PlayLogInfo ReportProgressToServer(int clearLevelTouchNumber, int remainMove, int skillUseCount)
    {
        PlayLogInfo playLog = new PlayLogInfo();

        playLog.BrokenBlocks = m_currentBrokenBlockCount;
        // 1 only when no moves remained at clear time, otherwise 0.
        playLog.ClearLevelLastTouch = (remainMove == 0) ? 1 : 0;
        playLog.ClearLevelTouchNumber = clearLevelTouchNumber;

        playLog.CreatedPowerBlocks = 0;
        // Sums every kind, so 2 missiles and 1 bomb report 3. The counters are not reset here.
        foreach (var pair in m_itemCreationCount)
        {
            playLog.CreatedPowerBlocks += pair.Value;
        }

        playLog.BrokenBlocksOneTouch = m_blockDestroyCountInOneMove;
        playLog.UseSkills = skillUseCount;

        return playLog;
    }
}
