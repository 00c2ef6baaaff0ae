/*
 * Gathers every skill-targetable wrapper, tile and underlay into three lists, leaving a list null
 * when its layer has none. Returns false when all three are empty. When targetNum is positive, it
 * then discards random entries until exactly targetNum remain across the three lists. If there are
 * already that few, it keeps them all.
 */
using System.Collections.Generic;

public class RemoveRandomTile : Skill
{
    public RemoveRandomTile(SkillData skillData) : base(skillData)
    {
    }

    public override AffectTo Target()
    {
        return AffectTo.TileRandom;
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

        foreach (TileWrapper wrapper in tileBoard.m_tileWrappers)
        {
            if (wrapper == null)
            {
                continue;
            }

            if (!Tile.IsTargetBySkill(wrapper.m_kind))
            {
                continue;
            }

            if (tileWrapper == null)
            {
                tileWrapper = new List<TileWrapper>();
            }

            tileWrapper.Add(wrapper);
        }

        foreach (Tile tile in tileBoard.m_tiles)
        {
            if (tile == null)
            {
                continue;
            }

            if (!tile.IsTargetBySkill())
            {
                continue;
            }

            if (tileList == null)
            {
                tileList = new List<Tile>();
            }

            tileList.Add(tile);
        }

        foreach (TileUnderlay underlay in tileBoard.m_tileUnderlays)
        {
            if (underlay == null)
            {
                continue; 
            }

            if (!Tile.IsTargetBySkill(underlay.m_kind))
            {
                continue;
            }

            if (tileUnderlay == null)
            {
                tileUnderlay = new List<TileUnderlay>();
            }

            tileUnderlay.Add(underlay);
        }
        
        if (tileList == null && tileUnderlay == null && tileWrapper == null)
        {
            return false;
        }

        // Null lists count as 0, so the sums below work when a layer is missing.
        int tileCount = (tileList == null) ? 0 : tileList.Count;
        int wrapperCount = (tileWrapper == null) ? 0 : tileWrapper.Count;
        int underlayCount = (tileUnderlay == null) ? 0 : tileUnderlay.Count;

        if (tileCount + wrapperCount + underlayCount == 0)
        {
            return false;
        }

        if (m_skillData.targetNum > 0)
        {
            // Each pass draws one index over the three lists laid end to end: tiles, then
            // wrappers, then underlays. With 5 tiles, 2 wrappers and 1 underlay, index 6 removes
            // the second wrapper. Every remaining entry is equally likely, so the survivors form a
            // uniform random subset, and an emptied list can no longer be hit.
            while (m_skillData.targetNum < tileCount + wrapperCount + underlayCount)
            {
                int randomIndex = UnityEngine.Random.Range(0, tileCount + wrapperCount + underlayCount);

                if (0 <= randomIndex && randomIndex < tileCount)
                {
                    tileList.RemoveAt(randomIndex);
                    tileCount = tileList.Count;
                }
                else if (tileCount <= randomIndex && randomIndex < tileCount + wrapperCount)
                {
                    tileWrapper.RemoveAt(randomIndex - tileCount);
                    wrapperCount = tileWrapper.Count;
                }
                else
                {
                    tileUnderlay.RemoveAt(randomIndex - tileCount - wrapperCount);
                    underlayCount = tileUnderlay.Count;
                }
            }
        }

        return true; 
    }
}
