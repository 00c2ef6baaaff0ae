/*
 * Base class for popups; it ties their animations and touch blocking to UIManager. Open plays a
 * sound, registers with UIManager and activates the object. OpenAnimationPopup blocks touch, and
 * the animator event OpenAnimationEnd turns it back on. ClosePopUp fires the close trigger and
 * unregisters the popup, and the closing animation's event hides the object only when the flag
 * allows it.
 */
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIPopupBase : UIBase {
    protected readonly int m_kCloseTriggerHashID = Animator.StringToHash("CloseTrigger");
    protected readonly int m_kPlayPopupHashID = Animator.StringToHash("PopUp_Drop");

    protected bool m_disableWhenAnimationComplete = true;

    #region Event methods

    public override void Open() {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIPopupOpened);
        TMonoSingleton<UIManager>.Instance.OpenPopUp(this);
        gameObject.SetActive(true);
    }

    public override void Close() {

    }

    /// <summary>
    /// Animator Event로 호출되는 함수입니다.
    /// </summary>
    public virtual void aniEventDisableObject() {
        if(m_disableWhenAnimationComplete) {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With forNextPopup true, only the sound and trigger play and UIManager is not told to close.
    /// isSpecialCase passes true to UIManager's ClosePopUp.
    /// </summary>
    public void ClosePopUp(Animator ani, bool forNextPopup = false, bool isSpecialCase = false) {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIPopupClosed);
        if( ani != null ) {
            ani.SetTrigger(m_kCloseTriggerHashID);
        }

        if( !forNextPopup ) {
            if (isSpecialCase) {
                TMonoSingleton<UIManager>.Instance.ClosePopUp(this, true);
                return;
            }
            TMonoSingleton<UIManager>.Instance.ClosePopUp(this);
            
        }
    }

    public void OpenAnimationPopup(Animator ani, int popupHashID) {
        TMonoSingleton<UIManager>.Instance.TouchDisable();
        // Clears any close trigger left from an earlier close, so the popup is not closed again as
        // soon as it opens.
        ani.ResetTrigger(m_kCloseTriggerHashID);
        ani.Play(popupHashID);        
    }

    /// <summary>
    /// Animator Event로 호출되는 함수입니다.
    /// </summary>
    public virtual void OpenAnimationEnd() {
        TMonoSingleton<UIManager>.Instance.TouchEnable();
    }

    #endregion
}
