/*
 * Popup for buying an extra character slot, with a cash price that grows with each slot already
 * bought. It shows the price, sends the extend request when the player can afford it, and
 * otherwise opens the shop on cash.
 */
using BPClient.Logic;
using BPCore.Logic;
using PelbeLor.Library;
using UnityEngine;

public class UIBuySlotPopup : UIPopupBase
{
	private Animator m_animator;

	[SerializeField]
	private TMPro.TextMeshProUGUI m_textPrice;
	[SerializeField]
	private TMPro.TextMeshProUGUI m_textDescription;
	[SerializeField]
	private TMPro.TextMeshProUGUI m_textButtonLabel;

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kBuySlot;
	}

	public override void Initialize()
	{
		this.m_animator = GetComponent<Animator>();
	}

	public override void Open()
	{
		base.Open();

		// updateInfo runs on each Open, so the price reflects slots bought since the last opening.
		this.updateInfo();
		((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).SetPanelInfo(UICurrency.alignType.kDouble);
		((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).SetLastSibling(this.transform);
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
	}

	private void updateInfo()
	{
		var gameConstHash = LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData;

		m_textDescription.text = string.Format(LogicDataManager.Instance.StringBagStorage.GetString("character.ui.slot.expand"), gameConstHash.CharacterSlotAddCount);
		m_textButtonLabel.text = LogicDataManager.Instance.StringBagStorage.GetString("main.ui.buyitem.title");
		// The price is CharacterSlotAddCount times CharacterSlotAddPriceIncrease plus
		// CharacterSlotAddPrice. For example, a base of 100, an increase of 50 and 2 added slots
		// give 200.
		m_textPrice.text = (ClientDataManager.Instance.CharacterSlotAddCount * gameConstHash.CharacterSlotAddPriceIncrease + gameConstHash.CharacterSlotAddPrice).ToString();
	}

	public override void Close()
	{
		((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).ReturnPreSetting();
		ClosePopUp(this.m_animator);
	}

	public void OnClickBuySlot()
	{
		var gameConstHash = LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData;

		// Uses the same formula as updateInfo, compared against Cash, so the price shown and the
		// price checked match.
		if (gameConstHash.CharacterSlotAddPrice + (ClientDataManager.Instance.CharacterSlotAddCount * gameConstHash.CharacterSlotAddPriceIncrease) <= ClientDataManager.Instance.Cash)
		{
			// On success the character select UI refreshes its slots before the popup closes.
			BPNetworkManager.Instance.SendSlotExtend(() => {
				((UICharacter)UIManager.Instance.GetUI(UIType.kCharacterSelect)).UpdateSlotState();
				this.Close();
			}); 
		}
		else
		{
			((UIShopPopup)UIManager.Instance.Open(UIType.kShopPopup)).OpenOrderToggle(BPProtocol.CurrencyType.kCash);
		}

	}
}
