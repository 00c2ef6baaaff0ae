/*
 * Rebuilds the leaderboard rows from the rank manager's ranking user list on each UpdateInfos call
 * and passes them to the pooled scroll list; SetScrollZero moves the scroll to position 0.
 */
using PelbeLor.Library;
using System.Collections.Generic;
using UnityEngine;

public class UIWeeklyRankPanel : MonoBehaviour 
{
    [SerializeField] UIWeeklyRankList m_weeklyRankList = null;

    private List<UIWeeklyRankData> m_weeklyRankDataList = new List<UIWeeklyRankData>();

    public void Initialize()
    {

    }

    public void UpdateInfos()
    {
        // The same list object is reused, so clearing it first keeps rows from piling up.
        m_weeklyRankDataList.Clear();
        for (int i = 0; i < WeeklyRankManager.Instance.RankingUserInfoList.Count; ++i)
        {
            m_weeklyRankDataList.Add(new UIWeeklyRankData(WeeklyRankManager.Instance.RankingUserInfoList[i]));
        }

        m_weeklyRankList.SetScrollListData(m_weeklyRankDataList);
    }
    public void SetScrollZero()
    {
        m_weeklyRankList.SetScrollMove(0);
    }
}
