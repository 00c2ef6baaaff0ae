using UnityEngine;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// Popup that shows the special offer SpecialOfferManager chose, inside the offer's own panel.
/// Closing it holds the offer back for a day.
/// </summary>
public class UISpecialOffer : UIPopupBase
{
	private const int m_kSnoozeHour = 24;

	[SerializeField]
	private Transform m_panelParent;

	private Animator m_animator;
	private SpecialOfferData m_offerData;
	private GameObject m_panelGo;

	public override void Initialize()
	{
		m_animator = GetComponent<Animator>();
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kSpecialOffer;
	}

	public override void Open()
	{
		base.Open();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
	}

	public override void Close()
	{
		TMonoSingleton<SpecialOfferManager>.Instance.setPopupNewAvailableTime(m_offerData, m_kSnoozeHour);
		TMonoSingleton<SpecialOfferManager>.Instance.IsShowSpecialOffer = false;
		ClosePopUp(m_animator);
	}

	/// <summary>
	/// The panel object is placed in this popup, replacing the one from an earlier offer.
	/// </summary>
	public void SetInfo(SpecialOfferData offerData, GameObject panelGo)
	{
		if (m_panelGo != null)
			Destroy(m_panelGo);

		m_offerData = offerData;
		m_panelGo = panelGo;
		m_panelGo.transform.SetParent(m_panelParent, false);
	}
}
