/*
 * Lets the player pick a display language from LanguageContent rows in a scroll view and applies
 * the choice through StringBagStorage. Initialize must run first because it finds the container
 * that SetCurrentLanguage walks. It also shows or hides the Japanese row and checks the row for
 * the current language. ToggleLanguage records a pending choice, ApplyLanguage commits it only
 * when it differs, and RevertLanguage resets the pending choice to the current language.
 */
using BPClient.Logic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public class LanguagePanel : MonoBehaviour
{
    private ToggleGroup m_toggleGroup;
    private GameObject m_contents;

    private SupportLanguage m_toggledLanguage;

    [SerializeField]
    private GameObject m_japanLanguage;

    public void Initialize()
    {
        // Find returns null for a missing path, so .gameObject then throws.
        m_contents = transform.Find("Panel/Scroll View/Viewport/Content").gameObject;
        m_toggleGroup = GetComponent<ToggleGroup>();

        if (StringBagStorage.IsJapanLanguageEnabled == true)
        {
            m_japanLanguage.SetActive(true);
        }
        else
        {
            m_japanLanguage.SetActive(false);
        }

        SetCurrentLanguage();
    }

    public void SetCurrentLanguage()
    {
        foreach (Transform languageContentTransform in m_contents.transform)
        {
            // Every child of the content must carry a LanguageContent, or the null component
            // throws below.
            LanguageContent langContent = languageContentTransform.GetComponent<LanguageContent>();
            if (langContent.m_language == TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentLanguage)
            {
                langContent.SetToggle(true);
            }
            else
            {
                langContent.SetToggle(false);
            }
        }
    }

    public void ToggleLanguage(LanguageContent toggledContent)
    {
        // Calls for a row being switched off are ignored, so only the newly selected language is
        // kept.
        if (toggledContent.IsOn())
        {
            m_toggledLanguage = toggledContent.m_language;
        }
    }

    public bool ApplyLanguage()
    {
        // Returning false tells the caller that nothing changed and no language switch happened.
        if (m_toggledLanguage == TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentLanguage)
        {
            return false;
        }

        TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.ChangeLanguage(m_toggledLanguage);

        return true;
    }

    public void RevertLanguage()
    {
        m_toggledLanguage = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentLanguage;
    }
}
