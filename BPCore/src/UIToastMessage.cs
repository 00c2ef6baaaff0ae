/*
 * Shows a message in a box sized to its text. ShowToast deactivates the object, rebuilds the text
 * fitter and then the background fitter so the box follows the new text, and then reactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

using PelbeLor.Library;

public class UIToastMessage : MonoBehaviour {

    [SerializeField] Text m_text;
    [SerializeField] ContentSizeFitter m_textSizeFilter;
    [SerializeField] ContentSizeFitter m_backSizeFilter;
    
    public void ShowToast(string message)
    {
        gameObject.SetActive(false);    

        this.m_text.text = message;
        // 텍스트 크기에 따른 박스 크기 변경.
        this.m_textSizeFilter.SetLayoutVertical();
        this.m_textSizeFilter.SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_textSizeFilter.transform as RectTransform);

        //텍스트 박스 크기에 따른 부모 크기 변경.
        this.m_backSizeFilter.SetLayoutVertical();
        this.m_backSizeFilter.SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.m_backSizeFilter.transform as RectTransform);

        gameObject.SetActive(true);
    }
}
