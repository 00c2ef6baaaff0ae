using UnityEngine;
using UnityEngine.UI;
using BPProtocol;

/// <summary>
/// The shop popup, with one tab per kind of goods: packages (which hold the unlimited hearts),
/// jewels and gold.
/// </summary>
public class UIShopPopup : UIPopupBase
{
	/// <summary>
	/// One toggle per tab, in CurrentTab order from Package.
	/// </summary>
	[SerializeField]
	private Toggle[] m_tabToggles;

	private Animator m_animator;

	public override void Initialize()
	{
		m_animator = GetComponent<Animator>();
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kShopPopup;
	}

	public override void Open()
	{
		base.Open();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
	}

	public override void Close()
	{
		ClosePopUp(m_animator);
	}

	/// <summary>
	/// Turns on the tab that sells the given currency.
	/// </summary>
	public void OpenOrderToggle(CurrencyType currencyType)
	{
		CurrentTab tab;
		switch (currencyType)
		{
			case CurrencyType.kGold:
				tab = CurrentTab.Coin;
				break;
			case CurrencyType.kLife:
				tab = CurrentTab.Package;
				break;
			default:
				tab = CurrentTab.Gem;
				break;
		}

		m_tabToggles[(int)tab - 1].isOn = true;
	}
}
