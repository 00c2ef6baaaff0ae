/*
 * Fills a nine-slot reward table for the current ranking season. Iniitalize returns early when
 * there is no season data. Otherwise it finds each slot's widgets by child path and walks the
 * season's reward entries in dictionary order, with each entry keyed by rank.
 */
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using BPCore.Data;
using BPCore.Logic;

public class UIWeeklyRewardPanel : MonoBehaviour 
{
    private Image[] m_rewardIcons;
    private TMPro.TextMeshProUGUI[] m_textRewardValues;
    private TMPro.TextMeshProUGUI[] m_textRanks;
    private const int m_kRankRewardMax = 9;

    [SerializeField] Sprite m_spriteGold = null;
    [SerializeField] Sprite m_spriteGem = null;

    public void Iniitalize()
    {
        RankingMapData rankingMapData = LogicDataManager.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow);
        if (rankingMapData == null)
            return;
        RankingRewardData rankingRewardData = LogicDataManager.Instance.RankingRewardDataStorage.RankingRewardDataDict[rankingMapData.rankingRewardID];

        m_rewardIcons = new Image[m_kRankRewardMax];
        m_textRewardValues = new TMPro.TextMeshProUGUI[m_kRankRewardMax];
        m_textRanks = new TMPro.TextMeshProUGUI[m_kRankRewardMax];

        // Widgets are found by name with index suffixes 0 to 8 under the Reward, TextValue and
        // TextRank children.
        for (int i = 0; i < m_kRankRewardMax; ++i)
        {
            m_rewardIcons[i] = transform.Find(string.Format("Reward/RewardImage ({0})", i)).GetComponent<Image>();
            m_textRewardValues[i] = transform.Find(string.Format("TextValue/Value ({0})", i)).GetComponent<TMPro.TextMeshProUGUI>();
            m_textRanks[i] = transform.Find(string.Format("TextRank/Value ({0})", i)).GetComponent<TMPro.TextMeshProUGUI>();
        }

        int rankIndex = 0;
        int beforeRank = 0;
        // Entries fill slots in enumeration order, so at most nine entries fit.
        foreach(var value in rankingRewardData.rewardDataDict)
        {
            m_textRewardValues[rankIndex].text = string.Format("x{0}", value.Value.RewardAmount.ToString());
            // The first three slots get only their rank text; their icons are left as they are.
            if(rankIndex < 3)
            {
                m_textRanks[rankIndex].text = value.Key.ToString();
            }
            else if(rankIndex < 5)
            {
                // Reward type 2 shows the gem sprite, and any other type shows gold.
                m_rewardIcons[rankIndex].sprite = value.Value.RewardType == 2 ? m_spriteGem : m_spriteGold;
                m_textRanks[rankIndex].text = value.Key.ToString();
            }
            else
            {
                m_rewardIcons[rankIndex].sprite = value.Value.RewardType == 2 ? m_spriteGem : m_spriteGold;
                // From the sixth slot on, the rank text is a range that starts after the previous
                // entry's key, so keys 10 then 20 give "11\n~20".
                m_textRanks[rankIndex].text = string.Format("{0}\n~{1}", (beforeRank + 1).ToString(), value.Key.ToString());
            }
            // Carries this key forward as the lower bound for the next range.
            beforeRank = value.Key;
            rankIndex++;
        }
    }
}
