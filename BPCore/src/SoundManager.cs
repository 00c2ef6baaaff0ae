using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// Plays background music and sound effects by SoundType. Music and effects are switched on and
/// off separately, and both settings are kept in PlayerPrefs.
/// </summary>
public class SoundManager : TMonoSingleton<SoundManager>
{
	private const string m_kBGMKey = "SoundBGMOn";
	private const string m_kFXKey = "SoundFXOn";
	private const string m_kSoundPath = "Sounds/{0}";

	private AudioSource m_bgmSource;
	private AudioSource m_fxSource;
	private SoundType m_currentBGM = SoundType.None;
	private Dictionary<SoundType, AudioClip> m_clipDict = new Dictionary<SoundType, AudioClip>();

	public override void Initialize()
	{
		m_bgmSource = gameObject.AddComponent<AudioSource>();
		m_bgmSource.loop = true;
		m_bgmSource.mute = !IsBGMOn();
		m_fxSource = gameObject.AddComponent<AudioSource>();
	}

	public override void Destroy()
	{
	}

	public bool IsBGMOn()
	{
		return PlayerPrefs.GetInt(m_kBGMKey, 1) == 1;
	}

	public bool IsFXOn()
	{
		return PlayerPrefs.GetInt(m_kFXKey, 1) == 1;
	}

	public void SetBGM(bool isOn)
	{
		PlayerPrefs.SetInt(m_kBGMKey, isOn ? 1 : 0);
		PlayerPrefs.Save();
		m_bgmSource.mute = !isOn;
	}

	public void SetFX(bool isOn)
	{
		PlayerPrefs.SetInt(m_kFXKey, isOn ? 1 : 0);
		PlayerPrefs.Save();
		if (!isOn)
			m_fxSource.Stop();
	}

	/// <summary>
	/// With keepIfSame, music that is already playing goes on from where it is.
	/// </summary>
	public void PlayBGM(SoundType type, bool keepIfSame = true)
	{
		if (keepIfSame && m_currentBGM == type && m_bgmSource.isPlaying)
			return;

		m_currentBGM = type;
		m_bgmSource.clip = getClip(type);
		m_bgmSource.Play();
	}

	/// <summary>
	/// Normal is full volume; the other values are decibels below it.
	/// </summary>
	public void ChangeBGMVolume(SoundVolumeStandard standard)
	{
		m_bgmSource.volume = Mathf.Pow(10f, (int)standard / 20f);
	}

	public void PlayFX(SoundType type, bool ignorePause = false)
	{
		if (!IsFXOn())
			return;

		m_fxSource.ignoreListenerPause = ignorePause;
		m_fxSource.PlayOneShot(getClip(type));
	}

	private AudioClip getClip(SoundType type)
	{
		AudioClip clip;
		if (!m_clipDict.TryGetValue(type, out clip))
		{
			clip = Resources.Load<AudioClip>(string.Format(m_kSoundPath, type));
			m_clipDict.Add(type, clip);
		}
		return clip;
	}
}
