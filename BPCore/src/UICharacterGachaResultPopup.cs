/*
 * Fills and shows the popup for a character just obtained from a gacha draw. SetInfo first
 * destroys any model left from an earlier call. It then fills the grade, name, bonus and skill
 * fields from static data, and fills the retry price only when gacha data is given. It places a
 * fresh character model under the pivot, plays its greeting animation, refreshes the currency bar
 * and activates the popup. OnClikcOk destroys the model and hides the popup, so one model lives
 * from SetInfo until the next SetInfo or OK.
 */
using UnityEngine;
using BPCore.Logic;
using BPProtocol;
using UnityEngine.UI;
using TMPro;
using System;

public class UICharacterGachaResultPopup : MonoBehaviour {
    [SerializeField]
    private Image m_imageGrade;
    [SerializeField]
    private Image m_skillImage;

    [SerializeField]
    private Image m_skillImageBack;

    [SerializeField]
    private Image m_imageMoreCurrency;


    [SerializeField]
    private TextMeshProUGUI m_textCharacterName;
    [SerializeField]
    private TextMeshProUGUI m_textSkillValue;

    [SerializeField]
    private TextMeshProUGUI m_textBonusValue;

    [SerializeField]
    private GameObject m_newImageGo;

    [SerializeField]
    private TextMeshProUGUI m_textOk;

    [SerializeField]
    private TextMeshProUGUI m_textOneMoreCurrencyValue;

    [SerializeField]
    private Transform m_characterPivot;

    /// <summary>
    /// Model shown under m_characterPivot; SetInfo replaces it and OnClikcOk destroys it.
    /// </summary>
    private GameObject m_charcterGo;

    /// <summary>
    /// Gacha entry from the last SetInfo call that supplied one; a later call with null gData
    /// leaves it unchanged.
    /// </summary>
    private GachaStockData m_currentGachaData;

    public void SetInfo(Character character, CharacterData cData, GachaStockData gData = null, bool isNewCharacter = false) {
        // Removes the model from a previous result so repeated calls do not stack models on the
        // pivot.
        if (m_charcterGo != null) {
            Destroy(m_charcterGo);
        }

        UICurrency currencyUI = (UICurrency)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency);
        currencyUI.SetLastSibling(transform, false);

        m_imageGrade.sprite = PelbeLor.Library.TMonoSingleton< SpriteManager>.Instance.GetGradeIconSprite(cData.grade);

        m_charcterGo = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(cData.ID);
        // worldPositionStays is false, so the model takes the pivot's local position, rotation and
        // scale.
        m_charcterGo.transform.SetParent(m_characterPivot, false);
        BPUtillity.SetSortingLayer(m_charcterGo, SortingLayer.NameToID("OverCharacterUI"));

        m_textCharacterName.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(cData.name);
        m_textBonusValue.text = string.Format(PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.scorebonus.sum"), character.GetLeaderBonus(), character.GetBlockBonus());
        // When gData is null, the retry currency icon and price keep whatever an earlier call set.
        if (gData != null) {
            m_currentGachaData = gData;
            m_imageMoreCurrency.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetCurrency((CurrencyType)gData.priceType, false);
            m_textOneMoreCurrencyValue.text = gData.priceValue.ToString();
        }
        var skillData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.SkillDataStorage.GetSkillData(cData);
        // A character without skill data shows the empty-name skill sprite, the none background
        // and the upper-cased "no skill" string.
        if (skillData != null)
        {
            m_skillImage.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(skillData.skillIcon);
            m_skillImageBack.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(skillData.invokeType, true);
            m_textSkillValue.text = CharacterData.GetCharacterDescription(skillData);
        }
        else
        {
            m_skillImage.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(string.Empty);
            m_skillImageBack.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(InvokeType.none, true);
            m_textSkillValue.text = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.skill.none").ToUpper();
        }
        
        m_newImageGo.SetActive(isNewCharacter);

        Animator anim = m_charcterGo.GetComponentInChildren<Animator>();
        // Layer -1 with normalized time 0 restarts the greeting state from its first frame.
        anim.Play(AnimatorHash.Hello, -1, 0.0f);

        currencyUI.UpdateCurrency(true);
        gameObject.SetActive(true);
    }

    public void OnClikcOk() {
        Destroy(m_charcterGo);
        gameObject.SetActive(false);
    }
}
