/*
 * A reusable message popup. SetMassegePopUp fills its title, text and button labels, chooses which
 * of the OK, Cancel and No buttons show, and stores one callback per button. Each click handler
 * closes the popup before running its callback. m_inputDisable then blocks further clicks until
 * the next Open or setup, so one dialog cannot fire two callbacks. The X button and the back key
 * route to a stored X callback or to one of the three buttons.
 */
using System;
using UnityEngine;
using PelbeLor;
using PelbeLor.Library;
using TMPro;

public class UIMessagePopUp : UIPopupBase
{


	[SerializeField] 
	private Animator m_animator = null;

	private Action m_actionOk;
	private Action m_actionCancel;
	private Action m_actionNo;
	private Action m_actionXbutton;

	[SerializeField]
	private GameObject m_buttonOk;
	[SerializeField]
	private GameObject m_buttonCancel;
	[SerializeField]
	private GameObject m_buttonNo;
	[SerializeField]
	private GameObject m_xButtonGo;

	[SerializeField]
	private TextMeshProUGUI m_textOk;
	[SerializeField]
	private TextMeshProUGUI m_textCancel;
	[SerializeField]
	private TextMeshProUGUI m_textNo;
	[SerializeField]
	private TextMeshProUGUI m_title;
	[SerializeField]
	private TextMeshProUGUI m_message;

	private MessageXButtonType m_xButtonType;

	[SerializeField]
	private GameObject m_disabledBack;

    /// <summary>
    /// Set by Close; cleared by Open and SetMassegePopUp.
    /// </summary>
    private bool m_inputDisable = false;

	public override void Initialize()
	{
		m_disabledBack.SetActive(false);
	}

	public override void Dispose()
	{

	}

	public override UIType GetUIType()
	{
		return UIType.kMessagePopUp;
	}

	public override void Open()
	{
        base.Open();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
        this.m_inputDisable = false;
    }

	public override void Close()
	{
		ClosePopUp(this.m_animator, false, true);
        this.m_inputDisable = true;
    }

	/// <summary>
	/// An unknown message type leaves the three buttons as they were. isOver shows m_disabledBack,
	/// which OffdisabledBack hides again. The layout is rebuilt only when a UIContentSizeRebuilder
	/// is on the same object.
	/// </summary>
	public void SetMassegePopUp(BPMessageType mType = BPMessageType.kOk, string title = "Title", string message = "", string buttonYesText = "Ok", string buttonCancelText = "Cancel", string ButtonNoText = "No", bool isOver = false,
		Action actionOk = null, Action actionCancel = null, Action actionNo = null, MessageXButtonType xType = MessageXButtonType.kOk, bool XbuttonHide = false, Action actionXButton = null)
	{
        this.m_inputDisable = false;

		switch (mType)
		{
		case BPMessageType.kOk:
			m_buttonOk.SetActive(true);
			m_buttonCancel.SetActive(false);
			m_buttonNo.SetActive(false);				
			break;
		case BPMessageType.kOkAndCancel:			
			m_buttonOk.SetActive(true);				
			m_buttonCancel.SetActive(true);
			m_buttonNo.SetActive(false);		
			break;
		case BPMessageType.kOkNoCancel:
			m_buttonOk.SetActive(true);				
			m_buttonCancel.SetActive(true);
			m_buttonNo.SetActive(true);					
			break;
		default:			
			break;
		}

		m_xButtonGo.SetActive(!XbuttonHide);
		
		m_textOk.text = buttonYesText;
		m_textCancel.text = buttonCancelText;
		m_textNo.text = ButtonNoText;
		m_message.text = message;
		m_title.text = title;

		m_actionOk = actionOk;
		m_actionCancel = actionCancel;
		m_actionNo = actionNo;
		m_actionXbutton = actionXButton;
		m_xButtonType = xType;

		m_disabledBack.SetActive(isOver);

		var contentSizeRebuilder = GetComponent<UIContentSizeRebuilder>();
		if (contentSizeRebuilder != null)
		{
			contentSizeRebuilder.ContentResize();
		}
	}

    /// <summary>
    /// Close runs before the callback, so the callback sees the popup already closing and inputs
    /// disabled.
    /// </summary>
    public void OnClickOk()
    {
        if (m_inputDisable)
            return;

        Close();
        if (m_actionOk != null)
        {
            m_actionOk();
        }
    }

    public void OnClickCancel()
    {
        if (m_inputDisable)
            return;

        Close();
        if (m_actionCancel != null)
        {
            m_actionCancel();
        }
    }

    public void OnClickNo()
    {
        if (m_inputDisable)
            return;

        Close();
        if (m_actionNo != null)
        {
            m_actionNo();
        }
    }

	public void OffdisabledBack()
	{
		m_disabledBack.SetActive(false);
	}

	/// <summary>
	/// Without a stored X callback, kNone does nothing, kNo and kCancel run those handlers, and any
	/// other type, kOk included, runs OnClickOk. The handler that runs checks m_inputDisable again.
	/// </summary>
	public void OnclickXbutton()
	{
        if (m_inputDisable)
            return;

		if (m_actionXbutton == null)
		{
			switch (m_xButtonType)
			{
			case MessageXButtonType.kNone:
				break;
			case MessageXButtonType.kNo:
				OnClickNo();
				break;
			case MessageXButtonType.kCancel:
				OnClickCancel();
				break;
			default:
				OnClickOk();
				break;
			}
		}
		else
		{
            Close();
			m_actionXbutton();
        }
	}

	/// <summary>
	/// Always reports the press as handled, so UIManager stops searching. When the X button is
	/// hidden, the press is swallowed with no action.
	/// </summary>
	public override bool OnBackPressed()
	{
		if (m_xButtonGo.activeSelf == false)
			return true;

		OnclickXbutton();
		return true;
	}
}
