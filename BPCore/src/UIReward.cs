/*
 * Fills three reward slots with a bonus stage's tier rewards and overlays the slots the player's
 * star tier has earned. setRewardInfo reads stage data for the slots. Open and Close show or hide
 * the panel's GameObject.
 */
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public class UIReward : UIBase
{
    const int m_kRankCount = 3;

    [SerializeField] UIRewardItem[] m_rewardItems;
    

    public UIReward()
    {
    }
    public override void Initialize()
    {
        UIManager.Instance.CheckIphoneXTransform(transform, false);
    }

    public void setRewardInfo(int bonusStageNum)
    {
        var item = LogicDataManager.Instance.BonusStageDataStorage.BonusStageDataDict[bonusStageNum];

        // Reward tiers are keyed 1 to 3 while slots are indexed 0 to 2, so tier i goes to slot
        // i-1. The stage entry must hold all three keys.
        for (int i = 1; i <= m_kRankCount; i++)
        {
            m_rewardItems[i-1].SetIcon(SpriteManager.Instance.GetRewardSprite((RewardType)item.rewardDatas[i].RewardType,
                item.rewardDatas[i].RewardId, true));
            m_rewardItems[i-1].SetText(item.rewardDatas[i].RewardAmount.ToString());

            m_rewardItems[i-1].SetCompleteOverlay(false);
        }
        // Overlays are cleared first, then set on the first starCount slots. For example, tier 2
        // marks slots 0 and 1. starCount must not exceed the slot count.
        var starCount = ClientDataManager.Instance.GetStarTier(PlayType.kBonus, bonusStageNum);
        for(int i = 0; i < starCount; i++)
        {
            m_rewardItems[i].SetCompleteOverlay(true);
        }

    }



    public override UIType GetUIType()
    {
        return UIType.kReward;
    }
    public override void Dispose()
    {
    }

    public override void Close()
    {
        gameObject.SetActive(false);

    }


    public override void Open()
    {
        if (false == gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    public override bool OnBackPressed()
    {

        return false;
    }

    public void TestButton()
    {
        foreach(var item in m_rewardItems)
        {
            // Resets each icon to the sprite of the item's first Image component.
            item.SetIcon(item.GetComponentInChildren<Image>().sprite);
        }
    }

}
