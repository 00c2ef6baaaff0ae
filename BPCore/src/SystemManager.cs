using System;
using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// Forwards the device back key and the application pause state to whoever registered for them.
/// </summary>
public class SystemManager : TMonoSingleton<SystemManager>
{
	public event Action OnBackPressedCallback;
	private Action<bool> m_onApplicationPauseCallback;

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	public void SetOnApplicationPauseCallback(Action<bool> callback)
	{
		m_onApplicationPauseCallback = callback;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && OnBackPressedCallback != null)
			OnBackPressedCallback();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (m_onApplicationPauseCallback != null)
			m_onApplicationPauseCallback(pauseStatus);
	}
}
