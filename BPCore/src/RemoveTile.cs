/*
 * Picks tiles that exactly match the skill's target kind and, unless the target colour is random,
 * its colour. Wrapper kinds are refused with false. Otherwise up to targetNum matches are drawn at
 * random without repeats, or all matches when targetNum is not positive. The skill UI is refreshed
 * and true is returned even if nothing matched.
 */
using System.Collections.Generic;

public class RemoveTile : Skill
{
    public RemoveTile(SkillData skillData) : base(skillData)
    {
    }

    public override AffectTo Target()
    {
        return AffectTo.TileNormal;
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

        if (Tile.IsWrapperTileKind(m_skillData.targetTile))
        {
            return false;  
        }

        List<Tile> tempTileList = new List<Tile>();

        // Make tile list with kind and color 
        foreach (Tile tile in tileBoard.m_tiles)
        {
            if (tile == null)
            {
                continue;
            }

            if (tile.m_kind != m_skillData.targetTile)
            {
                continue; 
            }
            
            // A random target colour acts as a wildcard, so every tile of the target kind
            // qualifies whatever its colour.
            if (m_skillData.targetColor != TileColorInfo.random &&
                m_skillData.targetColor != tile.m_colorInfo)
            {
                continue;
            }

            tempTileList.Add(tile);
        }

        
        // Pick tile with m_targetNum 
        if (m_skillData.targetNum > 0)
        {
            tileList = new List<Tile>();

            // Stops early when matches run out, so targetNum 4 with 2 matches returns 2.
            while (tileList.Count < m_skillData.targetNum)
            {
                if (tempTileList.Count == 0)
                {
                    break; 
                }

                Tile tile = tempTileList[UnityEngine.Random.Range(0, tempTileList.Count)];
                tempTileList.Remove(tile);
                tileList.Add(tile);
            }
        }
        else
        {
            // All tiles matching the condition
            tileList = tempTileList; 
        }

        UIGame uiGame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
        if (uiGame != null)
        {
            uiGame.UpdateSkill(this);
        }

        return true; 
    }
}
