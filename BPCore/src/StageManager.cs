/*
 * Loads every stage record from a protobuf text asset into a dictionary keyed by stage number, and
 * remembers the play type and number of the stage being played. Initialize has to run, through
 * Create, before GetStageSpec or TotalStages return anything. LoadData reads through
 * ProtoBufClientData_Compiler, which wraps each record in the game's StageSpec and initializes it.
 */
using System.Collections.Generic;
using System.IO;
using BPProtocol;
using PelbeLor.Library;
using ProtoBufClientData;
using UnityEngine;

/// <summary>
/// Normal stage specs by number, and the stage being played (of any play type).
/// </summary>
public class StageManager : TMonoSingleton<StageManager>
{
	public TextAsset m_stageDataTextAsset;

	private Dictionary<int, StageSpec> m_stageSpecs = new Dictionary<int, StageSpec>();
	private PlayType m_currentStageType = PlayType.kNormal;
	private int m_currentStageNum = 1;

	public PlayType CurrentStageType { get { return m_currentStageType; } }
	public int CurrentStageNum { get { return m_currentStageNum; } }
	public int TotalStages { get { return m_stageSpecs.Count; } }

	public int MapMaxIndex
	{
		get { return LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.Count; }
	}

	/// <summary>
	/// The stage data comes from the downloaded "stagedata" bundle.
	/// </summary>
	public override void Initialize()
	{
		// An asset already assigned on the component is used instead of the downloaded one.
		if (m_stageDataTextAsset == null)
			m_stageDataTextAsset = AssetBundleDownLoader.Instance.GetAsset<TextAsset>("stagedata", "StageData");

		m_stageSpecs = LoadData(m_stageDataTextAsset);
	}

	public static Dictionary<int, StageSpec> LoadData(TextAsset textAsset)
	{
		var specs = new Dictionary<int, StageSpec>();
		using (var ms = new MemoryStream(textAsset.bytes))
		{
			var list = (List<StageSpec>)new ProtoBufClientData_Compiler().Deserialize(ms, null, typeof(List<StageSpec>));
			// When two records share a Number, the later one replaces the earlier.
			list.ForEach(x => specs[x.Number] = x);
		}
		return specs;
	}

	public StageSpec GetStageSpec(int stageNum)
	{
		StageSpec spec;
		// An unknown number logs a warning and returns null.
		if (!m_stageSpecs.TryGetValue(stageNum, out spec))
		{
			Logger.LogWarning("stage Num : " + stageNum + " doesn't exists!", "#000000");
		}
		return spec;
	}

	public void SetCurrentStageNum(PlayType stageType, int stageNum)
	{
		m_currentStageType = stageType;
		m_currentStageNum = stageNum;
	}

	/// <summary>
	/// The string-bag format of a stage title for the play type, e.g. "Stage {0}".
	/// </summary>
	public string GetPlayTypeString(PlayType stageType)
	{
		// Any play type not listed below falls back to "normal".
		string name = "normal";
		if (stageType == PlayType.kBonus)
			name = "bonus";
		else if (stageType == PlayType.kEvent)
			name = "event";
		else if (stageType == PlayType.kRanking)
			name = "ranking";

		return LogicDataManager.Instance.StringBagStorage.GetString("common.stage.level." + name);
	}
}
