/*
 * Asks the player to rate the app. Initialize caches the Animator that Open and Close use for
 * their animations. OK closes the popup, records that the player has rated and opens the store URL
 * held by UIManager, while Cancel only closes it.
 */
using BPProtocol;
using BPCore.Logic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using PelbeLor.Library;


public class UIRatingPopup : UIPopupBase
{
    Animator m_animator;

    [SerializeField]
    private TextMeshProUGUI m_title;

    [SerializeField]
    private TextMeshProUGUI m_content;

    [SerializeField]
    private TextMeshProUGUI m_textButtonOk;

    public override void Initialize()
    {
        m_animator = GetComponent<Animator>();
    }

    public override void Dispose() { }

    public override UIType GetUIType() { return UIType.kRatingPopup; }

    public override void Open()
    {
        base.Open();
        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
    }

    public override void Close()
    {
        ClosePopUp(m_animator);
    }

    public void OnClickOk()
    {
        Close();
        // Saved on OK only, so Cancel leaves the player able to be asked again.
        ClientDataManager.Instance.SaveAlreadyRate();
        Application.OpenURL(TMonoSingleton<UIManager>.Instance.StoreURL);
    }

    public void OnClickCancel()
    {
        Close();
    }
}
