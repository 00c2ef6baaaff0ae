/*
 * Terms agreement panel that needs both toggles on before the agree button can be used. Agreeing
 * hides the panel, saves TermAgree as 1 in PlayerPrefs and opens the nickname panel when
 * NicknameSet is still 0.
 */
using BPClient.Logic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public class TermPanel : MonoBehaviour
{
	[SerializeField]
	private Toggle m_agree1;
	[SerializeField]
	private Toggle m_agree2;
	[SerializeField]
	private Button m_agreeButton;
	[SerializeField]
	private UIWeeklyNicknameChangePanel m_nicknamePanel;
	
	public void Initialize()
	{
		m_agree1.isOn = false;
		m_agree2.isOn = false;
		m_agreeButton.interactable = false;
	}

	public void Agree()
	{
		gameObject.SetActive(false);

		// 약관 동의 했으니 저장
		PlayerPrefs.SetInt("TermAgree", 1);

		// 닉네임 유무를 판단해서 팝업을 띄워 줘~
		if (PlayerPrefs.GetInt("NicknameSet",0) == 0)
		{
			m_nicknamePanel.gameObject.SetActive(true);
		}
	}

	public void OnClickAgree()
	{
		// Rechecked on each call, so turning either toggle off disables the button again.
		if (!m_agree1.isOn || !m_agree2.isOn)
		{
			m_agreeButton.interactable = false;
			return;
		}

		m_agreeButton.interactable = true;
	}

	public void OnCheckAgree()
	{
		// Only warns with a toast when a toggle is off; nothing happens when both are on.
		if (!m_agree1.isOn || !m_agree2.isOn)
		{
			UIManager.Instance.ShowToastMessage(LogicDataManager.Instance.StringBagStorage.GetString("main.ui.terms.alert"));
			return;
		}
	}

	public void OnClickTerms()
	{
		// Opening the terms page turns this toggle on, just as opening the privacy page turns on
		// m_agree1. The page is Korean or Japanese to match the current language, and English for
		// any other language.
		m_agree2.isOn = true;

		if (LogicDataManager.Instance.StringBagStorage.CurrentLanguage == BPClient.Logic.SupportLanguage.kKorean)
			Application.OpenURL("http://terms.example/ko/terms-of-service.html");
		else if (LogicDataManager.Instance.StringBagStorage.CurrentLanguage == SupportLanguage.kJapanese)
			Application.OpenURL("https://terms.example/ja/terms-of-service.html");
		else
			Application.OpenURL("http://terms.example/en/terms-of-service.html");

		SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
	}

	public void OnClickPersonalInformation()
	{
		m_agree1.isOn = true;

		if (LogicDataManager.Instance.StringBagStorage.CurrentLanguage == BPClient.Logic.SupportLanguage.kKorean)
			Application.OpenURL("http://terms.example/ko/privacy-policy.html");
		else if (LogicDataManager.Instance.StringBagStorage.CurrentLanguage == SupportLanguage.kJapanese)
			Application.OpenURL("https://terms.example/ja/privacy-policy.html");
		else
			Application.OpenURL("http://terms.example/en/privacy-policy.html");

		SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
	}
}
