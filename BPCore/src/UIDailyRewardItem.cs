/*
 * Shows one roulette slot. SetInformation records the reward's type, type ID and amount so that
 * UIDailyReward can find the slot through IsEqual, and shows the reward sprite fitted to 90.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using BPClient;
using BPProtocol;
using TMPro;

public class UIDailyRewardItem : MonoBehaviour
{
    private RewardType m_rewardType;
    private int m_typeID;
    private int m_amount;

    [SerializeField]
    private Image m_image;
    [SerializeField]
    private TextMeshProUGUI m_text;
    public bool IsEqual(RewardType type, int typeID, int amount)
    {
        if (m_rewardType == type &&
            m_typeID == typeID &&
            m_amount == amount)
        {
            return true;
        }
        return false;
    }
    public void SetInformation(RewardInfo rewardInfo)
    {
        m_rewardType = rewardInfo.RewardType;
        m_typeID = rewardInfo.TypeID;
        m_amount = rewardInfo.Amount;

        m_image.sprite = SpriteManager.Instance.GetRouletteRewardSprite(rewardInfo.RewardType, rewardInfo.TypeID);
        BPUtillity.SetImageNativeFixedSize(m_image, 90f, 0, true);

        // Amounts of 0 or 1 hide the label. Gold and cash show the bare number (500 shows as
        // "500"), and other rewards get an x prefix (3 shows as "x3").
        if (rewardInfo.Amount <= 1)
        {
            m_text.gameObject.SetActive(false);
        }
        else
        {
            m_text.gameObject.SetActive(true);
        }

        if(rewardInfo.RewardType == RewardType.kGold || rewardInfo.RewardType == RewardType.kCash)
        {
            // 금코인은 갯수만 표시
            m_text.text = string.Format("{0}", rewardInfo.Amount);
        }
        else
        {
            m_text.text = string.Format("x{0}", rewardInfo.Amount);
        }        
    }
}
