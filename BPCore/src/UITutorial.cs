/*
 * Runs a tutorial overlay. Initialize caches child objects by path once, and every other method
 * relies on those references. Open shows the overlay and fades in a black touch-blocking
 * background. Callers then place a pointer with SetArrow and a description panel with
 * SetTutorialUI. DisableTutorialTouch swaps to an invisible blocker and can fade the black
 * background out by coroutine. A color-tutorial flag set before Open makes that Open call show the
 * game UI's dummy, and the flag is then cleared.
 */
using System.Collections;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

using BPClient.Logic;
using PelbeLor.Library;

public class UITutorial : UIBase
{
    private const float m_kDislabeTextPanelPos = 9999f;

    //부모
    private Transform m_tutorialOverUITrnasform = null;

    // 공통 UI
    private Transform m_TextPanel = null;
    private TextMeshProUGUI m_textDescription = null;

    private Image m_touchDisableBlackBack = null;
    private GameObject m_alphaDisableTouchBack = null;

    // 튜토리얼 UI
    private RectTransform m_arrowTransform = null;
    private RectTransform m_FingerTransform;

    // 게임 특정 UI 컨트롤
    private bool m_isColorTutorial = false;

    public override void Initialize()
    {
        m_tutorialOverUITrnasform = transform.Find("OverUI");

        // 공통
        m_TextPanel = transform.Find("TextPanel");
        // Transform.Find returns null when a path is missing, so GetComponent here throws if the
        // child hierarchy is renamed.
        m_touchDisableBlackBack = transform.Find("PopUpTouchDisableBackground").GetComponent<Image>();
        m_textDescription = transform.Find("TextPanel/PanelBack/BgGroup/Text").GetComponent<TextMeshProUGUI>();

        // 튜토리얼
        m_alphaDisableTouchBack = transform.Find("AlphaTouchDisabled").gameObject;
        m_arrowTransform = transform.Find("Arrow").GetComponent<RectTransform>();
        m_FingerTransform = transform.Find("Finger").GetComponent<RectTransform>();

        m_TextPanel.gameObject.SetActive(false);
    }

    public override void Close()
    {
        gameObject.SetActive(false);
    }

    public override void Open()
    {
        gameObject.SetActive(true);

        m_arrowTransform.gameObject.SetActive(false);
        m_FingerTransform.gameObject.SetActive(false);

        // The fade runs only when the background is hidden, so reopening an already visible
        // overlay does not flash it. Setting the renderer alpha to 0 first makes CrossFadeAlpha
        // animate from 0 to 1 over 0.2 seconds.
        if (!m_touchDisableBlackBack.gameObject.activeSelf)
        {
            m_touchDisableBlackBack.canvasRenderer.SetAlpha(0f);
            m_touchDisableBlackBack.gameObject.SetActive(true);
            m_touchDisableBlackBack.CrossFadeAlpha(1f, 0.2f, false);
        }

        m_alphaDisableTouchBack.SetActive(false);

        if (m_isColorTutorial)
        {
            UIGame game = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);

            if (game != null)
            {
                game.SetActiveDummy(true);
            }

            // The flag is one-shot, so later Open calls skip the dummy until
            // setColorTutorial(true) is called again.
            m_isColorTutorial = false;
        }
    }

    public override bool OnBackPressed()
    {
        // Reports the back press as handled only while the overlay is active.
        return true == gameObject.activeSelf;
    }

    public void setColorTutorial(bool isColorTutorial)
    {
        m_isColorTutorial = isColorTutorial;
    }

    public override void Dispose()
    {

    }

    public void SetOverUI(GameObject go)
    {
        go.transform.SetParent(m_tutorialOverUITrnasform);
    }

    /// <summary>
    /// The invisible blocker is shown and both pointers are hidden on every call. The second flag
    /// also hides the text panel and fades out the black background.
    /// </summary>
    public void DisableTutorialTouch(bool isEnable, bool isDisableBalckBack = false)
    {
        if (isDisableBalckBack)
        {
            m_TextPanel.gameObject.SetActive(false);
            StartCoroutine(CloseTouchDisableBlackBack());
        }

        m_alphaDisableTouchBack.SetActive(true);
        m_arrowTransform.gameObject.SetActive(false);
        m_FingerTransform.gameObject.SetActive(false);
    }

    IEnumerator CloseTouchDisableBlackBack()

    {
        m_touchDisableBlackBack.CrossFadeAlpha(0f, 0.2f, false);

        // The wait matches the fade length, so the background is deactivated only after it is
        // fully transparent.
        yield return Yielders.WaitForSeconds(0.2f);

        m_touchDisableBlackBack.gameObject.SetActive(false);
    }

    public override UIType GetUIType()
    {
        return UIType.kTutorial;
    }

    /// <summary>
    /// spriteID 1 reveals the arrow, and 2 reveals the finger. Other values reveal nothing but
    /// still move both pointers. Either pointer that is already visible stays visible.
    /// </summary>
    public void SetArrow(Vector3 pos, Tutorial.ArrowDirection aType, int spriteID)
    {
        if (1 == spriteID)
        {
            m_arrowTransform.gameObject.SetActive(true);
        }
        else if (2 == spriteID)
        {
            m_FingerTransform.gameObject.SetActive(true);
        }
        
        m_arrowTransform.position = pos;

        // A direction not listed here keeps the arrow's previous rotation. For example, kDown
        // turns the arrow 90 degrees about z from its leftward rest pose.
        switch (aType)
        {
            case Tutorial.ArrowDirection.kDown: m_arrowTransform.localRotation = Quaternion.Euler(0f, 0f, 90f); break;
            case Tutorial.ArrowDirection.kUp: m_arrowTransform.localRotation = Quaternion.Euler(0f, 0f, -90f); break;
            case Tutorial.ArrowDirection.kLeft: m_arrowTransform.localRotation = Quaternion.Euler(0f, 0f, 0f); break;
            case Tutorial.ArrowDirection.kRight: m_arrowTransform.localRotation = Quaternion.Euler(0f, 0f, 180f); break;
            case Tutorial.ArrowDirection.kBlock: m_arrowTransform.localRotation = Quaternion.Euler(0f, 0f, -45f); break;
        }

        // The finger copies the arrow's final pose, so both always share position and rotation.
        m_FingerTransform.position = m_arrowTransform.position;
        m_FingerTransform.localRotation = m_arrowTransform.localRotation;
    }

    public void SetTutorialUI(TutorialData tData)
    {
        // A TextPanelPos of 0 hides the panel. Otherwise y is the position plus half the
        // resolution margin, so a position of 200 with a margin of 100 gives y = 250.
        if (0 != tData.TextPanelPos)
        {
            Vector3 v = Vector3.zero;
            v.y = tData.TextPanelPos + TMonoSingleton<UIManager>.Instance.ResoultionMargin / 2f;
            m_TextPanel.GetComponent<RectTransform>().anchoredPosition = v;

            m_TextPanel.gameObject.SetActive(true);
            m_textDescription.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(tData.DescriptionID);
        }
        else
        {
            m_TextPanel.gameObject.SetActive(false);
        }
    }
}
