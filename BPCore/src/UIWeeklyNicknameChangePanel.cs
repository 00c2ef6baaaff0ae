/*
 * Lets the player enter a new nickname for the weekly ranking and send it to the server. Open
 * clears the field and disables the OK button. Each ValidateNickname call then sets the
 * description text, its color and whether OK can be pressed. ChangeNickname sends the field text
 * through BPNetworkManager. Inside the callback it stores a "NicknameSet" flag in PlayerPrefs and
 * closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 주간 랭킹 UI 닉네임 변경 패널
/// </summary>
public class UIWeeklyNicknameChangePanel : MonoBehaviour
{
    /// <summary>
    /// 설명
    /// </summary>
    [SerializeField]
    TextMeshProUGUI m_description;

    /// <summary>
    /// 입력필드
    /// </summary>
    [SerializeField]
    InputField m_inputField;

    /// <summary>
    /// 확인버튼
    /// </summary>
    [SerializeField]
    Button m_okButton;

    /// <summary>
    /// 열기
    /// </summary>
    public void Open()
    {
        // Each opening starts empty with OK disabled, so OK stays off until a ValidateNickname
        // call accepts the text.
        m_inputField.text = string.Empty;
        m_okButton.interactable = false;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// 닫기
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// 닉네임 변경
    /// </summary>
    public void ChangeNickname()
    {
        // The panel closes and the flag is stored only inside the callback passed to
        // SendUserSetProfile, not right after sending.
        PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendUserSetProfile(m_inputField.text, string.Empty, false, 
            () => 
            {
                PlayerPrefs.SetInt("NicknameSet", 1);
                Close();
            });
    }

    /// <summary>
    /// 닉네임 검사
    /// </summary>
    public void ValidateNickname()
    {
        // Empty input is not an error: it shows the usual limit hint in the neutral color but
        // keeps OK disabled.
        if (string.IsNullOrEmpty(m_inputField.text))
        {
            m_description.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ranking.ui.description.nickname.limit.01");
            m_description.color = new Color32(221, 211, 190, 255);
            m_okButton.interactable = false;
        }
        else if (StringUtility.isSafeOneWordString(m_inputField.text) && 2 <= m_inputField.text.Length && m_inputField.text.Length <= 12)
        {
            m_description.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ranking.ui.description.nickname.limit.01");
            m_description.color = new Color32(221, 211, 190, 255);
            m_okButton.interactable = true;
        }
		else
		{
			// Any rejected non-empty text gets the red error color and message, and OK is
			// disabled.
			m_description.color = new Color32(183, 39, 0, 255);
			m_description.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ranking.ui.error.nickname.impossible");
			m_okButton.interactable = false;
		}
    }
}
