using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// Character encyclopedia screen listing every character in the data table as a cell, with owned
/// ones shown in full colour. A row of seven toggles filters the list: 0 shows all and other values
/// pick one character type. The counter, progress bar and bonus text follow the selected filter.
/// Cells are created once on first Open and refreshed on later opens. Opening hides the stage map
/// and main state screens, and Close restores them and the currency panel.
/// </summary>
public class UICharacterDB : UIBase
{
    [SerializeField]
    RectTransform m_selectMiddleRect;

    List<UICharacterDBCell> m_uiCharacterDBCellList;

    [SerializeField]
    Transform m_contentTransform;

    [SerializeField]
    TMPro.TextMeshProUGUI m_textBonus;

    List<GameObject> m_checkToggleList;

    /// <summary>
    /// One toggle for "all" plus one per character type. The checkmark paths below are indexed 0 to
    /// 6 in this order.
    /// </summary>
    const int m_kToggleCount = 7;

    [SerializeField]
    RectTransform m_typeCountBarRect;

    [SerializeField]
    TMPro.TextMeshProUGUI m_textTypecount;

    [SerializeField]
    GameObject m_uiCharacterDBCelllPrefab;

    [SerializeField]
    Image m_typeIconImage;

    /// <summary>
    /// Total characters per type in the table. Type value t is counted at index t - 2.
    /// </summary>
    List<int> m_typeCountList;

    [SerializeField]
    Sprite m_allTypeSprite;

    [SerializeField]
    Transform m_topTransform;

    [SerializeField]
    ScrollRect m_scrollViewRect;

    [SerializeField]
    GameObject m_collectionAlert;

    /// <summary>
    /// Width of a full progress bar, in the units used by SetSizeWithCurrentAnchors.
    /// </summary>
    const float m_kTypeBarMaxValue = 643.1f;

    public override void Initialize()
    {
        m_checkToggleList = new List<GameObject>();
        m_uiCharacterDBCellList = new List<UICharacterDBCell>();
        m_typeCountList = new List<int>();

        // One zero counter for each CharacterType value.
        foreach(var x in System.Enum.GetValues(typeof(CharacterType)))
        {
            m_typeCountList.Add(0);
        }

        for (int i = 0; i < m_kToggleCount; ++i)
        {
            m_checkToggleList.Add(transform.Find(string.Format("Middle/ToggleLayout/CharacterToggle ({0})/Background/Checkmark", i)).gameObject);
            m_checkToggleList[i].SetActive(false);
        }

        // The "all" toggle starts checked, matching the filter InitCharacterList applies.
        m_checkToggleList[0].SetActive(true);

        if (UIManager.Instance.IsIphoneX)
        {
            // On iPhone X the middle area's top edge is lowered by 88 units.
            m_selectMiddleRect.offsetMax = new Vector2(m_selectMiddleRect.offsetMax.x, m_selectMiddleRect.offsetMax.y - 88f);
        }

        UIManager.Instance.CheckIphoneXTransform(m_topTransform, true);
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kCharacterDB;
    }

    public override void Close()
    {
        // Guarded so a second Close on a hidden screen does not reopen the stage map and main
        // state or reset the currency panel again.
        if (gameObject.activeSelf == true)
        {
            UIManager.Instance.ShowShotLoading();
            SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
            // Leaving the screen clears the new-gacha list, which removes the new markers on
            // character cells.
            ClientDataManager.Instance.ClearNewGachaCharacterList();

            ((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).ReturnPreSetting();
            UIManager.Instance.Open(UIType.kStageMap, TStack.Destination.Prev);
            UIManager.Instance.Open(UIType.kMainState, TStack.Destination.Prev);

            gameObject.SetActive(false);
            
        }
    }

    public override void Open()
    {
        UIManager.Instance.ShowShotLoading();
        gameObject.SetActive(true);
        UIManager.Instance.Close(UIType.kStageMap);
        UIManager.Instance.Close(UIType.kMainState);

        m_collectionAlert.SetActive(true == ClientDataManager.Instance.HasCompleteButNoRewardCollection());

        ((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).SetPanelInfo(UICurrency.alignType.kDouble);

        ((UICurrency)UIManager.Instance.GetUI(UIType.kCurrency)).SetLastSibling(transform);


        m_textBonus.text = string.Empty;
        

        // The cell list is empty only before the first Open. Later opens refresh ownership and
        // reset both the filter and the checkmarks to "all".
        if (m_uiCharacterDBCellList.Count == 0)
        {
            InitCharacterList();
        }
        else
        {
            updateGainCharacter();
            OnEnableButton(0);

            for (int i = 0; i < m_kToggleCount; ++i)
            {
                m_checkToggleList[i].SetActive(false);
            }

            m_checkToggleList[0].SetActive(true);
        }

        // Shows owned against total, for example 30/120. This repeats the text OnEnableButton(0)
        // has already set.
        m_textTypecount.text = string.Format("{0}/{1}", ClientDataManager.Instance.m_gainedCharacterIDs.Count, m_uiCharacterDBCellList.Count);
    }

    public void updateGainCharacter()
    {
        for (int i = 0; i < m_uiCharacterDBCellList.Count; ++i)
            m_uiCharacterDBCellList[i].UpdateCollectData();
    }

    public void UpdateCharacterCollectionAlert()
    {
        m_collectionAlert.SetActive(true == ClientDataManager.Instance.HasCompleteButNoRewardCollection());
    }

    //캐릭터 리스트 생성
    public void InitCharacterList()
    {
        // Builds one cell per table entry and counts it under its type, then sorts the cells by
        // ID. Sibling indices are set to match so the layout shows ascending IDs regardless of
        // dictionary order.
        foreach (var item in LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict)
        {
            createCharacterCell(item.Value);
            m_typeCountList[item.Value.type - 2]++;
        }

        m_uiCharacterDBCellList.Sort(delegate (UICharacterDBCell dataA, UICharacterDBCell dataB)
        {
            return dataA.CharacterData.ID.CompareTo(dataB.CharacterData.ID);
        });

        for (int i = 0; i < m_uiCharacterDBCellList.Count; ++i)
        {
            m_uiCharacterDBCellList[i].transform.SetSiblingIndex(i);
        }

        OnEnableButton(0);
    }

    private void createCharacterCell(CharacterData cData)
    {
        GameObject characterObject = Instantiate<GameObject>(m_uiCharacterDBCelllPrefab, m_contentTransform);
        //cell 리스트 이미지 불러오기
        m_uiCharacterDBCellList.Add(characterObject.GetComponent<UICharacterDBCell>().Initialize(cData));
    }

    /// <summary>
    /// type 0 shows every cell; any other value shows only cells of that type. Example for the bar:
    /// 30 owned of 120 gives 0.25 * 643.1 = 160.775 width, capped at the full width.
    /// </summary>
    public void OnEnableButton(int type)
    {
        for (int i = 0; i < m_uiCharacterDBCellList.Count; ++i)
        {
            if (type == 0)
            {
                m_uiCharacterDBCellList[i].gameObject.SetActive(true);
                continue;
            }
            m_uiCharacterDBCellList[i].gameObject.SetActive(m_uiCharacterDBCellList[i].CharacterData.type == type);
        }

        if (type == 0)
        {
            m_textBonus.text = string.Empty;
            m_textTypecount.text = string.Format("{0}/{1}", ClientDataManager.Instance.m_gainedCharacterIDs.Count, m_uiCharacterDBCellList.Count);

            m_typeIconImage.sprite = m_allTypeSprite;

            m_typeCountBarRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min(((float)ClientDataManager.Instance.m_gainedCharacterIDs.Count / (float)m_uiCharacterDBCellList.Count) * m_kTypeBarMaxValue, m_kTypeBarMaxValue));
        }
        else
        {
            int typeCount = ClientDataManager.Instance.GetCharacterTypeCount((CharacterType)type);
            m_typeIconImage.sprite = SpriteManager.Instance.GetCharacterTypeIconSprite((CharacterType)type);
            // The denominator is the per-type total counted in InitCharacterList, at index type -
            // 2.
            m_textTypecount.text = string.Format("{0}/{1}", typeCount, m_typeCountList[type - 2]);

            m_typeCountBarRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min(((float)typeCount / (float)m_typeCountList[type - 2]) * m_kTypeBarMaxValue, m_kTypeBarMaxValue));

            // The bonus text is a localized format string that receives the number of owned
            // characters of this type.
            m_textBonus.text = string.Format(LogicDataManager.Instance.StringBagStorage.GetString("common.ui.scorebonus.attribute.sum"), typeCount);

        }
        // Every filter change scrolls the list back to the top.
        m_scrollViewRect.verticalNormalizedPosition = 1.0f;
    }

    /// <summary>
    /// Keeps exactly one checkmark visible. The filter itself is applied separately through
    /// OnEnableButton.
    /// </summary>
    public void OnClickToggleButton(GameObject checkObject)
    {
        SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);

        for (int i = 0; i < m_kToggleCount; ++i)
        {
            m_checkToggleList[i].SetActive(false);
        }

        checkObject.SetActive(true);
    }

    public void OnClickCollection()
    {
        SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
        UIManager.Instance.Open(UIType.kCharacterCollection);
        // The screen is hidden directly instead of through Close, so the stage map and main state
        // stay closed while the collection screen is open.
        gameObject.SetActive(false);
    }
}
