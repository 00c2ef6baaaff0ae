/*
 * Keeps effect prefabs assigned in the inspector and indexes them by EffectType, so callers look
 * effects up by key instead of by field. Initialize adds each prefab field to m_effects under the
 * EffectType value of the same name, and TryGetResources reads from that dictionary. Initialize
 * must therefore run once before any lookup; EffectManager instantiates this object from a prefab
 * and calls Initialize right away. A lookup yields null for a type that was never registered, or
 * whose field was left unassigned.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Must sit on the root of the Prefabs/EffectBox resource, because EffectManager finds it with
/// GetComponent on the instantiated root.
/// </summary>
public class EffectBox : MonoBehaviour 
{
	/// <summary>
	/// A default explosion plus one per element. Each has its own key, so the caller picks the
	/// element by passing the matching EffectType.
	/// </summary>
	public GameObject DefaultExplosion;
	public GameObject FireBlockExplosion;
	public GameObject WaterBlockExplosion;
	public GameObject WindBlockExplosion;
	public GameObject GroundBlockExplosion;
	public GameObject LightBlockExplosion;
	public GameObject DarkBlockExplosion;

	/// <summary>
	/// Where a name has both an Explosion and an Animation form, they are separate entries, and
	/// each must be looked up and shown on its own.
	/// </summary>
	public GameObject NormalExplosion;
	public GameObject Missile;
	public GameObject BombExplosion;
	public GameObject MissileMissileAnimation;
	public GameObject SuperBombExplosion;
	public GameObject SuperBombAnimation;
	public GameObject BombMissile;
	public GameObject BombMissileAnimation;
	/// <summary>
	/// Inside this class the name Light resolves to this field, not to the UnityEngine.Light type.
	/// Any use of that type here needs the full name.
	/// </summary>
	public GameObject Light;
	public GameObject LightningSource;
	public GameObject TrailParticle;
	public GameObject SuperNova;
	/// <summary>
	/// Numbered fields such as SuperNovaLightning1 and SuperNovaLightning2 map to different keys.
	/// Nothing here chooses between them; the caller picks the number.
	/// </summary>
	public GameObject SuperNovaLightning1;
	public GameObject SuperNovaLightning2;
	public GameObject BubbleExplosion;
	public GameObject Icemoke1;
	public GameObject Icemoke2;
	public GameObject FlyingToast;
	public GameObject ToasterOverlayAnimation;
	public GameObject TimebombExplosion;
	public GameObject FlyingBeachball;
	public GameObject FlyingBubble;
	public GameObject SiloSmoke;
	public GameObject ScoreEffect;
	public GameObject TeleportEffect;
	public GameObject MultiLifeTileExplosion;
	public GameObject MagicBoxExplosion;
	public GameObject DefaultWrapperExplosion;
	/// <summary>
	/// The Decrease, Flying and Explosion stages are three separate entries, each shown by its own
	/// call.
	/// </summary>
	public GameObject BigMultilayeredObjectDecrease;
	public GameObject BigMultilayeredObjectFlying;
	public GameObject BigMultilayeredObjectExplosion;
	public GameObject NormalLightObjectExplosion;
	public GameObject IceExplosion;
	public GameObject SinglelayeredHeavyObjectExplosion;
	/// <summary>
	/// Named variants of SinglelayeredHeavyObjectExplosion, each with its own key. Adding a variant
	/// takes a new field, a new EffectType value and a new Add line in Initialize.
	/// </summary>
	public GameObject SinglelayeredHeavyObjectExplosionMyMelody;
	public GameObject SinglelayeredHeavyObjectExplosionKeroppi;
	public GameObject SinglelayeredHeavyObjectExplosionTuxedoSam;
	public GameObject SinglelayeredHeavyObjectExplosionXO;
	public GameObject SinglelayeredHeavyObjectExplosionPurin;
	public GameObject SinglelayeredHeavyObjectExplosionKitty;

	public GameObject DurableLightObjectExplosion;
	public GameObject MergeObjectExplosion;
	/// <summary>
	/// The numbered variants 1 to 3 are separate keys; the caller picks the index.
	/// </summary>
	public GameObject MultilayeredLightObjectExplosion1;
	public GameObject MultilayeredLightObjectExplosion2;
	public GameObject MultilayeredLightObjectExplosion3;
	/// <summary>
	/// In-game item effects. CupidTrailParticle is registered apart from the generic TrailParticle,
	/// so the two are looked up separately.
	/// </summary>
	public GameObject IngameItemHammer;
	public GameObject IngameItemCupid;
	public GameObject IngameItemMagicHat;
	public GameObject IngameItemMirrorBall;
	public GameObject IngameItemRandomItem;
	public GameObject CupidTrailParticle;
	public GameObject NormalTileToItem;
	public GameObject UnderlayerExplosion;
	public GameObject Change;
	public GameObject MultilayeredHeavyObjectExplosion;
	/// <summary>
	/// Named variants of MultilayeredHeavyObjectExplosion, handled the same way as the
	/// single-layered set above.
	/// </summary>
	public GameObject MultilayeredHeavyObjectExplosionMyMelody;
	public GameObject MultilayeredHeavyObjectExplosionKeroppi;
	public GameObject MultilayeredHeavyObjectExplosionTuxedoSam;
	public GameObject MultilayeredHeavyObjectExplosionXO;
	public GameObject MultilayeredHeavyObjectExplosionPurin;
	public GameObject MultilayeredHeavyObjectExplosionKitty;

	public GameObject GoalEffect;
	/// <summary>
	/// The AfterBlackhole forms have keys of their own, separate from TrailParticle and GoalEffect.
	/// </summary>
	public GameObject TrailParticleAfterBlackhole;
	public GameObject GoalEffectAfterBlackhole;
	public GameObject AppleDecreaseEffect;
	public GameObject AwesomeEffect;
	
	public GameObject FlyingMissionObject;
	public GameObject FlyingMissionObjectArrived;
		
	public GameObject SkillUseBackgroundEffect;
	public GameObject SkillTrailEffect;
	public GameObject SkillTargetEffect;
	public GameObject OrbTrailParticle;
	public GameObject OrbExplosion;

	/// <summary>
	/// One score effect per element, in the same element order as the block explosions and the
	/// trail effects below.
	/// </summary>
	public GameObject DragonGetScoreEffectFire;
	public GameObject DragonGetScoreEffectWater;
	public GameObject DragonGetScoreEffectWind;
	public GameObject DragonGetScoreEffectGround;
	public GameObject DragonGetScoreEffectLight;
	public GameObject DragonGetScoreEffectDark;

	public GameObject TrailEffectFire;
	public GameObject TrailEffectWater;
	public GameObject TrailEffectWind;
	public GameObject TrailEffectGround;
	public GameObject TrailEffectLight;
	public GameObject TrailEffectDark;

	public GameObject StageClear;

	public GameObject LevelUpEffectInInventory;
	public GameObject LevelUpEffectInResult;

	public GameObject SpecialBlockCreateDuringMultiTileDelay;

	public GameObject LeaderBonusIngameEffect;

	public GameObject LeaderBonusGoalEffect;

	/// <summary>
	/// Public, and the Effects property returns this same instance, so a change through either one
	/// is seen by both. EffectManager keeps its own separate dictionaries.
	/// </summary>
	public Dictionary<EffectType, GameObject> m_effects = new Dictionary<EffectType, GameObject>();
	public Dictionary<EffectType, GameObject> Effects { get { return m_effects; } }

	/// <summary>
	/// Uses Dictionary.Add, so a second call throws ArgumentException at the first key,
	/// DefaultExplosion, and adds nothing more. Call it once per instance.
	/// </summary>
	public void Initialize()
	{
		// Unassigned fields are still added. The key then exists, but its value compares equal to
		// null, and TryGetResources hands that back.
		m_effects.Add(EffectType.DefaultExplosion, DefaultExplosion);
		m_effects.Add(EffectType.FireBlockExplosion, FireBlockExplosion);
		m_effects.Add(EffectType.WaterBlockExplosion, WaterBlockExplosion);
		m_effects.Add(EffectType.WindBlockExplosion, WindBlockExplosion);
		m_effects.Add(EffectType.GroundBlockExplosion, GroundBlockExplosion);
		m_effects.Add(EffectType.LightBlockExplosion, LightBlockExplosion);
		m_effects.Add(EffectType.DarkBlockExplosion, DarkBlockExplosion);

		m_effects.Add(EffectType.NormalExplosion, NormalExplosion);
		m_effects.Add(EffectType.Missile, Missile);
		m_effects.Add(EffectType.BombExplosion, BombExplosion);
		m_effects.Add(EffectType.MissileMissileAnimation, MissileMissileAnimation);
		m_effects.Add(EffectType.SuperBombExplosion, SuperBombExplosion);
		m_effects.Add(EffectType.SuperBombAnimation, SuperBombAnimation);
		m_effects.Add(EffectType.BombMissile, BombMissile);
		m_effects.Add(EffectType.BombMissileAnimation, BombMissileAnimation);
		m_effects.Add(EffectType.Light, Light);
		m_effects.Add(EffectType.LightningSource, LightningSource);
		m_effects.Add(EffectType.TrailParticle, TrailParticle);
		m_effects.Add(EffectType.SuperNova, SuperNova);
		m_effects.Add(EffectType.SuperNovaLightning1, SuperNovaLightning1);
		m_effects.Add(EffectType.SuperNovaLightning2, SuperNovaLightning2);

		m_effects.Add(EffectType.BubbleExplosion, BubbleExplosion);
		m_effects.Add(EffectType.Icemoke1, Icemoke1);
		m_effects.Add(EffectType.Icemoke2, Icemoke2);

		m_effects.Add(EffectType.FlyingToast, FlyingToast);
		m_effects.Add(EffectType.ToasterOverlayAnimation, ToasterOverlayAnimation);

		m_effects.Add(EffectType.TimebombExplosion, TimebombExplosion);
		m_effects.Add(EffectType.FlyingBeachball, FlyingBeachball);

		m_effects.Add(EffectType.FlyingBubble, FlyingBubble);

		m_effects.Add(EffectType.SiloSmoke, SiloSmoke);

		m_effects.Add(EffectType.ScoreEffect, ScoreEffect);

		m_effects.Add(EffectType.TeleportEffect, TeleportEffect);

		m_effects.Add(EffectType.MultiLifeTileExplosion, MultiLifeTileExplosion);

		m_effects.Add(EffectType.MagicBoxExplosion, MagicBoxExplosion);

		m_effects.Add(EffectType.DefaultWrapperExplosion, DefaultWrapperExplosion);

		m_effects.Add(EffectType.BigMultilayeredObjectDecrease, BigMultilayeredObjectDecrease);
		m_effects.Add(EffectType.BigMultilayeredObjectFlying, BigMultilayeredObjectFlying);
		m_effects.Add(EffectType.BigMultilayeredObjectExplosion, BigMultilayeredObjectExplosion);

		m_effects.Add(EffectType.NormalLightObjectExplosion, NormalLightObjectExplosion);
		m_effects.Add(EffectType.IceExplosion, IceExplosion);

		m_effects.Add(EffectType.SinglelayeredHeavyObjectExplosion, SinglelayeredHeavyObjectExplosion);
		m_effects.Add(EffectType.SinglelayeredHeavyObjectExplosionMyMelody, SinglelayeredHeavyObjectExplosionMyMelody);
		m_effects.Add(EffectType.SinglelayeredHeavyObjectExplosionKeroppi, SinglelayeredHeavyObjectExplosionKeroppi);
		m_effects.Add(EffectType.SinglelayeredHeavyObjectExplosionTuxedoSam, SinglelayeredHeavyObjectExplosionTuxedoSam);
		m_effects.Add(EffectType.SinglelayeredHeavyObjectExplosionXO, SinglelayeredHeavyObjectExplosionXO);
		m_effects.Add(EffectType.SinglelayeredHeavyObjectExplosionPurin, SinglelayeredHeavyObjectExplosionPurin);
		m_effects.Add(EffectType.SinglelayeredHeavyObjectExplosionKitty, SinglelayeredHeavyObjectExplosionKitty);

		m_effects.Add(EffectType.DurableLightObjectExplosion, DurableLightObjectExplosion);

		m_effects.Add(EffectType.MergeObjectExplosion, MergeObjectExplosion);

		m_effects.Add(EffectType.MultilayeredLightObjectExplosion1, MultilayeredLightObjectExplosion1);
		m_effects.Add(EffectType.MultilayeredLightObjectExplosion2, MultilayeredLightObjectExplosion2);
		m_effects.Add(EffectType.MultilayeredLightObjectExplosion3, MultilayeredLightObjectExplosion3);

		m_effects.Add(EffectType.IngameItemHammer, IngameItemHammer);
		m_effects.Add(EffectType.IngameItemCupid, IngameItemCupid);
		m_effects.Add(EffectType.IngameItemMagicHat, IngameItemMagicHat);
		m_effects.Add(EffectType.IngameItemMirrorBall, IngameItemMirrorBall);
		m_effects.Add(EffectType.IngameItemRandomItem, IngameItemRandomItem);
		m_effects.Add(EffectType.CupidTrailParticle, CupidTrailParticle);

		m_effects.Add(EffectType.NormalTileToItem, NormalTileToItem);

		m_effects.Add(EffectType.UnderlayerExplosion, UnderlayerExplosion);

		m_effects.Add(EffectType.Change, Change);

		m_effects.Add(EffectType.MultilayeredHeavyObjectExplosion, MultilayeredHeavyObjectExplosion);
		m_effects.Add(EffectType.MultilayeredHeavyObjectExplosionMyMelody, MultilayeredHeavyObjectExplosionMyMelody);
		m_effects.Add(EffectType.MultilayeredHeavyObjectExplosionKeroppi, MultilayeredHeavyObjectExplosionKeroppi);
		m_effects.Add(EffectType.MultilayeredHeavyObjectExplosionTuxedoSam, MultilayeredHeavyObjectExplosionTuxedoSam);
		m_effects.Add(EffectType.MultilayeredHeavyObjectExplosionXO, MultilayeredHeavyObjectExplosionXO);
		m_effects.Add(EffectType.MultilayeredHeavyObjectExplosionPurin, MultilayeredHeavyObjectExplosionPurin);
		m_effects.Add(EffectType.MultilayeredHeavyObjectExplosionKitty, MultilayeredHeavyObjectExplosionKitty);

		m_effects.Add(EffectType.GoalEffect, GoalEffect);
		m_effects.Add(EffectType.TrailParticleAfterBlackhole, TrailParticleAfterBlackhole);
		m_effects.Add(EffectType.GoalEffectAfterBlackhole, GoalEffectAfterBlackhole);
		m_effects.Add(EffectType.AppleDecreaseEffect, AppleDecreaseEffect);
		m_effects.Add(EffectType.AwesomeEffect, AwesomeEffect);

		m_effects.Add(EffectType.FlyingMissionObject, FlyingMissionObject);
		m_effects.Add(EffectType.FlyingMissionObjectArrived, FlyingMissionObjectArrived);

		m_effects.Add(EffectType.SkillUseBackgroundEffect, SkillUseBackgroundEffect);
		m_effects.Add(EffectType.SkillTrailEffect, SkillTrailEffect);
		m_effects.Add(EffectType.SkillTargetEffect, SkillTargetEffect);
		m_effects.Add(EffectType.OrbTrailParticle, OrbTrailParticle);
		m_effects.Add(EffectType.OrbExplosion, OrbExplosion);

		m_effects.Add(EffectType.DragonGetScoreEffectFire, DragonGetScoreEffectFire);
		m_effects.Add(EffectType.DragonGetScoreEffectWater, DragonGetScoreEffectWater);
		m_effects.Add(EffectType.DragonGetScoreEffectWind, DragonGetScoreEffectWind);
		m_effects.Add(EffectType.DragonGetScoreEffectGround, DragonGetScoreEffectGround);
		m_effects.Add(EffectType.DragonGetScoreEffectLight, DragonGetScoreEffectLight);
		m_effects.Add(EffectType.DragonGetScoreEffectDark, DragonGetScoreEffectDark);
	
		m_effects.Add(EffectType.TrailEffectFire, TrailEffectFire);
		m_effects.Add(EffectType.TrailEffectWater, TrailEffectWater);
		m_effects.Add(EffectType.TrailEffectWind, TrailEffectWind);
		m_effects.Add(EffectType.TrailEffectGround, TrailEffectGround);
		m_effects.Add(EffectType.TrailEffectLight, TrailEffectLight);
		m_effects.Add(EffectType.TrailEffectDark, TrailEffectDark);

		m_effects.Add(EffectType.StageClear, StageClear);

		m_effects.Add(EffectType.LevelUpEffectInInventory, LevelUpEffectInInventory);
		m_effects.Add(EffectType.LevelUpEffectInResult, LevelUpEffectInResult);

		m_effects.Add(EffectType.SpecialBlockCreateDuringMultiTileDelay, SpecialBlockCreateDuringMultiTileDelay);
		m_effects.Add(EffectType.LeaderBonusIngameEffect, LeaderBonusIngameEffect);

		// Last registration. A new prefab field needs its own Add here, or TryGetResources returns
		// null for its type.
		m_effects.Add(EffectType.LeaderBonusGoalEffect, LeaderBonusGoalEffect);

	}

	/// <summary>
	/// Returns null when the type has no entry or its prefab was left unassigned. EffectManager.Pop
	/// treats that as nothing to show.
	/// </summary>
	public GameObject TryGetResources(EffectType effectType)
	{
		GameObject result = null;
		m_effects.TryGetValue(effectType, out result);
		return result;
	}
}
