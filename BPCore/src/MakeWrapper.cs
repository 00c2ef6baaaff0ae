/*
 * Selects board tiles that currently have no wrapper, for a skill whose target kind must be a
 * wrapper kind. Selection is random without replacement up to targetNum, or every such tile when
 * targetNum is not positive. The game UI's skill, goal and star displays are refreshed before it
 * returns true.
 */
using System.Collections.Generic;

using PelbeLor.Library;

public class MakeWrapper : Skill
{
    public MakeWrapper(SkillData skillData) : base(skillData)
    {
    }

    public override AffectTo Target()
    {
        return AffectTo.TileNormal;
    }

    public override bool IsDestroySkill()
    {
        return false;
    }

    public override bool ActivateForAll(TileBoard tileBoard, out List<Tile> tileList, out List<TileWrapper> tileWrapper, out List<TileUnderlay> tileUnderlay)
    {
        tileWrapper = null;
        tileList = null;
        tileUnderlay = null;

        if (!Tile.IsWrapperTileKind(m_skillData.targetTile))
        {
            return false;
        }

        List<Tile> tempTileList = new List<Tile>();

        // Make normal tile list
        foreach (Tile tile in tileBoard.m_tiles)
        {
            if (tile == null)
            {
                continue;
            }

            // Wrappers are stored row-major, one cell per board position. A tile at row 2, column
            // 3 on a 9-column board checks index 21.
            if (tileBoard.m_tileWrappers[tile.m_row * tileBoard.Columns + tile.m_column] != null)
            {
                continue;
            }

            tempTileList.Add(tile);
        }

        // Pick normal tile with m_targetNum 
        if (m_skillData.targetNum > 0)
        {
            tileList = new List<Tile>();

            // Stops early when candidates run out, so fewer than targetNum tiles may come back.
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
            // All normal tiles 
            tileList = tempTileList;
        }

        UIGame uiGame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
        if (uiGame != null)
        {
            uiGame.UpdateSkill(this);
            uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
            uiGame.UpdateStarRate();
        }

        return true;
    }

}
