/*
 * Shows one achievement row. Setup takes a UIAchievementItemData and fills in the description,
 * reward sprite and amount, and progress text. It also sizes the fill bar, picks one of three
 * button states, and decides visibility from the achievement chain. TryGetReward sends the claim
 * request through the network manager, and ShowCompleteAnimation plays the complete button's
 * animation.
 */
using UnityEngine;
using BPCore.Logic;
using TMPro;
using PelbeLor.Library;

using BPProtocol;

public class UIAchievementItem : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI m_textMissionDescription;

    [SerializeField]
    private TextMeshProUGUI m_textRewardValue;

    [SerializeField]
    private TextMeshProUGUI m_textCurrentMissionProgress;

    [SerializeField]
    private TextMeshProUGUI m_textMaxMissionProgress;

    [SerializeField]
    private UnityEngine.UI.Image m_fillBar;

    [SerializeField]
    private UnityEngine.UI.Image m_imageRewardImage;

    [SerializeField]
    private UnityEngine.UI.Button m_buttonGetReward;

    [SerializeField]
    private GameObject m_buttonDisabledGetReward;

    [SerializeField]
    private GameObject m_completeButton;

    private UIAchievementItemData m_achievementData;

    /// <summary>
    /// Bar width limits; any nonzero progress is drawn at least 26 wide.
    /// </summary>
    private const float fillBarWidthMin = 26.0f;
    private const float fillBarWidthMax = 296.0f;

    public void Setup(UIAchievementItemData achievementItemData)
    {
        m_achievementData = achievementItemData;

        m_textMissionDescription.text = m_achievementData.GetDescriptionString();

        m_imageRewardImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetRewardSprite((RewardType)m_achievementData.AchievementData.reward.RewardType, m_achievementData.AchievementData.reward.RewardId, false);
        m_imageRewardImage.SetNativeSize();
        m_textRewardValue.text = string.Format("{0:N0}", m_achievementData.AchievementData.reward.RewardAmount);

        m_textCurrentMissionProgress.text = m_achievementData.CurrentProgress.ToString();
        m_textMaxMissionProgress.text = m_achievementData.MaxProgress.ToString();

        UpdateGauge(m_achievementData.CurrentProgress, m_achievementData.MaxProgress);
        UpdateButton(m_achievementData.CurrentProgress, m_achievementData.MaxProgress, m_achievementData.IsAlreadyCleared);
        // Visibility is decided last, after every field has been filled.
        CheckNextAchievement();
    }

    /// <summary>
    /// Hides a cleared achievement that has an entry in NextAchievementDict, and hides one whose
    /// known prerequisite is not cleared; otherwise the row is shown, including when the
    /// prerequisite is unknown.
    /// </summary>
    private void CheckNextAchievement()
    {
        if (TMonoSingleton<LogicDataManager>.Instance.AchievementDataStorage.NextAchievementDict.ContainsKey(m_achievementData.AchievementData.ID))
        {
            if (m_achievementData.IsAlreadyCleared)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        gameObject.SetActive(true);

        if (m_achievementData.AchievementData.prerequisiteID != 0)
        {
            if (TMonoSingleton<AchievementManager>.Instance.AchievementItemDataDict.ContainsKey(m_achievementData.AchievementData.prerequisiteID))
            {
                if (TMonoSingleton<AchievementManager>.Instance.AchievementItemDataDict[m_achievementData.AchievementData.prerequisiteID].IsAlreadyCleared)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                    return;
                }

            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Cleared shows the complete button, a reached goal shows the claim button, and anything else
    /// shows the disabled button.
    /// </summary>
    private void UpdateButton(int currentMissionProgress, int maxMissionProgress, bool isAlreadyCompleted)
    {
        if (isAlreadyCompleted)
        {
            m_completeButton.gameObject.SetActive(true);
            m_buttonGetReward.gameObject.SetActive(false);
            m_buttonDisabledGetReward.gameObject.SetActive(false);
        }
        else
        {
            m_completeButton.gameObject.SetActive(false);
            if (currentMissionProgress >= maxMissionProgress)
            {
                m_buttonGetReward.gameObject.SetActive(true);
                m_buttonDisabledGetReward.gameObject.SetActive(false);
            }
            else
            {
                m_buttonGetReward.gameObject.SetActive(false);
                m_buttonDisabledGetReward.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Width is cur/max of 296, clamped to 26..296; 3/10 gives 88.8, 1/100 gives 2.96 raised to 26,
    /// progress above the goal stays at 296, and 0 hides the bar.
    /// </summary>
    private void UpdateGauge(int cur, int max)
    {
        if (cur == 0)
        {
            m_fillBar.gameObject.SetActive(false);
        }
        else
        {
            m_fillBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Clamp(cur / (float)max * fillBarWidthMax, fillBarWidthMin, fillBarWidthMax));
            m_fillBar.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Plays a sound and sends the claim request; this row's state is not changed here.
    /// </summary>
    public void TryGetReward()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched, false);
        TMonoSingleton<BPNetworkManager>.Instance.TryGetAchievementReward(m_achievementData.AchievementData.ID);
    }

    public void ShowCompleteAnimation()
    {
        var anim = m_completeButton.GetComponent<Animator>();
        anim.Play(AnimatorHash.Action);
    }
}
