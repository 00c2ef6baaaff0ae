/*
 * Turns a chosen set of board tiles into the skill's target kind and colour. ActivateForAll builds
 * the candidate list and picks up to targetNum of them at random, or all of them when targetNum is
 * not positive. It credits the clear conditions with each tile's old state and then rewrites its
 * kind and colour in place. ActivateStartSkill runs that logic first and only then plays the
 * animation, trails and target effects. It refreshes each tile's sprite after the trails have had
 * their half second, so board data changes before the visuals do.
 */
using System.Collections;
using System.Collections.Generic;

using PelbeLor.Library;

public class MakeTile : Skill
{
    public MakeTile(SkillData skillData) : base(skillData)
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
        tileList = null;

        tileWrapper = null;
        tileUnderlay = null; 

        // Wrapper kinds and the big multilayered object are refused, returning false with every
        // out list left null.
        if (Tile.IsWrapperTileKind(m_skillData.targetTile) ||
            m_skillData.targetTile == TileKind.BigMultilayeredObject)
        {
            return false;  
        }

        List<Tile> tempTileList = new List<Tile>();

        // Make normal tile list
        foreach(Tile tile in tileBoard.m_tiles)
        {
            if (tile == null)
            {
                continue;
            }

            if (!tile.CanTransformBySkill())
            {
                continue; 
            }

            // When the target is a plain normal tile, tiles already of the target colour are
            // skipped. Only colour is compared here, not kind.
            if (m_skillData.targetTile == TileKind.normal 
                && m_skillData.targetColor == tile.m_colorInfo)
            {
                continue;   
            }

            tempTileList.Add(tile);

        }

        // Pick normal tile with m_targetNum 
        if (m_skillData.targetNum > 0)
        {
            tileList = new List<Tile>();

            // Draws without replacement, so no tile is chosen twice. The loop stops early when
            // candidates run out, so targetNum 5 with 3 candidates yields 3 tiles.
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

        foreach(Tile tile in tileList)
        { 
            // This check runs before the tile is rewritten, so the clear conditions are credited
            // with the tile's old kind and colour.
            if (GameManager.Instance.m_clearConditionChecker.NeedThisTile(tile))
            {
                GameManager.Instance.m_clearConditionChecker.AddMatchedTile(tile.m_kind, tile.m_colorInfo);
            }

            if (m_skillData.targetTile == TileKind.etc_missile)
            {
                // Random.Range with int bounds excludes the upper bound, so this is 0 or 1, giving
                // each missile direction an even chance.
                int missileRandomValue = UnityEngine.Random.Range(0, 2);

                if (missileRandomValue == 0)
                {
                    tile.m_kind = TileKind.special_horizontal; 
                }
                else
                {
                    tile.m_kind = TileKind.special_vertical; 
                }
                tile.m_colorInfo = TileColorInfo.none;
            }
            else if (m_skillData.targetTile == TileKind.special_bomb)
            {
                tile.m_kind = TileKind.special_bomb;
                tile.m_colorInfo = TileColorInfo.none;
            }
			else if (m_skillData.targetTile == TileKind.etc_randomSpecial)
			{
				// Values 0 to 99 split as 25% horizontal, 25% vertical and 45% bomb. The last 5%
				// (95 to 99) gives a colour cube, which gets a spawnable colour instead of none.
				int randomSpecial = UnityEngine.Random.Range(0, 100);

				if(0 <= randomSpecial && randomSpecial < 25)
				{
					tile.m_kind = TileKind.special_horizontal;
					tile.m_colorInfo = TileColorInfo.none;
				}
				else if (25 <= randomSpecial && randomSpecial < 50)
				{
					tile.m_kind = TileKind.special_vertical;
					tile.m_colorInfo = TileColorInfo.none;
				}
				else if (50 <= randomSpecial && randomSpecial < 95)
				{
					tile.m_kind = TileKind.special_bomb;
					tile.m_colorInfo = TileColorInfo.none;
				}
				else
				{
					tile.m_kind = TileKind.special_colorcube;
                    GameManager.Instance.GetRandomColorBasedOnSpawnableInfo(out tile.m_colorInfo);
				}
			}
            else
            {
                tile.m_kind = m_skillData.targetTile;
                tile.m_colorInfo = m_skillData.targetColor;

                // A random target colour is resolved per tile. Colour cubes draw from the
                // GameManager, while other kinds ask the current stage, passing the new kind.
                if (tile.m_colorInfo == TileColorInfo.random)
                {
                    if (tile.m_kind == TileKind.special_colorcube)
                    {
                        GameManager.Instance.GetRandomColorBasedOnSpawnableInfo(out tile.m_colorInfo);
                    }
                    else
                    {
                        GameManager.Instance.CurrentStage.GetRandomColorBasedOnSpawnableInfo(tile.m_kind, out tile.m_colorInfo);
                    }
                }
            }
        }

        UIGame uiGame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
        if (uiGame != null)
        {
            uiGame.UpdateSkill(this);
        }

        // Returns true even when no tile qualified; the list is then empty.
        return true; 
    }

    public override IEnumerator ActivateStartSkill()
    {
        UIGame uiGame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
        

        List<Tile> tileList;
        List<TileWrapper> wrapperList;
        List<TileUnderlay> underlayList;
        // If the selection is refused, nothing is animated or changed.
        if (!ActivateForAll(GameManager.Instance.m_tileBoard, out tileList, out wrapperList, out underlayList))
        {
            yield break; 
        }

        GameManager.Instance.PlayCharacterAnimation(AnimatorHash.Use);

        if (uiGame != null)
        {
            EffectManager.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect, uiGame.m_topCharacterSlot.GetSlotTransform());
        }

        yield return Yielders.WaitForSeconds(0.5f);
        
        GameManager.Instance.ShootCharacterToTiles(tileList, null, null); 

        yield return Yielders.WaitForSeconds(0.5f);

        foreach (Tile tile in tileList)
        {
            tile.m_linkedGameObject.GetComponent<TileView>().SetSpriteFor(tile);
            EffectManager.Instance.ShowEffect(EffectType.SkillTargetEffect, tile.m_linkedGameObject.transform); 
        }

        if (uiGame != null)
        {
            uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
        }
    }

}
