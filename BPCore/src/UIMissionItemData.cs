using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// Progress and claim state of one daily mission for the list UI.
/// </summary>
public class UIMissionItemData
{
	private MissionData m_missionData;
	private int m_missionProgress;
	public bool IsAlreadyCleared = false;

	public int CurrentMissionProgress
	{
		get { return m_missionProgress; }
	}

	public int MaxMissionProgress
	{
		get { return m_missionData.goalCount; }
	}

	public MissionData MissionData
	{
		get { return m_missionData; }
	}

	public void Initialize(MissionData missionData)
	{
		m_missionData = missionData;
	}

	/// <summary>
	/// Returns true only when this update brings progress up to the goal while the reward is not
	/// yet claimed, so the completion notice is shown once.
	/// </summary>
	public bool UpdateProgress(int newProgress, bool isCleared)
	{
		bool wasCompleted = m_missionProgress >= MaxMissionProgress;

		m_missionProgress = newProgress;
		IsAlreadyCleared = isCleared;

		return !wasCompleted && m_missionProgress >= MaxMissionProgress && !isCleared;
	}

	public string GetDescriptionString()
	{
		// The localized description is a format string with displayValue as its {0}.
		return string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(m_missionData.desc), m_missionData.displayValue);
	}
}
