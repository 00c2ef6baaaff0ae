/*
 * Renders one owned character as a cell showing its portrait, grade stars, type background and
 * icon, level, experience bar and markers for new and equipped characters. SetCharacterInfo must
 * run first: it resolves the static CharacterData from the character's id and fills every visual,
 * and it hides the cell and returns null when no data exists. UpdateLevelInfo draws the experience
 * bar and then lets updateEvoAbleIconState replace it with a full bar and a max label at the
 * grade's level cap. Clicks are routed to the character select UI according to the cell type.
 */
using UnityEngine;
using UnityEngine.UI;
using BPCore.Logic;
using PelbeLor.Library;

public class UICharacterCell : MonoBehaviour
{
    [SerializeField]
    private Image m_typeBackground;
    [SerializeField]
    private Image m_typeIcon;
    [SerializeField]
    private Image m_characterImage;
    [SerializeField]
    private Image m_gradeImage;
    [SerializeField]
    private RectTransform m_expBarRect;
    [SerializeField]
    private Image m_expBarImage;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_textLevel;
    [SerializeField]
    private TMPro.TextMeshProUGUI m_textExp;
    [SerializeField]
    private GameObject m_selectedGo;
    [SerializeField]
    private GameObject m_newCharacterGo;
    [SerializeField]
    private GameObject m_topXbuttonGo;

    /// <summary>
    /// Full width of the experience bar in the rect's sizeDelta units; bar widths are fractions of
    /// this value.
    /// </summary>
    private const float m_kExpVarMaxValue = 238f;

    public enum CellType
    {
        Inventory = 1,
        Evolution,
        Top
    }

    CellType m_currentCellType;

    Character m_character;

    public Character Character { get { return m_character; } }

    CharacterData m_characterData;

    public CharacterData CharacterData { get { return m_characterData; } }


    /// <summary>
    /// Callers should check the return value, since a character whose id has no CharacterData gets
    /// a deactivated cell and null.
    /// </summary>
    public UICharacterCell SetCharacterInfo(Character character, CellType cellType = CellType.Inventory)
    {
        m_character = character;
        m_currentCellType = cellType;

        m_characterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(character.m_id);

        if (m_characterData == null)
        {
            gameObject.SetActive(false);

            return null;
        }
        // Grade star sprites come from the character select UI rather than SpriteManager, so that
        // UI must be registered with UIManager before any cell is filled.
        UICharacter uiCharacter = (UICharacter)UIManager.Instance.GetUI(UIType.kCharacterSelect);
        m_characterImage.sprite = SpriteManager.Instance.GetCharacterSprite(m_characterData);
        m_gradeImage.sprite = uiCharacter.GetGradeStarSprite(m_characterData.grade);
        
        m_typeBackground.sprite = SpriteManager.Instance.GetDragonBG((CharacterType)m_characterData.type);
        m_typeIcon.sprite = SpriteManager.Instance.GetCharacterTypeIconSprite((CharacterType)m_characterData.type);

        UpdateLevelInfo();

        // The new marker is driven by the character's unique uid, while the static data lookup
        // above uses its id.
        m_newCharacterGo.SetActive(ClientDataManager.Instance.IsNewGachaCharacter(m_character.m_uid));
        m_topXbuttonGo.SetActive(cellType == CellType.Top);

        return this;
    }

    public void SetNewGachaCharacter()
    {
        m_newCharacterGo.SetActive(true);
    }

    public bool isNewCharacter()
    {
        return m_newCharacterGo.activeSelf;
    }

    /// <summary>
    /// Runs after UpdateLevelInfo and overrides its bar and text once the level reaches the grade's
    /// maxLevel. White marks a grade with no next_grade (0); yellow marks a grade that has one.
    /// </summary>
    void updateEvoAbleIconState()
    {
        GradeData gradeData = LogicDataManager.Instance.GradeDataStorage.GetGradeData(m_characterData.grade);

        bool isMaxLevel = gradeData.maxLevel <= m_character.m_level;

        if (isMaxLevel == true)
        {
            float expBarVarSizeX = m_kExpVarMaxValue;

            m_expBarRect.sizeDelta = new Vector2(expBarVarSizeX, m_expBarRect.sizeDelta.y);

            if (m_characterData.next_grade == 0)
            {
                m_expBarImage.color = Color.white;
            }
            else
            {
                m_expBarImage.color = Color.yellow;
            }

            m_textExp.text = LogicDataManager.Instance.StringBagStorage.GetString("character.ui.level.max");
        }
    }

    public void UpdateCollectCharacterInfo()
    {


    }

    /// <summary>
    /// Switching type clears the selection marker, so a cell moved into evolution mode starts
    /// unselected.
    /// </summary>
    public void ChangeCellType(CellType cellType)
    {
        m_currentCellType = cellType;
        m_selectedGo.SetActive(false);
    }

    public void UpdateEquipInfo()
    {
        // A nonzero slot index counts as equipped and reuses the selection marker.
        m_selectedGo.SetActive(m_character.m_slotIndex != 0);
    }

    public void OnClickCharacterCell()
    {
        UICharacter uiCharacter = (UICharacter)UIManager.Instance.GetUI(UIType.kCharacterSelect);

        switch (m_currentCellType)
        {
            case CellType.Evolution:
                // A selection only sticks if the character select UI accepts it. Clicking a cell
                // that is already selected deselects it through the same path as the X button.
                if (m_selectedGo.activeSelf == false)
                {
                    if (uiCharacter.OnSelectEvolutionItem(this))
                        m_selectedGo.SetActive(true);
                }
                else
                {
                    OnClickXbutton();
                }
                break;

            case CellType.Inventory:
                uiCharacter.OnClickCharacterCell(this);
                break;

            case CellType.Top:
                // Top cells ignore body clicks; they are cleared through their X button instead.
                return;
        }

    }

    /// <summary>
    /// The marker is cleared before the character select UI is told, so the UI already sees this
    /// cell as deselected.
    /// </summary>
    public void OnClickXbutton()
    {
        UICharacter uiCharacter = (UICharacter)UIManager.Instance.GetUI(UIType.kCharacterSelect);
        m_selectedGo.SetActive(false);
        uiCharacter.OnClickTopEvoltionXbutton(this);
    }

    public void OnEvoSelectDisable()
    {
        m_selectedGo.SetActive(false);

    }

    /// <summary>
    /// Example: 50 exp against a level requirement of 200 gives 0.25, shown as "25%" with a bar
    /// 59.5 wide. Exp above the requirement is clamped to 100% and the full width.
    /// </summary>
    public void UpdateLevelInfo()
    {
        m_textLevel.text = string.Format("Lv.{0}", m_character.m_level);

        CharacterLevelData characterLevelData = LogicDataManager.Instance.CharacterLevelDataStorage.GetCharacterLevelData(m_character.m_level);

        // Refreshing the level also refreshes the equipped marker.
        m_selectedGo.SetActive(m_character.m_slotIndex != 0);

        float expPercent = Mathf.Min((float)m_character.m_exp / (float)characterLevelData.exp, 1f);
        m_textExp.text = string.Format("{0}%", (int)(expPercent * 100));

        float expBarVarSizeX = Mathf.Min(m_kExpVarMaxValue, expPercent * m_kExpVarMaxValue);

        m_expBarRect.sizeDelta = new Vector2(expBarVarSizeX, m_expBarRect.sizeDelta.y);

        updateEvoAbleIconState();
    }

}
