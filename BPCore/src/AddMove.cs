/*
 * Runs the move-granting skill as a coroutine. Character animation, background effect and sound
 * come first. After half a second, a trail flies from the top character slot to the
 * remaining-moves display. After a second half-second wait, m_skillData.targetNum moves are added
 * through GameManager.AddMove. ActivateStartSkill and Activate run the same sequence, and Activate
 * also refreshes the skill slot, game goal and star rating afterwards.
 */
using System.Collections;
using UnityEngine;
using PelbeLor.Library;
using DG.Tweening;

public class AddMove : Skill
{
    public AddMove(SkillData skillData) : base(skillData)
    {
    }

    public override AffectTo Target()
    {
        return AffectTo.Etc;
    }

    public override bool IsDestroySkill()
    {
        return false;
    }

    public override IEnumerator ActivateStartSkill()
    {
        UIGame uiGame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;

        GameManager.Instance.PlayCharacterAnimation(AnimatorHash.Use);

        if (uiGame != null)
        {
            EffectManager.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect, uiGame.m_topCharacterSlot.GetSlotTransform()); 
        }

        SoundManager.Instance.PlayFX(SoundType.UISkillUsed);
        // Clears the Worry animator flag when the move count after the bonus would exceed 5. For
        // example, 3 remaining plus a targetNum of 3 gives 6 and clears it, while 2 plus 3 gives 5
        // and leaves it as it was.
        if (GameManager.Instance.m_clearConditionChecker.RemainMoves + m_skillData.targetNum > 5)
        {
            GameManager.Instance.SetCharacterAnimationBool(AnimatorHash.Worry, false);
        }

        yield return Yielders.WaitForSeconds(0.5f);

        UnityEngine.Vector3 remainUIPosition = uiGame.GetRemainMovePos();

        GameObject effect = EffectManager.Instance.ShowEffect(EffectType.SkillTrailEffect, uiGame.m_topCharacterSlot.GetSlotTransform());

		// The tween lasts 0.5 seconds, the same as the wait that follows. The callback captures
		// effect, so it can spawn the hit effect where the trail stopped and then send it Disable.
		effect.transform.DOMove(remainUIPosition, 0.5f).OnComplete(() =>
        {
            EffectManager.Instance.ShowEffect(EffectType.SkillTargetEffect, effect.transform); 
            effect.SendMessage("Disable");
            
        });
        SoundManager.Instance.PlayFX(SoundType.UISkillApplied);
        yield return Yielders.WaitForSeconds(0.5f);

        GameManager.Instance.AddMove(m_skillData.targetNum);
    }

    public override IEnumerator Activate()
    {
        UIGame uiGame = UIManager.Instance.GetUI(UIType.kGame) as UIGame;

        GameManager.Instance.PlayCharacterAnimation(AnimatorHash.Use);

        if (uiGame != null)
        {
            EffectManager.Instance.ShowEffect(EffectType.SkillUseBackgroundEffect, uiGame.m_topCharacterSlot.GetSlotTransform()); 
        }

        SoundManager.Instance.PlayFX(SoundType.UISkillUsed);
        if (GameManager.Instance.m_clearConditionChecker.RemainMoves + m_skillData.targetNum > 5)
        {
            GameManager.Instance.SetCharacterAnimationBool(AnimatorHash.Worry, false);
        }

        yield return Yielders.WaitForSeconds(0.5f);

        UnityEngine.Vector3 remainUIPosition = uiGame.GetRemainMovePos();

        GameObject effect = EffectManager.Instance.ShowEffect(EffectType.SkillTrailEffect, uiGame.m_topCharacterSlot.GetSlotTransform());

        effect.transform.DOMove(remainUIPosition, 0.5f).OnComplete(() =>
        {
            EffectManager.Instance.ShowEffect(EffectType.SkillTargetEffect, effect.transform); 
            effect.SendMessage("Disable");

        });
        SoundManager.Instance.PlayFX(SoundType.UISkillApplied);
        yield return Yielders.WaitForSeconds(0.5f);

        // Moves are added only after both waits, so the UI refresh below reads the new count.
        GameManager.Instance.AddMove(m_skillData.targetNum);

        if (uiGame != null)
        {
            uiGame.UpdateSkill(this);
            uiGame.UpdateGameGoal(TileKind.none, TileColorInfo.none);
            uiGame.UpdateStarRate();
        }
    }
}
