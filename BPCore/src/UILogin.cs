using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;

/// <summary>
/// The login screen: the client and data versions, and the button that starts the game.
/// </summary>
public class UILogin : UIBase
{
	[SerializeField]
	private Text m_textVersion;

	private string m_bundleVersion = string.Empty;

	public override void Initialize()
	{
		m_isInitialized = true;
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kLoginBase;
	}

	public override void Open()
	{
		checkInitialize();
		gameObject.SetActive(true);
		updateVersionText();
	}

	public override void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// bundleVersion is the number of the asset bundle set the server named.
	/// </summary>
	public void UpdateVersionText(string bundleVersion)
	{
		m_bundleVersion = bundleVersion;
		updateVersionText();
	}

	private void updateVersionText()
	{
		m_textVersion.text = string.Format("v{0}.{1}", ApplicationMain.ClientVersion, m_bundleVersion);
	}

	public void OnClickGuestStart()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
	}
}
