/*
 * Shows one character's details in a popup and drives its level-up, evolution, equip, leader and
 * sell actions. SetUICharacterInfo has two modes. With a null Character it shows catalog data:
 * bonuses at the grade's max level and the evolution step chain. With an owned Character it shows
 * level, exp, action buttons and slot state. Initialize must run before Open or Close, because
 * both animate through the Animator it caches. The action handlers send requests through
 * BPNetworkManager and update m_character and the character-select screen inside the callbacks
 * they pass.
 */
using System;
using BPCore.Logic;
using BPProtocol;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UICharacterInfoPopup : UIPopupBase {
    [SerializeField]
    private TextMeshProUGUI m_textCharacterName;
    [SerializeField]
    private TextMeshProUGUI m_textBonusvalue;
    [SerializeField]
    private TextMeshProUGUI m_textSkillDescprtion;
    [SerializeField]
    private TextMeshProUGUI m_textDescription;
    [SerializeField]
    private TextMeshProUGUI m_textLevel;
    [SerializeField]
    private TextMeshProUGUI m_textExp;
    [SerializeField]
    private TextMeshProUGUI m_textEvolutionGold;
    [SerializeField]
    private TextMeshProUGUI m_textLevelUpGold;

    [SerializeField]
    private Image m_imageSkillBG;
    [SerializeField]
    private Image m_imageSkill;

    [SerializeField]
    private Image m_typeImage;

    [SerializeField]
    private GameObject[] m_starRankBacks;

    [SerializeField]
    private GameObject[] m_starRanks;

    [SerializeField]
    private Transform m_characterPivot;
    /// <summary>
    /// Model under m_characterPivot; each SetUICharacterInfo call replaces it and
    /// aniEventDisableObject destroys it.
    /// </summary>
    GameObject m_currentCharacterGo;

    [SerializeField]
    private GameObject m_buttonEquiped;

    [SerializeField]
    private GameObject m_buttonEquip;

    [SerializeField]
    private GameObject m_buttonLevelUp;

    [SerializeField]
    private GameObject m_buttonEvolution;

    [SerializeField]
    private GameObject m_leaderBackGo;

    /// <summary>
    /// Full width of the exp bar; the filled width is the exp fraction times this value.
    /// </summary>
    private const float m_kExpRectMaxValue = 483.0f;
    [SerializeField]
    private RectTransform m_expRectTrasform;

    [SerializeField]
    private Image m_expImage;

    private Animator m_animator;
    /// <summary>
    /// Number of star objects drawn; m_starRankBacks and m_starRanks are indexed 0 to 6, so each
    /// needs at least seven entries.
    /// </summary>
    private const int m_kGradeStarMaxValue = 7;
    /// <summary>
    /// Null in catalog mode, otherwise the owned instance that the level-up, equip, leader and sell
    /// handlers act on.
    /// </summary>
    private Character m_character;
    private CharacterData m_characterData;

    /// <summary>
    /// Shown only when an owned character is displayed; hidden in catalog mode.
    /// </summary>
    [SerializeField]
    private GameObject[] m_characterSceneEnableObject;

    /// <summary>
    /// Shown only in catalog mode; hidden when an owned character is displayed.
    /// </summary>
    [SerializeField]
    private GameObject[] m_dbSceneEnableObject;

    [SerializeField]
    private GameObject m_descrptionPanelGo;

    [SerializeField]
    private Animator m_levelupAnimator;

    /// <summary>
    /// One image per evolution step in catalog mode; steps beyond the chain are hidden and the
    /// displayed character's step gets m_gradeEnableSprite.
    /// </summary>
    [SerializeField]
    private Image[] m_gradeStepImages;
    [SerializeField]
    private Sprite m_gradeEnableSprite;
    [SerializeField]
    private Sprite m_gradeDisableSprite;

    [SerializeField]
    private Sprite m_enableLeaderSprite;
    [SerializeField]
    private Sprite m_disableLeaderSprite;
    [SerializeField]
    private Image m_leaderImage;
    [SerializeField]
    private GameObject m_leaderTextGo;

    [SerializeField]
    private GameObject m_sellButtonGo;

    [SerializeField]
    private GameObject m_sellPopupGo;
    [SerializeField]
    private TextMeshProUGUI m_sellPopupText;

    [SerializeField]
    private ContentSizeFitter m_gradeFitter;

    [SerializeField]
    private ContentSizeFitter m_starBackFitter;

    private const string m_kSortLayerName = "OverCharacterUI";
    public override void Dispose() {

    }

    /// <summary>
    /// Animation-event hook on close: removes the model and hides the level-up effect before the
    /// base handling runs.
    /// </summary>
    public override void aniEventDisableObject() {
        Destroy(m_currentCharacterGo);
        m_levelupAnimator.gameObject.SetActive(false);
        base.aniEventDisableObject();
    }

    public override UIType GetUIType() {
        return UIType.kCharacterInfoPopup;
    }

    public override void Initialize() {
        m_animator = GetComponent<Animator>();
    }

    public void SetUICharacterInfo(CharacterData cData, Character character = null) {
        m_character = character;
        m_characterData = cData;

        //
        //  grade loop find
        //
        CharacterLevelData characterLevelData;
        // Follows next_grade links to the last evolution, so maxGrade ends as that form's grade,
        // or this character's own grade when next_grade is 0; it sets how many star backgrounds
        // show.
        CharacterData rootData = m_characterData;
        int maxGrade = rootData.grade;

        while(rootData.next_grade != 0) {
            rootData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(rootData.next_grade);
            maxGrade = rootData.grade;
        }

        // Catalog mode: with no owned instance, every value comes from the data tables.
        if (m_character == null) {
            for(int i = 0; i < m_characterSceneEnableObject.Length; ++i) {
                m_characterSceneEnableObject[i].SetActive(false);
            }

            for(int i = 0; i < m_dbSceneEnableObject.Length; ++i) {
                m_dbSceneEnableObject[i].SetActive(true);
            }

            //db 환경
            GradeData gradeData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.GradeDataStorage.GetGradeData(m_characterData.grade);
            // The shown bonus is the base bonus plus the bonus at the grade's max level. Example:
            // leader_bonus 5, block_bonus 3 and a max-level bonus of 10 display 15 and 13.
            characterLevelData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterLevelDataStorage.GetCharacterLevelData(gradeData.maxLevel);
            m_textBonusvalue.text = string.Format(PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.scorebonus.sum"), cData.leader_bonus + characterLevelData.bonus, cData.block_bonus + characterLevelData.bonus);
            //star grade
            rootData = m_characterData;
            int minGrade = rootData.grade;
            // Walks back through consecutive IDs (ID-1, ID-2, ...) until a lookup returns null,
            // leaving minGrade as the grade of the lowest ID found.
            while(true) {
                rootData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(rootData.ID - 1);
                if(rootData != null) {
                    minGrade = rootData.grade;
                }
                else {
                    break;
                }
            }

            // count is the number of steps from minGrade to maxGrade. Images 0..count show, and
            // the one at grade - minGrade is enabled. Example: minGrade 3, maxGrade 5 and grade 4
            // give count 2, images 0-2 visible and image 1 enabled.
            int count = maxGrade - minGrade;

            for(int i = 0; i < m_gradeStepImages.Length; ++i) {
                if(count >= i) {
                    m_gradeStepImages[i].gameObject.SetActive(true);
                    if(count - (maxGrade - m_characterData.grade) == i)
                        m_gradeStepImages[i].sprite = m_gradeEnableSprite;
                    else
                        m_gradeStepImages[i].sprite = m_gradeDisableSprite;

                    m_gradeStepImages[i].SetNativeSize();
                }
                else {
                    m_gradeStepImages[i].gameObject.SetActive(false);
                }
            }

            m_leaderBackGo.SetActive(false);
        }
        else {
            //character select 환경
            for(int i = 0; i < m_characterSceneEnableObject.Length; ++i) {
                m_characterSceneEnableObject[i].SetActive(true);
            }

            for(int i = 0; i < m_dbSceneEnableObject.Length; ++i) {
                m_dbSceneEnableObject[i].SetActive(false);
            }

            characterLevelData = PelbeLor.Library.TMonoSingleton < LogicDataManager>.Instance.CharacterLevelDataStorage.GetCharacterLevelData(m_character.m_level);

            GradeData gradeData = PelbeLor.Library.TMonoSingleton < LogicDataManager>.Instance.GradeDataStorage.GetGradeData(m_characterData.grade);

            // The level state needs m_character, which is non-null only in this branch.
            updateButtonState();
            updateLevelState();

            // Slot index 0 counts as not equipped; any other slot shows the equipped button
            // instead of equip.
            bool isSelectedLobby = m_character.m_slotIndex != 0;
            m_buttonEquip.SetActive(!isSelectedLobby);
            m_buttonEquiped.SetActive(isSelectedLobby);

            // An unequipped character can be sold. An equipped one hides the sell button and shows
            // the leader badge, which is lit only for slot 1.
            if (m_character.m_slotIndex == 0) {
                m_leaderBackGo.SetActive(false);
                m_sellButtonGo.SetActive(true);
            }
            else {
                bool isSelectedLeader = m_character.m_slotIndex == 1;
                m_leaderImage.sprite = isSelectedLeader ? m_enableLeaderSprite : m_disableLeaderSprite;
                m_leaderTextGo.SetActive(isSelectedLeader);
                
                m_leaderImage.SetNativeSize();
                m_leaderBackGo.SetActive(true);
                m_sellButtonGo.SetActive(false);
            }
            //evolution
            m_textEvolutionGold.text = m_characterData.gold.ToString();
        }

        var skillData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.SkillDataStorage.GetSkillData(m_characterData);
        // With no skill data only the icon changes; m_imageSkillBG keeps the sprite from the
        // previous call.
        if(skillData == null)
        {
            m_imageSkill.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.NoSkillIcon;
        }
        else

        {
            m_imageSkillBG.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(skillData.invokeType, true);
            m_imageSkill.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(skillData.skillIcon);
        }
       
        m_textCharacterName.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(m_characterData.name);
        m_textSkillDescprtion.text = string.Empty;
        if(skillData != null)
        {
            m_textSkillDescprtion.text = CharacterData.GetCharacterDescription(skillData);
        }
        else
        {
            m_textSkillDescprtion.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.skill.none");
        }
        m_textDescription.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(m_characterData.description);

        // Star backgrounds run up to the chain's top grade, and filled stars up to this
        // character's grade.
        for(int i = 0; i < m_kGradeStarMaxValue; ++i) {
            m_starRankBacks[i].gameObject.SetActive(i < maxGrade);
        }

        for(int i = 0; i < m_kGradeStarMaxValue; ++i) {
            m_starRanks[i].gameObject.SetActive(i < m_characterData.grade);
        }

        // Rebuilds the fitters and layout immediately so the star rows resize in this frame after
        // their children were toggled.
        m_starBackFitter.SetLayoutVertical();
        m_starBackFitter.SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_starBackFitter.transform as RectTransform);

        m_gradeFitter.SetLayoutVertical();
        m_gradeFitter.SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_gradeFitter.transform as RectTransform);

        m_typeImage.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetCharacterTypeIconSprite((CharacterType)m_characterData.type);

        //
        // character prefab
        //
        if(m_currentCharacterGo != null) {
            Destroy(m_currentCharacterGo);
        }
        // The previous model was destroyed above, so exactly one model sits on the pivot.
        m_currentCharacterGo = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(m_characterData.ID);
        m_currentCharacterGo.transform.SetParent(m_characterPivot, false);

        DragonGameObject dragonGameObject = m_currentCharacterGo.GetComponent<DragonGameObject>();
        // Sorting order 0 on the OverCharacterUI layer, the same layer the aniEventDisableObject
        // path leaves to be destroyed.
        dragonGameObject.SetSortingLayerOrder(0, m_kSortLayerName);
    }

    /// <summary>
    /// Level-up shows below the grade's max level; evolution shows only at max level and only when
    /// a next grade exists.
    /// </summary>
    void updateButtonState() {
        if(m_character == null) {
            return;
        }

        GradeData gradeData = PelbeLor.Library.TMonoSingleton < LogicDataManager>.Instance.GradeDataStorage.GetGradeData(m_characterData.grade);
        bool isMaxLevel = gradeData.maxLevel <= m_character.m_level;

        if(m_characterData.next_grade == 0) {
            m_buttonLevelUp.SetActive(!isMaxLevel);
            m_buttonEvolution.SetActive(false);
        }
        else {
            m_buttonLevelUp.SetActive(!isMaxLevel);
            m_buttonEvolution.SetActive(isMaxLevel);
        }
    }

    public override void Open() {
        base.Open();
        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
    }

    public override void Close() {
        ClosePopUp(m_animator, false, false);
    }

    /// <summary>
    /// Reads m_character without a null check, so it is only called in owned mode.
    /// </summary>
    void updateLevelState() {
        CharacterLevelData currentLevelData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterLevelDataStorage.GetCharacterLevelData(m_character.m_level);

        m_textLevel.text = string.Format("Lv.{0}", m_character.m_level);
        // The exp fraction is clamped to 1. Example: exp 50 of 200 gives 0.25, shows "25%" and a
        // bar width of 120.75.
        float amount = Mathf.Min((float)m_character.m_exp / currentLevelData.exp, 1.0f);
        m_textExp.text = string.Format("{0}%", (int)(amount * 100.0f));

        m_expRectTrasform.sizeDelta = new Vector2(Mathf.Min(m_kExpRectMaxValue, amount * m_kExpRectMaxValue), m_expRectTrasform.sizeDelta.y);

        //levelup gold
        int levelupGold = Mathf.CeilToInt((float)(currentLevelData.exp - m_character.m_exp) * currentLevelData.levelup_gold / 10) * 10;
        m_textLevelUpGold.text = levelupGold.ToString();

        //character bonus
        m_textBonusvalue.text = string.Format(PelbeLor.Library.TMonoSingleton <LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.scorebonus.sum"), m_character.GetLeaderBonus(), m_character.GetBlockBonus());

        GradeData gradeData = PelbeLor.Library.TMonoSingleton < LogicDataManager>.Instance.GradeDataStorage.GetGradeData(m_characterData.grade);

        // At max level the bar is forced full and the percentage becomes the max-level string;
        // yellow marks a grade with a next evolution, white one without.
        if(gradeData.maxLevel <= m_character.m_level) {
            m_expRectTrasform.sizeDelta = new Vector2(m_kExpRectMaxValue, m_expRectTrasform.sizeDelta.y);

            if (m_characterData.next_grade == 0) {
                m_expImage.color = Color.white;
            }
            else {
                m_expImage.color = Color.yellow;
            }

            m_textExp.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("character.ui.level.max");
        }
    }

    /// <summary>
    /// Hands the character to the select screen's evolution panel, then closes this popup.
    /// </summary>
    public void OnClickEvolution() {
        UICharacter ui = (UICharacter)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
        ui.InitEvolutionPanel(m_character);
        Close();
    }

    public void OnClickLevelup() {
        CharacterLevelData lData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterLevelDataStorage.GetCharacterLevelData(m_character.m_level);
        // Same formula as updateLevelState, so the charged amount matches the displayed price.
        int levelupGold = Mathf.CeilToInt((float)(lData.exp - m_character.m_exp) * lData.levelup_gold / 10) * 10;

        // Without enough gold nothing is sent and the shop opens on its gold tab.
        if (ClientDataManager.Instance.CheckBuyAbleCurrency(CurrencyType.kGold, levelupGold)) {
            PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendCharacterLevelUpByGold(m_character, () => {
                // Local gold and the currency bar change only in the network callback.
                ClientDataManager.Instance.DecreaseCurrency(CurrencyType.kGold, levelupGold);
                UICurrency currencyUI = (UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency);
                currencyUI.UpdateCurrency(isInit: false);

                m_character.m_exp = m_character.m_exp + lData.exp - m_character.m_exp;

                if (m_character.m_exp >= lData.exp) {
                    m_character.m_level++;
                    m_character.m_exp = 0;

                    // The first level-up turns the effect object on and plays the sound; while it
                    // is still active, the action state restarts from frame 0 without sound.
                    if(!m_levelupAnimator.gameObject.activeSelf) {
                        m_levelupAnimator.gameObject.SetActive(true);
                        PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UICharacterLevelup, false);
                    }
                    else {
                        m_levelupAnimator.Play(AnimatorHash.Action, -1, 0.0f);
                    }

                    // Reaching the grade's max level can swap the level-up button for evolution.
                    updateButtonState();
                }

                updateLevelState();

                UICharacter ui = (UICharacter)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
                // Keeps the select screen's cell for this character in step with the new level.
                ui.UpdateCharacterCellLevelState(m_character);
            });
        }
        else {
            UIShopPopup ui = PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup) as UIShopPopup;
            ui.OpenOrderToggle(CurrencyType.kGold);
        }
    }

    public void OnClickSelect() {
        TopCharacterSlot topCharacterSlot = null;

        UICharacter uiCharacter = (UICharacter)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);

        if(uiCharacter != null && uiCharacter.IsActive()) {
            topCharacterSlot = uiCharacter.TopCharacterSlot;
        }

        // Reuses the slot of an equipped character of the same type, otherwise takes an empty
        // slot; -1 means no slot, and nothing is sent.
        Character alreadyCharacter = topCharacterSlot.FindCharacterByType((CharacterType)m_characterData.type);
        int targetSlot = alreadyCharacter == null ? topCharacterSlot.GetEmptySlot() : alreadyCharacter.m_slotIndex;

        if(targetSlot == -1) {
            return;
        }

        // Local slots update, the select screen refreshes and the popup closes only in the
        // callback.
        PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendEquipCharacter(m_character, targetSlot, () => {
            topCharacterSlot.AddCharacterTo((TopCharacterSlot.SlotNum)targetSlot, m_character);

            if(uiCharacter != null && uiCharacter.IsActive()) {
                uiCharacter.UpdateEquipCharacters();
            }
            Close();
        });
    }

    public void OnClickLeaderChange() {
        // Already in the leader slot, so no request is needed.
        if(m_character.m_slotIndex == 1) {
            return;
        }
        // The loading overlay stays up until the equip callback turns it off.
        PelbeLor.Library.TMonoSingleton<UIManager>.Instance.OnLoadingActive(true, false);
        PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendEquipCharacter(m_character, 1, () => {
            PelbeLor.Library.TMonoSingleton<UIManager>.Instance.OnLoadingActive(false, false);
            // Updates the badge directly instead of rebuilding the whole popup.
            m_leaderImage.sprite = m_enableLeaderSprite;
            m_leaderTextGo.SetActive(true);
            m_leaderImage.SetNativeSize();
            UICharacter uiCharacter = (UICharacter)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
            if(uiCharacter != null) {
                uiCharacter.ChangeLeaderDragon(m_character);
            }
            PelbeLor.Library.TMonoSingleton<UIManager>.Instance.ShowToastMessage(PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("character.ui.leader.change"));
        });
    }

    public void OnClickSell() {
        // The sell price comes from static data and is inserted into the localized confirmation
        // text.
        m_sellPopupText.text = string.Format(PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("character.ui.sell.desc"), m_characterData.sell_price);
        m_sellPopupGo.SetActive(true);
    }

    public void OnClickSellOk() {
        // In catalog mode there is nothing to sell, so confirming only closes.
        if(m_character != null) {
            UICharacter uiCharacter = (UICharacter)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
            PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.SendSellCharacter(m_character.m_uid, () => {

                // Removes the sold character's cell and refreshes the inventory on the select
                // screen.
                if(uiCharacter != null) {
                    uiCharacter.RemoveCharacterCell(m_character);
                    uiCharacter.OnInventory();
                }

                m_sellPopupGo.SetActive(false);
                Close();
            });
        }
        else {
            m_sellPopupGo.SetActive(false);
            Close();
        }
    }

    public void OnClickSellCancel() {
        m_sellPopupGo.SetActive(false);
    }

    /// <summary>
    /// Back first dismisses an open sell confirmation and reports the press as handled; otherwise
    /// the base handling applies.
    /// </summary>
    public override bool OnBackPressed() {
        if (m_sellPopupGo.activeSelf) {
            OnClickSellCancel();
            return true;
        }

        return base.OnBackPressed();
    }
}
