/*
 * The character collection screen, run by UIManager as a UIBase. Initialize copies every
 * collection entry from the data dictionary into a list for the scroll list and adjusts the layout
 * for iPhone X. Open scrolls back to the start and sets up the shared currency panel above this
 * screen. Close plays a sound, refreshes the character DB alert, restores the currency panel and
 * switches back to the character DB object.
 */
using BPClient.Logic;
using BPCore.Logic;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

public class UICollection : UIBase
{
    [SerializeField]
    private UICharacterCollectionScrollList m_uiCollectionList;

    private List<CharacterCollectionData> m_collectionDataList;
    [SerializeField] private GameObject m_uiChracterDB;
    
    [SerializeField] private Transform m_combineTitleTranform;
    [SerializeField] private RectTransform m_middleTransform;
    [SerializeField] private Transform m_backButtonTranform;

    public override void Close()
    {
        // Only an active screen closes, so a second Close neither replays the sound nor touches
        // the other screens.
        if (gameObject.activeSelf == true)
        {
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched, false);
            UICharacterDB uiCharacterDB = (UICharacterDB)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterDB);

            if (uiCharacterDB != null)
            {
                uiCharacterDB.UpdateCharacterCollectionAlert();
            }

            UICurrency uiCurrency = (UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency);
            // Follows the SetPanelInfo and SetLastSibling calls that Open made on the same
            // currency panel.
            uiCurrency.ReturnPreSetting();

            gameObject.SetActive(false);
            // Hands control back to the character DB object by enabling it directly.
            m_uiChracterDB.SetActive(true);
        }
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kCharacterCollection;
    }

    public override void Open()
    {
        // Resets the scroll to the start each time the screen opens.
        m_uiCollectionList.SetScrollMove(0);

        UICurrency uiCurrency = (UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency);
        uiCurrency.SetPanelInfo(UICurrency.alignType.kDouble, false);
        uiCurrency.SetLastSibling(transform, false);
    }

    public override void Initialize()
    {
        m_collectionDataList = new List<CharacterCollectionData>();
        var iter = TMonoSingleton<LogicDataManager>.Instance.CharacterCollectionDataStorage.CharacterCollectionDataDict.GetEnumerator();

        while (iter.MoveNext())
        {
            m_collectionDataList.Add(iter.Current.Value);
        }

        // The list is built once here, so collection data added later is not shown until
        // Initialize runs again.
        m_uiCollectionList.SetScrollListData(m_collectionDataList);
        
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_combineTitleTranform, true);
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_backButtonTranform, true);

        if (TMonoSingleton<UIManager>.Instance.IsIphoneX == true)
        {
            // Pulls the top edge of the middle area down by 88 units; each extra Initialize call
            // would shrink it again.
            m_middleTransform.offsetMax = new Vector2(m_middleTransform.offsetMax.x, m_middleTransform.offsetMax.y - 88);
        }
    }
}
