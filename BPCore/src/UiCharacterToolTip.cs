/*
 * Small tooltip for an owned character. SetInfoTooltip fills the name, level, exp bar and bonus
 * percentages, then shows the tooltip. SetPosToolTip anchors it at a point with the matching
 * arrow. Update hides it on a left mouse release unless a tutorial is showing or the pointer
 * data's selected object is one of its buttons. Info opens the full info popup for the same
 * character. Equip sends an equip request and, in the callback, updates the top slots and the
 * select screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BPProtocol;
using BPCore.Logic;
using TMPro;

public class UICharacterToolTip : MonoBehaviour {
    /// <summary>
    /// Each value's integer is the index of the arrow it enables in m_tooltipArrows, so this order
    /// must match the array.
    /// </summary>
    public enum PosType {
        Up,
        Left,
        Right,
    }
    [SerializeField]
    private TextMeshProUGUI m_textName;
    [SerializeField]
    private TextMeshProUGUI m_textLevel;
    [SerializeField]
    private TextMeshProUGUI m_textExp;
    [SerializeField]
    private TextMeshProUGUI m_textLeaderBonus;
    [SerializeField]
    private TextMeshProUGUI m_textBonus;

    [SerializeField]
    private RectTransform m_expBarRect;
    [SerializeField]
    private Image m_expBarImage;

    [SerializeField]
    private GameObject m_buttonEquipGo;
    [SerializeField]
    private GameObject m_buttonInfoGo;

    /// <summary>
    /// Full exp-bar width; the filled width is the exp fraction times this value.
    /// </summary>
    private const float m_kTooltipExpBarMax = 123.0f;

    /// <summary>
    /// The character last passed to SetInfoTooltip; the Info and Equip handlers act on it.
    /// </summary>
    private Character m_character;

    [SerializeField]
    private GameObject[] m_tooltipArrows;

    [SerializeField]
    private RectTransform m_tooltipRect;

    [SerializeField]
    private TopCharacterSlot m_topCharacterSlot;
    public void SetInfoTooltip(Character character) {
        // A null character leaves the previous content and visibility unchanged.
        if (character == null) return;
        m_character = character;
        CharacterData cData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(character.m_id);
        m_textName.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(cData.name);
        m_textName.color = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetCharacterThemeColor((CharacterType)cData.type);

        m_textLevel.text = string.Format("Lv.{0}", character.m_level);

        CharacterLevelData currentLevelData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterLevelDataStorage.GetCharacterLevelData(character.m_level);

        m_textLeaderBonus.text = string.Format("+{0}%", character.GetLeaderBonus());
        m_textBonus.text = string.Format("+{0}%", character.GetBlockBonus());

        GradeData gradeData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.GradeDataStorage.GetGradeData(cData.grade);
        // At max level the bar is full and the text shows the max-level string; yellow marks a
        // grade that can still evolve.
        if (m_character.m_level >= gradeData.maxLevel) {
            m_textExp.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("character.ui.level.max");
            m_expBarRect.sizeDelta = new Vector2(m_kTooltipExpBarMax, m_expBarRect.sizeDelta.y);
            if (cData.next_grade == 0) {
                m_expBarImage.color = Color.white;
            }
            else {
                m_expBarImage.color = Color.yellow;
            }
        }
        else {
            m_expBarImage.color = Color.white;
            // The fraction is clamped to 1. Example: exp 30 of 120 gives 0.25, shows "25%" and a
            // width of 30.75.
            float amount = Mathf.Min((float)m_character.m_exp / currentLevelData.exp, 1.0f);
            m_textExp.text = string.Format("{0}%", (int)(amount * 100.0f));

            m_expBarRect.sizeDelta = new Vector2(Mathf.Min(m_kTooltipExpBarMax, amount * m_kTooltipExpBarMax), m_expBarRect.sizeDelta.y);
        }

        // Equip is offered only for a character in slot 0, which is treated as unequipped.
        m_buttonEquipGo.SetActive(m_character.m_slotIndex == 0);


        gameObject.SetActive(true);
    }

    private void Update() {
        if(Input.GetMouseButtonUp(0)) {
            // While a tutorial is showing, clicks never close the tooltip.
            if(PelbeLor.Library.TMonoSingleton<TutorialMananger>.Instance.IsShowingTutorial) {
                return;
            }

            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            if(pointerData.selectedObject != m_buttonEquipGo && pointerData.selectedObject != m_buttonInfoGo) {
                gameObject.SetActive(false);
            }
        }
    }

    public void SetPosToolTip(Vector3 pos, PosType posType) {
        //화살표 설정
        int length = m_tooltipArrows.Length;
        for(int i = 0; i < length; ++i) {
            m_tooltipArrows[i].SetActive((int)posType == i);
        }

        // The pivot is the edge placed at pos. Up uses bottom-centre so the tooltip sits above,
        // Left uses right-middle and Right uses left-middle.
        switch(posType) {
            case PosType.Up:
            m_tooltipRect.pivot = new Vector2(0.5f, 0.0f);
            break;
            case PosType.Left:
            m_tooltipRect.pivot = new Vector2(1.0f, 0.5f);
            break;
            case PosType.Right:
            m_tooltipRect.pivot = new Vector2(0.0f, 0.5f);
            break;
        }

        transform.position = pos;
    }

    public void OnClickInfo() {
        CharacterData cData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(m_character.m_id);
        UICharacterInfoPopup ui = PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kCharacterInfoPopup) as UICharacterInfoPopup;
        ui.SetUICharacterInfo(cData, m_character);
        gameObject.SetActive(false);
    }

    public void OnClickEquip() {
        CharacterData cData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(m_character.m_id);
        // A same-type character already equipped gets replaced in its slot, otherwise an empty
        // slot is used; -1 aborts.
        Character alreadyCharacter = m_topCharacterSlot.FindCharacterByType((CharacterType)cData.type);
        int targetSlot = alreadyCharacter == null ? m_topCharacterSlot.GetEmptySlot() : alreadyCharacter.m_slotIndex;
        if (targetSlot == -1) return;
        // The top slots, the tooltip and the select screen change only inside the equip callback.
        PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendEquipCharacter(m_character, targetSlot, () => {
            m_topCharacterSlot.AddCharacterTo((TopCharacterSlot.SlotNum)targetSlot, m_character);
            gameObject.SetActive(false);

            UICharacter ui = (UICharacter)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
            ui.UpdateEquipCharacters();
        });
    }
}
