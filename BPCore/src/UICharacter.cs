/*
 * Builds and drives a character screen that has two modes: an inventory list and an evolution
 * picker. Open turns each entry of ClientDataManager.m_characters into a cell under
 * m_contentTransform and sorts the cells. Blank placeholder cells then fill the list up to
 * CharacterSlot, and the extend-slot cell always goes last. InitEvolutionPanel switches to
 * evolution mode, filters the same cells down to valid materials, and OnSelectEvolutionItem copies
 * up to three of them into top pivots tracked by m_evolutionSelectDict. OnClickEvolution sends the
 * combine request, and OnEvolutionSucess rebuilds the list and returns to inventory mode. The mode
 * is read from whether m_enableEvolutionObjects[0] is active, and Initialize must run before Open
 * because it creates every list.
 */
using BPCore.Logic;
using BPProtocol;
using DG.Tweening;
using System;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public class UICharacter : UIBase
{
    [SerializeField]
    private RectTransform m_selectMiddleRect;
    [SerializeField]
    private Transform m_extendSlotCell;
    [SerializeField]
    private Transform m_contentTransform;
    [SerializeField]
    private TopCharacterSlot m_topCharacterSlot;
    public TopCharacterSlot TopCharacterSlot { get { return m_topCharacterSlot; } }
    [SerializeField]
    private UICharacterToolTip m_uiCharacterTooltip;

    /// <summary>
    /// One cell per owned character; after sorting, list order matches sibling order under
    /// m_contentTransform.
    /// </summary>
    private List<UICharacterCell> m_uiCharacterCellList;
    /// <summary>
    /// Placeholders for unused capacity; updateblankCellList only adds to this list, while
    /// RemoveCharacterCell and removeBlankCell change it one at a time.
    /// </summary>
    private List<GameObject> m_blankCharacterCellList;
    [SerializeField]
    private GameObject m_blankCharacterCellPrefab;
    [SerializeField]
    private GameObject m_uicharacterCellPrefab;

    /// <summary>
    /// Checkmark objects of the filter toggles; index 0 is the "all" toggle, and at most one is
    /// shown at a time.
    /// </summary>
    private List<GameObject> m_checkToggleList;
    public Sprite[] GradeStarSprites;
    /// <summary>
    /// Must match the scene children named "CharacterToggle (0)" through "(6)" and "NewMark (0)"
    /// through "(6)".
    /// </summary>
    private const int m_kToggleCount = 7;
    [SerializeField]
    private GameObject[] m_enableEvolutionObjects;
    [SerializeField]
    private GameObject[] m_enableInventoryObjects;

    /// <summary>
    /// Number of material slots in evolution mode, which also sizes m_evolutionTopPivots and
    /// m_evolutionCurrentBackGos.
    /// </summary>
    private const int m_kEvolutionMaxCount = 3;
    [SerializeField]
    private Transform[] m_evolutionTopPivots;
    [SerializeField]
    private GameObject[] m_evolutionCurrentBackGos;
    /// <summary>
    /// Keys are pivot indices 0 to 2; after a removal the keys can have gaps, and the next
    /// selection fills the lowest free key.
    /// </summary>
    private Dictionary<int, UICharacterCell> m_evolutionSelectDict;
    private List<GameObject> m_tapNewMarkList;
    /// <summary>
    /// Cells shown as valid materials in the current evolution panel, rebuilt by each
    /// InitEvolutionPanel call.
    /// </summary>
    private List<UICharacterCell> m_evoCharacterCellList;
    /// <summary>
    /// Target being evolved; InitEvolutionPanel sets it, and the combine callback clears it.
    /// </summary>
    private Character m_currentEvoCharacter;
    [SerializeField]
    private GameObject m_buttonDisableEvoltion;
    /// <summary>
    /// Vertical space kept above the scroll view in evolution mode, applied as offsetMax.y = -60
    /// and reset to 0 by OnInventory.
    /// </summary>
    private const float m_kEvoTopMargin = 60f;
    public override void Initialize()
    {
        m_checkToggleList = new List<GameObject>();
        m_uiCharacterCellList = new List<UICharacterCell>();
        m_blankCharacterCellList = new List<GameObject>();
        m_evolutionSelectDict = new Dictionary<int, UICharacterCell>();
        m_tapNewMarkList = new List<GameObject>();
        m_evoCharacterCellList = new List<UICharacterCell>();
        // Transform.Find returns null for a missing child, and reading gameObject on it throws, so
        // all seven toggles and marks must exist under Middle.
        for (int i = 0; i < m_kToggleCount; ++i)
        {
            m_checkToggleList.Add(transform.Find(string.Format("Middle/ToggleLayout/CharacterToggle ({0})/Background/Checkmark", i)).gameObject);
            m_tapNewMarkList.Add(transform.Find(string.Format("Middle/NewMarkLayout/NewMark ({0})", i)).gameObject);
            m_checkToggleList[i].SetActive(false);
        }

        // Starts with the "all" filter checked.
        m_checkToggleList[0].SetActive(true);
        // With a positive margin, the middle area loses half of it at the top and the evolution
        // header loses all of it; a margin of 40 lowers them by 20 and 40.
        if (TMonoSingleton<UIManager>.Instance.ResoultionMargin > 0)
        {
            m_selectMiddleRect.offsetMax = new Vector2(
                m_selectMiddleRect.offsetMax.x, m_selectMiddleRect.offsetMax.y - (TMonoSingleton<UIManager>.Instance.ResoultionMargin / 2f));
            m_topEvoRect.offsetMax = new Vector2(m_topEvoRect.offsetMax.x, m_topEvoRect.offsetMax.y - TMonoSingleton<UIManager>.Instance.ResoultionMargin);
        }
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_topTransform, true);
    }
    public override void Dispose()
    {
    }
    public override UIType GetUIType()
    {
        return UIType.kCharacterSelect;
    }
    /// <summary>
    /// Destroys every character and blank cell so the next Open rebuilds them from
    /// ClientDataManager; m_evolutionSelectDict is not touched here.
    /// </summary>
    public override void Close()
    {
        TMonoSingleton<UIManager>.Instance.ShowShotLoading();
        m_topCharacterSlot.gameObject.SetActive(false);
        for (int i = 0; i < m_uiCharacterCellList.Count; ++i)
        {
            UnityEngine.Object.Destroy(m_uiCharacterCellList[i].gameObject);
        }
        for (int i = 0; i < m_blankCharacterCellList.Count; ++i)
        {
            UnityEngine.Object.Destroy(m_blankCharacterCellList[i]);
        }

        m_uiCharacterCellList.Clear();
        m_blankCharacterCellList.Clear();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// In evolution mode, close goes back to the inventory list instead of leaving the screen.
    /// </summary>
    public void OnClickClose()
    {
        if (m_enableEvolutionObjects[0].activeSelf)
        {
            OnInventory();
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        }
        else
        {
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
            ClientDataManager.Instance.ClearNewGachaCharacterList();
            Close();
            (TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency) as UICurrency).ReturnBaseSetting();
            // Reopens whichever screens Open closed for the current scene.
            if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kMain)
            {
                TMonoSingleton<UIManager>.Instance.Open(UIType.kStageMap);
                TMonoSingleton<UIManager>.Instance.Open(UIType.kMainState);
            }
            else
            {
                var weeklyUI = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kWeeklyRank) as UIWeeklyRank;
                if (weeklyUI != null)
                {
                    weeklyUI.OpenFromCharacter();
                }
            }

            m_uiCharacterTooltip.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Hides the screens that OnClickClose reopens, then builds the list and shows the currency
    /// panel set for this screen.
    /// </summary>
    public override void Open()
    {
        TMonoSingleton<UIManager>.Instance.ShowShotLoading();
        if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kMain)
        {
            TMonoSingleton<UIManager>.Instance.Close(UIType.kMainState);
            TMonoSingleton<UIManager>.Instance.Close(UIType.kStageMap);
        }
        else
        {
            TMonoSingleton<UIManager>.Instance.Close(UIType.kWeeklyRank);
        }

        gameObject.SetActive(true);
        (TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency) as UICurrency).SetPanelInfo(UICurrency.alignType.kDouble);
        (TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency) as UICurrency).SetLastSibling(transform);

        InitCharacterList();
        m_topCharacterSlot.DisableEmptySlots();
        m_topCharacterSlot.gameObject.SetActive(true);
    }
    /// <summary>
    /// Cells are created in dictionary order, and characters with a positive slot index are also
    /// placed in the top slot bar before sorting.
    /// </summary>
    public void InitCharacterList()
    {
        foreach (var itr in ClientDataManager.Instance.m_characters)
        {
            createCharacterCell(itr.Value);
            if (itr.Value.m_slotIndex > 0)
            {
                m_topCharacterSlot.AddCharacterTo((TopCharacterSlot.SlotNum)itr.Value.m_slotIndex, itr.Value);
            }
        }
        updateblankCellList();
        updateCharacterDataList();
        // In ScrollRect a vertical position of 1 is the top of the content.
        m_scrollViewRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
        OnEnableButton(0);
        for (int i = 0; i < m_kToggleCount; ++i)
        {
            m_checkToggleList[i].SetActive(i == 0);
        }

        // The equip tutorial setup runs only when MaxPlayAbleStage equals 11 exactly.
        if (ClientDataManager.Instance.MaxPlayAbleStage == 11)
        {
            initTutorial();
        }
    }

    /// <summary>
    /// Shows count over capacity, colouring the count red when it is over; 32 characters with 30
    /// slots gives "&lt;color=red&gt;32&lt;/color&gt;/30".
    /// </summary>
    private void updateCurrentSlotValue()
    {
        m_textCurrentInvenValue.text = ClientDataManager.Instance.m_characters.Count > ClientDataManager.Instance.CharacterSlot ? string.Format("<color=red>{0}</color>/{1}", ClientDataManager.Instance.m_characters.Count, ClientDataManager.Instance.CharacterSlot) : string.Format("{0}/{1}", ClientDataManager.Instance.m_characters.Count, ClientDataManager.Instance.CharacterSlot);
    }

    /// <summary>
    /// Renames the first new cell in list order and tells the tutorial manager whether one was
    /// found.
    /// </summary>
    private void initTutorial()
    {
        bool isNewCharacterExist = false;
        for (int i = 0; i < m_uiCharacterCellList.Count; ++i)
        {
            if (m_uiCharacterCellList[i].isNewCharacter())
            {
                m_uiCharacterCellList[i].name = "EquipTutorialCell";
                isNewCharacterExist = true;
                break;
            }
        }

        TMonoSingleton<TutorialMananger>.Instance.SetEquipTutorialAble(isNewCharacterExist);
    }
    /// <summary>
    /// Tops up blanks to capacity minus real cells; with capacity 30, 25 cells and 2 blanks, it
    /// creates 3 more. It never removes blanks if the difference shrinks.
    /// </summary>
    private void updateblankCellList()
    {
        int diffSlot = ClientDataManager.Instance.CharacterSlot - m_uiCharacterCellList.Count;
        for (int i = m_blankCharacterCellList.Count; i < diffSlot; ++i)
        {
            m_blankCharacterCellList.Add(UnityEngine.Object.Instantiate(m_blankCharacterCellPrefab, m_contentTransform));
        }

        updateCurrentSlotValue();
        m_extendSlotCell.SetAsLastSibling();
    }
    /// <summary>
    /// Orders the children so sorted cells come first, then blanks, then the extend cell.
    /// </summary>
    private void updateCharacterDataList()
    {
        m_uiCharacterCellList.Sort(isCompareSortCharacter);
        for (int i = 0; i < m_uiCharacterCellList.Count; ++i)
        {
            m_uiCharacterCellList[i].transform.SetSiblingIndex(i);
        }

        for (int i = 0; i < m_blankCharacterCellList.Count; ++i)
        {
            m_blankCharacterCellList[i].transform.SetAsLastSibling();
        }

        m_extendSlotCell.SetAsLastSibling();
    }
    /// <summary>
    /// Appends without sorting, so callers sort or reorder siblings afterwards when order matters.
    /// </summary>
    private void createCharacterCell(Character cData, bool isNewCharacter = false)
    {
        var go = UnityEngine.Object.Instantiate(m_uicharacterCellPrefab, m_contentTransform);
        var cell = go.GetComponent<UICharacterCell>().SetCharacterInfo(cData, UICharacterCell.CellType.Inventory);
        if (isNewCharacter)
            cell.SetNewGachaCharacter();
        m_uiCharacterCellList.Add(cell);

    }
    private void sortCharacterCell()
    {

    }

    /// <summary>
    /// Orders new characters first, then higher grade, higher level, higher exp, lower type and
    /// higher ID. Two old grade-3 cells at levels 10 and 12 put level 12 first.
    /// </summary>
    private int isCompareSortCharacter(UICharacterCell dataA, UICharacterCell dataB)
    {
        if (dataA.isNewCharacter() && !dataB.isNewCharacter())
            return -1;
        else if (!dataA.isNewCharacter() && dataB.isNewCharacter())
            return 1;

        if (dataA.CharacterData.grade > dataB.CharacterData.grade)
            return -1;
        else if (dataA.CharacterData.grade < dataB.CharacterData.grade)
            return 1;

        if (dataA.Character.m_level > dataB.Character.m_level)
            return -1;
        else if (dataA.Character.m_level < dataB.Character.m_level)
            return 1;

        if (dataA.Character.m_exp > dataB.Character.m_exp)
            return -1;
        else if (dataA.Character.m_exp < dataB.Character.m_exp)
            return 1;

        if (dataA.CharacterData.type < dataB.CharacterData.type)
            return -1;
        else if (dataA.CharacterData.type > dataB.CharacterData.type)
            return 1;

        if (dataA.CharacterData.ID > dataB.CharacterData.ID)
            return -1;
        else if (dataA.CharacterData.ID < dataB.CharacterData.ID)
            return 1;

        return 1;
    }
    public void OnClickCharacterGacha()
    {
        TMonoSingleton<UIManager>.Instance.Open(UIType.kGachaPopup);
    }
    /// <summary>
    /// In inventory mode, resets the filter to "all" and re-sorts; in evolution mode, rebuilds the
    /// panel for the current target so the material list reflects changed data.
    /// </summary>
    public void UpdateCollectCharacter()
    {
        if (!m_enableEvolutionObjects[0].activeSelf)
        {
            OnEnableButton(0);
            for (int i = 0; i < m_kToggleCount; ++i)
            {
                m_checkToggleList[i].SetActive(i == 0);
            }
            updateCharacterDataList();
        }
        else
        {
            if (m_currentEvoCharacter != null)
                InitEvolutionPanel(m_currentEvoCharacter);
        }
    }
    public void UpdateEquipCharacters()
    {
        for (int i = 0; i < m_uiCharacterCellList.Count; ++i)
        {
            m_uiCharacterCellList[i].UpdateEquipInfo();
        }
    }

    /// <summary>
    /// Grade is 1-based, so grade 1 reads index 0, and grade must lie in 1 to
    /// GradeStarSprites.Length.
    /// </summary>
    public Sprite GetGradeStarSprite(int grade)
    {
        return GradeStarSprites[grade - 1];
    }

    /// <summary>
    /// Type 0 shows every cell, the blanks and the extend cell; any other value shows only cells
    /// whose CharacterData.type equals it and hides blanks and the extend cell.
    /// </summary>
    public void OnEnableButton(int type)//0은 전체 아닌 숫자는 EchoType 그외는 다 0
    {
        m_extendSlotCell.gameObject.SetActive(type == 0);
        if (m_blankCharacterCellList != null)
        {
            for (int i = 0; i < m_blankCharacterCellList.Count; ++i)
            {
                if (type == 0)
                {
                    m_blankCharacterCellList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_blankCharacterCellList[i].gameObject.SetActive(false);
                }
            }
        }

        bool isEmpty = true;
        if (m_uiCharacterCellList != null)
        {
            for (int i = 0; i < m_uiCharacterCellList.Count; ++i)
            {
                if (type == 0)
                {
                    m_uiCharacterCellList[i].gameObject.SetActive(true);
                }
                else
                {
                    m_uiCharacterCellList[i].gameObject.SetActive(m_uiCharacterCellList[i].CharacterData.type == type);
                }

                // isEmpty turns false at the first visible cell and stays false, so the empty
                // marker shows only when no cell is visible.
                if (isEmpty)
                {
                    isEmpty = !m_uiCharacterCellList[i].gameObject.activeSelf;
                }
            }
        }

        m_invenEmptyGo.SetActive(isEmpty);
        updateCurrentSlotValue();
        var scrollRect = m_scrollViewRect.GetComponent<ScrollRect>();
        if (scrollRect != null)
        {
            scrollRect.verticalNormalizedPosition = 1f;
        }
    }

    #region 캐릭터 리스트 부가기능
    /// <summary>
    /// Only moves the checkmark to the given toggle; the list filtering itself is done by
    /// OnEnableButton.
    /// </summary>
    public void OnClickToggleButton(GameObject checkObject)
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        for (int i = 0; i < m_kToggleCount; ++i)
        {
            m_checkToggleList[i].SetActive(false);
        }

        checkObject.SetActive(true);
    }

    public void OnClickTopCharacter(int slotNum)
    {
        Character charData = ClientDataManager.Instance.GetCharacterIn(slotNum);
        m_uiCharacterTooltip.SetInfoTooltip(charData);
    }

    /// <summary>
    /// A slot at world x at or above 0 gets a Left tooltip anchored at its left edge, otherwise a
    /// Right tooltip at its right edge; x = 120 with width 80 gives Left at x = 80.
    /// </summary>
    public void OnClickTopCharacter(RectTransform rect)
    {
        UICharacterToolTip.PosType posType = ((rect.position.x >= 0f) ? UICharacterToolTip.PosType.Left : UICharacterToolTip.PosType.Right);
        Vector3 addPos = rect.position;
        addPos.x = posType == UICharacterToolTip.PosType.Right ? addPos.x + (rect.sizeDelta.x / 2) : addPos.x - (rect.sizeDelta.x / 2);
        m_uiCharacterTooltip.SetPosToolTip(addPos, posType);
    }

    /// <summary>
    /// Anchors the tooltip above the cell at its top edge, centre y plus half the height.
    /// </summary>
    public void OnClickCharacterCell(UICharacterCell uCell)
    {
        var addPosition = uCell.transform.position;
        addPosition.y += uCell.GetComponent<RectTransform>().sizeDelta.y / 2;
        m_uiCharacterTooltip.SetPosToolTip(addPosition, UICharacterToolTip.PosType.Up);
        m_uiCharacterTooltip.SetInfoTooltip(uCell.Character);
    }

    [SerializeField]
    RectTransform m_scrollViewRect;

    [SerializeField]
    private GameObject m_evoEffectGo;

    /// <summary>
    /// Returns false when three materials are already chosen; otherwise it puts a Top-type copy in
    /// the lowest free pivot, so keys {0, 2} give index 1.
    /// </summary>
    public bool OnSelectEvolutionItem(UICharacterCell uCell)
    {
        if (m_evolutionSelectDict.Count >= m_kEvolutionMaxCount)
        {
            return false;
        }

        int index = 0;
        for (int i = 0; i < m_kEvolutionMaxCount; ++i)
        {
            if (!m_evolutionSelectDict.ContainsKey(i))
            {
                index = i;
                break;
            }
        }

        var cellGo = UnityEngine.Object.Instantiate(m_uicharacterCellPrefab, m_evolutionTopPivots[index]);
        m_evolutionSelectDict.Add(index, cellGo.GetComponent<UICharacterCell>().SetCharacterInfo(uCell.Character, UICharacterCell.CellType.Top));

        // The disable-state button stays up until the third material fills the row.
        if (m_evolutionSelectDict.Count < m_kEvolutionMaxCount)
        {
            m_buttonDisableEvoltion.SetActive(true);
        }
        else
        {
            m_buttonDisableEvoltion.SetActive(false);
        }

        updateCurrentEvoSlotHighlight();
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UICharacterEvolutionSelected);
        return true;
    }

    /// <summary>
    /// Finds the top copy holding the same character, clears that character's selection mark in the
    /// material list, then destroys the copy and frees its key.
    /// </summary>
    public void OnClickTopEvoltionXbutton(UICharacterCell uCell)
    {
        int retIndex = 0;
        GameObject retGo = null;
        foreach (var keyPair in m_evolutionSelectDict)
        {
            if (keyPair.Value.Character == uCell.Character)
            {
                retIndex = keyPair.Key;
                retGo = keyPair.Value.gameObject;
                var evoCell = m_evoCharacterCellList.Find(x => x.Character == keyPair.Value.Character);
                if (evoCell != null)
                    evoCell.OnEvoSelectDisable();
            }
        }

        if (m_evolutionSelectDict.Remove(retIndex) == true)
        {
            UnityEngine.Object.Destroy(retGo);
            m_buttonDisableEvoltion.SetActive(true);
        }

        updateCurrentEvoSlotHighlight();
    }
    /// <summary>
    /// Highlights only the lowest empty pivot, so with all three filled no highlight is shown.
    /// </summary>
    private void updateCurrentEvoSlotHighlight()
    {
        for (int i = 0; i < m_kEvolutionMaxCount; ++i)
        {
            m_evolutionCurrentBackGos[i].SetActive(false);
        }

        for (int i = 0; i < m_kEvolutionMaxCount; ++i)
        {
            if (!m_evolutionSelectDict.ContainsKey(i))
            {
                m_evolutionCurrentBackGos[i].SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Leaves evolution mode by destroying the top copies, swapping the two object sets and
    /// restoring every cell to inventory form in sorted order.
    /// </summary>
    public void OnInventory()
    {
        // 진화 초기화
        foreach (var keyPair in m_evolutionSelectDict)
        {
            UnityEngine.Object.Destroy(keyPair.Value.gameObject);
        }
        m_evolutionSelectDict.Clear();

        for (int i = 0; i < m_enableEvolutionObjects.Length; ++i)
        {
            m_enableEvolutionObjects[i].SetActive(false);
        }

        for (int i = 0; i < m_enableInventoryObjects.Length; ++i)
        {
            m_enableInventoryObjects[i].SetActive(true);
        }

        m_uiCharacterCellList.Sort(isCompareSortCharacter);
        for (int i = 0; i < m_uiCharacterCellList.Count; ++i)
        {
            // Moving each cell to the end in sorted order leaves them in sorted order, ahead of
            // the blanks and the extend cell that follow.
            m_uiCharacterCellList[i].transform.SetAsLastSibling();
            m_uiCharacterCellList[i].ChangeCellType(UICharacterCell.CellType.Inventory);
            m_uiCharacterCellList[i].UpdateEquipInfo();
        }

        for (int i = 0; i < m_blankCharacterCellList.Count; ++i)
        {
            m_blankCharacterCellList[i].transform.SetAsLastSibling();
        }
        
        m_extendSlotCell.SetAsLastSibling();
        m_extendSlotCell.gameObject.SetActive(true);
        m_extendSlotCell.SetAsLastSibling();
        
        OnEnableButton(0);
        for (int i = 0; i < m_kToggleCount; ++i)
        {
            m_checkToggleList[i].SetActive(i == 0);
        }

        // Removes the 60-unit top margin that evolution mode added.
        m_scrollViewRect.offsetMax = new Vector2(0f, 0f);
    }

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textEvoGold;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_disableTextEvoGold;

    // 진화 화면 작업!
    public void InitEvolutionPanel(Character character)
    {
        // Storing the target first lets UpdateCollectCharacter rebuild this panel later; earlier
        // top copies are destroyed so each call starts with no selection.
        m_currentEvoCharacter = character;
        foreach (var keyPair in m_evolutionSelectDict)
        {
            UnityEngine.Object.Destroy(keyPair.Value.gameObject);
        }
        m_evolutionSelectDict.Clear();

        for (int i = 0; i < m_enableEvolutionObjects.Length; ++i)
        {
            m_enableEvolutionObjects[i].SetActive(true);
        }

        for (int i = 0; i < m_enableInventoryObjects.Length; ++i)
        {
            m_enableInventoryObjects[i].SetActive(false);
        }

        for (int i = 0; i < m_kEvolutionMaxCount; ++i)
        {
            m_evolutionCurrentBackGos[i].SetActive(i == 0);
        }

        for (int i = 0; i < m_blankCharacterCellList.Count; ++i)
        {
            m_blankCharacterCellList[i].SetActive(false);
        }

        // The target's static data supplies the grade used to filter materials and the gold cost
        // shown below.
        var cData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(character.m_id);
        m_evoCharacterCellList.Clear();
        for (int i = 0; i < m_uiCharacterCellList.Count; ++i)
        {
            // A material must share the target's grade, be a different character and sit in no top
            // slot (slot index 0); every other cell is hidden.
            if (m_uiCharacterCellList[i].CharacterData.grade == cData.grade && m_uiCharacterCellList[i].Character != character && m_uiCharacterCellList[i].Character.m_slotIndex == 0)
            {
                m_uiCharacterCellList[i].gameObject.SetActive(true);
                m_uiCharacterCellList[i].ChangeCellType(UICharacterCell.CellType.Evolution);
                m_evoCharacterCellList.Add(m_uiCharacterCellList[i]);
            }
            else
            {
                m_uiCharacterCellList[i].gameObject.SetActive(false);
            }
        }

        // Lowest level first, then lowest exp, so weaker candidates appear at the top.
        m_evoCharacterCellList.Sort(isCompareEvolution);
        for (int i = 0; i < m_evoCharacterCellList.Count; ++i)
        {
            m_evoCharacterCellList[i].transform.SetAsLastSibling();
        }

        m_buttonDisableEvoltion.SetActive(true);
        m_extendSlotCell.gameObject.SetActive(false);

        m_scrollViewRect.offsetMax = new Vector2(0f, -m_kEvoTopMargin);
        m_scrollViewRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;

        // N0 adds group separators with no decimals, so 12500 shows as "12,500 " in an English
        // culture.
        m_disableTextEvoGold.text = string.Format("{0:N0} ", cData.gold);
        m_textEvoGold.text = string.Format("{0:N0} ", cData.gold);
    }
    private int isCompareEvolution(UICharacterCell dataA, UICharacterCell dataB)
    {
        if (dataA.Character.m_level < dataB.Character.m_level)
            return -1;
        else if (dataA.Character.m_level > dataB.Character.m_level)
            return 1;

        if (dataA.Character.m_exp < dataB.Character.m_exp)
            return -1;
        else if (dataA.Character.m_exp > dataB.Character.m_exp)
            return 1;

        return 1;
    }

    public void OnClickExtendIven()
    {
        TMonoSingleton<UIManager>.Instance.Open(UIType.kBuySlot);
    }

    /// <summary>
    /// Called after capacity grows: it adds the missing blanks and scrolls to the bottom, where
    /// they and the extend cell sit.
    /// </summary>
    public void UpdateSlotState()
    {
        updateblankCellList();
        m_scrollViewRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;
    }

    /// <summary>
    /// Needs a target and enough gold, then sends the uids of whatever materials are in the
    /// dictionary, from zero to three, in enumeration order.
    /// </summary>
    public void OnClickEvolution()
    {
        if (m_currentEvoCharacter == null)
        {
            TMonoSingleton<UIManager>.Instance.ShowToastMessage("케릭터를 확인해주세요!");
            return;
        }

        var cData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(m_currentEvoCharacter.m_id);
        if (!ClientDataManager.Instance.CheckBuyAbleCurrency(CurrencyType.kGold, cData.gold))
        {
            TMonoSingleton<UIManager>.Instance.ShowToastMessage("골드가 부족합니다.");
            return;
        }

        var evoSelectedCharacters = new List<string>();
        foreach (var keyPair in m_evolutionSelectDict)
        {
            evoSelectedCharacters.Add(keyPair.Value.Character.m_uid);
        }

        TMonoSingleton<BPNetworkManager>.Instance.Combine(m_currentEvoCharacter, evoSelectedCharacters, () =>
        {
            // 패킷이 완료되면 캐릭터를 삭제시킨다
            var evoCharacter = m_uiCharacterCellList.Find(x => x.Character == m_currentEvoCharacter);
            // The callback takes the target's cell out of m_uiCharacterCellList and clears the
            // target.
            m_uiCharacterCellList.Remove(evoCharacter);
            m_currentEvoCharacter = null;
        });
    }

    /// <summary>
    /// Blocks touch and plays the effect, then after 2.06 seconds adds the result cell, removes
    /// each consumed material, returns to inventory mode, opens the info popup and re-enables
    /// touch.
    /// </summary>
    public void OnEvolutionSucess(Character character)
    {
        TMonoSingleton<UIManager>.Instance.TouchDisable();
        m_evoEffectGo.SetActive(true);
        StartCoroutine(BPUtillity.SleepEndEvent(
            () =>
        {
            createCharacterCell(character);
            if (character.m_slotIndex != 0)
            {
                m_topCharacterSlot.AddCharacterTo((TopCharacterSlot.SlotNum)character.m_slotIndex, character);
            }

            foreach (var keyPair in m_evolutionSelectDict)
            {
                RemoveCharacterCell(keyPair.Value.Character);

                // 진화 시킨 셀들 지워준다
                UnityEngine.Object.Destroy(keyPair.Value.gameObject);
            }

            m_evolutionSelectDict.Clear();
            OnInventory();

            var cData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(character.m_id);
            (TMonoSingleton<UIManager>.Instance.Open(UIType.kCharacterInfoPopup) as UICharacterInfoPopup).SetUICharacterInfo(cData, character);
            TMonoSingleton<UIManager>.Instance.TouchEnable();
        }, 2.06f));
    }

    /// <summary>
    /// Needs a cell for the character, since Find returns null otherwise and the Destroy line
    /// throws; it removes the character from client data and adds a hidden blank so cells plus
    /// blanks stay the same.
    /// </summary>
    public void RemoveCharacterCell(Character removeCharacter)
    {
        var removeCell = m_uiCharacterCellList.Find(x => x.Character == removeCharacter);
        m_uiCharacterCellList.Remove(removeCell);
        ClientDataManager.Instance.RemoveCharacter(removeCharacter.m_uid);
        UnityEngine.Object.Destroy(removeCell.gameObject);

        var go = UnityEngine.Object.Instantiate(m_blankCharacterCellPrefab, m_contentTransform);
        go.SetActive(false);
        m_blankCharacterCellList.Add(go);
    }

    /// <summary>
    /// Drops the last blank and does nothing when none remain.
    /// </summary>
    private void removeBlankCell()
    {
        if (m_blankCharacterCellList.Count == 0)
            return;
        var removeGo = m_blankCharacterCellList[m_blankCharacterCellList.Count - 1];
        m_blankCharacterCellList.Remove(removeGo);
        UnityEngine.Object.Destroy(removeGo);
    }

    /// <summary>
    /// A new gacha character takes one blank's place; the cell is flagged new and appended
    /// unsorted.
    /// </summary>
    public void OnGachaSuccess(Character character)
    {
        createCharacterCell(character, true);
        removeBlankCell();
    }

    /// <summary>
    /// Needs a cell for the character; otherwise Find returns null and UpdateLevelInfo throws.
    /// </summary>
    public void UpdateCharacterCellLevelState(Character character)
    {
        var cell = m_uiCharacterCellList.Find(x => x.Character == character);
        cell.UpdateLevelInfo();
    }
    #endregion 캐릭터 리스트 부가기능

    // 상단 정보 수정!
    [SerializeField]
    UnityEngine.RectTransform m_topEvoRect;
    [SerializeField]
    Transform m_topTransform;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_textCurrentInvenValue;
    [SerializeField]
    private GameObject m_invenEmptyGo;

    public void ChangeLeaderDragon(Character character)
    {
        m_topCharacterSlot.ChangeLeader(character);
    }

    /// <summary>
    /// Back is swallowed while the evolution effect is showing; otherwise it acts like the close
    /// button, and it always reports the press as handled.
    /// </summary>
    public override bool OnBackPressed()
    {
        if (m_evoEffectGo.activeSelf == true)
        {
            return true;
        }

        OnClickClose();
        return true;
    }
}
