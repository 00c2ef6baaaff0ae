/*
 * Sizes and moves a highlight image to follow the fill level of the filled Image on the same
 * object. The fill image and its width are captured on the first UpdateHighlight call, so later
 * width changes are not seen.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilledImageHighlight : MonoBehaviour
{
    private float m_originalImageWidth = 0;

    private Image m_fillImage;
    [SerializeField]
    private Image m_targetHighlightImage;

    private void Initialize()
    {
        m_fillImage = GetComponent<Image>();
        m_originalImageWidth = m_fillImage.rectTransform.sizeDelta.x;
    }

    public void UpdateHighlight()
    {
        if(m_fillImage == null)
        {
            Initialize();
        }
        // Width is greatest at half fill and falls to half width when empty or full; e.g. fill 0.2
        // on a width of 200 gives 200 * (1 - 0.3) = 140.
        m_targetHighlightImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_originalImageWidth * (1 - Mathf.Abs(m_fillImage.fillAmount - 0.5f)));
        // Raises the highlight by the filled fraction of the image height.
        m_targetHighlightImage.rectTransform.anchoredPosition = new Vector2(0, m_fillImage.rectTransform.rect.height * m_fillImage.fillAmount);
    }
}
