/*
 * Popup shown when the player wants more lives. It shows the time until the next life and prices
 * one life from the store stock table. It offers buying a life, asking friends, logging in or
 * watching a rewarded video ad. Initialize looks up the store entry once. Open sets the button
 * states and starts a coroutine that refreshes the timer until lives reach 5, then sets the
 * buttons up again. Buying compares the player's currency with the stored price: if there is
 * enough, the buy-item popup handles the purchase; if not, the shop opens.
 */
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UINoHeartLeft : global::UIPopupBase
{
	/// <summary>
	/// Fetched in Initialize and used by both the opening and closing animations.
	/// </summary>
	Animator m_animator;
	
	/// <summary>
	/// Character art for the full-lives state and the lives-needed state; setLifeInfoButtons picks
	/// one of them.
	/// </summary>
	public Sprite m_heartMaxCharacterImage;
	public Sprite m_heartNeedCharacterImage;

	[SerializeField]
	Image m_characterImage;
	[SerializeField]
	TextMeshProUGUI m_textSecond;
	[SerializeField]
	TextMeshProUGUI m_textMinute;
	[SerializeField]
	TextMeshProUGUI m_textMessage;
	[SerializeField]
	GameObject m_textDotGo;
	[SerializeField]
	GameObject m_buttonAskFriendGo;
	[SerializeField]
	GameObject m_buttonFacebookLoginGo;
	[SerializeField]
	GameObject m_buttonBuyItemGo;
	[SerializeField]
	GameObject m_buttonDisableItemGo;

	[SerializeField]
	Image m_imageCurrency;
	[SerializeField]
	TextMeshProUGUI m_textCurrencyValue;
	/// <summary>
	/// Store entry that sells one life, or null if there is none; when null, the price icon and
	/// text keep their prefab values.
	/// </summary>
	StoreStockData m_storeStockData;

	[SerializeField]
	UIContentSizeRebuilder m_uiContentSizeBuilder;
	[SerializeField]
	GameObject m_enableAdButtonGo;
	[SerializeField]
	GameObject m_disableAdButtonGo;

	public override void Initialize()
	{
		m_animator = GetComponent<Animator>();

		// Takes the first entry whose reward is a single life. With no match, FirstOrDefault
		// returns a default pair whose Value is null.
		m_storeStockData = TMonoSingleton<LogicDataManager>.Instance.StoreStockDataStorage.StoreStockDataDict.Where(x => x.Value.reward.RewardType == (int)RewardType.kLife && x.Value.reward.RewardId == (int)LifeRewardType.OneLife).FirstOrDefault().Value;
		if (m_storeStockData != null)
		{
			CurrencyType currencyType = (CurrencyType)m_storeStockData.priceType;

			m_imageCurrency.sprite = TMonoSingleton<SpriteManager>.Instance.GetCurrency(currencyType);
			m_textCurrencyValue.text = m_storeStockData.priceValue.ToString();

		}
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kNoHeartLeft;
	}

	public override void Open()
	{
		// Opening is skipped while the shop popup is visible, so this popup is not put over the
		// shop.
		UIShopPopup uiScope = (UIShopPopup)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kShopPopup);

		if (uiScope != null && uiScope.gameObject.activeSelf == true)
		{
			return;
		}

		base.Open();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
		setLifeInfoButtons();
		// Polls the remaining refill time until lives are full.
		StartCoroutine(updateLifeTime());

		(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency) as UICurrency).SetPanelInfo(UICurrency.alignType.kCenterTriple);
		(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency) as UICurrency).SetLastSibling(transform, false);

		// The argument is only an upper bound, so the ad button may still come out disabled.
		SetADButton(true);

		// Resizes after the buttons are toggled so the layout fits only the visible ones.
		if (m_uiContentSizeBuilder != null)
			m_uiContentSizeBuilder.ContentResize();
	}

	void setLifeInfoButtons()
	{
		bool isFriendInfo = true;

		// Lives count as full when the current value is at least the configured MaxLife.
		bool isMaxLife = (ClientDataManager.Instance.LifeInfo.Value >= TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.MaxLife);

		m_buttonDisableItemGo.SetActive(isMaxLife);
		// Reads the disabled button's state just set, so the buy button and the disabled button
		// are always opposite.
		m_buttonBuyItemGo.SetActive(!m_buttonDisableItemGo.activeSelf);
		// isFriendInfo is always true, so Ask Friends shows exactly when logged in and the login
		// button exactly when not.
		m_buttonAskFriendGo.SetActive(isFriendInfo == TMonoSingleton<SPASSNSManager>.Instance.IsLogin);
		m_buttonFacebookLoginGo.SetActive(!TMonoSingleton<SPASSNSManager>.Instance.IsLogin);
		m_textMessage.text = isMaxLife ? TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.noheartleft.full") : TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.noheartleft.refilltime");

		// The timer digits and separator are hidden once lives are full.
		m_textDotGo.SetActive(!isMaxLife);
		m_textMinute.gameObject.SetActive(!isMaxLife);
		m_textSecond.gameObject.SetActive(!isMaxLife);

		if (isMaxLife)
		{
			m_characterImage.sprite = m_heartMaxCharacterImage;
		}
		else
		{
			m_characterImage.sprite = m_heartNeedCharacterImage;
		}

	}

	public override void Close()
	{
		StopCoroutine(updateLifeTime());
		(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency) as UICurrency).ReturnBaseSetting();
		ClosePopUp(m_animator);
	}

	IEnumerator updateLifeTime()
	{
		int totalSecond;
		int lifeValue;

		while (true)
		{
			lifeValue = ClientDataManager.Instance.LifeInfo.Value;

			// Stops only at exactly 5 lives, showing 00:00. It then runs setLifeInfoButtons so the
			// popup switches to its full state.
			if (lifeValue == 5)
			{
				m_textMinute.text = "00";
				m_textSecond.text = "00";
				break;
			}
			else
			{
				totalSecond = ClientDataManager.Instance.GetLifeRemainTime();
				// For example, 125 remaining seconds gives minutes 125 / 60 = "02" and seconds 125
				// % 60 = "05".
				m_textMinute.text = string.Format("{0:D2}", totalSecond / 60);
				m_textSecond.text = string.Format("{0:D2}", totalSecond % 60);
			}
			// Refreshes ten times a second so the seconds digit never lags by a full second.
			yield return Yielders.WaitForSeconds(0.1f);
		}
		setLifeInfoButtons();
	}

	public void OnClickAskFriends()
	{
		// Closes this popup before opening the heart UI, then passes true to its SetInfo.
		ClosePopUp(m_animator, true);

		UIHeart uiHeart = (UIHeart)TMonoSingleton<UIManager>.Instance.Open(UIType.kHeart);

		if (uiHeart != null)
		{
			uiHeart.SetInfo(true);
		}
	}

	public void OnClickBuyHeart()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		
		// Relies on the entry found in Initialize. For example, with a price of 10, a balance of
		// 12 goes to the purchase and a balance of 9 goes to the shop.
		if (ClientDataManager.Instance.GetCurrency((CurrencyType)m_storeStockData.priceType) >= m_storeStockData.priceValue)
		{
			Close();
			UIBuyItemPopUp itemPopUp = (UIBuyItemPopUp)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kBuyItemPopUp);
			if (itemPopUp != null)
			{
				// Buys one life and names this popup's type as the source of the request.
				itemPopUp.SetItemInfo(RewardType.kLife, 1, UIType.kNoHeartLeft);
				itemPopUp.OnClickBuytem(1);
			}
		}
		else
		{
			// Opens the shop on the tab for the price currency so the player can top up.
			UIShopPopup uishopPopup = (UIShopPopup)TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup);
			uishopPopup.OpenOrderToggle((CurrencyType)m_storeStockData.priceType);
		}
	}

	public void OnClickFBLogin()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		TMonoSingleton<BPNetworkManager>.Instance.FacebookJoin();
	}

	public void OnBuyUnlimitedHeart()
	{
		// Outside the game scene this popup closes; inside it, the shop opens over it.
		if (TMonoSingleton<SceneManager>.Instance.CurrentScene != SceneType.kGame)
		{
			Close();
		}

		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		((UIShopPopup)TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup)).OpenOrderToggle(CurrencyType.kLife);
	}

	public void SetADButton(bool isEnable)
	{
		// Either check can turn the button off but never on.
		if (ClientDataManager.Instance.CanRequestAD(ADType.kHeart) == false)
			isEnable = false;

		if (ClientDataManager.Instance.LifeInfo.Value >= 5)
			isEnable = false;

		m_enableAdButtonGo.SetActive(isEnable);
		m_disableAdButtonGo.SetActive(!isEnable);
	}

	public void OnClickADHeart()
	{
		// Full or unlimited lives make the ad pointless, so the button is just disabled.
		if (ClientDataManager.Instance.LifeInfo.Value >= 5
			|| ClientDataManager.Instance.IsUnlimitedLife())
		{
			SetADButton(false);
			return;
		}

		TMonoSingleton<ADManager>.Instance.ShowRewardBasedVideoAd("Life"
			, () =>
			  {
				  // Runs after the video finishes. The server grants the reward; on success the ad
				  // use is recorded and the reward applied, and SetADButton may now disable the
				  // button if the ad limit is reached or lives are full.
				  TMonoSingleton<BPNetworkManager>.Instance.SendRequestAD(ADType.kHeart, requestResult =>
					  {
						  ClientDataManager.Instance.AddAdRequestInfo(BPProtocol.ADType.kHeart);
						  ClientDataManager.Instance.GiveReward(requestResult.RewardResult, false);
						  SetADButton(true);
					  }
					  , errorType =>
					  {
						  // The error type text serves as both the title and the message.
						  TMonoSingleton<UIManager>.Instance.OpenErrorMessage(errorType.ToString(), errorType.ToString());
					  });
			  }
		);
	}
}
