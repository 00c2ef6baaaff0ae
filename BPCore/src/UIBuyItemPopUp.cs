/*
 * Popup that sells an item singly or as a 5-pack. SetItemInfo finds the stock entries for a reward
 * and fills in the name, description, currency icons, prices and counts, and OnClickBuytem then
 * buys the chosen entry. When the player has enough of the price currency, the purchase goes to
 * the server; on success the currency is lowered, the game or currency UI is refreshed, the popup
 * closes and a success message opens. Otherwise the shop popup opens on that currency.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using PelbeLor.Library;

using BPCore.Logic;

public class UIBuyItemPopUp : UIPopupBase
{
	private Animator m_animator;

	[SerializeField]
	private TextMeshProUGUI m_textAItemName;
	[SerializeField]
	private Image m_imageItem;
	[SerializeField]
	private TextMeshProUGUI m_textDescription;
	[SerializeField]
	private TextMeshProUGUI m_textSingleStockCount;
	[SerializeField]
	private Image m_singleStockCurrency;
	[SerializeField]
	private TextMeshProUGUI m_textSingleStockPrice;

	[SerializeField]
	private TextMeshProUGUI m_textMultipleStockCount;
	[SerializeField]
	private Image m_multipleStockCurrency;
	[SerializeField]
	private TextMeshProUGUI m_textMultipleStockPrice;
	[SerializeField]
	private TextMeshProUGUI m_textMultipleStockPriceBeforeSale;

	private StoreStockData m_currentStockData;
	private StoreStockData m_currentMultipleStockData;

	private UIType m_closedOpenUI;

	public override void Initialize()
	{
		m_animator = GetComponent<Animator>();
	}

	public override void Dispose() { }

	public override UIType GetUIType() { return UIType.kBuyItemPopUp; }

	public override void Open()
	{
		base.Open();

		((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).SetPanelInfo(UICurrency.alignType.kDouble);
		((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).SetLastSibling(this.transform);
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
	}

	public override void Close()
	{
		((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).ReturnBaseSetting();
		ClosePopUp(m_animator);
	}

	public void SetItemInfo(BPProtocol.RewardType rType, int rewardId, UIType uType = UIType.kInvalid)
	{
		// The single stock is the entry with amount 99 for Jam and amount 1 for any other reward.
		// When nothing matches, FirstOrDefault yields a default pair, so Value is null.
		m_currentStockData = LogicDataManager.Instance.StoreStockDataStorage.StoreStockDataDict.FirstOrDefault(x => x.Value.reward.RewardType == (int)rType &&
			x.Value.reward.RewardId == rewardId &&
			x.Value.amount == ((rType == BPProtocol.RewardType.kJam) ? 99 : 1)).Value;

		// No multi-pack is looked up for Jam.
		if (rType == BPProtocol.RewardType.kJam)
		{
			m_currentMultipleStockData = null;
		}
		else
		{
			m_currentMultipleStockData = LogicDataManager.Instance.StoreStockDataStorage.StoreStockDataDict.FirstOrDefault(x => x.Value.reward.RewardType == (int)rType &&
				x.Value.reward.RewardId == rewardId &&
				x.Value.amount == 5).Value;
		}

		// Without a single stock nothing is shown or stored, and the texts from any earlier call
		// stay on screen.
		if (m_currentStockData == null)
		{
			return;
		}

		m_textAItemName.text = LogicDataManager.Instance.StringBagStorage.GetString(m_currentStockData.name);
		m_textDescription.text = LogicDataManager.Instance.StringBagStorage.GetString(m_currentStockData.description);

		// 통화
		var curreyrtType = (BPProtocol.CurrencyType)m_currentStockData.priceType;
		var sprite = SpriteManager.Instance.GetCurrency(curreyrtType);
		// Both buttons show the single stock's currency icon, sized through
		// SetImageNativeFixedSize with 70.
		m_singleStockCurrency.sprite = sprite;
		m_multipleStockCurrency.sprite = sprite;
		BPUtillity.SetImageNativeFixedSize(m_singleStockCurrency, 70);
		BPUtillity.SetImageNativeFixedSize(m_multipleStockCurrency, 70);
		
		// 가격
		var price = m_currentStockData.priceValue;
		m_textSingleStockPrice.text = price.ToString();
		// Uses the 5-pack stock; left empty when there is no 5-pack stock.
		m_textMultipleStockPrice.text = m_currentMultipleStockData?.priceValue.ToString() ?? string.Empty;
		// 싱글 금액 * 5 를 해서 가격 노출시킨다.(A 버튼에 해당하는 처리)
		m_textMultipleStockPriceBeforeSale.text = (price * 5).ToString();

		m_textSingleStockCount.text = string.Format(LogicDataManager.Instance.StringBagStorage.GetString("main.ui.buyitem.stockcountformat"), m_currentStockData.amount);
		// When there is no 5-pack, the null amount is formatted as an empty string.
		m_textMultipleStockCount.text = string.Format(LogicDataManager.Instance.StringBagStorage.GetString("main.ui.buyitem.stockcountformat"), m_currentMultipleStockData?.amount);

		if (rType == BPProtocol.RewardType.kItem)
		{
			// Only item rewards change the item image; other reward types keep the previous
			// sprite.
			m_imageItem.sprite = SpriteManager.Instance.GetItemSprite((IngameItemType)m_currentStockData.reward.RewardId);
		}

		m_closedOpenUI = uType;
	}

	public void OnClickBuytem(int value = 1)
	{
		SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
		// Any value other than 1 selects the 5-pack entry, which is null for Jam or when no 5-pack
		// exists.
		var stockData = value == 1 ? m_currentStockData : m_currentMultipleStockData;

		var priceValue = stockData.priceValue;
		var cType = (BPProtocol.CurrencyType)stockData.priceType;
		// The stock id is found by matching the stored entry back to its dictionary key by
		// reference.
		var id = LogicDataManager.Instance.StoreStockDataStorage.StoreStockDataDict.FirstOrDefault(x => stockData == x.Value).Key;

		// 돈 있을 때
		if (ClientDataManager.Instance.GetCurrency(cType) >= priceValue)
		{
			// The local currency check only decides between buying and opening the shop. Currency
			// is lowered only in the success callback, after the server accepts.
			BPNetworkManager.Instance.TryStoreStockBuy(id,
				() => {
					// 돈을 감소시킨다.
					ClientDataManager.Instance.DecreaseCurrency(cType, priceValue);

					// 인게임에서 아이템을 산 경우 아이템 정보 갱신
					if (stockData.reward.RewardType == (int)BPProtocol.RewardType.kItem && SceneManager.Instance.CurrentScene == SceneType.kGame)
					{
						UIGame gameUI = (UIGame)UIManager.Instance.GetUI(UIType.kGame);
						if (gameUI != null)
						{
							gameUI.UpdateSetItemInfo();
						}
					}

					// UI 갱신
					if (SceneManager.Instance.CurrentScene == SceneType.kMain)
					{
						// In the main scene the currency UI is updated here and again just below;
						// the update below runs in every scene.
						UICurrency mainUI = (UICurrency)UIManager.Instance.GetUI(UIType.kCurrency);
						if (mainUI != null)
						{
							mainUI.UpdateCurrency(true);
						}
					}

					((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).UpdateCurrency(true);

					// 창 닫기
					this.Close();

					// 결과 텍스트 출력
					UIMessagePopUp messageUI = (UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp);
					if (messageUI != null)
					{
						messageUI.SetMassegePopUp(BPMessageType.kOk,
							LogicDataManager.Instance.StringBagStorage.GetString("uimessage.purchase.title1"),
							LogicDataManager.Instance.StringBagStorage.GetString("uimessage.purchase.success"),
							LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok"),
							null, null, true, null, null, null, MessageXButtonType.kOk);
					}
				},
				(resultMessage, errorType) => {
					UIManager.Instance.OpenErrorMessage(resultMessage, errorType, string.Empty, null);
				});
		}
		// 돈이 없을 때
		else
		{
			// OpenOrderToggle is passed the currency the player lacked.
			UIShopPopup UI = (UIShopPopup)UIManager.Instance.Open(UIType.kShopPopup);
			UI.OpenOrderToggle(cType);
		}
	}
}
