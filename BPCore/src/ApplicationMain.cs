/*
 * Boots the game from its first scene. Awake hooks the native country-code events. The Start
 * coroutine creates the manager singletons in a fixed order, gathers the country code and the
 * client version, creates the ad manager, plays the logo splash and then moves to the login scene.
 * The country code is chosen by source priority (network, then SIM, then device) through the
 * CountryCodeType field that the three event handlers share.
 */
using System;
using System.Collections;
using BPProtocol;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using PelbeLor.Native;

public class ApplicationMain: MonoBehaviour
{
	/// <summary>
	/// Order is priority: a lower value is a better source, and the handlers compare against it
	/// with &gt;=.
	/// </summary>
	enum CountryCodeType
	{
		Network,
		Sim,
		Device,
		Nothing,
	}

    public static string ClientVersion;
    public static string CountryCode;

    public CanvasScaler m_canvasScaler;

    // Splash
    public bool m_useFadeInOut = true;
    public float m_logoFadeInTime = 1f;
    public float m_logoShowTime = 1f;
    public float m_logoFadeOutTime = 1f;

    public Image[] m_logos;
    public Color[] m_cameraColors;

    CountryCodeType m_countryCodeType = CountryCodeType.Nothing;

    public bool ResetUserData = false;

    public static DevicePlatformType Platform;

    IEnumerator Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            Platform = DevicePlatformType.kApple;
        else
            Platform = DevicePlatformType.kAndroid;

        Input.multiTouchEnabled = false;
        // Turns on tween recycling and safe mode and reserves room for 200 tweens and 1 sequence.
        DG.Tweening.DOTween.Init(true, true, DG.Tweening.LogBehaviour.Default).SetCapacity(200, 1);

        TMonoSingleton<LocalizationManager>.Create();

        TMonoSingleton<QualityManager>.Create();
        TMonoSingleton<QualityManager>.Instance.ApplyFramerate(Quality.Default);

        TMonoSingleton<PelbeLor.Library.ResourceManager>.Create();

        TMonoSingleton<UserManager>.Create();
        // Resets user data right after UserManager exists and before LogicDataManager and the
        // later managers are created, when ResetUserData is ticked in the inspector.
        if (ResetUserData)
            TMonoSingleton<UserManager>.Instance.ResetUserData();

        TMonoSingleton<LogicDataManager>.Create();
        TMonoSingleton<PelbeLor.Library.UpdateManager>.Create();

        TMonoSingleton<SystemManager>.Create();
        TMonoSingleton<SceneManager>.Create();
        TMonoSingleton<ScreenManager>.Create();
        TMonoSingleton<SoundManager>.Create();
        TMonoSingleton<UIManager>.Create();

        // Country code and version are read before ADManager is created. ClientVersion is sent as
        // a OneSignal tag even when reading the file failed and it is still unset.
        yield return StartCoroutine(SetCountryCode());

        yield return StartCoroutine(ReadClientVersion());
        OneSignal.SendTag("client_version", ClientVersion);

        TMonoSingleton<ADManager>.Create();
        
        // With no logos the splash is a fixed 2-second wait. Otherwise every logo is made
        // transparent first, then each non-null one fades in turn over the camera colour at the
        // same index, so m_cameraColors needs at least as many entries as m_logos.
        if (m_logos == null || m_logos.Length == 0)
            yield return Yielders.WaitForSeconds(2.0f);
        else
        {
            for (int i = 0; i < m_logos.Length; i++)
            {
                m_logos[i].color = new Color(1, 1, 1, 0);
            }

            for (int i = 0; i < m_logos.Length; i++)
            {
                if (m_logos[i] != null)
                {
                    Camera.main.backgroundColor = m_cameraColors[i];
                    yield return StartCoroutine(FadeAction(m_logoFadeInTime, m_logoShowTime, m_logoFadeOutTime, m_logos[i]));
                }
            }
        }

        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kLogin, animationType: SceneTransitionAnimationType.kBasic);
    }

    void Awake()
    {
        // The handlers are attached in Awake so they are in place before Start requests the codes.
        SpasNative.Init();

        SpasNative.Instance.OnNetworkContryIsoEvent += setNetworkCountryIso;
        SpasNative.Instance.OnSimCountryIsoEvent += setSimCountryIsoEvent;
        SpasNative.Instance.OnDeviceCountryIsoEvent += setDeviceCountryIsoEvent;
    }

    void OnDestroy()
    {
        SpasNative.Instance.OnNetworkContryIsoEvent -= setNetworkCountryIso;
        SpasNative.Instance.OnSimCountryIsoEvent -= setSimCountryIsoEvent;
        SpasNative.Instance.OnDeviceCountryIsoEvent -= setDeviceCountryIsoEvent;
    }
    
    /// <summary>
    /// Issues the three native requests and waits one frame; CountryCode then holds whatever the
    /// handlers have set by priority.
    /// </summary>
    IEnumerator SetCountryCode()
    {
        SpasNative.Instance.GetNetworkContryIso();
        SpasNative.Instance.GetSimCountryIso();
        SpasNative.Instance.GetDeviceCountryIso();
        yield return null;
    }

    void setNetworkCountryIso(string code)
    {
        if (string.IsNullOrEmpty(code))
            return;
        
        CountryCode = code.ToUpper();
        m_countryCodeType = CountryCodeType.Network;
    }

    void setSimCountryIsoEvent(string code)
    {
        if (string.IsNullOrEmpty(code))
            return;

        // Example: after a network code the type is Network, which ranks below Sim, so a SIM code
        // is ignored; when the type is Nothing or Device, the SIM code replaces it.
        if (m_countryCodeType >= CountryCodeType.Sim)
        {
            CountryCode = code.ToUpper();
            m_countryCodeType = CountryCodeType.Sim;
        }
    }

    void setDeviceCountryIsoEvent(string code)
    {
        // Taken only while no source has been recorded, so it never overrides a network or SIM
        // code.
        if (m_countryCodeType >= CountryCodeType.Nothing)
        {
            CountryCode = code.ToUpper();
            m_countryCodeType = CountryCodeType.Device;
        }
    }

    IEnumerator ReadClientVersion()
    {
        // 다운로드 방식 보다 쉬운 로컬 접근 방식
        string filePath;
        if (Application.platform == RuntimePlatform.Android)
            filePath = "jar:file://" + Application.dataPath + "!/assets/Version.txt";
        else
            filePath = "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, "Version.txt");

        WWW localFile = new WWW(filePath);
        yield return localFile;

        // On error, ClientVersion keeps its previous value.
        if (string.IsNullOrEmpty(localFile.error))
            ClientVersion = localFile.text;

        localFile.Dispose();
    }

    IEnumerator FadeAction(float fadeInTime, float showTime, float fadeOutTime, Image logo)
    {
        // 상황에 따라 Logo의 화면 비율을 조정
        float screenHeight = m_canvasScaler.referenceResolution.y;
        // The logo height is a fifth of the canvas reference height; for example, 1920 gives 384.
        logo.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, screenHeight / 5);

        float alpha = 0;
        if (m_useFadeInOut)
        {
            while (alpha < 1)
            {
                // Alpha rises by deltaTime/fadeInTime each frame, so 1 s at 60 fps takes about 60
                // frames. It can overshoot 1, which is why it is set to exactly 1 after the loop.
                alpha += 1.0f / fadeInTime * Time.deltaTime;
                logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, alpha);
                yield return null;
            }
        }

        logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, 1);

        yield return Yielders.WaitForSeconds(showTime);

        if (m_useFadeInOut)
        {
            // Fades down from the alpha left by the fade-in. When fading is off, alpha stayed 0,
            // so this loop is skipped and the logo simply vanishes after showTime.
            while (alpha > 0)
            {
                alpha -= 1.0f / fadeOutTime * Time.deltaTime;
                logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, alpha);
                yield return null;
            }
        }

        logo.color = new Color(logo.color.r, logo.color.g, logo.color.b, 0);
    }

}
