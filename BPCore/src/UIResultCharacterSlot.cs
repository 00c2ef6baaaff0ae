/*
 * Fills one character's slot on the result screen. The slot shows the background, type icon,
 * portrait, grade stars and level. It also shows the experience gauge, the type bonus and this
 * type's score with a bar for its share of the total. SetDragon reads static data from
 * LogicDataManager and score totals from ScoreCalculator. UpdateDragonStatus writes the level and
 * experience from the server into the given Character, then moves the gauge to the new values.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using BPCore.Logic;
using PelbeLor.Library;

public class UIResultCharacterSlot : MonoBehaviour {
    [SerializeField]
    Image m_dragonBG;
    [SerializeField]
    Image m_dragonImage;
    [SerializeField]
    Image m_typeIcon;
    [SerializeField]
    Image m_stars;
    [SerializeField]
    Image m_expGauge;
    [SerializeField]
    Image m_scoreGauge;
    [SerializeField]
    Image m_bestOutline;
    [SerializeField]
    Image m_leaderIcon;

    [SerializeField]
    TextMeshProUGUI m_typeBonusText;
    [SerializeField]
    TextMeshProUGUI m_levelText;
    [SerializeField]
    TextMeshProUGUI m_expText;
    [SerializeField]
    TextMeshProUGUI m_scoreText;

    [SerializeField]
    UIExpGauge m_uiExpGauge;

    /// <summary>
    /// maxSize bounds the portrait size; the two widths are the full lengths of the experience and
    /// score bars.
    /// </summary>
    const float maxSize = 80;
    const float maxExpSliderWidth = 136;
    const float maxScoreSliderWidth = 120;

    public void SetDragon(Character dragon) {
        BPCore.Logic.CharacterData characterData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(dragon.m_id);

        m_dragonBG.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetDragonBG((CharacterType)characterData.type);
        m_typeIcon.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetCharacterTypeIconSprite((CharacterType)characterData.type);
        m_dragonImage.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetCharacterSprite(dragon.m_id);
		BPUtillity.SetImageNativeFixedSize(m_dragonImage, maxSize);
        
        m_stars.sprite = PelbeLor.Library.TMonoSingleton<SpriteManager>.Instance.GetDragonGradeSprite(characterData.grade);
        m_stars.SetNativeSize();

        //레벨 설정
        m_levelText.text = string.Format("Lv.{0}", dragon.m_level);

		// 캐릭터 레벨업, EXP 수치 처리하여, Exp 그래프, Exp값을 설정
		CharacterLevelData characterLevelData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.CharacterLevelDataStorage.GetCharacterLevelData(dragon.m_level);
        GradeData gradeData = PelbeLor.Library.TMonoSingleton<LogicDataManager>.Instance.GradeDataStorage.GetGradeData(characterData.grade);
		// The last argument is true when the character's data has no next grade (next_grade is 0).
		m_uiExpGauge.SetValue(dragon.m_level, dragon.m_exp, characterLevelData.exp, gradeData.maxLevel, characterData.next_grade == 0);
        
		// 이펙트 타입 보너스
		int count = ClientDataManager.Instance.GetCharacterTypeCount((CharacterType)characterData.type);
		// The shown bonus adds the owned count of this type, the block bonus and the level bonus.
		// Counts of 3, 5 and 2 display "+10%".
		int percent = count + characterData.block_bonus + characterLevelData.bonus;
		m_typeBonusText.text = string.Format("+{0}%", percent);
        
        // The character type is cast to TileColorInfo to index the score table, so the two enums'
        // numeric values must line up.
        int score = PelbeLor.Library.TMonoSingleton<ScoreCalculator>.Instance.TotalScoreByType[(TileColorInfo)characterData.type];
        int totalScore = PelbeLor.Library.TMonoSingleton<ScoreCalculator>.Instance.GetTotalScoreSum();
        
        SetBest(PelbeLor.Library.TMonoSingleton<ScoreCalculator>.Instance.IsBestScore((TileColorInfo)characterData.type));

        m_scoreText.text = string.Format("{0:N0}", score);
        // The bar is reset to zero width so each call animates from empty.
        m_scoreGauge.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0f);
        // The bar tweens over one second to this type's share of 120 units. A score of 300 out of
        // 1200 gives 30. Min caps the width at 120, and a total of 0 gives width 0 instead of
        // dividing by zero.
        m_scoreGauge.rectTransform.DOSizeDelta(new Vector2(totalScore != 0 ? Mathf.Min(maxScoreSliderWidth, maxScoreSliderWidth * score / totalScore) : 0f, m_scoreGauge.rectTransform.sizeDelta.y), 1f);
    }

    public void UpdateDragonStatus(Character character, BPProtocol.CharacterInfo updatedInfo) {
        // This changes the Character that was passed in, not a copy.
        character.m_level = updatedInfo.Level;
        character.m_exp = updatedInfo.Exp;

		// SetTo is given only the new level and experience.
		m_uiExpGauge.SetTo(character.m_level, character.m_exp);
    }

    public void SetLeader(bool isLeader) {
        m_leaderIcon.gameObject.SetActive(isLeader);
    }

    public void SetBest(bool isBest) {
        m_bestOutline.gameObject.SetActive(isBest);
    }
}
