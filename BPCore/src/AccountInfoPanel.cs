/*
 * Shows the current user's ID and auth code from UserManager in two labels and lets each be copied
 * to the system clipboard. Each copy method writes its label's text to the clipboard, then opens
 * the shared message popup as a notice. Open and Close only toggle the panel's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PelbeLor.Library;

public class AccountInfoPanel : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI m_accountIDText;

    [SerializeField]
    private TextMeshProUGUI m_authCodeText;

    /// <summary>
    /// Unity calls Start once, before the first frame the object is active, so an inactive panel
    /// fills its labels on its first Open, and later changes to UserProperty are not shown.
    /// </summary>
    public void Start()
    {
        m_accountIDText.text = UserManager.Instance.UserProperty.userID;
        m_authCodeText.text = UserManager.Instance.UserProperty.userPW;
    }

    public void CopyAccountID()
    {

        // Copies from the label rather than from UserManager, so it gets the value Start wrote.
        UniClipboard.SetText(m_accountIDText.text);

        var message_popup = UIManager.Instance.Open(UIType.kMessagePopUp) as UIMessagePopUp;
        // The cast yields null if the opened UI is not a UIMessagePopUp; the clipboard is already
        // set, so only the notice is skipped.
        if (message_popup != null)
        {
            message_popup.SetMassegePopUp(BPMessageType.kOk,
                                          LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice"),
                                          LogicDataManager.Instance.StringBagStorage.GetString("message_clipboardcopied"),
                                         "Ok",
                                         "Cancel",
                                         "No",
                                          true,
                                          null,
                                          null,
                                          null,
                                          MessageXButtonType.kOk);
        }
    }

    public void CopyAuthCode()
    {
        UniClipboard.SetText(m_authCodeText.text);

        var message_popup = UIManager.Instance.Open(UIType.kMessagePopUp) as UIMessagePopUp;
        if (message_popup != null)
        {
            message_popup.SetMassegePopUp(BPMessageType.kOk,
                                          LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice"),
                                          LogicDataManager.Instance.StringBagStorage.GetString("message_clipboardcopied"),
                                         "Ok",
                                         "Cancel",
                                         "No",
                                          true,
                                          null,
                                          null,
                                          null,
                                          MessageXButtonType.kOk);
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

}
