/*
 * Fills the text of whichever TextMeshPro, TextMeshProUGUI or legacy UI Text components sit on the
 * same GameObject. The text is looked up by StringBagKey in the StringBagStorage of the
 * LogicDataManager singleton. The lookup runs once in Start; GetString repeats the same lookup on
 * demand.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PelbeLor.Library;

public class StringBagElement : MonoBehaviour
{
   public string StringBagKey;
   private TextMeshPro m_targetTMPro;
   private TextMeshProUGUI m_targetTMProUGUI;
   private Text m_targetUGUIText;

   // Use this for initialization
   void Start()
   {
      m_targetTMPro = GetComponent<TextMeshPro>();
      m_targetTMProUGUI = GetComponent<TextMeshProUGUI>();
      m_targetUGUIText = GetComponent<Text>();

      LoadFromStringBag();
   }

   /// <summary>
   /// Each component type is checked on its own, so more than one can receive the same string.
   /// </summary>
   private void LoadFromStringBag()
   {
      if (m_targetTMPro != null)
      {
         m_targetTMPro.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(StringBagKey);
      }

      if (m_targetTMProUGUI != null)
      {
         m_targetTMProUGUI.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(StringBagKey);
      }

      if (m_targetUGUIText != null)
      {
         m_targetUGUIText.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(StringBagKey);
      }
   }

   public string GetString()
   {
      return TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(StringBagKey);
   }
}
