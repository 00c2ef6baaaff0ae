/*
 * Shows one stage of the current weekly ranking season: the stage number, the player's score on
 * it, the player's rank among all ranked users, and up to three stars. The inspector sets the
 * stage slot as a one-based index into the season's stage list and the player's score list. The
 * real stage number read from the season data is kept for the enter button.
 */
using PelbeLor.Library;
using UnityEngine;
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;

	public class UIWeeklyRankStage : MonoBehaviour 
	{
		/// <summary>
		/// One-based slot; UpdateStageInfo reads list entries at m_currentStage - 1.
		/// </summary>
		[SerializeField] int m_currentStage = 0;
		[SerializeField] TMPro.TextMeshProUGUI m_textStageNum = null;
		[SerializeField] TMPro.TextMeshProUGUI m_textScore = null;
		[SerializeField] TMPro.TextMeshProUGUI m_textRank = null;
		[SerializeField] GameObject[] m_starRanks = null;
		
		private int m_rankingStageNum;

		public void UpdateStageInfo()
		{
            RankingUserInfo rankingUserInfo = WeeklyRankManager.Instance.GetMyUserRankInfo();
            RankingMapData rankingMapData = LogicDataManager.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow);
            int currentSeasonID = LogicDataManager.Instance.RankingMapDataStorage.GetSeasonID(TimeUtility.ServerBaseUtcNow);


            m_rankingStageNum = rankingMapData.rankingStageDataList[m_currentStage - 1].rankingStage;
            int scoreValue = 0;
            if(rankingUserInfo != null)
            {
                // With no ranking record for the player, the score stays 0 and the rank shows a
                // dash.
                scoreValue = rankingUserInfo.ScoreList[m_currentStage - 1];
            }
            m_textStageNum.text = string.Format(LogicDataManager.Instance.StringBagStorage.GetString("common.stage.level.normal"), m_currentStage);
            m_textScore.text = string.Format("{0:N0}", scoreValue);

            if (scoreValue == 0)
            {
                m_textRank.text = "-";
            }
            else
            {
                // The zero-based stage rank is shown one-based over the total user count, so index
                // 4 among 20 users reads as 5/20 after the localized label.
                m_textRank.text = string.Format("{0} {1}/{2}", LogicDataManager.Instance.StringBagStorage.GetString("ranking.ui.description.rank"), WeeklyRankManager.Instance.GetMyRankByStage(m_currentStage) + 1, WeeklyRankManager.Instance.RankingUserInfoList.Count);
            }

            int starRank = ClientDataManager.Instance.GetWeeklyRankStarTier(m_rankingStageNum, currentSeasonID);
            // All three stars are hidden first, then the first starRank are shown again, so tier 2
            // leaves stars 0 and 1 visible.
            for (int i = 0; i < 3; ++i)
            {
                m_starRanks[i].gameObject.SetActive(false);
            }
            for(int i = 0; i < starRank; ++i)
            {
                m_starRanks[i].gameObject.SetActive(true);
            }
		}

        public void OnClickStageEnter()
        {
            // Uses the stage number saved by the last UpdateStageInfo call, so that call must run
            // first.
            StageManager.Instance.SetCurrentStageNum(PlayType.kRanking, m_rankingStageNum);
            UIManager.Instance.Open(UIType.kStagePopup);
        }
	}
