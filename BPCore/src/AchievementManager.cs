/*
 * Keeps the player's achievement entries for the UI in two collections: a list in creation order
 * and a dictionary keyed by achievement id. CreateAchievement builds an entry from the static
 * achievement table in LogicDataManager and sets its starting progress. UpdateProgress then
 * changes an existing entry, shows a completion notice when the entry reports a change, and
 * reports a completion percentage to GameCenterManager. ResetAll empties both collections
 * together, so their contents stay matched.
 */
using System.Collections.Generic;

using BPCore.Logic;
using BPProtocol;

using PelbeLor.Library;

public class AchievementManager : TMonoSingleton<AchievementManager>
{
    /// <summary>
    /// Entries in the order they were first created; each one is the same object as the dictionary
    /// value for its id.
    /// </summary>
    private List<UIAchievementItemData> m_uiAchievementItemDataList = new List<UIAchievementItemData>( );
    private Dictionary<int, UIAchievementItemData> m_uiAchievementItemDataDict = new Dictionary<int, UIAchievementItemData>( );

    public List<UIAchievementItemData> AchievementItemDataList
    {
        get
        {
            return m_uiAchievementItemDataList;
        }
    }

    public Dictionary<int, UIAchievementItemData> AchievementItemDataDict
    {
        get
        {
            return m_uiAchievementItemDataDict;
        }
    }

    public override void Destroy( )
    {
    }

    public override void Initialize( )
    {
    }

    public void ResetAll( )
    {
        m_uiAchievementItemDataList.Clear( );
        m_uiAchievementItemDataDict.Clear( );
    }

    /// <summary>
    /// Ids that are not in the achievement table are ignored. A repeated call for an id that
    /// already has an entry reuses that entry and only updates its progress.
    /// </summary>
    public void CreateAchievement( int id, int progressCount, bool isCleared )
    {
        AchievementData achievementData;
        if ( LogicDataManager.Instance.AchievementDataStorage.AchievementDataDict.TryGetValue( id, out achievementData ) )
        {
            UIAchievementItemData achievementItemData;
            if ( !m_uiAchievementItemDataDict.TryGetValue( id, out achievementItemData ) )
            {
                achievementItemData = new UIAchievementItemData( );
                achievementItemData.Initialize( achievementData );

                m_uiAchievementItemDataDict.Add( achievementData.ID, achievementItemData );
                m_uiAchievementItemDataList.Add( achievementItemData );
            }

            // The bool from UpdateProgress is ignored here, so creating an entry never raises a
            // notice, even when it is created already cleared.
            m_uiAchievementItemDataDict[ id ].UpdateProgress( progressCount, isCleared );
        }
    }

    public void UpdateProgress( int id, int progressValue, bool isCleared )
    {
        UIAchievementItemData achievementItemData;
        if ( m_uiAchievementItemDataDict.TryGetValue( id, out achievementItemData ) )
        {
            // A notice is shown only when the entry's UpdateProgress returns true; the percentage
            // report below runs either way.
            if ( achievementItemData.UpdateProgress( progressValue , isCleared ) )
            {
                string achievementMissionComplate = achievementItemData.GetDescriptionString( );
                TMonoSingleton<NoticeManager>.Instance.CreateNotice( NoticeType.Achievement, id, null, LogicDataManager.Instance.StringBagStorage.GetString( "common.notice.achievementcomplete" ), achievementMissionComplate );
            }
            updateGameCenterAchievement( achievementItemData.AchievementData, achievementItemData.CurrentProgress, achievementItemData.MaxProgress );
        }
    }

    /// <summary>
    /// 게임센터 퍼센테이지로 목표치 달성했나 업데이트 하기
    /// </summary>
    /// <param name="data"></param>
    /// <param name="current"></param>
    /// <param name="total"></param>
    void updateGameCenterAchievement( AchievementData data, int current , int total )
    {
        // An empty or null id skips the report entirely.
        var id = data.achievementGoogleID;
        if ( !string.IsNullOrEmpty( id ) )
        {
            // The value is scaled to 0–100 rather than 0–1. For example, current 3 and total 4
            // give 3 / 4 * 100 = 75.0.
            var percent = ( ( double ) current / ( double ) total ) * 100;
            // The callback is empty, so the report's result is discarded.
            TMonoSingleton<GameCenterManager>.Instance.ReportAchievement( id, percent, r => { } );
        }
    }

    public void ClearAchievement( int id )
    {
        UIAchievementItemData achieveItemData;
        if ( m_uiAchievementItemDataDict.TryGetValue( id, out achieveItemData ) )
        {
            achieveItemData.IsAlreadyCleared = true;
        }
    }

    public void RemoveAchievement( int id )
    {
        // Unknown ids are a no-op, because Dictionary.Remove returns false without throwing.
        m_uiAchievementItemDataDict.Remove( id );
    }
}
