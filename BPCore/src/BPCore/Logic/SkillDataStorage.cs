using BPCore.Data;
using BPCore.Logic;
using System.Collections.Generic;

/// <summary>
/// Skill table keyed by skill id; CharacterData.skill refers to it.
/// </summary>
public class SkillDataStorage : LogicDataStorageBase
{
	private const string m_kPlistFileName = "SkillData";
	private Dictionary<int, SkillData> m_skillDataDict;

	public Dictionary<int, SkillData> SkillDataDict
	{
		get { return m_skillDataDict; }
	}

	public SkillDataStorage(string path, bool useLocalData = false)
	{
		setDataType(useLocalData);
		Load(m_useLocalData ? path + m_kPlistFileName : m_kPlistFileName);
	}

	public override void Load(PList plist)
	{
		m_skillDataDict = new Dictionary<int, SkillData>();

		foreach (var pair in plist)
		{
			m_skillDataDict.Add(int.Parse(pair.Key), SkillData.LoadFromPlist((PList)pair.Value));
		}
	}

	/// <summary>
	/// Null for a null character or one whose skill id is not in the table (0 means no skill).
	/// </summary>
	public SkillData GetSkillData(CharacterData characterData)
	{
		SkillData data = null;
		if (null == characterData || !m_skillDataDict.TryGetValue(characterData.skill, out data))
		{
			return null;
		}
		return data;
	}

	/// <summary>
	/// A new skill object of the class that the row's skillType names, or null for an unknown id.
	/// </summary>
	public Skill GetSkill(int id)
	{
		SkillData data = null;
		if (!m_skillDataDict.TryGetValue(id, out data))
		{
			return null;
		}

		switch (data.skillType)
		{
			case nameof(AddMove): return new AddMove(data);
			case nameof(MakeTile): return new MakeTile(data);
			case nameof(MakeWrapper): return new MakeWrapper(data);
			case nameof(RemoveRandomTile): return new RemoveRandomTile(data);
			case nameof(RemoveTile): return new RemoveTile(data);
			case nameof(RemoveWrapper): return new RemoveWrapper(data);
			default: throw new System.ArgumentException(string.Format("skill {0} has unknown skillType {1}", id, data.skillType));
		}
	}
}

public class SkillData
{
	/// <summary>
	/// Name of the Skill subclass that runs this skill, e.g. "RemoveTile".
	/// </summary>
	public string skillType;
	public InvokeType invokeType;
	public TileKind targetTile;
	public TileColorInfo targetColor;
	public int targetNum;
	public int tileNum;
	/// <summary>
	/// StringBag key of the description format; skillParamString, when set, is another key whose
	/// text fills {0}.
	/// </summary>
	public string description;
	public string skillParamString;
	public string skillIcon;

	public static SkillData LoadFromPlist(PList plist)
	{
		return new SkillData
		{
			skillType = (string)plist["skillType"],
			invokeType = (InvokeType)(int)plist["invokeType"],
			targetTile = (TileKind)(int)plist["targetTile"],
			targetColor = (TileColorInfo)(int)plist["targetColor"],
			targetNum = (int)plist["targetNum"],
			tileNum = (int)plist["tileNum"],
			description = (string)plist["description"],
			skillParamString = (string)plist["skillParamString"],
			skillIcon = (string)plist["skillIcon"],
		};
	}
}
