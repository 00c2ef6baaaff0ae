/*
 * Animates a level and experience bar. SetValue draws a fixed state, while AddExp or SetTo start
 * Update spreading the gain over m_duration seconds. When the bar fills, Update rolls over into
 * the next level and fetches its experience requirement, and it stops at the max level. AddExp
 * ends once the added amount is used up (mode 0). SetTo switches to mode 1: it turns the target
 * into a difference in accumulated experience, then ends when both level and experience reach it,
 * or jumps straight there if the target level is lower.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIExpGauge : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI m_levelText;
    [SerializeField] private TextMeshProUGUI m_expText;

    [SerializeField] private Image m_gaugeImage;

    public int m_currentLevel; // 현재 레벨
    private int m_maxLevel; // 최대 레벨
    public float m_currentExp; // 현재 경험치
    public float m_maxExp; // 최대 경험치
    public float m_remainAddedExp; // 남은 추가 경험치
    public float m_gaugeImageMaxWidth;
    public float m_duration = 1f;

    public string m_levelTextFormat = "Lv.{0}";
    public string m_expTextFormat = "{0}%";

    bool isRising = false;

    //마지막 grade에서 쓰는 파라미터
    bool m_isLastGrade = false;

    //0 : exp추가방식(직접 계산), 1 : 레벨, 경험치를 직접 지정 해서 Target값으로 이동
    private int mode = 0;
    //0 : exp추가방식(직접 계산) 상태의, 추가전체 경험치 
    private float initaddvalue = 0;
    // 1 : 레벨, 경험치를 직접 지정 해서 Target값으로 이동 상태의, 이동할 Level값
    private int targetLevel = 0;
    // 1 : 레벨, 경험치를 직접 지정 해서 Target값으로 이동 상태의, 이동할 Exp값
    private int targetExp = 0;


    void Awake()
    {
        // The width at Awake is taken as the full-bar width that SetGaugeImage scales from.
        m_gaugeImageMaxWidth = m_gaugeImage.rectTransform.rect.width;
    }

    public void SetValue(int level, int exp, int maxExp, int maxLevel, bool isLastGrade)
    {
        m_currentLevel = level;
        m_currentExp = exp;
        m_maxExp = maxExp;
        m_maxLevel = maxLevel;
        m_isLastGrade = isLastGrade;

        SetLevelText();
        SetExpText();
        SetGaugeImage();
    }

    void SetLevelText()
    {
        m_levelText.text = string.Format(m_levelTextFormat, m_currentLevel);
    }

    void SetExpText()
    {
        // For example, 30 of 120 exp rounds to 25 and displays as 25%.
        m_expText.text = string.Format(m_expTextFormat, Mathf.RoundToInt(m_currentExp / m_maxExp * 100f));
    }

    void SetGaugeImage()
    {
        // At max level the bar is drawn full, tinted by m_isLastGrade, labeled with the max
        // string, and any running animation stops.
        if (m_currentLevel == m_maxLevel)
        {
            if (m_isLastGrade)
                m_gaugeImage.color = Color.white;
            else
                m_gaugeImage.color = Color.yellow;

            m_gaugeImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_gaugeImageMaxWidth);
            m_expText.text = LogicDataManager.Instance.StringBagStorage.GetString("character.ui.level.max");
            isRising = false;
        }
        else
        {
            // For example, 30 of 120 exp on a 400-wide bar gives a width of 100; larger ratios are
            // clamped to the full width.
            m_gaugeImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min((m_currentExp / m_maxExp) * m_gaugeImageMaxWidth, m_gaugeImageMaxWidth));
        }
    }

    public void AddExp(int value)
    {
        isRising = true;
        m_remainAddedExp += value;
        // Update uses this snapshot as the base of its rate, so a second AddExp during an
        // animation recomputes the speed from the whole remaining amount.
        initaddvalue = m_remainAddedExp;
    }

    void ShowMaxEffect()
    {
        EffectManager.Instance.ShowEffect(EffectType.LevelUpEffectInResult, transform.parent.parent);
        SoundManager.Instance.PlayFX(SoundType.UIResultLevelup);
    }

    void GetNewMaxValue()
    {
        // Loads the experience requirement for the level just reached.
        var levelData = LogicDataManager.Instance.CharacterLevelDataStorage.GetCharacterLevelData(m_currentLevel);
        m_maxExp = levelData.exp;
    }

    /// <summary>
    /// 최대 레벨이라면 false
    /// </summary>
    /// <returns></returns>
    bool IncreaseLevel()
    {
        if (m_currentLevel >= m_maxLevel) return false;

        m_currentLevel++;
        return true;
    }

    void Update()
    {
        if (!isRising) return;

        // The gain flows at a constant rate of initaddvalue / m_duration per second. For example,
        // 200 exp over 1 second adds about 3.33 per frame at 60 fps.
        float value = initaddvalue * Time.deltaTime / m_duration;

        m_remainAddedExp -= value;
        m_currentExp += value;

        // At most one level-up happens per frame; the overflow past m_maxExp carries into the new
        // level.
        if (m_currentExp >= m_maxExp)
        {
            m_currentExp -= m_maxExp;
            ShowMaxEffect();
            // At max level the leftover experience is discarded and the animation stops.
            if(!IncreaseLevel())
            {
                isRising = false;
                m_currentExp = 0;
                return;
            } 
            GetNewMaxValue();
        }

        if(mode  == 0)
        {
            if (m_remainAddedExp <= 0f)
            {
                // The remainder is zero or negative here, so adding it removes the last frame's
                // overshoot and lands on the exact total.
                m_currentExp += m_remainAddedExp;
                m_remainAddedExp = 0;
                isRising = false;
            }
        }
        else
        {
            //level과 exp가 target에 도달하면 증가 종료
            if(m_currentLevel >= targetLevel && m_currentExp >= targetExp)
            {
                // Snaps to the target, undoing any overshoot from the last frame.
                m_currentLevel = targetLevel;
                m_currentExp = targetExp;
                isRising = false;
            }
        }

        SetLevelText();
        SetExpText();
        SetGaugeImage();
    }

    private int GetStartExpAt(int level)
    {
        var levelData = LogicDataManager.Instance.CharacterLevelDataStorage.GetCharacterLevelData(level);
        if (levelData == null)
            return 0;

        return levelData.accumulated_exp;
    }

    public void SetTo(int level, int exp)
    {
        mode = 1;
        targetLevel = level;
        targetExp = exp;

        if (m_currentLevel <= level)
        {
            // Both positions become accumulated experience totals. For example, level 3 starting
            // at 100 with 20 exp gives 120, and level 5 starting at 300 with 10 exp gives 310, so
            // 190 is added. A level with no data counts as starting at 0.
            float start = GetStartExpAt(m_currentLevel) + m_currentExp;
            float target = GetStartExpAt(level) + exp;

            AddExp((int)(target - start));
        }
        else
        {
            // A lower target level is not animated; the values are set directly and the display is
            // redrawn.
            isRising = false;
            m_remainAddedExp = 0;
            m_currentLevel = level;
            m_currentExp = exp;
            SetLevelText();
            SetExpText();
            SetGaugeImage();
        }
    }
}
