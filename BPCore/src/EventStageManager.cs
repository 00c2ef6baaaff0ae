using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

public class EventStageManager : TMonoSingleton<EventStageManager>
{
	public TextAsset m_stageDataTextAsset;

	private Dictionary<int, StageSpec> m_stageSpecs = new Dictionary<int, StageSpec>();

	/// <summary>
	/// The event map running now, or null; set by UpdateCurrentEventStageNewData.
	/// </summary>
	public BPCore.Logic.EventMapData CurrentEventMapData { get; private set; }

	/// <summary>
	/// Event and ranking stage specs come from the downloaded "stagedata" bundle.
	/// </summary>
	public override void Initialize()
	{
		if (m_stageDataTextAsset == null)
			m_stageDataTextAsset = AssetBundleDownLoader.Instance.GetAsset<TextAsset>("stagedata", "EventStageData");

		m_stageSpecs = StageManager.LoadData(m_stageDataTextAsset);
	}

	/// <summary>
	/// Picks the event map whose start and end times hold the server time now.
	/// </summary>
	public void UpdateCurrentEventStageNewData()
	{
		System.DateTime now = BPCore.Data.TimeUtility.ServerBaseUtcNow;
		CurrentEventMapData = null;
		foreach (var eventMapData in LogicDataManager.Instance.EventMapStageNewDataStorage.EventMapStageNewDataDict.Values)
		{
			if (eventMapData.startTime <= now && now < eventMapData.endTime)
			{
				CurrentEventMapData = eventMapData;
				break;
			}
		}
	}

	/// <summary>
	/// Zero-based place of a stage in the current event map, or -1.
	/// </summary>
	public int GetEventStageIndex(int stageNum)
	{
		if (CurrentEventMapData == null)
			return -1;

		return CurrentEventMapData.eventStageDataList.FindIndex(x => x.eventStage == stageNum);
	}

	/// <summary>
	/// The character given for clearing the map's last stage, or -1 when that reward is not a
	/// character.
	/// </summary>
	public int GetStageClearRewardCharacterID()
	{
		if (CurrentEventMapData == null || CurrentEventMapData.eventStageDataList.Count == 0)
			return -1;

		BPCore.Logic.RewardData reward = CurrentEventMapData.eventStageDataList[CurrentEventMapData.eventStageDataList.Count - 1].reward;
		return reward.RewardType == (int)BPProtocol.RewardType.kCharacter ? reward.RewardId : -1;
	}

	/// <summary>
	/// A new copy of the reward character, for the map to show; the caller owns it.
	/// </summary>
	public GameObject GetClearRewardCharacterPrefab()
	{
		return SpriteManager.Instance.GetCharacterPrefab(GetStageClearRewardCharacterID());
	}

	public StageSpec GetStageSpec(int stageNum)
	{
		StageSpec spec;
		if (!m_stageSpecs.TryGetValue(stageNum, out spec))
		{
			Logger.LogWarning("event stage Num : " + stageNum + " doesn't exists!", "#000000");
		}
		return spec;
	}
}
