/*
 * Picks wrappers whose kind equals the skill's target kind, which must itself be a wrapper kind or
 * the method returns false with every list null. Up to targetNum are drawn at random without
 * repeats, or all of them when targetNum is not positive. Only the wrapper list is filled, and
 * true is returned even when none matched.
 */
using System.Collections.Generic;

public class RemoveWrapper : Skill
{
    public RemoveWrapper(SkillData skillData) : base(skillData)
    {
    }

    public override AffectTo Target()
    {
        return AffectTo.TileWrapper;
    }

    public override bool IsDestroySkill()
    {
        return true;
    }

    public override bool ActivateForAll(TileBoard tileBoard, out List<Tile> tileList, out List<TileWrapper> tileWrapper, out List<TileUnderlay> tileUnderlay)
    {
        tileList = null;
        tileWrapper = null;
        tileUnderlay = null;

        if (!Tile.IsWrapperTileKind(m_skillData.targetTile))
        {
            return false;
        }

        List<TileWrapper> tempTileWrapper = new List<TileWrapper>();
        
        foreach (TileWrapper wrapper in tileBoard.m_tileWrappers)
        {
            if (wrapper == null)
            {
                continue;
            }

            if (wrapper.m_kind != m_skillData.targetTile)
            {
                continue;
            }

            tempTileWrapper.Add(wrapper);
        }

        // Pick tile with m_targetNum 
        if (m_skillData.targetNum > 0)
        {
            tileWrapper = new List<TileWrapper>();

            // Each pick is removed from the candidates, so no wrapper is chosen twice. The loop
            // ends early once none remain.
            while (tileWrapper.Count < m_skillData.targetNum)
            {
                if (tempTileWrapper.Count == 0)
                {
                    break;
                }

                TileWrapper wrapper = tempTileWrapper[UnityEngine.Random.Range(0, tempTileWrapper.Count)];
                tempTileWrapper.Remove(wrapper);
                tileWrapper.Add(wrapper);
            }
        }
        else
        {
            // All wrappers of the target kind
            tileWrapper = tempTileWrapper;
        }

        UIGame uiGame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
        if (uiGame != null)
        {
            uiGame.UpdateSkill(this);
        }

        return true;
    }
}
