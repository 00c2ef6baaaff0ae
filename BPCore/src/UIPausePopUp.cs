/*
 * Pause popup for a running stage. Opening it freezes game time by setting Time.timeScale to 0,
 * and Close and Retry set it back to 1. A flag that is reset on each Open lets only the first of
 * Play On, Retry or Quit act, so a double tap cannot start two exits. Retry and Quit end the stage
 * through GameManager.GameQuit. In its callback they show a life-loss effect and sound unless
 * unlimited life is still running, wait 2 seconds for it (0 otherwise), and count a play for ads
 * before moving on. The BGM and sound toggles flip SoundManager, refresh their check marks and
 * save the settings.
 */
using UnityEngine;
using PelbeLor.Library;
using BPCore.Data;
using System;
using BPProtocol;

public class UIPausePopUp : UIPopupBase
{
	Animator m_animator;
	
	/// <summary>
	/// Check-mark objects for the two toggles, looked up by child path in Initialize.
	/// </summary>
	GameObject m_bgmCheck;
	GameObject m_soundCehck;

	/// <summary>
	/// Set by the first exit button pressed and cleared on every Open.
	/// </summary>
	bool m_alreadyButtonPressed;

	public override void Initialize()
	{
		// The child paths must match the hierarchy exactly; if Find returns null, the .gameObject
		// access throws.
		m_bgmCheck = transform.Find("BGM/Chcek").gameObject;
		m_soundCehck = transform.Find("SOUND/Chcek").gameObject;
		SetBGMButton();
		SetSoundButton();
		m_animator = GetComponent<Animator>();
	}

	void SetSoundButton()
	{
		m_soundCehck.SetActive(TMonoSingleton<SoundManager>.Instance.IsFXOn());
	}

	void SetBGMButton()
	{
		m_bgmCheck.SetActive(TMonoSingleton<SoundManager>.Instance.IsBGMOn());
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kPausePopUp;
	}

	public override void Open()
	{
		base.Open();

		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);

		// Zero time scale stops time-scaled gameplay while the popup is up.
		Time.timeScale = 0f;

		m_alreadyButtonPressed = false;
	}

	public override void Close()
	{
		ClosePopUp(m_animator);

		Time.timeScale = 1.0f;
	}

	public void OnClickPlayOn()
	{
		if (m_alreadyButtonPressed)
			return;

		m_alreadyButtonPressed = true;
		Close();
	}

	public void OnClickRetry()
	{
		if (m_alreadyButtonPressed)
			return;

		m_alreadyButtonPressed = true;

		ClosePopUp(m_animator);
		Time.timeScale = 1.0f;

		// Quits the stage with true for a retry. After the effect delay, the stage popup opens.
		TMonoSingleton<GameManager>.Instance.GameQuit(true, () => {
			float showEffectWaitTime = 0f;
			// The effect and the 2-second wait happen only when unlimited life ran out before the
			// server's current time, that is, when a life is spent.
			if (ClientDataManager.Instance.UnlimitedLife < TimeUtility.ServerBaseUtcNow)
			{
				GameObject obj = TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.AppleDecreaseEffect, new Vector3(0.0f, 160f, 0.0f));

				TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SFXResultFail);

				showEffectWaitTime = 2.0f;
			}

			TMonoSingleton<GameManager>.Instance.StartCoroutine(BPUtillity.SleepEndEvent(() =>
			{
				// Each exit counts as one play for the interstitial ad check.
				TMonoSingleton<ADManager>.Instance.PlayADCount++;
				TMonoSingleton<ADManager>.Instance.checkInterstitial();
				TMonoSingleton<UIManager>.Instance.Open(UIType.kStagePopup);

			}, showEffectWaitTime));
		});
	}

	public void OnClickQuit()
	{
		if (m_alreadyButtonPressed)
			return;

		m_alreadyButtonPressed = true;
		Close();
		// With no stage-editor manager this is a normal game. Otherwise the else branch loads the
		// StageEditor scene.
		if (TMonoSingleton<EditorStageDataManager>.Instance == null)
		{
			TMonoSingleton<UIManager>.Instance.ClearPopUpList();
			TMonoSingleton<GameManager>.Instance.GameQuit(false, () => {
				float showEffectWaitTime = 0f;
				if (ClientDataManager.Instance.UnlimitedLife < TimeUtility.ServerBaseUtcNow)
				{
					showEffectWaitTime = 2.0f;
					GameObject obj = TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.AppleDecreaseEffect, new Vector3(0.0f, 160f, 0.0f));

					TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SFXResultFail);
				}
				TMonoSingleton<GameManager>.Instance.StartCoroutine(BPUtillity.SleepEndEvent(() =>
				{
					TMonoSingleton<ADManager>.Instance.PlayADCount++;
					TMonoSingleton<ADManager>.Instance.checkInterstitial();

					// The return scene depends on the stage type. For ranking stages, the map data
					// is fetched before the scene changes.
					if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kEvent)
					{
						TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kEventStage, null, false, SceneTransitionAnimationType.kFadeInOut);
					}
					else if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kRanking)
					{
						TMonoSingleton<BPNetworkManager>.Instance.GetRankingMapData(() =>
						{
							TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kWeelkyRank, null, false, SceneTransitionAnimationType.kFadeInOut);
						});
					}
					else
					{
						TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain, null, false, SceneTransitionAnimationType.kFadeInOut);
					}

				}, showEffectWaitTime));
			});
		}
		else
		{
			TMonoSingleton<UIManager>.Instance.ClearPopUpList();
			// The loading overlay covers the wait before the editor scene loads.
			TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);
			float showEffectWaitTime = 0f;
			if (ClientDataManager.Instance.UnlimitedLife < DateTime.UtcNow)
			{
				GameObject obj = TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.AppleDecreaseEffect, new Vector3(0.0f, 160f, 0.0f));

				TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SFXResultFail);

				showEffectWaitTime = 2.0f;
			}
			TMonoSingleton<GameManager>.Instance.StartCoroutine(BPUtillity.SleepEndEvent(() =>
			{
				Application.LoadLevelAsync("StageEditor");
			}, showEffectWaitTime));
		}
	}

	public void OnClickBGM()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched, true);
		TMonoSingleton<SoundManager>.Instance.SetBGM(!TMonoSingleton<SoundManager>.Instance.IsBGMOn());
		SetBGMButton();
		// Persists the new sound setting right after each toggle.
		ClientDataManager.Instance.SaveSettingValue();
	}

	public void OnClickFX()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched, true);
		TMonoSingleton<SoundManager>.Instance.SetFX(!TMonoSingleton<SoundManager>.Instance.IsFXOn());
		SetSoundButton();
		ClientDataManager.Instance.SaveSettingValue();
	}

}
