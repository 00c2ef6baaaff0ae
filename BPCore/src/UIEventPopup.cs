/*
 * Shows an event banner that is downloaded as a platform asset bundle and can be tapped to jump to
 * a destination. SetPopupData stores the event data and a callback, then starts downloadBanner by
 * name. That coroutine tries the language-specific bundle under path for up to five seconds and
 * then hands over to downloadBanner2, which loads the English bundle under path2. Close stops both
 * coroutines by the same names, calls the callback when the toggle is on and plays the close
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class UIEventPopup : UIPopupBase
{
    /// <summary>
    /// Taken from this GameObject in Initialize and used for the open and close animations.
    /// </summary>
    Animator m_animator;
    /// <summary>
    /// Receives m_data on Close, but only when the toggle is on.
    /// </summary>
    private Action<EventPopupData> m_setDelayFunc;
    private EventPopupData m_data;

    [SerializeField]
    private RawImage m_contentImage;
    [SerializeField]
    private Toggle m_toggle;    

    public override void Initialize()
    {
        m_animator = GetComponent<Animator>();
    }

    public override void Dispose()
    {
        
    }

    public override UIType GetUIType()
    {
        return UIType.kEventPopup;
    }

    public void SetPopupData(EventPopupData eData, Action<EventPopupData> setDelayFunc)
    {
        m_data = eData;
        m_setDelayFunc = setDelayFunc;

        string resource = GetResourceName();
        StartCoroutine("downloadBanner", eData);
    }

    /// <summary>
    /// Korean and Japanese use their own resource names; every other language uses the English one.
    /// </summary>
    private string GetResourceName()
    {
        switch (LogicDataManager.Instance.StringBagStorage.CurrentLanguage)
        {
            case BPClient.Logic.SupportLanguage.kKorean:
                return m_data.resource_kr;
            case BPClient.Logic.SupportLanguage.kJapanese:
                return m_data.resource_jp;
            default:
                return m_data.resource_en;
        }
    }

    private IEnumerator downloadBanner(EventPopupData eData)
    {
        // LoadFromCacheOrDownload needs Unity's cache system, so the coroutine waits one frame at
        // a time until the cache is ready.
        while (!Caching.ready)
            yield return null;

        string resource = GetResourceName();

        // The bundle URL is the base path, then the platform folder ("iOS" on iPhone, "Android"
        // otherwise), then the lowercased resource name.
        string fullPath = string.Format("{0}{1}/{2}", eData.path, Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android", resource.ToLower());
        var www = WWW.LoadFromCacheOrDownload(fullPath, 0);

        float time = 0.0f;
        // Waits up to 5 seconds of summed frame time; a download still running after that is
        // handled as a failure below.
        while (!www.isDone)
        {
            time += Time.deltaTime;
            if(time > 5.0f)
            {
                break;
            }
                
            yield return null;
        }

        // A timeout or an error falls back to the English bundle on path2. On success, the texture
        // named after the resource is loaded and the bundle is unloaded with false, which keeps
        // the loaded texture usable.
        if (www == null || !www.isDone || !String.IsNullOrEmpty(www.error))
        {
            StartCoroutine("downloadBanner2", eData);           
        }
        else
        {
            m_contentImage.texture = www.assetBundle.LoadAsset(resource.ToLower()) as Texture;
            m_contentImage.enabled = true;
            www.assetBundle.Unload(false);
        }

        www.Dispose();
    }

    private IEnumerator downloadBanner2(EventPopupData eData)
    {
        // The fallback has no time limit and always uses resource_en; if it also fails, the image
        // stays disabled.
        string fullPath = string.Format("{0}{1}/{2}", eData.path2, Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android", eData.resource_en.ToLower());
        var www = WWW.LoadFromCacheOrDownload(fullPath, 0);

        while (!www.isDone)
        {
            yield return null;
        }

        if (String.IsNullOrEmpty(www.error))
        {
            m_contentImage.texture = www.assetBundle.LoadAsset(eData.resource_en.ToLower()) as Texture;
            m_contentImage.enabled = true;
            www.assetBundle.Unload(false);           
        }
        www.Dispose();       

    }

    /// <summary>
    /// Hides the previous banner until a download sets a new texture, unchecks the toggle, and
    /// makes the image tappable again after OnClickContentImage switched that off.
    /// </summary>
    public override void Open()
    {
        m_contentImage.texture = null;
        m_toggle.isOn = false;
        m_contentImage.enabled = false;
        m_contentImage.raycastTarget = true;

        base.Open();

        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);

        SetBottomActive(true);
    }

    public override void Close()
    {
        // Stopping by string affects only coroutines started by string, which is how SetPopupData
        // and downloadBanner start them.
        StopCoroutine("downloadBanner");
        StopCoroutine("downloadBanner2");

        if (m_toggle.isOn && m_setDelayFunc != null)
        {
            m_setDelayFunc(m_data);
        }

        ClosePopUp(m_animator, false);
    }

    /// <summary>
    /// The image stops taking taps until the next Open, so a tap acts only once.
    /// </summary>
    public void OnClickContentImage()
    {
        m_contentImage.raycastTarget = false;

        // 버전체크
        if (m_data.version != 0)
        {
            // Compares the last dot-separated part of the client version with the required number:
            // version "1.4.37" with a required 40 gives 37 < 40, so an update prompt opens instead
            // of the shortcut.
            string[] ss = ApplicationMain.ClientVersion.Split('.');
            if (int.Parse(ss[ss.Length - 1]) < m_data.version)
            {
                UIMessagePopUp messageUI = UIManager.Instance.Open(UIType.kMessagePopUp) as UIMessagePopUp;
                messageUI.SetMassegePopUp(BPMessageType.kOk,
                    LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice")
                    , LogicDataManager.Instance.StringBagStorage.GetString("error.message.update.02"), LogicDataManager.Instance.StringBagStorage.GetString("error.message.update.button"), "Cancel", "No", false,
                    // 앱스토어로 가서 업데이트하기
                    () => {
                        Application.OpenURL(UIManager.Instance.StoreURL);
                    },
                    null,
                    null,
                    MessageXButtonType.kOk
                    , false
                    , () => { return; }
                );

                return;
            }
        }
        

        // kInvaild and kEventMap return before the button sound. Values with no case only reach
        // the sound, and kDecoScene only closes the popup.
        switch((ShortCutType)m_data.shortcut)
        {
            case ShortCutType.kInvaild:
                return;
            case ShortCutType.kCharacter:
                EventPopupManager.Instance.SeStopNoticePopup();   // 연속적인 이벤트팝업을 막기 위해   
                Close();
                UIManager.Instance.Open(UIType.kCharacterSelect);
                break;
            case ShortCutType.kDailyRewardPopup:
                EventPopupManager.Instance.SeStopNoticePopup();    // 연속적인 이벤트팝업을 막기 위해   
                Close();

                UIDailyReward uiDailyReward = (UIManager.Instance.GetUI(UIType.kDailyReward) as UIDailyReward);
                uiDailyReward.InitRoulette();
                break;
            case ShortCutType.kDecoScene:
                EventPopupManager.Instance.SeStopNoticePopup();   // 연속적인 이벤트팝업을 막기 위해   
                Close();
                break;
            case ShortCutType.kEventMap:
                EventPopupManager.Instance.SeStopNoticePopup();   // 연속적인 이벤트팝업을 막기 위해   
                Close();
                ClientDataManager.Instance.IsMaxEventStageCleared = false;
                SceneManager.Instance.ChangeScene(SceneType.kEventStage, null, false, SceneTransitionAnimationType.kFadeInOut, false);
                return;
            case ShortCutType.kGachaPopup:
                EventPopupManager.Instance.SeStopNoticePopup();   // 연속적인 이벤트팝업을 막기 위해   
                Close();
                UIManager.Instance.Open(UIType.kGachaPopup);
                break;
            case ShortCutType.kShop:
                EventPopupManager.Instance.SeStopNoticePopup();   // 연속적인 이벤트팝업을 막기 위해   
                Close();
                UIShopPopup shopPopup = UIManager.Instance.Open(UIType.kShopPopup) as UIShopPopup;         
                shopPopup.OpenOrderToggle(BPProtocol.CurrencyType.kCash);
                break;
            case ShortCutType.kUnitGacha:
                EventPopupManager.Instance.SeStopNoticePopup();   // 연속적인 이벤트팝업을 막기 위해   
                Close();
                UIManager.Instance.Open(UIType.kCharacterGachaPopup);
                break;
            case ShortCutType.kUrl:
                EventPopupManager.Instance.SeStopNoticePopup();   // 연속적인 이벤트팝업을 막기 위해   
                Close();
                if (!string.IsNullOrEmpty(m_data.url))
                {
                    Application.OpenURL(m_data.url);
                }
                break;
        }

        SoundManager.Instance.PlayFX(SoundType.UIButtonTouched, true);
    }

    public void OnClickCancel()
    {
        Close();
    }

    /// <summary>
    /// Open passes true, so the delay toggle is visible on every opening.
    /// </summary>
    public void SetBottomActive(bool active)
    {
        m_toggle.gameObject.SetActive(active);
    }
}
