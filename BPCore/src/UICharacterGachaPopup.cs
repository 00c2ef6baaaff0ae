/*
 * Shows six per-character gacha panels and plays the result of a single-character draw. Open fills
 * each panel from the gacha stock pool at server time. A success callback then runs a coroutine
 * that blocks touch, plays a grade-dependent intro for a fixed time, and fills the result panel
 * with the character, skill, bonus and a repeat-draw button. The gacha data stored by that
 * coroutine is what the repeat buttons buy again, so they depend on a result having been shown
 * first. The shared currency bar is moved above this popup while it is open and restored to its
 * base placement on Close.
 */
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;
using Firebase.Analytics;
using BPCore.Logic;
using BPCore.Data;
using System.Collections;
using BPProtocol;
using TMPro;

public class UICharacterGachaPopup : UIPopupBase
{
    /// <summary>
    /// Seconds the result waits for the intro of a character below grade 4; the grade 4 and above
    /// intro waits GachaSEffectTime instead.
    /// </summary>
    private const float GachaEffectTime = 4.23f;
    private const float GachaSEffectTime = 7.22f;

    [SerializeField]
    private UIGachaPanel m_kittyPanel;
    [SerializeField]
    private UIGachaPanel m_melodyPanel;
    [SerializeField]
    private UIGachaPanel m_purinPanel;
    [SerializeField]
    private UIGachaPanel m_keroppiPanel;
    [SerializeField]
    private UIGachaPanel m_badtzmaruPanel;
    [SerializeField]
    private UIGachaPanel m_samPanel;

    [SerializeField]
    private GameObject m_reusltPanel;
    [SerializeField]
    private GameObject m_premiumSEffect;
    [SerializeField]
    private GameObject m_premiumEffect;
    [SerializeField]
    private GameObject m_normalEffect;


    [SerializeField]
    private Image m_imageGrade;
    [SerializeField]
    private Image m_skillImage;
    [SerializeField]
    private Image m_skillImageBack;
    [SerializeField]
    private Image m_imageMoreCurrency;

    [SerializeField]
    private TextMeshProUGUI m_textCharacterName;
    [SerializeField]
    private TextMeshProUGUI m_textSkillValue;
    [SerializeField]
    private TextMeshProUGUI m_textBonusValue;

    [SerializeField]
    private GameObject m_newImageGo;

    [SerializeField]
    private Button m_oneMoreButton;
    [SerializeField]
    private TextMeshProUGUI m_textOneMoreCurrencyValue;
    [SerializeField]
    private TextMeshProUGUI m_textOneMoreCurrencyValueBeforeSale;
    [SerializeField]
    private TextMeshProUGUI m_textOneMoreSalePercentage;

    [SerializeField]
    private Button m_couponOneMoreButton;
    [SerializeField]
    private Image m_couponOneMoreButtonCoupon;
    [SerializeField]
    private TextMeshProUGUI m_couponOneMoreButtonCount;

    [SerializeField]
    private Transform m_characterPivot;
    /// <summary>
    /// Character model shown in the result panel; the coroutine destroys the previous one before it
    /// creates a new one.
    /// </summary>
    private GameObject m_charcterGo;
    /// <summary>
    /// Gacha that produced the current result; both repeat-draw handlers read its price and pass it
    /// back to the network request.
    /// </summary>
    private GachaStockData m_currentGachaData = null;
    private UICurrency m_uiCurrency = null;

    [SerializeField]
    private GameObject m_gachaStartNormalPrefab;
    /// <summary>
    /// Intro instances are created from their prefabs on first use and kept under this popup, so
    /// later draws only reactivate them.
    /// </summary>
    private GameObject m_gachaStartNormalGameObject = null;
    [SerializeField]
    private GameObject m_gachaStartPremiumPrefab;
    private GameObject m_gachaStartPremiumGameObject = null;
    [SerializeField]
    private GameObject m_gachaStartSPrefab;
    private GameObject m_gachaStartSGameObject = null;

    [SerializeField]
    private GameObject m_buttonMoveCharacterScene;

    private const int m_kTutorialGachaStage = 4;

    public UICharacterGachaPopup()
    {
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    private float m_updateTime = 0;

    /// <summary>
    /// Panels are filled before base.Open, then the currency bar is switched to the double layout
    /// and moved after this popup so it draws on top of it.
    /// </summary>
    public override void Open()
    {
        setGahcaPanels();

        base.Open();
        ((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).SetPanelInfo(UICurrency.alignType.kDouble);
        ((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).SetLastSibling(transform);
        TMonoSingleton<UIManager>.Instance.TouchEnable();
    }

    private GachaStockData m_premiumGachaStockData;

    void setGahcaPanels()
    {
        // Ids 301 to 306 are looked up in the pool at the current server time, one per panel, and
        // each panel receives this popup along with its data.
        GachaStockData gahcaStockData_301 = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetGachaDataFromPool(301, TimeUtility.ServerBaseUtcNow);
        GachaStockData gahcaStockData_302 = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetGachaDataFromPool(302, TimeUtility.ServerBaseUtcNow);
        GachaStockData gahcaStockData_303 = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetGachaDataFromPool(303, TimeUtility.ServerBaseUtcNow);
        GachaStockData gahcaStockData_304 = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetGachaDataFromPool(304, TimeUtility.ServerBaseUtcNow);
        GachaStockData gahcaStockData_305 = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetGachaDataFromPool(305, TimeUtility.ServerBaseUtcNow);
        GachaStockData gahcaStockData_306 = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetGachaDataFromPool(306, TimeUtility.ServerBaseUtcNow);

        m_kittyPanel.SetCharacterGachaInfo(gahcaStockData_301, this);
        m_melodyPanel.SetCharacterGachaInfo(gahcaStockData_302, this);
        m_purinPanel.SetCharacterGachaInfo(gahcaStockData_303, this);
        m_keroppiPanel.SetCharacterGachaInfo(gahcaStockData_304, this);
        m_badtzmaruPanel.SetCharacterGachaInfo(gahcaStockData_305, this);
        m_samPanel.SetCharacterGachaInfo(gahcaStockData_306, this);
    }

    public override void Close()
    {
        // The currency bar is returned to the parent, layout, visibility and sibling index it
        // recorded in Initialize, which also overwrites its last-placement slot.
        base.Close();

        ((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).ReturnBaseSetting();

        // The character list is refreshed only when that view exists and is active, so a drawn
        // character shows up there without reopening it.
        var characterSelectView = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
        if (characterSelectView != null && characterSelectView.IsActive())
        {
            ((UICharacter)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect)).UpdateCollectCharacter();
        }

        gameObject.SetActive(false);
        ClosePopUp(null, false, false);
        TMonoSingleton<UIManager>.Instance.CheckRatingPopup();
    }

    public override UIType GetUIType()
    {
        return UIType.kCharacterGachaPopup;
    }

    /// <summary>
    /// The animated result is shown only when exactly one character comes back; with any other
    /// count no result panel opens, though the main-state refresh below still runs.
    /// </summary>
    public void GachaSuccessResult(BPCore.Logic.GachaStockData gData, List<Character> resultCharacters, bool isNewCharacter)
    {

        if (resultCharacters.Count == 1)
        {
            StartCoroutine(GachaSuccessResultCoroutine(gData, resultCharacters[0], isNewCharacter));
        }

        //MainState Refresh
        UIMainState mainState = (UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState);
        // Main-state buttons are refreshed only for a new character; a duplicate leaves them as
        // they are.
        if (mainState != null && isNewCharacter == true)
        {
            mainState.RefreshButtons();
        }
    }

    private IEnumerator GachaSuccessResultCoroutine(BPCore.Logic.GachaStockData gData, Character character, bool isNewCharacter)
    {
        // Stored before the lookup, so the repeat buttons target this gacha even if the character
        // lookup fails.
        m_currentGachaData = gData;
        BPCore.Logic.CharacterData cData;
        if (!TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue(character.m_id, out cData))
        {
            // An unknown character id ends the coroutine before touch is disabled, so input stays
            // enabled and no result is shown.
            yield break;
        }

        float waitTime = GachaEffectTime;
        TMonoSingleton<UIManager>.Instance.TouchDisable();
        // Grade 4 and above uses the S intro and the longer wait, e.g. 7.22 seconds instead of
        // 4.23; every other grade uses the premium intro.
        if (cData.grade >= 4)
        {
            if (m_gachaStartSGameObject == null)
            {
                m_gachaStartSGameObject = Instantiate(m_gachaStartSPrefab);
                m_gachaStartSGameObject.transform.SetParent(transform);
            }
            m_gachaStartSGameObject.SetActive(true);

            waitTime = GachaSEffectTime;
        }
        else
        {
            if (m_gachaStartPremiumGameObject == null)
            {
                m_gachaStartPremiumGameObject = Instantiate(m_gachaStartPremiumPrefab);
                m_gachaStartPremiumGameObject.transform.SetParent(transform);
            }
            m_gachaStartPremiumGameObject.SetActive(true);
        }
        ((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).UpdateCurrency(true);
        // Touch stays disabled for the whole intro, which is also why OnBackPressed consumes the
        // back key during it.
        yield return Yielders.WaitForSeconds(waitTime);
        TMonoSingleton<UIManager>.Instance.TouchEnable();
        ((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).SetLastSibling(transform);
        m_imageGrade.sprite = TMonoSingleton<SpriteManager>.Instance.GetGradeIconSprite(cData.grade);
        if (m_charcterGo != null)
            Destroy(m_charcterGo);
        // The new model is parented without keeping world position, so it takes the pivot's local
        // placement, and is moved onto the OverCharacterUI sorting layer.
        m_charcterGo = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(cData.ID);
        m_charcterGo.transform.SetParent(m_characterPivot, false);
        BPUtillity.SetSortingLayer(m_charcterGo, SortingLayer.NameToID("OverCharacterUI"));
        m_textCharacterName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(cData.name);
        // The score-bonus format string takes two arguments: the leader bonus first, then the
        // block bonus.
        m_textBonusValue.text = string.Format(
            TMonoSingleton<LogicDataManager>.Instance
                .StringBagStorage.GetString("common.ui.scorebonus.sum"),
            character.GetLeaderBonus(), character.GetBlockBonus());
        m_imageMoreCurrency.sprite =
            TMonoSingleton<SpriteManager>.Instance.GetCurrency((BPProtocol.CurrencyType) gData.priceType,
                false);
        SkillData skillData = TMonoSingleton<LogicDataManager>.Instance.SkillDataStorage.GetSkillData(cData);
        // With no skill data the icon is looked up with an empty name, the background uses
        // InvokeType.none, and the text shows the upper-cased "ui.skill.none" string.
        if (skillData != null)
        {
            m_skillImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(skillData.skillIcon);
            m_skillImageBack.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(skillData.invokeType, true);
            m_textSkillValue.text = CharacterData.GetCharacterDescription(skillData);
        }
        else
        {
            m_skillImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite("");
            m_skillImageBack.sprite =
                TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(InvokeType.none, true);
            m_textSkillValue.text =
                TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.skill.none").ToUpper();
        }

        // The same price goes into both the before-sale and the current text.
        m_textOneMoreCurrencyValueBeforeSale.text = gData.priceValue.ToString();
        m_textOneMoreCurrencyValue.text = gData.priceValue.ToString();
        // The gacha's coupon id is cast to an item type, so the repeat button follows how many of
        // that item the player holds.
        SetOneMoreButton((IngameItemType)gData.couponID);

        // The shortcut to the character scene is shown only when the current scene is the main
        // scene.
        m_buttonMoveCharacterScene.SetActive(false);
        if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kMain)
        {
            m_buttonMoveCharacterScene.SetActive(true);
        }

        m_newImageGo.SetActive(isNewCharacter);
        m_reusltPanel.SetActive(true);
        TurnOnEffect((CharacterGachaType) gData.gachaType, cData.grade);

        Animator characterAnimator = m_charcterGo.GetComponentInChildren<Animator>();
        // Layer -1 plays the first state with the Hello hash, starting at normalized time 0 so it
        // restarts on every draw.
        characterAnimator.Play(AnimatorHash.Hello, -1, 0f);

        // Grade 4 and above raises the rating-popup chance by 100.
        if (cData.grade >= 4)
        {
            TMonoSingleton<UIManager>.Instance.RaiseRatingPopupChance(100);
        }
    }

    /// <summary>
    /// A count of 0 shows the paid repeat button; any other count shows the coupon button with that
    /// count and the premium or normal coupon sprite.
    /// </summary>
    private void SetOneMoreButton(IngameItemType couponType)
    {
        int couponCount = ClientDataManager.Instance.GetItemCount(couponType);
        if (couponCount == 0)
        {
            m_oneMoreButton.gameObject.SetActive(true);
            m_couponOneMoreButton.gameObject.SetActive(false);
        }
        else
        {
            m_oneMoreButton.gameObject.SetActive(false);
            m_couponOneMoreButton.gameObject.SetActive(true);
            m_couponOneMoreButtonCount.text = couponCount.ToString();
            if (couponType == IngameItemType.PremiumCoupon)
            {
                m_couponOneMoreButtonCoupon.sprite = TMonoSingleton<SpriteManager>.Instance.GachaPremiumCoupon;
            }
            else
            {
                m_couponOneMoreButtonCoupon.sprite = TMonoSingleton<SpriteManager>.Instance.GachaNormalCoupon;
            }
        }
    }

    public void OnClickCancelResult()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        Destroy(m_charcterGo);
        m_reusltPanel.SetActive(false);
    }

    /// <summary>
    /// While touch is disabled during the intro, back is consumed and does nothing; with the result
    /// panel open it dismisses the result; otherwise the base class handles it.
    /// </summary>
    public override bool OnBackPressed()
    {
        if (TMonoSingleton<UIManager>.Instance.IsTouchDisabled())
            return true;

        if (m_reusltPanel.activeSelf)
        {
            OnClickCancelResult();
            return true;
        }

        return base.OnBackPressed();
    }

    /// <summary>
    /// When the stored price is affordable, the result is dismissed and a new paid draw is
    /// requested; otherwise the shop opens on the tab for that currency.
    /// </summary>
    public void OnClickOneMoreGacha()
    {
        if (ClientDataManager.Instance.CheckBuyAbleCurrency((BPProtocol.CurrencyType) m_currentGachaData.priceType,
            m_currentGachaData.priceValue) == true)
        {
            OnClickCancelResult();
            TMonoSingleton<BPNetworkManager>.Instance.TryGachaCharacter(m_currentGachaData, false, false, false);
        }
        else
        {
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
            ((UIShopPopup) TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup))
                .OpenOrderToggle((BPProtocol.CurrencyType) m_currentGachaData.priceType);
        }
    }

    /// <summary>
    /// The coupon count is not checked here, because this button is shown only when
    /// SetOneMoreButton found a count other than 0; the request differs from the paid one only in
    /// its first boolean being true.
    /// </summary>
    public void OnClickCouponOneMoreGacha()
    {
        OnClickCancelResult();
        TMonoSingleton<BPNetworkManager>.Instance.TryGachaCharacter(m_currentGachaData, true, false, false);
    }

    public void TurnOnEffect(BPProtocol.CharacterGachaType gachaType, int grade)
    {
        // The kSamGachaTicket type always gets the normal effect and the first egg-light sound,
        // whatever the grade.
        if (gachaType == BPProtocol.CharacterGachaType.kSamGachaTicket)
        {
            m_normalEffect.SetActive(true);
            m_premiumEffect.SetActive(false);
            m_premiumSEffect.SetActive(false);
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIGachaEggLight1);
            return;
        }

        // For other gacha types, grade 4 and above shows the S effect and lower grades show the
        // premium effect, both with the third egg-light sound.
        if (grade >= 4)
        {
            m_normalEffect.SetActive(false);
            m_premiumEffect.SetActive(false);
            m_premiumSEffect.SetActive(true);
        }
        else
        {
            m_normalEffect.SetActive(false);
            m_premiumEffect.SetActive(true);
            m_premiumSEffect.SetActive(false);
        }

        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIGachaEggLight3);
    }

    /// <summary>
    /// The popup is closed before the character select is opened, so the currency bar is restored
    /// before the new view appears.
    /// </summary>
    public void OnClickChangeCharacterScene()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        Close();
        TMonoSingleton<UIManager>.Instance.Open(UIType.kCharacterSelect);
    }
}
