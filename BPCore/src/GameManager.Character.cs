/*
 * Adds character-animation and skill-trail helpers to the GameManager singleton. The two animator
 * helpers forward a hash to m_characterAnimator and do nothing while it is null, so skills can
 * call them at any time. ShootCharacterToTiles plays the applied sound once. Then, for each tile,
 * wrapper or underlay it receives, it spawns a trail at the leader slot that travels to that
 * object in half a second and is then disabled. MakeTile waits that same half second before
 * refreshing the tiles.
 */
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;
using DG.Tweening;
using BPCore.Logic;

public partial class GameManager : TMonoSingleton<GameManager>
{
    public static readonly int MinimumItemCount = 5;
    public static readonly int MissileMinCount = 5;
    public static readonly int MissileMaxCount = 6;
    public static readonly int BombMinCount = 7;
    public static readonly int BombMaxCount = 8;
    public static readonly int ColorCubeMinCount = 9;

    public static readonly int MissileSpeed = 1000;

    public enum DestroyResult
    {
        None,
        Fail,
        Success,
        SuccessWithClearCondition
    }

    public void PlayCharacterAnimation(int animationHash)
    {
        if (m_characterAnimator == null)
        {
            return;
        }

        m_characterAnimator.Play(animationHash);
    }

    public void SetCharacterAnimationBool(int animatorHash, bool value)
    {
        if (m_characterAnimator == null)
        {
            return;
        }

        m_characterAnimator.SetBool(animatorHash, value);
    }

    /// <summary>
    /// Sets one bool on the Animator of each tile's linked object, skipping null tiles and tiles
    /// with no linked object.
    /// </summary>
    private void SetAnimatorParamToTiles(List<Tile> tiles, int animatorHash, bool value)
    {
        foreach (Tile tile in tiles)
        {
            if (tile == null)
            {
                continue;
            }

            if (tile.m_linkedGameObject == null)
            {
                continue;
            }

            Animator tileAnimator = tile.m_linkedGameObject.GetComponent<Animator>();
            tileAnimator.SetBool(animatorHash, value);
        }
    }

    public void ShootCharacterToTiles(List<Tile> tiles, List<TileWrapper> wrapperTiles, List<TileUnderlay> underlayTiles)
    {
        SoundManager.Instance.PlayFX(SoundType.UISkillApplied);

        // Any of the three lists may be null and is then skipped, so callers pass null for layers
        // they do not touch. One trail is spawned per element, so 10 tiles give 10 trails.
        if (tiles != null)
        {
            foreach (Tile tile in tiles)
            {
                UIGame ui = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
                GameObject effect = EffectManager.Instance.ShowEffect(EffectType.SkillTrailEffect, ui.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));

                // Each iteration's lambda captures its own effect variable, so every tween
                // disables the trail it moved once it arrives after 0.5 seconds.
                effect.transform.DOMove(tile.m_linkedGameObject.transform.position, 0.5f).OnComplete(() =>
                {
                    effect.SendMessage("Disable");
                });
            }
        }

        if (wrapperTiles != null)
        {
            foreach (TileWrapper tile in wrapperTiles)
            {
                UIGame ui = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
                GameObject effect = EffectManager.Instance.ShowEffect(EffectType.SkillTrailEffect, ui.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));

                effect.transform.DOMove(tile.m_linkedGameObject.transform.position, 0.5f).OnComplete(() =>
                {
                    effect.SendMessage("Disable");
                });
            }
        }

        if (underlayTiles != null)
        {
            foreach (TileUnderlay tile in underlayTiles)
            {
                UIGame ui = UIManager.Instance.GetUI(UIType.kGame) as UIGame;
                GameObject effect = EffectManager.Instance.ShowEffect(EffectType.SkillTrailEffect, ui.m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader));

                effect.transform.DOMove(tile.m_linkedGameObject.transform.position, 0.5f).OnComplete(() =>
                {
                    effect.SendMessage("Disable");
                });
            }
        }
    }

}
