using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// Applies the frame rate for the current scene's quality and tells whether effects are shown.
/// </summary>
public class QualityManager : TMonoSingleton<QualityManager>
{
	private const int m_kDefaultFrameRate = 30;
	private const int m_kHighFrameRate = 60;

	private Quality m_quality = Quality.Default;

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	/// <summary>
	/// Only High runs at 60 frames per second; Default and Low run at 30.
	/// </summary>
	public void ApplyFramerate(Quality quality)
	{
		m_quality = quality;
		Application.targetFrameRate = quality == Quality.High ? m_kHighFrameRate : m_kDefaultFrameRate;
	}

	public bool IsEffectOn()
	{
		return m_quality != Quality.Low;
	}
}
