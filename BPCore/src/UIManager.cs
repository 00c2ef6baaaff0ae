/*
 * Finds the scene's UI components under the "UI Root" object, keeps them in a type-keyed
 * dictionary and in a list ordered by most recent opening, and routes opening, closing, back
 * presses and app pausing through them. Initialize must run before InitUI so the collections
 * exist. InitUI then fills them and caches shared overlays: the popup dimmer, touch blocker,
 * network wait, toast and shot loading. Open pushes an entry onto a history list, and each
 * UIBase.ClosedEvent pops one and redisplays the entry beneath. Popups are tracked in a separate
 * stack whose count drives the dimmer fade in LateUpdate and blocks the pause and rating popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using BPClient.Logic;
using BPProtocol;

public class UIManager : TMonoSingleton<UIManager> 
{
	/// <summary>
	/// Portrait reference resolution in canvas units. 1334/750 is about 1.779, just under the 1.78
	/// ratio at which setResolutionMargin starts adding a margin.
	/// </summary>
	public const int kHeightScreen = 1334;
	public const int kWidthScreen = 750;

	/// <summary>
	/// Offsets in canvas units used by CheckIphoneXTransform: top elements move down by 88, bottom
	/// elements up by 68.
	/// </summary>
	public const float kIphoneXTopMargin = 88;
	public const float kIphoneXBottomMargin = 68;

	private CanvasScaler m_mainCanvasScaler;
	private Transform m_uiRoot;
	private Dictionary<UIType, IUI> m_uiDict;
	/// <summary>
	/// Open moves each opened UI to the end, so the list runs from least to most recently opened,
	/// and OnBackPressed walks it from the end.
	/// </summary>
	private List<IUI> m_uiList;

	/// <summary>
	/// Popup stack whose last element is the topmost popup, which ClosePopUp reopens and
	/// CloseLastPopUp closes.
	/// </summary>
	private List<IUI> m_popupList;
	private Image m_popUpTouchDisableBackground;
	
	private GameObject m_touchDisabledBack;
	private GameObject m_networkLoadingBack;
    private RawImage m_blurRawImage;

    private UIToastMessage m_toastMessage;
    private GameObject m_shotLoadingGo;

	/// <summary>
	/// Extra canvas height for screens taller than 16:9; stays 0 otherwise.
	/// </summary>
	private float m_resolutionMargin = 0;

	private bool m_initialized;

	public float ResoultionMargin
	{
		get
		{
			return m_resolutionMargin;
		}
	}
    /// <summary>
    /// True only on iOS players with a positive margin, the same test CheckIphoneXTransform uses.
    /// </summary>
    public bool IsIphoneX
    {
        get
        {
            return m_resolutionMargin > 0 && Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }

	/// <summary>
	/// Creates the collections that InitUI, Open and the popup methods use, computes the margin
	/// from the current screen size, and subscribes to back, pause and close events. Destroy
	/// removes the back and close handlers but not the pause callback.
	/// </summary>
	public override void Initialize()
	{
        m_uiList = new List<IUI>();       
        m_uiDict = new Dictionary<UIType, IUI>();
        m_popupList = new List<IUI>();
        m_uiHistoris = new List<UIHistoryData>();

        setResolutionMargin();
        SystemManager.Instance.OnBackPressedCallback += OnBackPressed;
        SystemManager.Instance.SetOnApplicationPauseCallback(OnApplicationPauseCallback);
        UIBase.ClosedEvent += closedEvent;
    }

	public override void Destroy()
	{
		SystemManager.Instance.OnBackPressedCallback -= OnBackPressed;
        UIBase.ClosedEvent -= closedEvent;
    }

	/// <summary>
	/// Disposes every registered UI and empties all lists and the history, but keeps the cached
	/// overlay objects.
	/// </summary>
	public void DisposeUIs()
	{
		foreach(var ui in m_uiList)
		{
			ui.Dispose();
		}
		m_uiList.Clear();
		m_uiDict.Clear();
		m_popupList.Clear();

        m_uiHistoris.Clear();
    }
    
    public bool Initialized
	{
		get { return m_initialized; }
	}

	/// <summary>
	/// If the current scene lists no UIs, this ends at once without setting Initialized.
	/// </summary>
	public IEnumerator InitUI()
	{
		SceneType sceneType = SceneManager.Instance.CurrentScene;
		SceneData sceneData = LogicDataManager.Instance.SceneDataStorage.SceneDataDict[sceneType];

		if(sceneData.uiList.Count == 0)
		{
            yield break;
		}

		// Polls once per frame until the "UI Root" object exists; a root found earlier is kept.
		while(null == m_uiRoot)
		{
			var Go = GameObject.Find("UI Root");
			if(null != Go)
			{
				m_uiRoot = Go.transform;
				break;
			}

			yield return null;
		}

		m_uiList.Clear();
		m_uiDict.Clear();

		foreach(KeyValuePair<UIType, string> pair in sceneData.uiList)
		{
			// The last path segment is used as the component type name, so a path "A/B/C" looks up
			// a component named "C".
			string[] slicePath = pair.Value.Split('/');
			string uiName = slicePath[slicePath.Length - 1];

			
			// Entries whose child or component is missing are skipped silently, so GetUI returns
			// null for them.
			Transform childTransForm = m_uiRoot.Find(pair.Value);

			if (null == childTransForm)
				continue;


			var ui = childTransForm.GetComponent(uiName) as IUI;

			if (null == ui)
				continue;
			
			m_uiList.Add (ui);
			// Dictionary.Add throws if the same UIType is added twice.
			m_uiDict.Add (pair.Key, ui);
		}

		// Initialize runs only after every UI is registered, so a UI can look up another through
		// GetUI during its own setup.
		foreach(IUI ui in m_uiList)
		{
			ui.Initialize();
		}

        // add popup touch disable background;
        if (null != m_uiRoot)
        {
            // These paths must exist under the root; otherwise Find returns null and the chained
            // calls throw.
            m_popUpTouchDisableBackground = m_uiRoot.Find("CanvasPopUp/PopUpTouchDisableBackground").GetComponent<Image>();

            m_uiRoot.Find("CanvasOverUI").gameObject.SetActive(true);
            m_touchDisabledBack = m_uiRoot.Find("CanvasOverUI/AlphaTouchDisabled").gameObject;

            m_networkLoadingBack = m_uiRoot.Find("TopmostCanvas/UINetworkWait").gameObject;
            m_networkLoadingBack.SetActive(false);


            var topmostUiRoot = m_uiRoot.Find("TopmostCanvas");

            // UIToastMessage
            var toastTransform = topmostUiRoot.Find("UIToastMessage");
            var shotLoadingTrasform = topmostUiRoot.Find("UI_Loading_Shot");

            // The toast and shot-loading objects are reused if they are already under
            // TopmostCanvas. Otherwise they are created from Resources and parented without
            // keeping world position, so they take the canvas layout.
            if (toastTransform == null)
            {      
                var go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIToastMessage"));
                go.name = "UIToastMessage";

                go.transform.SetParent(topmostUiRoot, false);
                m_toastMessage = go.GetComponent<UIToastMessage>();
            }
            else
            {
                m_toastMessage = toastTransform.GetComponent<UIToastMessage>();
            }

            if(shotLoadingTrasform == null)
            {
                var go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UI_Loading_Shot"));
                go.name = "UI_Loading_Shot";

                go.transform.SetParent(topmostUiRoot, false);
                m_shotLoadingGo = go;
            }
            else
            {
                m_shotLoadingGo = shotLoadingTrasform.gameObject;
            }
        }

		// The main scaler comes from the child named "Canvas"; SetCanvasScaleOrientation depends
		// on it.
		initMainCanvasScaler();
        m_initialized = true;
    }

	/// <summary>
	/// Registers a UI created outside InitUI; throws if its UIType is already present.
	/// </summary>
	public void AddUI(IUI newUI , UIType type )
	{
		m_uiList.Add(newUI);
		m_uiDict.Add(type, newUI);
    }

	/// <summary>
	/// Returns null without touching the history when the type is not registered. Remove and then
	/// Add moves the UI to the end of m_uiList, so back presses reach it first. uiScreenType is
	/// stored with the history entry so closedEvent can redisplay the same screen.
	/// </summary>
	public IUI Open(UIType type, int uiScreenType = 0)
	{
		IUI ui = GetUI(type);

		if (null == ui)
			return null;

		ui.Open();
		m_uiList.Remove(ui);
		m_uiList.Add(ui);

        m_uiHistoris.Add(new UIHistoryData(ui, (int)type));

        ui.Display(uiScreenType);

        return ui;
	}

    /// <summary>
    /// Closes every history entry except the first, newest first. The coroutine then waits until
    /// closedEvent has trimmed the history to one entry before calling clearDone. With one entry or
    /// none, clearDone runs right away.
    /// </summary>
    public void ClearHistories(Action clearDone)
    {
        for (int i = m_uiHistoris.Count - 1; i > 0; i--)
        {
            m_uiHistoris[i].ui.Close();
        }

        StartCoroutine("waitForHistoriesCleared", clearDone);
    }

    /// <summary>
    /// Started by name from ClearHistories, so renaming it breaks that call without a compile
    /// error. The wait ends only once enough ClosedEvent notifications have arrived.
    /// </summary>
    private IEnumerator waitForHistoriesCleared(Action clearDone)
    {
        while(m_uiHistoris.Count > 1)
        {
            yield return null;
        }

        if(clearDone != null)
        {
            clearDone();
        }
    }

    /// <summary>
    /// Rewrites the screen type of the newest history entry, so a later return to it redisplays
    /// that screen.
    /// </summary>
    public void ChangeCurrentUIScreenType(int type)
    {
        m_uiHistoris[m_uiHistoris.GetLastIndex()].SetUITypeIndex(type);
    }

    public IUI GetCurrentUI()
    {
        return m_uiHistoris[m_uiHistoris.GetLastIndex()].ui;
    }

	/// <summary>
	/// Leaves the history unchanged; entries are removed only in closedEvent.
	/// </summary>
	public IUI Close(UIType type)
	{
		IUI ui = GetUI(type);

		if (null == ui)
			return null;

		ui.Close ();

		return ui;
	}

    /// <summary>
    /// One history step: the opened UI and the screen type index passed to Display.
    /// </summary>
    [Serializable]
    class UIHistoryData
    {
        public IUI ui;
        public int uiTypeIndex;

        public UIHistoryData(IUI ui, int uiTypeIndex)
        {
            this.ui = ui;
            this.uiTypeIndex = uiTypeIndex;
        }

        public void SetUITypeIndex(int index)
        {
            this.uiTypeIndex = index;
        }
    }

    [SerializeField]
    List<UIHistoryData> m_uiHistoris = new List<UIHistoryData>();

    /// <summary>
    /// Drops the newest entry, then redisplays the entry below it with its stored screen type. With
    /// one entry before the call, the list becomes empty and nothing is redisplayed.
    /// </summary>
    private void closedEvent()
    {
        if (m_uiHistoris.Count > 0)
            m_uiHistoris.RemoveAt(m_uiHistoris.GetLastIndex());
        if (m_uiHistoris.Count == 0)
            return;
        m_uiHistoris[m_uiHistoris.GetLastIndex()].ui.Display(m_uiHistoris[m_uiHistoris.GetLastIndex()].uiTypeIndex);
    }

	/// <summary>
	/// Adds the popup only if it is not already in the stack, so an open popup keeps its original
	/// position.
	/// </summary>
	public void OpenPopUp(IUI ui)
	{
        if (m_popupList == null)
            m_popupList = new List<IUI>();
        
        if (m_popupList.Find(x => x == ui) == null)
        {
            m_popupList.Add(ui);
        }
	}

	/// <summary>
	/// Removes the popup from the stack and from m_uiList. GetUI still finds it, but back presses
	/// and CloseAll skip it until Open adds it back. If other popups remain, the new top is
	/// reopened unless forceLast is true.
	/// </summary>
	public void ClosePopUp(IUI ui , bool forceLast = false)
	{
		if (m_popupList.Contains(ui))
		{
			m_popupList.Remove(ui);
		}

        if (m_uiList.Contains(ui))
        {
            m_uiList.Remove(ui);
        }
        
		if (m_popupList.Count == 0)
		{
		}
        //untilLastOne
		else if (forceLast == false)
        {
            m_popupList[m_popupList.Count-1].Open();
		}	
	}
    
    public void ClearPopUpList()
    {
		if(m_popupList == null)
		{
			m_popupList = new List<IUI>();
		}
        
        m_popupList.Clear();
    }
    
    /// <summary>
    /// Closes the top popup but leaves it in the stack; only ClosePopUp removes entries.
    /// </summary>
    public void CloseLastPopUp()
    {
		if(m_popupList == null)
		{
			m_popupList = new List<IUI>();
		}

        if (m_popupList.Count > 0)
        {
            m_popupList[m_popupList.Count - 1].Close();
        }
    }
    
    /// <summary>
    /// Moving it to the last sibling draws it over the other children of its canvas.
    /// </summary>
    public void TouchDisable()
	{
		m_touchDisabledBack.transform.SetAsLastSibling();
		m_touchDisabledBack.SetActive(true);
	}
    
    public void TouchEnable()
	{
		m_touchDisabledBack.SetActive(false);
	}

    public bool IsTouchDisabled()
    {
        return m_touchDisabledBack.activeSelf;
    }

    /// <summary>
    /// Returns null for unregistered types instead of throwing.
    /// </summary>
    public IUI GetUI(UIType type)
	{
        IUI ui = null;
		m_uiDict.TryGetValue(type, out ui);

		return ui;
	}

	/// <summary>
	/// Collects the active UIs before any Close runs and returns them.
	/// </summary>
	public List<IUI> CloseAll()
	{
		List<IUI> hideUIList = m_uiList.FindAll(x => true == x.IsActive());

		foreach (var ui in hideUIList)
		{
			ui.Close();
		}

		return hideUIList;
	}

	/// <summary>
	/// Ignored when the network wait overlay is missing or shown, or a tutorial is showing.
	/// Otherwise active popups are asked newest first, then active UIs from most recently opened;
	/// the first that returns true consumes the press.
	/// </summary>
	public void OnBackPressed()
	{
		if (null == m_networkLoadingBack)
		{
			return;
		}

		if (m_networkLoadingBack.activeSelf)
		{
			return;
		}

        if (TutorialMananger.Instance != null
            && TutorialMananger.Instance.IsShowingTutorial)
        {
            return;
        }

		int count = m_popupList.Count;
		for(int i = count - 1; i >= 0 ; --i)
		{
			var popup = m_popupList[i];

			if (popup.IsActive() == false)
				continue;

			if(popup.OnBackPressed() == true)
				return;
		}

		for(int i = m_uiList.Count - 1; i >= 0; --i)
		{
			var UI = m_uiList[i];

			if (UI.IsActive() == false)
				continue;

			if(UI.OnBackPressed() == true)
				return;
		}
	}

    /// <summary>
    /// Opens the pause popup only in the game scene after it is fully loaded, outside tutorials,
    /// while playing with input allowed and with no popup open.
    /// </summary>
    public void OnApplicationPauseCallback(bool pauseStatus)
    {
        if (SceneManager.Instance.CurrentScene != SceneType.kGame)
            return;

        if (!SceneManager.Instance.IsSceneLoadedCompletly)
            return;

        if (TutorialMananger.Instance.IsShowingTutorial)
            return;

        if (GameManager.Instance.GameState != GameState.Playing)
            return;

        if (!GameManager.Instance.Inputable)
            return;

        if (m_popupList != null && m_popupList.Count > 0)
            return;

        Open(UIType.kPausePopUp);
    }

    /// <summary>
    /// Brings the network wait overlay above its siblings before showing or hiding it; does nothing
    /// until InitUI has found it.
    /// </summary>
    public void OnLoadingActive(bool isActive, bool isLogin = false)
	{
		if (m_networkLoadingBack != null)
        {
            m_networkLoadingBack.transform.SetAsLastSibling();
            m_networkLoadingBack.SetActive(isActive);
        }
	}


	/// <summary>
	/// Landscape swaps the reference resolution to 1334 by 750. Only the main canvas changes,
	/// unlike SetReferenceResolution.
	/// </summary>
	public void SetCanvasScaleOrientation(bool isLandscape)
	{
		if(isLandscape)
		{
			this.m_mainCanvasScaler.referenceResolution = new Vector2(kHeightScreen, kWidthScreen);
		}
		else
		{
			this.m_mainCanvasScaler.referenceResolution = new Vector2(kWidthScreen, kHeightScreen);
		}
	}

	private void initMainCanvasScaler()
	{
		m_mainCanvasScaler = m_uiRoot.Find("Canvas").GetComponent<CanvasScaler>();
	}

	/// <summary>
	/// Keeps the width at 750 and sets the given height on each active CanvasScaler under the root.
	/// </summary>
	public void SetReferenceResolution(float height)
	{
		CanvasScaler[] canvasScalers = m_uiRoot.GetComponentsInChildren<CanvasScaler>();
		for(int i = 0; i < canvasScalers.Length; ++i)
		{
			canvasScalers[i].referenceResolution = new Vector2(kWidthScreen, height);
		}
	}

    /// <summary>
    /// Example: a 1125 by 2436 screen gives a ratio of about 2.165, so the margin is 750 × 2.165 −
    /// 1334 ≈ 290. A 750 by 1334 screen gives 1.779, below 1.78, so the margin stays 0.
    /// </summary>
    private void setResolutionMargin()
    {
        float resolutionValue = (float)Screen.height / (float)Screen.width;
		if(resolutionValue > 1.78f)
		{
			m_resolutionMargin = kWidthScreen*resolutionValue - kHeightScreen;
		}
    }

	/// <summary>
	/// Shows an OK-only message popup titled with requestTypeStr. An empty ok label is replaced
	/// with the localized "common.ui.ok" string. With retryFunc set, pressing OK hides the popup's
	/// blocking background and then runs the retry.
	/// </summary>
	public void OpenErrorMessage(string requestTypeStr, string message, string ok = "", Action retryFunc= null)
	{
        var messagePopup = (UIMessagePopUp)Open (UIType.kMessagePopUp);
        if (messagePopup != null)
        {
            if (ok == string.Empty)
            {
                ok = LogicDataManager.Instance.StringBagStorage.GetString ("common.ui.ok");
            }

			messagePopup.SetMassegePopUp(BPMessageType.kOk, requestTypeStr, message, ok, "Cancel", "No", false,
			() => 
			{
				if (retryFunc != null)
				{
					messagePopup.OffdisabledBack();
					retryFunc();
				}
			}, null, null, MessageXButtonType.kOk, false);
        }
	}
    
    /// <summary>
    /// Fades the popup dimmer. With no popups, its alpha drops by 2 per second until it is hidden.
    /// Otherwise it is shown and its alpha rises by 2 per second up to 0.55. A full fade from 0.55
    /// takes about 0.28 seconds.
    /// </summary>
    void LateUpdate()
    {
        if(m_popupList == null)
        {
            return;
        }

        if(m_popupList.Count == 0)
        {
            if(m_popUpTouchDisableBackground == null)
            {
                return;
            }

            if(m_popUpTouchDisableBackground.gameObject.activeSelf)
            {
                Color c = m_popUpTouchDisableBackground.color;
                c.a = Mathf.Max(0.0f, c.a - Time.deltaTime * 2.0f);
                m_popUpTouchDisableBackground.color = c;

                if(m_popUpTouchDisableBackground.color.a <= 0.0f)
                {
                    m_popUpTouchDisableBackground.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if(m_popUpTouchDisableBackground == null)
            {
                return;
            }

            if(false == m_popUpTouchDisableBackground.gameObject.activeSelf)
            {
                m_popUpTouchDisableBackground.gameObject.SetActive(true);
            }

            if(m_popUpTouchDisableBackground.color.a < 0.55f)
            {
                Color c = m_popUpTouchDisableBackground.color;
                c.a = Mathf.Min(0.55f, c.a + Time.deltaTime * 2.0f);
                m_popUpTouchDisableBackground.color = c;
            }
        }
    }
    
    /// <summary>
    /// Unlike OpenPopUp, this skips the duplicate check.
    /// </summary>
    public void AddPopupList(IUI ui)
    {
        m_popupList.Add(ui);
    }
    
    /// <summary>
    /// A tutorial that is showing counts as an open popup.
    /// </summary>
    public bool IsPopupOpened()
    {
        if (TutorialMananger.Instance != null
            && TutorialMananger.Instance.IsShowingTutorial)
        {
            return true;
        }

        if (m_popupList == null || m_popupList.Count <= 0)
            return false;

        return true;
    }

    //
    // RatingPopup
    //
    private int m_ratingPopupChance = 0;

    public void RaiseRatingPopupChance(int increaseValue)
    {
        m_ratingPopupChance += increaseValue;
        m_ratingPopupChance = Mathf.Clamp(m_ratingPopupChance, 0, 100);
    }

    public string StoreURL = "";
    public bool CheckRatingPopup()
    {
        if (ClientDataManager.Instance.IsAlreadyRateToday())
        {
            return false;
        }

        // Random.Range with ints returns 0 to 99. A chance of 30 passes for rolls 0 to 29, which
        // is 30 percent, and a chance of 100 always passes.
        if (m_ratingPopupChance <= UnityEngine.Random.Range(0, 100))
        {
            return false;
        }

        if (m_popupList.Count > 0)
        {
            return false;
        }

        if (TutorialMananger.Instance.IsShowingTutorial)
        {
            return false;
        }

        if (ClientDataManager.Instance.LastClearedStage < 15)
        {
            return false;
        }
        // Reset only after every check has passed, so failed rolls keep the accumulated chance.
        m_ratingPopupChance = 0;

        var ratingPopup = Instance.Open(UIType.kMessagePopUp) as UIMessagePopUp;
        ratingPopup.SetMassegePopUp(
            BPMessageType.kOkAndCancel,
            LogicDataManager.Instance.StringBagStorage.GetString("main.ui.rating"),
            LogicDataManager.Instance.StringBagStorage.GetString("main.ui.rating.content"),
            LogicDataManager.Instance.StringBagStorage.GetString("main.ui.rating.rate"),
            LogicDataManager.Instance.StringBagStorage.GetString("common.ui.close"),
            "No", false,
            () =>
            {
                
                // Rating marks the player as rated and opens StoreURL; closing does nothing. The
                // day is marked as shown whether or not the player rates.
                ClientDataManager.Instance.SaveAlreadyRate();
                Application.OpenURL(StoreURL);
            },
            () =>
            {

            },
            null, MessageXButtonType.kCancel, false);

        ClientDataManager.Instance.SaveRateToday();

        return true;
    }
    
    /// <summary>
    /// Adds the offset to the current local position on each call, so two calls on one transform
    /// double the shift.
    /// </summary>
    public void CheckIphoneXTransform(Transform uiTransform , bool isTop = true)
    {
        if (m_resolutionMargin > 0 && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            float position = isTop ? -kIphoneXTopMargin : kIphoneXBottomMargin;
            uiTransform.localPosition = new Vector3(uiTransform.localPosition.x, uiTransform.localPosition.y + position, uiTransform.localPosition.z);
        }
    }

    public void ShowToastMessage(string message)
    {
        m_toastMessage.ShowToast(message);
    }

    public void ShowShotLoading()
    {
        m_shotLoadingGo.SetActive(true);
    }
}
