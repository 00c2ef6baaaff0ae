/*
 * Holds one achievement definition with the user's progress and cleared flag, gives the list row
 * its progress and goal, and builds the description from the string table and the definition's
 * display value.
 */
using UnityEngine;
using BPCore.Logic;
using PelbeLor.Library;

public class UIAchievementItemData {

    private AchievementData m_achievementData;
    private int m_achievementProgress;
    public bool IsAlreadyCleared = false;

    public int CurrentProgress
    {
        get { return m_achievementProgress; }
    }

    public int MaxProgress
    {
        get { return m_achievementData.goalCount; }
    }

    public AchievementData AchievementData
    {
        get { return m_achievementData; }
    }

    public void Initialize(AchievementData achievementData)
    {
        m_achievementData = achievementData;
    }

    /// <summary>
    /// Stores the new state and returns true only when the goal is met and the achievement is not
    /// marked cleared; progress 10 of goal 10 gives true, but false if cleared.
    /// </summary>
    public bool UpdateProgress(int newProgress, bool isCleared)
    {
        m_achievementProgress = newProgress;
        IsAlreadyCleared = isCleared;

        if (m_achievementProgress >= MaxProgress && !isCleared)
        {
            return true;
        }

        return false;
    }

    public string GetDescriptionString()
    {
        return string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(m_achievementData.desc), m_achievementData.displayValue);
    }
}
