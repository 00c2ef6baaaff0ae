/*
 * One row of a language list: a SupportLanguage value paired with a Toggle that the panel joins to
 * its ToggleGroup, then sets and reads.
 */
using BPClient.Logic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageContent : MonoBehaviour
{
    [SerializeField]
    private Toggle m_checkImage;
    [SerializeField]
    private Image m_flagImage;
    [SerializeField]
    private Text m_text;

    /// <summary>
    /// LanguagePanel compares this with the current language to decide which row is checked.
    /// </summary>
    public SupportLanguage m_language;

    public void SetContent(ToggleGroup toggleGroup)
    {
        m_checkImage.group = toggleGroup;
    }

    public void SetToggle(bool value)
    {
        m_checkImage.isOn = value;
    }

    public bool IsOn()
    {
        return m_checkImage.isOn;
    }

}
