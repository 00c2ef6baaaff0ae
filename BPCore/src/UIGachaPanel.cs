/*
 * Drives one shop draw panel: it shows the price, the background art for the kind of draw, the
 * coupon or pay button, the ad button and, for time-limited draws, a countdown. SetGachaInfo sets
 * the stock data and visuals, then refreshes the timer and buttons; SetCharacterGachaInfo sets
 * only the price fields. The click handlers check currency and pass the draw to the network
 * manager, or open the shop when funds are short. Update refreshes the countdown once per second,
 * and the panel hides itself once the draw expires.
 */
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIGachaPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_textCouponCount;

	[SerializeField]
	private TextMeshProUGUI m_textPrice;

    [SerializeField]
    private TextMeshProUGUI m_textPriceTen;

    [SerializeField]
	private Button m_gachaButton;

	[SerializeField]
	private Image m_imageCurrency;
    [SerializeField]
    private Image m_imageCurrencyTen;

    [SerializeField]
    private Button m_freeCouponButton;

    [SerializeField]
    private Image m_freeCouponImage;

    [SerializeField]
    private Image m_imageCharacterBack;
    [SerializeField]
    private Image m_imagePatternBack;
    [SerializeField]
    private Image m_imageColorBack;
    [SerializeField]
    private TextMeshProUGUI m_textDragonName;
    [SerializeField]
    private Image m_imagePeriodBack;
    [SerializeField]
    private TextMeshProUGUI m_textPeriod;

    [SerializeField]
	private Image m_imageCharacterBall;
	[SerializeField]
	private Image m_imageCharacterFace;

	/// <summary>
	/// Seconds left until the next countdown refresh; it starts at 1, so the first tick comes one
	/// second after the panel starts updating.
	/// </summary>
	float remainTime = 1;

    GachaStockData m_stockData;
    public GachaStockData StockData
    {
        get
        {
            return m_stockData;
        }
    }

    [SerializeField]
	private GameObject m_gachaProbButton;

	/// <summary>
	/// Set only by SetGachaInfo; OpenProbPanel does nothing while it is null.
	/// </summary>
	private UIGachaPopup m_parentGachaPopup;

	/// <summary>
	/// A null stock hides the panel, but the parent popup is stored before that check.
	/// </summary>
	public void SetGachaInfo(GachaStockData gData, UIGachaPopup uiGachaPopup)
    {
		m_parentGachaPopup = uiGachaPopup;

		if (gData == null)
		{
			gameObject.SetActive(false);
			return;
		}

		m_stockData = gData;

        m_imageCurrency.sprite = TMonoSingleton<SpriteManager>.Instance.GetCurrency((CurrencyType)gData.priceType);
        m_imageCurrency.SetNativeSize();

		m_textPrice.text = gData.priceValue.ToString();

        // The ten-draw widgets are optional, and whether they exist is judged by the price text
        // alone.
        if(m_textPriceTen != null)
        {
            m_imageCurrencyTen.sprite = TMonoSingleton<SpriteManager>.Instance.GetCurrency((CurrencyType)gData.priceType);
            m_imageCurrencyTen.SetNativeSize();

            m_textPriceTen.text = gData.priceValueTen.ToString();
        }

		// 캐릭터 뽑기인 경우 배경 세팅 
		if (gData.gachaType >= 300 && gData.gachaType < 400)
		{
			// Types 300 to 399 are single-character draws whose last two digits give the character
			// type. For example, 302 gives CharacterType value 2, which selects the large art,
			// theme color, face and ball.
			CharacterType charCharacterType = (CharacterType)(gData.gachaType % 100);
			
			m_imageCharacterBack.sprite = TMonoSingleton<SpriteManager>.Instance.GetLargeCharacterSprite((CharacterType)(gData.gachaType % 100));
			m_imageCharacterBack.SetNativeSize();
            
			m_imageColorBack.color = TMonoSingleton<SpriteManager>.Instance.GetCharacterThemeColor(charCharacterType);
			
			m_imageCharacterFace.sprite = TMonoSingleton<SpriteManager>.Instance.GetCharacterFaceSprite(charCharacterType);
			m_imageCharacterBall.sprite = TMonoSingleton<SpriteManager>.Instance.GetCharacterBallSprite(charCharacterType);
		}
        else if( gData.startDate != System.DateTime.MinValue && gData.expireDate != System.DateTime.MaxValue )           // 프리미엄 뽑기인 경우
        {
            // 기본배경
            m_imageCharacterBack.SetNativeSize();

            // This branch covers draws whose start and end dates both differ from the MinValue and
            // MaxValue defaults. Each premium visual is applied only when the stock provides it;
            // otherwise the prefab's default stays.
            if ( string.IsNullOrEmpty( gData.colorBg ) == false ) 
            {
                m_imageColorBack.color = gData.GetPreminumBgColor();
            }

            Sprite sprite = gData.GetPreminumCharacterSprite();
            if ( sprite != null )
            {
                m_imageCharacterBack.sprite = sprite;
                m_imageCharacterBack.SetNativeSize();
            }

            Sprite patternSprite = gData.GetPreminumPatternSprite();
            if ( patternSprite != null )
            {
                m_imagePatternBack.sprite = patternSprite;
                m_imagePatternBack.SetNativeSize();
            }

            if( m_textDragonName != null )
            {
                // An empty description falls back to the generic draw title key; otherwise the
                // description itself is used as a string key.
                if( string.IsNullOrEmpty( gData.description ) )
                {
                    m_textDragonName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.gacha.title");
                }
                else
                {
                    m_textDragonName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(gData.description);
                }
            }

            // 잔여 시간 표시
            if( m_textPeriod != null )
            {
                // UpdateRemainTimeText checks this text's active state to decide whether to run
                // the countdown.
                m_textPeriod.gameObject.SetActive( true );
            }
        }
        else
        {
            // 잔여 시간 숨김
            if (m_textPeriod != null)
            {
                m_textPeriod.gameObject.SetActive(false);
            }
        }

        UpdateRemainTimeText();
        SetButtonState();

		// The probability button is hidden on every call.
		m_gachaProbButton.SetActive(false);
	}

    /// <summary>
    /// Sets only the stock, the currency icon and the prices; unlike SetGachaInfo, it leaves the
    /// parent popup, art and buttons as they were.
    /// </summary>
    public void SetCharacterGachaInfo(GachaStockData gData, UICharacterGachaPopup uiCharacterGachaPopup)
    {
        if (gData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        m_stockData = gData;

        m_imageCurrency.sprite = TMonoSingleton<SpriteManager>.Instance.GetCurrency((CurrencyType)gData.priceType);

        m_textPrice.text = gData.priceValue.ToString();
        
        if (m_textPriceTen != null)
        {
            m_textPriceTen.text = gData.priceValueTen.ToString();
        }
    }

    public void SetButtonState()
    {
		if (StockData == null )
		{
			return;
		}

        // The premium coupon is checked before the character-draw range, so a character draw with
        // that coupon still gets the coupon button. Other character draws only hide the coupon
        // button and leave the pay button as it is.
        if (StockData.couponID == (int)IngameItemType.PremiumCoupon)
        {
            SetGachaButton(IngameItemType.PremiumCoupon);

        }
        else if (StockData.gachaType >= 300 && StockData.gachaType < 400 )
        {
            m_freeCouponButton.gameObject.SetActive(false);
        }
        else if (StockData.couponID == (int)IngameItemType.NormalCoupon)
        {
            SetGachaButton(IngameItemType.NormalCoupon);
        }
        else
        {
            SetGachaButton(IngameItemType.none);
        }

        // The ad button is refreshed in every case past the null check.
        SetADGachaButton();
    }

    private void SetGachaButton(IngameItemType couponType)
    {
        if (couponType == IngameItemType.none)
        {
            m_gachaButton.gameObject.SetActive(true);
            m_freeCouponButton.gameObject.SetActive(false);
            return;
        }

        // 쿠폰 여부 확인해서 버튼 변경
        int couponCount = ClientDataManager.Instance.GetItemCount(couponType);

        // With no coupons, the pay button shows. With any coupons, the coupon button replaces it,
        // showing the count and an icon fitted to a size of 70.
        if (couponCount == 0)
        {
            m_gachaButton.gameObject.SetActive(true);
            m_freeCouponButton.gameObject.SetActive(false);
        }
        else
        {
            m_gachaButton.gameObject.SetActive(false);
            m_freeCouponButton.gameObject.SetActive(true);

			if (couponType == IngameItemType.NormalCoupon)
			{
				m_freeCouponImage.sprite = TMonoSingleton<SpriteManager>.Instance.GachaNormalCoupon;
			}
			else if (couponType == IngameItemType.PremiumCoupon)
			{
				m_freeCouponImage.sprite = TMonoSingleton<SpriteManager>.Instance.GachaPremiumCoupon;
			}
			BPUtillity.SetImageNativeFixedSize(m_freeCouponImage, 70f);
            m_textCouponCount.text = couponCount.ToString();
        }
    }

    public void OnClickGacha(bool isCoupon )
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        // 쿠폰을 쓰지 않는 경우 가격 체크
        if (isCoupon == false)
        {
            // The coupon path skips this check; a short balance opens the shop on the tab for the
            // draw's currency.
            if (ClientDataManager.Instance.CheckBuyAbleCurrency((CurrencyType)StockData.priceType, StockData.priceValue))
            {
				TMonoSingleton<BPNetworkManager>.Instance.TryGachaCharacter(StockData, isCoupon, false, false);
            }
            else
            {
                // 재화 부족
                UIShopPopup shopPopup = TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup) as UIShopPopup;
                shopPopup.OpenOrderToggle((CurrencyType)StockData.priceType);
            }
        }
        else
        {
			TMonoSingleton<BPNetworkManager>.Instance.TryGachaCharacter(StockData, isCoupon, false, false);
        }
    }

    public void OnClick10Gacha()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        // Checks against the ten-draw price; the third argument is true here, where the single
        // draws pass false.
        if (ClientDataManager.Instance.CheckBuyAbleCurrency((CurrencyType)StockData.priceType, StockData.priceValueTen))
        {
            TMonoSingleton<BPNetworkManager>.Instance.TryGachaCharacter(StockData, false, true, false);
        }
        else
        {
            // 재화 부족
            UIShopPopup shopPopup = TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup) as UIShopPopup;
            shopPopup.OpenOrderToggle((CurrencyType)StockData.priceType);
        }
    }

	public void OpenProbPanel()
	{
		if (m_parentGachaPopup != null)
		{
			m_parentGachaPopup.OpenProbPanel(m_stockData.prob1, m_stockData.prob2, m_stockData.prob3, m_stockData.prob4, m_stockData.prob5);
		}
	}

	#region AD GACHA

	[SerializeField]
	private GameObject			m_adButton;
	[SerializeField]
	private GameObject			m_disabledADButton;

	public void OnClickADGacha()
	{
		// The draw request is sent only from the reward callback, with the last flag set, marking
		// it as the ad draw.
		TMonoSingleton<ADManager>.Instance.ShowRewardBasedVideoAd("DailyReward", () =>
		{
			TMonoSingleton<BPNetworkManager>.Instance.TryGachaCharacter(StockData, false, false, true);
		});
	}

	public void SetADGachaButton()
	{
		if (m_adButton == null || m_disabledADButton == null)
		{
			return;
		}

		bool isReadyAD = true;

		// Only one of the two buttons is active at a time, depending on whether an ad of this type
		// can be requested now.
		if (ClientDataManager.Instance.CanRequestAD(ADType.kGachaTicketAd) == false)
		{
			isReadyAD = false;
		}

		if (isReadyAD)
		{
			m_adButton.gameObject.SetActive(true);
			m_disabledADButton.gameObject.SetActive(false);
		}
		else
		{
			m_adButton.gameObject.SetActive(false);
			m_disabledADButton.gameObject.SetActive(true);
		}
	}

	#endregion // AD GACHA

	void Update()
	{
		remainTime -= Time.deltaTime;

		// Resets to a full second instead of carrying the overshoot, so any frame time past zero
		// is dropped.
		if (remainTime <= 0)
		{
			remainTime = 1;
			UpdateRemainTimeText();
		}
	}

	private void UpdateRemainTimeText()
	{
		if (m_textPeriod == null)
		{
			return;
		}

        // Panels whose period text was hidden, meaning those that are not time-limited, never
        // compute a countdown.
        if( m_textPeriod.gameObject.activeSelf == false )
        {
            return;
        }

        var nowServerTime = TimeUtility.ServerBaseUtcNow;
        
        // This local TimeSpan shadows the float field of the same name.
        var remainTime = m_stockData.expireDate - nowServerTime;
        
        // For example, 1 day 2 h 3 min 4 s shows as the label followed by 1d 02:03:04; under a
        // day, the day part is dropped.
        if (remainTime.Days > 0)
        {
            m_textPeriod.text = string.Format("{0} {1}d {2:00}:{3:00}:{4:00}",
                TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ranking.ui.description.time.remain")
                , remainTime.Days, remainTime.Hours, remainTime.Minutes, remainTime.Seconds);
        }
        else
        {
            m_textPeriod.text = string.Format("{0} {1:00}:{2:00}:{3:00}",
                TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ranking.ui.description.time.remain")
                , remainTime.Hours, remainTime.Minutes, remainTime.Seconds);
        }

        // After expiry the panel deactivates, which also stops Update from calling this again.
        if (nowServerTime > m_stockData.expireDate)
        {
            gameObject.SetActive(false);
        }
	}
}
