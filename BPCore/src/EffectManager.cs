/*
 * Shows reusable effect instances chosen by EffectType. Initialize loads the EffectBox prefab
 * library and initializes it. Each ShowEffect overload gets an instance from Pop, restarts one
 * ParticleSystem on it, and the overloads that take a target move it there. Pop returns null while
 * the quality setting has effects off. Otherwise it reuses an inactive child under a parent made
 * once per type, or instantiates a new copy of the prefab there. An instance goes back into the
 * pool whenever something deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : PelbeLor.Library.TMonoSingleton<EffectManager> 
{
	public EffectBox m_effectBox;

	public Dictionary<EffectType, GameObject> m_effects = new Dictionary<EffectType, GameObject>();
	
	public Dictionary<EffectType, Transform> m_effectPools = new Dictionary<EffectType, Transform>();

	public override void Initialize()
	{
		// Must run before any ShowEffect call, since Pop reads prefabs from m_effectBox.
		GameObject effectBoxObject = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/EffectBox"));
		effectBoxObject.transform.SetParent(this.transform);

		m_effectBox = effectBoxObject.GetComponent<EffectBox>();
		m_effectBox.Initialize();
	}

	public override void Destroy()
	{
	}

	public virtual GameObject ShowEffect(EffectType effectType, Vector3 targetPosition)
	{
		GameObject effectObject = ShowEffect(effectType);

		// Null means effects are switched off or no prefab is registered, and the caller gets null
		// too.
		if (effectObject == null)
			return null;

		effectObject.transform.position = targetPosition;

		return effectObject;
	}

	public virtual GameObject ShowEffect(EffectType effectType, Transform targetTransform)
	{
		GameObject effectObject = ShowEffect(effectType);

		if (effectObject == null)
			return null;

		effectObject.transform.position = targetTransform.position;

		return effectObject;
	}

	public virtual GameObject ShowEffect(EffectType effectType)
	{
		GameObject effectObject = Pop(effectType);

		if (effectObject == null)
			return null;

		// Only the first ParticleSystem found, on the object itself or else among its children, is
		// rewound to zero and played.
		var particleSystem = effectObject.GetComponentInChildren<ParticleSystem>();
		
		if (particleSystem != null)
		{
			particleSystem.time = 0f;
			particleSystem.Play();
		}
		
		return effectObject;
	}

	private GameObject Pop(EffectType effectType)
	{
		var qualityManager = PelbeLor.Library.TMonoSingleton<QualityManager>.Instance;
		if (qualityManager.IsEffectOn() == false)
		{
			return null;
		}

		Transform effect = null;

		if(m_effectPools.TryGetValue(effectType, out effect) == false)
		{
			// Made on first use for each type and named after the enum value. Later calls find it
			// through m_effectPools.
			effect = new GameObject(effectType.ToString()).transform;
			effect.transform.SetParent(this.transform);
			m_effectPools.Add(effectType, effect);
		}

		// Active children are in use, so the first inactive child is reused.
		foreach(Transform obj in effect)
		{
			if (obj.gameObject.activeSelf == false)
			{
				obj.gameObject.SetActive(true);

				// Resets the pose a reused instance keeps from its last use. The positioned
				// ShowEffect overloads then overwrite the position.
				obj.transform.position = Vector3.zero;
				obj.transform.rotation = Quaternion.identity;
				obj.transform.localScale = Vector3.one;

				return obj.gameObject;
			}
		}

		GameObject prefab = m_effectBox.TryGetResources(effectType);
		if (prefab == null)
		{
			return null;
		}

		GameObject newObject = GameObject.Instantiate(prefab);
		newObject.transform.SetParent(effect);

		newObject.transform.position = Vector3.zero;
		newObject.transform.rotation = Quaternion.identity;
		newObject.transform.localScale = Vector3.one;

		return newObject;
	}
}
