/*
 * Grows or shrinks a particle effect over m_time seconds each time it is enabled. OnEnable resets
 * the start size, emission rate and shape radius, and Update interpolates all three toward their
 * end values. A DisableAfterTime on the same object is given the same duration.
 */
using UnityEngine;

public class ParticleNova : MonoBehaviour {
    public ParticleSystem m_particleSystem;

    public float m_startScale;
    public float m_randomScaleMultiplier;
    public float m_endScale;

    public float m_startEmitter;
    public float m_endEmitter;

    public float m_startRadius;
    public float m_endRadius;

    public float m_time;

    float m_totalElapsedTime;

	public ParticleNova () {}

	void Initialize () {
		if (m_particleSystem == null) {
			m_particleSystem = this.GetComponent<ParticleSystem>();
		}

		m_particleSystem.startSize = m_startScale;
		var emission = m_particleSystem.emission;
		emission.rate = new ParticleSystem.MinMaxCurve()
		{ 
			constantMin = m_startEmitter, 
			constantMax = m_startEmitter 
		};

		var shape = m_particleSystem.shape;
		shape.radius = m_startRadius;
            

		m_totalElapsedTime =  0;

		DisableAfterTime disableAfreTime = this.GetComponent<DisableAfterTime>();
		if (disableAfreTime != null) {
			disableAfreTime.m_time = m_time;
		}
	}

	void OnEnable () {
		Initialize ();
	}

	void Update () {
		m_totalElapsedTime += Time.deltaTime;
		
		// Mathf.Lerp clamps t to 0..1, so the end values hold once m_time has passed. For example,
		// with m_time 2 and 1 s elapsed, a start size of 1 and an end size of 3 give size 2.
		float t = m_totalElapsedTime / m_time;
		
		m_particleSystem.startSize = Mathf.Lerp(m_startScale, m_endScale, t);
		{
			var emission = m_particleSystem.emission;
			float value = Mathf.Lerp(m_startEmitter, m_endEmitter, t);
			emission.rate = new ParticleSystem.MinMaxCurve()
			{ 
				constantMin = value, 
				constantMax = value
			};
		}
		{
			var shape = m_particleSystem.shape;
			shape.radius = Mathf.Lerp(m_startRadius, m_endRadius, t);
		}
	}
}
