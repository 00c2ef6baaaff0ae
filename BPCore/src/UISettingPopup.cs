using UnityEngine;
using PelbeLor.Library;

/// <summary>
/// The settings popup: the language list, applied only when the player confirms, and the account
/// info panel.
/// </summary>
public class UISettingPopup : UIPopupBase
{
	[SerializeField]
	private LanguagePanel m_languagePanel;
	[SerializeField]
	private AccountInfoPanel m_accountInfoPanel;

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kSetting;
	}

	public override void Initialize()
	{
		m_languagePanel.Initialize();
		m_isInitialized = true;
	}

	public override void Open()
	{
		checkInitialize();
		base.Open();

		// A choice left unconfirmed last time is dropped, so the list shows the current language.
		m_languagePanel.RevertLanguage();
		m_languagePanel.SetCurrentLanguage();
		m_accountInfoPanel.Close();
	}

	public override void Close()
	{
		ClosePopUp(null);
		gameObject.SetActive(false);
	}

	public void OnClickConfirm()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		m_languagePanel.ApplyLanguage();
		Close();
	}

	public void OnClickCancel()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		Close();
	}

	public void OnClickAccountInfo()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		m_accountInfoPanel.Open();
	}

	public void OnClickCloseAccountInfo()
	{
		m_accountInfoPanel.Close();
	}
}
