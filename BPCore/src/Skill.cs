using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A leader character's skill. Matching tiles charges it; once tileNum tiles are matched it can be
/// used. A turn skill fires by itself after each move while it is charged.
/// </summary>
public class Skill
{
	protected SkillData m_skillData;
	protected int m_progress;

	public Skill(SkillData skillData)
	{
		m_skillData = skillData;
	}

	public InvokeType InvokeType { get { return m_skillData.invokeType; } }
	public bool IsPassive { get { return m_skillData.invokeType == InvokeType.turn; } }
	public TileKind TargetTile { get { return m_skillData.targetTile; } }
	public TileColorInfo TargetTileColor { get { return m_skillData.targetColor; } }

	public virtual AffectTo Target()
	{
		return AffectTo.None;
	}

	public virtual bool IsDestroySkill()
	{
		return false;
	}

	/// <summary>
	/// Picks what the skill acts on and changes the board model; false when nothing can be picked.
	/// </summary>
	public virtual bool ActivateForAll(TileBoard tileBoard, out List<Tile> tileList, out List<TileWrapper> tileWrapper, out List<TileUnderlay> tileUnderlay)
	{
		tileList = null;
		tileWrapper = null;
		tileUnderlay = null;
		return false;
	}

	public virtual IEnumerator Activate()
	{
		yield break;
	}

	public virtual IEnumerator ActivateStartSkill()
	{
		yield break;
	}

	public bool CanActivate()
	{
		return m_progress >= m_skillData.tileNum;
	}

	public float GetProgress()
	{
		return m_skillData.tileNum <= 0 ? 1f : (float)m_progress / m_skillData.tileNum;
	}

	public void DecreaseSkillResource()
	{
		m_progress = 0;
	}

	public void Reset()
	{
		m_progress = 0;
	}

	/// <summary>
	/// Charges by the colored tiles cleared.
	/// </summary>
	public void MatchProgress(List<Tile> matchedTiles)
	{
		MatchProgress(TileKind.normal, TileColorInfo.none, matchedTiles.FindAll(x => x.IsMatchable()).Count);
	}

	public void MatchProgress(TileKind kind, TileColorInfo colorInfo, int matchedCount)
	{
		m_progress = System.Math.Min(m_progress + matchedCount, System.Math.Max(m_skillData.tileNum, 0));
	}
}
