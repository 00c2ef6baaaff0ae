/*
 * Shows one UIMissionItemData as a mission row: its description, reward sprite and amount,
 * progress, and a complete or claimed badge. The claim button sends the mission's ID to the
 * network manager. Setup must run first, since it stores the data that ItemData and TryGetReward
 * read.
 */
using UnityEngine;
using TMPro;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// One daily mission row: description, reward, progress and whether it is complete or claimed.
/// </summary>
public class UIMissionItem : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI m_textMissionDescription;

	[SerializeField]
	private TextMeshProUGUI m_textRewardValue;

	[SerializeField]
	private TextMeshProUGUI m_textMissionProgress;

	[SerializeField]
	private UnityEngine.UI.Image m_imageRewardImage;

	[SerializeField]
	private GameObject m_completeGo;

	[SerializeField]
	private GameObject m_clearedGo;

	private UIMissionItemData m_itemData;

	public UIMissionItemData ItemData
	{
		get { return m_itemData; }
	}

	public void Setup(UIMissionItemData itemData)
	{
		m_itemData = itemData;

		m_textMissionDescription.text = m_itemData.GetDescriptionString();
		m_imageRewardImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetRewardSprite((RewardType)m_itemData.MissionData.reward.RewardType, m_itemData.MissionData.reward.RewardId, false);
		// N0 adds group separators and no decimals, so 12000 shows as 12,000 in cultures that
		// group with commas.
		m_textRewardValue.text = string.Format("{0:N0}", m_itemData.MissionData.reward.RewardAmount);
		// Progress past the goal is clamped for display: 7 done of a goal of 5 shows 5/5.
		m_textMissionProgress.text = string.Format("{0}/{1}", Mathf.Min(m_itemData.CurrentMissionProgress, m_itemData.MaxMissionProgress), m_itemData.MaxMissionProgress);

		m_clearedGo.SetActive(m_itemData.IsAlreadyCleared);
		// The complete badge and the claimed badge are never on together: complete needs progress
		// at the goal and no claim yet.
		m_completeGo.SetActive(!m_itemData.IsAlreadyCleared && m_itemData.CurrentMissionProgress >= m_itemData.MaxMissionProgress);
	}

	public void TryGetReward()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched, false);
		TMonoSingleton<BPNetworkManager>.Instance.TryGetMissionReward(m_itemData.MissionData.ID);
	}

	public void ShowCompleteAnimation()
	{
		m_clearedGo.GetComponent<Animator>().Play(AnimatorHash.Action);
	}
}
