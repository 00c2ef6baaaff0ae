/*
 * Displays one reward entry: an icon scaled by its sprite's aspect, a count label shown only for
 * quantities above one, and a completion overlay the caller toggles.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// 팝업 뷰
public class UIRewardItem : MonoBehaviour
{
    [SerializeField] private Image m_icon;
    [SerializeField] private TextMeshProUGUI m_text;
    [SerializeField] private GameObject m_completeOverlay;

    public void SetIcon(Sprite sprite)
    {
        // Height over width from the half-extents; e.g. extents 0.5 by 0.25 give 0.5, below 0.6,
        // so the wide branch scales by 90/0.5 = 180.
        var ratio = sprite.bounds.extents.y / sprite.bounds.extents.x;

        var defaultScale = 45f / sprite.bounds.extents.x;
        var localScale = 45f / sprite.bounds.extents.y;

        m_icon.sprite = sprite;
        // The scales below multiply this native size.
        m_icon.SetNativeSize();

        if (ratio >= 1.0f)
        {
            m_icon.transform.localScale = new Vector3(localScale, localScale);
        }
        else if (ratio < 0.6f)
        {
            defaultScale = 90f / sprite.bounds.extents.x;
            m_icon.transform.localScale = new Vector3(defaultScale, defaultScale);
        }
        else
        {
            m_icon.transform.localScale = new Vector3(defaultScale, defaultScale);
        }
    }

    public void SetText(string text)
    {
        int count;
        // Non-numeric text, "1" or lower values hide the label, but the text is still assigned.
        if (int.TryParse(text, out count) == true && count > 1)
        {
            m_text.gameObject.SetActive(true);
        }
        else
        {
            m_text.gameObject.SetActive(false);
        }

        m_text.text = text;
    }

    public void SetCompleteOverlay(bool complete)
    {
        m_completeOverlay.SetActive(complete);
    }
}
