/*
 * Drives the shared top bar that shows cash, gold and lives, and moves it between views.
 * Initialize records its base parent, visibility, sibling index and alignment. The alignment is
 * read back from the layout's right padding. SetPanelInfo and SetLastSibling save the current
 * placement into one of two slots, general or shop. The matching Return methods put the bar back
 * from those slots or from the base. Balances can animate when they rise. The life display updates
 * at most once per server second and switches between a countdown, an hour count, "Max" and a
 * remaining unlimited-life time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using ReusableToolKit.Utills;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using BPCore.Data;
using TMPro;

public class UICurrency : UIBase
{
    public enum alignType
    {
        kDouble,
        kLeftTriple,
        kCenterTriple,
        kRgihtTriple,
    }
    
    [SerializeField]
    private GameObject m_LifeButton;

    [SerializeField]
    private HorizontalLayoutGroup m_layoutGroup;

    [SerializeField]
    private TextMeshProUGUI m_textLife;
    
    [SerializeField]
    private TextMeshProUGUI m_textMinute;
    
    [SerializeField]
    private TextMeshProUGUI m_textSecond;
    
    [SerializeField]
    private TextMeshProUGUI m_textDot;
    
    [SerializeField]
    private TextMeshProUGUI m_textCash;
    
    [SerializeField]
    private TextMeshProUGUI m_textGold;

    [SerializeField]
    private GameObject m_unlimitedImageGo;

    [SerializeField]
    private Animator m_goldEffectAnimator;
    
    [SerializeField]
    private Animator m_cashEffectAnimator;
    
    private int prevLife = 0;
    private int prevMinute = 0;
    private int prevSecond = 0;
    private bool m_isMaxLife = false;
    private int currentMinute;
    private int currentSecond;
    
    private Transform m_baseTransformParent;
    private bool m_isBaseActive = false;
    private alignType m_baseAlignType = alignType.kDouble;
    private int m_baseSiblingIndex = 0;
    
    private alignType m_currentAlignType = alignType.kDouble;

    private Transform m_preTransformParent;
    private bool m_isPreActive = false;
    private alignType m_preAlignType = alignType.kDouble;
    private int m_PreSiblingIndex = 0;
    
    private Transform m_preShopTransformParent;
    private bool m_isPreShopActive = false;
    private alignType m_preShopAlignType = alignType.kDouble;
    private int m_PreShopSiblingIndex = 0;
    
    /// <summary>
    /// Pairs of left and right padding for each alignment. Initialize identifies an alignment only
    /// by the right value, e.g. 110 means left triple and 35 means right triple, and any other
    /// value, including 150, means double.
    /// </summary>
    private int[] m_tripleValue = new int[]{40, 110};
    private int[] m_middleValue = new int[]{45, 45};
    private int[] m_rightTripleValue = new int[]{115, 35};
    private int[] m_doubleValue = new int[]{150, 150};
    /// <summary>
    /// Days and hours last shown for unlimited life; -1 ensures the first update always draws.
    /// </summary>
    private int preDays = -1;
    private int preHours = -1;
    private int hourValue;
    
    public override void Close()
    {
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kCurrency;
    }

    public override void Initialize()
    {
        m_baseTransformParent = transform.parent;
        m_isBaseActive = gameObject.activeSelf;

        // The alignment is inferred from padding already set on the layout, so the base alignment
        // depends on how the bar is set up before Initialize.
        if (m_layoutGroup.padding.right == m_tripleValue[1])
        {
            m_baseAlignType = alignType.kLeftTriple;
        }
        else if (m_layoutGroup.padding.right == m_middleValue[1])
        {
            m_baseAlignType = alignType.kCenterTriple;
        }
        else if (m_layoutGroup.padding.right == m_rightTripleValue[1])
        {
            m_baseAlignType = alignType.kRgihtTriple;
        }
        else
        {
            m_baseAlignType = alignType.kDouble;
        }
        
        m_baseSiblingIndex = transform.GetSiblingIndex();

        m_currentAlignType = m_baseAlignType;

        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_layoutGroup.transform, true);
    }

    public override void Open()
    {
        UpdateCurrency();
    }

    
    
    /// <summary>
    /// The current visibility and alignment are saved into the shop slot when isShop is true and
    /// into the general slot otherwise, so the matching Return method can restore them.
    /// </summary>
    public void SetPanelInfo(alignType type = alignType.kLeftTriple, bool isShop = false)
    {
        if (!isShop)
        {
            m_isPreActive = gameObject.activeSelf;
            m_preAlignType = m_currentAlignType;
        }
        else
        {
            m_isPreShopActive = gameObject.activeSelf;
            m_preShopAlignType = m_currentAlignType;
        }

        // When the alignment changes, the bar is deactivated here and reactivated at the end,
        // after the new padding is set.
        if (m_currentAlignType != type)
        {
            gameObject.SetActive(false);
        }

        m_currentAlignType = type;
        UpdateCurrency();

        // The life button is hidden only for kDouble.
        m_LifeButton.SetActive(type != alignType.kDouble);
        
        // These defaults apply only to a value outside the four enum members; each listed case
        // overwrites them.
        var currentPadding = 45;
        var rightPadding = 25;

        switch (type)
        {
             
            case alignType.kDouble:
                currentPadding = m_doubleValue[0];
                rightPadding = m_doubleValue[1];
                break;
            
            case alignType.kCenterTriple:
                currentPadding = m_middleValue[0];
                rightPadding = m_middleValue[1];
                break;
            
            case alignType.kLeftTriple:
                currentPadding = m_tripleValue[0];
                rightPadding = m_tripleValue[1];
                break;
            
            case alignType.kRgihtTriple:
                currentPadding = m_rightTripleValue[0];
                rightPadding = m_rightTripleValue[1];
                break;
        }
        m_layoutGroup.padding.left = currentPadding;
        m_layoutGroup.padding.right = rightPadding;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Switches to the right-triple padding with the life button visible, then leaves the bar
    /// inactive; this saves no previous placement.
    /// </summary>
    public void SetShopPanelInfo()
    {
        m_LifeButton.SetActive(true);
        UpdateCurrency();

        m_layoutGroup.padding.left = m_rightTripleValue[0];
        m_layoutGroup.padding.right = m_rightTripleValue[1];

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Nothing is scheduled while the bar is inactive, so no placement is saved and the Return
    /// methods restore whatever was saved before.
    /// </summary>
    public void SetLastSibling(Transform underUI, bool isShop = false)
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(updateLastSiblingNextFrame(underUI, isShop));
        }
    }

    private IEnumerator updateLastSiblingNextFrame(Transform underUI, bool isShop = false)
    {
        // The move waits until the end of the frame; the parent and index recorded then are what
        // the matching Return method restores.
        yield return new WaitForEndOfFrame();

        if (!isShop)
        {
            m_preTransformParent = transform.parent;
            m_PreSiblingIndex = transform.GetSiblingIndex();
        }
        else
        {
            m_preShopTransformParent = transform.parent;
            m_PreShopSiblingIndex = transform.GetSiblingIndex();
        }

        // Reparenting under underUI's parent as the last sibling draws the bar after, so on top
        // of, underUI and its siblings.
        transform.SetParent(underUI.parent);
        transform.SetAsLastSibling();
    }
    
    public void ReturnPreSetting()
    {
        // The saved visibility is copied first, because SetPanelInfo overwrites m_isPreActive with
        // the bar's current state.
        var isPreActive = m_isPreActive;
        SetPanelInfo(m_preAlignType);
        transform.SetParent(m_preTransformParent);
        gameObject.SetActive(isPreActive);
        transform.SetSiblingIndex(m_PreSiblingIndex);
    }

    public void ReturnBaseSetting()
    {
        // The base fields are set only in Initialize, so this always returns to the original
        // placement, though SetPanelInfo overwrites the general slot on the way.
        SetPanelInfo(m_baseAlignType);
        transform.SetParent(m_baseTransformParent);
        gameObject.SetActive(m_isBaseActive);
        transform.SetSiblingIndex(m_baseSiblingIndex);
    }

    public void ReturnShopPreSetting()
    {
        var isPreShopActive = m_isPreShopActive;
        SetPanelInfo(m_preShopAlignType, true);
        transform.SetParent(m_preShopTransformParent);
        gameObject.SetActive(isPreShopActive);
        transform.SetSiblingIndex(m_PreShopSiblingIndex);
    }

    /// <summary>
    /// With isInit false, the displayed text is parsed without commas and compared with the stored
    /// balances, so the effect plays only on an increase, e.g. shown "1,200" and stored 1500 plays
    /// the cash effect.
    /// </summary>
    public void UpdateCurrency(bool isInit = true)
    {
        if (!isInit)
        {
            int cashValue = 99999;
            int coinValue = 999999;
    
            // If parsing fails, TryParse sets the value to 0, which replaces the initial 99999, so
            // any positive balance then plays the effect.
            int.TryParse(m_textCash.text.Replace(",", string.Empty), out cashValue);
            int.TryParse(m_textGold.text.Replace(",", string.Empty), out coinValue);

            if (cashValue < ClientDataManager.Instance.Cash)
            {
                m_cashEffectAnimator.Play(AnimatorHash.Show, -1, 0);
            }
            
            if (coinValue < ClientDataManager.Instance.Gold)
            {
                m_goldEffectAnimator.Play(AnimatorHash.Show, -1, 0);
            }
        }
        
        m_textCash.text = ClientDataManager.Instance.Cash.ToString("N0");
        m_textGold.text = ClientDataManager.Instance.Gold.ToString("N0");
    }

    private long preTimeTick = 0;
    public void UpdateLifeInfo(int life, int totalSecond = -1)
    {
        if (!m_LifeButton.activeSelf)
            return;
        // Comparing whole server seconds makes repeat calls within the same second return early.
        if (preTimeTick == (TimeUtility.ServerBaseUtcNow.Ticks / TimeSpan.TicksPerSecond))
            return;
        preTimeTick = (TimeUtility.ServerBaseUtcNow.Ticks / TimeSpan.TicksPerSecond);
                
        bool isUnlimited = ClientDataManager.Instance.UnlimitedLife > TimeUtility.ServerBaseUtcNow;
        m_textLife.gameObject.SetActive(!isUnlimited);
        m_unlimitedImageGo.SetActive(isUnlimited);
        m_textLife.text = $"{life}";
        // A totalSecond of -1 means lives are full, so "Max" is shown instead of a countdown.
        m_isMaxLife = (totalSecond == -1) ? true : false;
        
        if (isUnlimited)
        {
            // For unlimited life the passed totalSecond is replaced by the time left until it
            // ends.
            var dt = ClientDataManager.Instance.UnlimitedLife - TimeUtility.ServerBaseUtcNow;
            totalSecond = Convert.ToInt32(dt.TotalSeconds);
            
            // With at least one day left, only the dot text is used, e.g. "2d 5h"; it is redrawn
            // only when the day or hour changes.
            if (dt.Days > 0)
            {
                if (preDays == dt.Days && preHours == dt.Hours)
                    return;
                
                m_textMinute.gameObject.SetActive(false);
                m_textSecond.gameObject.SetActive(false);
                m_textDot.text = $"{dt.Days:D1}d {dt.Hours}h";

                preDays = dt.Days;
                preHours = dt.Hours;
            }
            else
            {
                // With less than a day left, hours go in the minute field and minutes in the
                // second field, e.g. 1 hour 7 minutes shows "01:07"; this check shares preHours
                // and prevMinute with the other display paths.
                if (preHours == dt.Hours && prevMinute == dt.Minutes)
                    return;
                
                m_textMinute.gameObject.SetActive(true);
                m_textSecond.gameObject.SetActive(true);
                m_textDot.text = ":";
                m_textMinute.text = $"{dt.Hours:D2}";
                m_textSecond.text = $"{dt.Minutes:D2}";

                preHours = dt.Hours;
                prevMinute = dt.Minutes;
            }

            return;
        }
        
        m_textMinute.gameObject.SetActive(!m_isMaxLife);
        m_textSecond.gameObject.SetActive(!m_isMaxLife);
        m_textDot.text = (m_isMaxLife) ? "Max" : ":";

        if (!m_isMaxLife)
        {
            // The normal countdown works in whole units, e.g. 125 seconds gives 2 minutes and 5
            // seconds, shown as "02:05"; 3700 seconds gives 61 minutes, so only "1H" is shown.
            currentMinute = totalSecond / 60;
            hourValue = currentMinute / 60;
            if (hourValue > 0)
            {
                m_textMinute.gameObject.SetActive(false);
                m_textSecond.gameObject.SetActive(false);
                m_textDot.text = $"{hourValue}H";
            }
            else
            {
                // Each field is rewritten only when its value changes from the last one shown.
                if (prevMinute != currentMinute)
                {
                    m_textMinute.text = $"{currentMinute:D2}";
                    prevMinute = currentMinute;
                }

                currentSecond = totalSecond % 60;
                if (prevSecond != currentSecond)
                {
                    m_textSecond.text = $"{currentSecond:D2}";
                    prevSecond = currentSecond;
                }
            }
        }
    }

    public void OnClickLife()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        UIShopPopup checkShopView = (UIShopPopup) TMonoSingleton<UIManager>.Instance.GetUI(UIType.kShopPopup);
        // The shortcut does nothing while the shop popup is active, so it is not opened a second
        // time from the bar; the two buy buttons below follow the same rule.
        if (checkShopView != null && checkShopView.gameObject.activeSelf == true)
        {
            return;
        }
        TMonoSingleton<UIManager>.Instance.Open(UIType.kNoHeartLeft);
    }
    
    public void OnClickBuyCash()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        UIShopPopup checkShopView = (UIShopPopup) TMonoSingleton<UIManager>.Instance.GetUI(UIType.kShopPopup);
        if (checkShopView != null && checkShopView.gameObject.activeSelf == true)
        {
            return;
        }
        ((UIShopPopup) TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup))
            .OpenOrderToggle(BPProtocol.CurrencyType.kCash);
    }

    public void OnClickBuyCoin()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        UIShopPopup checkShopView = (UIShopPopup) TMonoSingleton<UIManager>.Instance.GetUI(UIType.kShopPopup);
        if (checkShopView != null && checkShopView.gameObject.activeSelf == true)
        {
            return;
        }
        ((UIShopPopup) TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup)).OpenOrderToggle(BPProtocol.CurrencyType.kGold);
    }
    
    /// <summary>
    /// Returning false lets the back key pass through this bar to other views.
    /// </summary>
    public override bool OnBackPressed()
    {
        return false;
    }
}
