/*
 * One reward slot in an event reward popup. SetRewardButtonContent fills the title, the image and
 * optional text, sets the tomorrow marker and stores the animator state to play. OpenAnimation
 * plays that stored state later, so SetRewardButtonContent must run first. StartGetRewardAni hides
 * the marker, plays the obtain sound and plays the action animation.
 */
using BPCore.Logic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIEventRewardButton : MonoBehaviour
{
    [SerializeField]
    private GameObject m_enableBack;
    [SerializeField]
    private GameObject m_disableBack;
    [SerializeField]
    private GameObject m_checkGo;
    [SerializeField]
    private GameObject m_tomorrowGo;

    [SerializeField]
    private TextMeshProUGUI m_titleText;
    [SerializeField]
    private Image m_contentImage;
    [SerializeField]
    private TextMeshProUGUI m_contentText;

    [SerializeField]
    private Animator m_animator;

    /// <summary>
    /// State hash picked in SetRewardButtonContent: Disable for a reward already received, Enable
    /// otherwise. It stays zero until that call.
    /// </summary>
    private int m_currentHash;

    public void SetRewardButtonContent(bool isRecieved, string titleText, Sprite contentImage, string contentText, bool isTomorrow, bool nativeNormal=false)
    {
        m_titleText.text = titleText;
        m_contentImage.sprite = contentImage;

        // Both branches fit the sprite to 105 units; the overload with the extra 0f argument is
        // used when nativeNormal is false.
        if (nativeNormal)
        {
            BPUtillity.SetImageNativeFixedSize(m_contentImage, 105f, false);
        }
        else
        {
            BPUtillity.SetImageNativeFixedSize(m_contentImage, 105f, 0f, false);
        }
        m_currentHash = isRecieved ? AnimatorHash.Disable : AnimatorHash.Enable;
        m_tomorrowGo.SetActive(isTomorrow);

        // Null or empty text hides the label rather than showing an empty one.
        if (string.IsNullOrEmpty(contentText))
        {
            m_contentText.gameObject.SetActive(false);
        }
        else
        {
            m_contentText.gameObject.SetActive(true);
            m_contentText.text = contentText;
        }
    }

    public void StartGetRewardAni()
    {
        m_tomorrowGo.SetActive(false);
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIPresentObtain, false);
        m_animator.Play(AnimatorHash.Action);
    }

    public void OpenAnimation()
    {
        m_animator.Play(m_currentHash);
    }

    public void SetTomorrow(bool isActive)
    {
        m_tomorrowGo.SetActive(isActive);
    }
}
