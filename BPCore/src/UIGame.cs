/*
 * The in-stage HUD of a tile puzzle game: the panel that shows stage goals, score, stars,
 * remaining moves, the item bar, the color-paint picker and the leader's skill button. Initialize
 * looks up every child widget once by hierarchy path, and Open then resets them for the current
 * stage and refreshes the item counts. During play, GameManager and other callers push changes in:
 * goal counts through UpdateGameGoal, score through TryUpdateScoreUI (which flies a trail to the
 * score bar and then calls UpdateStarRate), the skill gauge through the UpdateSkill overloads, and
 * moves through UpdateMoveText. Player input on toggles and buttons is sent back to GameManager.
 * Goal slot indexes follow the enumeration order of the clear-condition dictionary, and every goal
 * method depends on that order.
 */
using MGT;
using System.Collections;
using System.Collections.Generic;

using BPCore.Data;
using BPCore.Logic;
using BPClient.Logic;
using BPProtocol;
using DG.Tweening;
using ProtoBufClientData;
using PlayerData;
using PelbeLor.Library;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UIGame : UIBase
{
    # region member variable
    /// <summary>
    /// Four goal slots, filled in Initialize and rebound per stage in setInitInfo; slot i shows the
    /// i-th entry met while enumerating m_clearConditionDictionary.
    /// </summary>
    private Image[] m_imageGoalItemBacks = null;
    private Image[] m_imageGoalItems = null;
    private Animator[] m_imageGoalAnimator = null;
    private TextMeshProUGUI[] m_textGoalItems = null;
    /// <summary>
    /// Check marks shown in place of a goal count once it reaches zero; UpdateGameGoal also reads
    /// their active state as an "already announced" flag.
    /// </summary>
    private GameObject[] m_clearCheck;
    private Animator m_moveUIAnimator;
    private UISpriteNumber m_moveText;
    /// <summary>
    /// Width of the score bar at 100% of StarMaxScore. UpdateScoreSliderOnly and linearScoreChange
    /// clamp to it; for example, 1500 of 3000 points gives a width of 185.
    /// </summary>
    private const float m_kFullScoreSizeWidth = 370;
    /// <summary>
    /// The clear checker's own dictionary object, assigned in setInitInfo. The key comes from
    /// ClearCondition.GetKey(kind, color) and the value is the count shown in the slot, so later
    /// reads see the checker's current values.
    /// </summary>
    private Dictionary<int, int> m_clearConditionDictionary;

    /// <summary>
    /// Star threshold markers, placed along the StarRate rect in proportion to each threshold;
    /// m_starObject holds the filled image that is shown once that threshold is reached.
    /// </summary>
    private RectTransform[] m_starTransform;
    private GameObject[] m_starObject;
    private RectTransform m_StarRateTransform;
    private RectTransform m_scoreSlider;
    
    private Animator m_buttonsAnimator;
    /// <summary>
    /// Five item toggles. Toggle i maps to IngameItemType i + 1 and to ItemInfoDataPack[i + 1], and
    /// index 3 is the item that opens the color-paint panel.
    /// </summary>
    private Toggle[] m_inGameItemToggles;
    private Image[] m_inGameItemToggleBackgrounds;
    private GameObject[] m_inGameItemDisableImages;
    private Sprite[] m_inGameItemSprites;
    private TextMeshProUGUI[] m_textInGameItemCount;
    /// <summary>
    /// Six paint buttons; button i stands for TileColorInfo value i + 2 in both OnClickPaintColor
    /// and SelectedTileColor.
    /// </summary>
    private GameObject[] m_paintColorButtons;
    private GameObject[] m_checkParticles;
    [SerializeField]
    private Animator m_characterBonusNotification;
    [SerializeField]
    private TextMeshProUGUI m_characterBonusNotiPercentage;

    /// <summary>
    /// True while the color-paint panel is shown; it makes the animator bool change only on
    /// transitions between shown and hidden.
    /// </summary>
    private bool m_isOnColorPaint;
    private const string m_kIsButtonAppearStr = "IsButtonAppear";
    private const string m_kIsColorPaintAppear = "IsColorPaintAppear";
    private Animator m_colorPaintAnimator;

    private TextMeshProUGUI m_textInGameScore;
    private Transform m_itemDisablePanel;
    private TextMeshProUGUI m_itemText;
    private Image m_itemImage;
    private Button m_menuDisableBack;
    private Animator m_textMoveAlertAni;
    private Animator m_moveAlertPanelAni;
    private Animator m_moveCountPlusEffect;
    
    private const string m_kMoveTextAlertTirgger = "MoveTextAlertTrigger";
    private const string m_kMoveTextIdleTirgger = "MoveTextIdleTrigger";
    private const string m_kMoveAlertPanelTrigger = "MoveAlertPanel";

    /// <summary>
    /// Last count seen for each goal slot. UpdateGameGoal compares against it to detect a decrease,
    /// which shakes the slot and plays the collect sound.
    /// </summary>
    private int[] prevCount = new int[4];
    private const string m_kSpriteNumMove = "number_moves";
    private const string m_kSpriteNumScore = "number_scores";
    /// <summary>
    /// Smallest width linearScoreChange gives the score bar, so a small nonzero score is still
    /// visible.
    /// </summary>
    private const float m_kSliderMinimumWidth = 14f;

    private Transform m_topPanelTrans;
    
    private Image m_noskillButton;
    private Image m_skillButtonBack;
    private Animator m_skillButtonBackFillImageTop;
    private Image m_skillActiveEffect;
    private Image m_skillActiveEffect2;
    private Image m_skillActiveEffect3;
    private Image m_skillBack;
    private Animator m_skillButtonAnimator;
    private Image m_skillTarget;
    private Image m_skillImage;

    [SerializeField]
    private Transform m_bottomTransform = null;

    [SerializeField]
    private Transform m_itemUserBackTopBack = null;

    [SerializeField] 
    private FilledImageHighlight m_skillFillImageHighlight;

    public TopCharacterSlot m_topCharacterSlot;

    private GameObject m_dummyColorObject;

    [SerializeField]
    private Sprite m_backgroundSpriteGround = null;
    [SerializeField]
    private Sprite m_backgroundSpriteWater = null;
    [SerializeField]
    private Sprite m_backgroundSpriteFire = null;
    [SerializeField]
    private Sprite m_backgroundSpriteWind = null;
    [SerializeField]
    private Sprite m_backgroundSpriteLight = null;
    [SerializeField]
    private Sprite m_backgroundSpriteDark = null;
    [SerializeField]
    private Sprite m_backgroundSpriteBonus = null;
    [SerializeField]
    private Sprite m_backgroundSpriteEvent = null;

    [SerializeField]
    private Image m_imageIngameBackground = null;


    /// <summary>
    /// Time scale applied by OnClickSkip; SetSkipOver sets it back to 1.
    /// </summary>
    private const float m_kSkipTimeScale = 16f;

    [SerializeField]
    private GameObject m_skipText;
    [SerializeField]
    private GameObject m_skipArea;

    /// <summary>
    /// Makes the activation sound and Enable animation play once each time the gauge fills.
    /// UpdateSkill clears it whenever the value drops below 1.
    /// </summary>
    private bool skillSoundPlayed = false;

    /// <summary>
    /// The score bar animation currently running. UpdateStarRate stops it before starting a new
    /// one, so two coroutines never write sizeDelta at once.
    /// </summary>
    private Coroutine m_scoreChangeCoroutine;
    #endregion

    public override void Initialize()
    {
        // Array sizes match the fixed loop bounds used throughout: 4 goal slots, 5 items, 6 paint
        // colors.
        m_imageGoalItemBacks = new Image[4];
        m_imageGoalItems = new Image[4];
        m_imageGoalAnimator = new Animator[4];
        m_textGoalItems = new TextMeshProUGUI[4];
        m_clearCheck = new GameObject[4];

        m_inGameItemToggles = new Toggle[5];
        m_inGameItemToggleBackgrounds = new Image[5];
        m_inGameItemDisableImages = new GameObject[5];
        m_checkParticles = new GameObject[5];
        m_textInGameItemCount = new TextMeshProUGUI[5];
        m_inGameItemSprites = new Sprite[5];
        m_paintColorButtons = new GameObject[6];

        for (int i = 0; i < 4; ++i)
        {
            // Every path must match the prefab hierarchy, because Find returns null for a missing
            // child and the chained GetComponent call then throws.
            m_imageGoalItemBacks[i] = transform.Find($"Top/GoalBack/Item{i}").GetComponent<Image>();
            m_imageGoalItems[i] = transform.Find($"Top/GoalBack/Item{i}/Item").GetComponent<Image>();
            m_imageGoalAnimator[i] = transform.Find($"Top/GoalBack/Item{i}").GetComponent<Animator>();
            m_textGoalItems[i] = m_imageGoalItemBacks[i].transform.Find("ItemNum").GetComponent<TextMeshProUGUI>();
            m_clearCheck[i] = m_imageGoalItemBacks[i].transform.Find("Clear").gameObject;
        }

        // m_bottomTransform is serialized, but it is overwritten here with the found child.
        m_topPanelTrans = transform.Find("Top");
        m_bottomTransform = transform.Find("Bottom");
        

        m_moveUIAnimator = transform.Find("Top/MoveBack/UISpriteNumber").GetComponent<Animator>();
        m_moveText = transform.Find("Top/MoveBack/UISpriteNumber").GetComponent<UISpriteNumber>();

        m_StarRateTransform = transform.Find("Top/ScoreLayout/StarRate").GetComponent<RectTransform>();
        m_starTransform = new RectTransform[3];
        m_starObject = new GameObject[3];

        for (int i = 0; i < 3; ++i)
        {
            m_starTransform[i] = m_StarRateTransform.Find("StarRate" + i).GetComponent<RectTransform>();
            m_starObject[i] = m_starTransform[i].Find("ScoreImage").gameObject;
        }

        for (int i = 0; i < 5; ++i)
        {
            m_inGameItemToggles[i] = transform.Find($"Bottom/ItemLayOut/ItemToggle{i}").GetComponent<Toggle>();
            m_inGameItemToggleBackgrounds[i] = m_inGameItemToggles[i].transform.Find($"EnableBackground").GetComponent<Image>();
            m_inGameItemDisableImages[i] = m_inGameItemToggles[i].transform.Find($"DisableImage").gameObject;
            m_textInGameItemCount[i] = m_inGameItemToggles[i].transform.Find($"EnableBackground/Label").GetComponent<TextMeshProUGUI>();
            m_checkParticles[i] = m_inGameItemToggles[i].transform.Find($"EnableBackground/CircleParticle").gameObject;
            // The item icon sprite is cached so OnDisablePanelItemInfo can show it in the top
            // description panel.
            m_inGameItemSprites[i] = m_inGameItemToggles[i].transform.Find($"EnableBackground/ItemImage").GetComponent<Image>().sprite;

            // With no StageEditorManager present this is normal play, and items are locked by
            // progress. In the editor only the disable image is hidden and every toggle stays as
            // authored.
            if (StageEditorManager.Instance == null)
            {
                // An item is locked while MaxPlayAbleStage is below its UnlockStageNum; unlock at
                // 20 with a max of 19 locks it. A locked toggle is made non-interactable, its
                // graphic is resized to native size and centred, and its count and enabled
                // background are replaced by the disable image.
                if (ClientDataManager.Instance.MaxPlayAbleStage < LogicDataManager.Instance.ItemInfoDataStorage.ItemInfoDataPack[i + 1].UnlockStageNum)
                {
                    m_inGameItemToggles[i].interactable = false;
                    m_inGameItemToggles[i].targetGraphic.SetNativeSize();
                    m_inGameItemToggles[i].targetGraphic.rectTransform.anchoredPosition = new Vector2(0, 0);

                    m_textInGameItemCount[i].gameObject.SetActive(false);
                    m_inGameItemDisableImages[i].gameObject.SetActive(true);
                    m_inGameItemToggleBackgrounds[i].gameObject.SetActive(false);
                }
                else
                {
                    m_inGameItemDisableImages[i].gameObject.SetActive(false);
                    m_inGameItemToggleBackgrounds[i].gameObject.SetActive(true);
                }
            }
            else
            {
                m_inGameItemDisableImages[i].SetActive(false);
            }
        }

        for (int i = 0; i < 6; ++i)
        {
            m_paintColorButtons[i] = transform.Find($"Bottom/ColorSelectPanel/Button{i}").gameObject;
        }

        m_dummyColorObject = transform.Find("Bottom/ColorSelectPanel/Dummy").gameObject;
        m_scoreSlider = transform.Find($"Top/ScoreLayout/ScoreSlider").GetComponent<RectTransform>();

        m_colorPaintAnimator = transform.Find("Bottom/ColorSelectPanel").GetComponent<Animator>();

        m_textInGameScore = transform.Find($"Top/ScoreLayout/Score").GetComponent<TextMeshProUGUI>();
        m_textInGameScore.text = "0";

        m_itemDisablePanel = transform.Find("Bottom/ItemLayOut/ItemDisablePanel");
        m_itemText = transform.Find("Top/TopDisable/Text").GetComponent<TextMeshProUGUI>();
        m_itemImage = transform.Find("Top/TopDisable/ItemImage").GetComponent<Image>();

        m_menuDisableBack = transform.Find("Bottom/InGameButtons/MenuTouchDisabled").GetComponent<Button>();

        m_moveAlertPanelAni = transform.Find("RemainMoveAlert").GetComponent<Animator>();
        m_moveCountPlusEffect = transform.Find("MoveCountPlusEffect").GetComponent<Animator>();



        m_noskillButton = transform.Find("Bottom/SkillBack/NoSkill").GetComponent<Image>();
        m_skillButtonBack = transform.Find("Bottom/SkillBack/Button").GetComponent<Image>();
        m_skillButtonBackFillImageTop = transform.Find("Bottom/SkillBack/Button/SkillFillTop").GetComponent<Animator>();
        
        // Tints the skill button and its top fill with the current character's theme color; with
        // no current character the prefab colors stay.
        Character character = ClientDataManager.Instance.GetCurrentCharacter();
        if (character != null)
        {
            CharacterData characterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(character.m_id);

            var image = m_skillButtonBackFillImageTop.GetComponent<Image>();

            Color c = SpriteManager.Instance.GetCharacterThemeColor((CharacterType) characterData.type);
            m_skillButtonBack.color = c;
            image.color = c;
        }
       
        



        m_skillActiveEffect = transform.Find("Bottom/SkillBack/GlowEffect").GetComponent<Image>();
        m_skillActiveEffect2 = transform.Find("Bottom/SkillBack/Button/GlowEffect2").GetComponent<Image>();
        m_skillActiveEffect3 = transform.Find("Bottom/SkillBack/GlowEffect3").GetComponent<Image>();
        m_skillBack = transform.Find("Bottom/SkillBack").GetComponent<Image>();
        m_skillButtonAnimator = m_skillBack.GetComponent<Animator>();
        m_skillTarget = transform.Find("Bottom/SkillBack/TargetBack/Target").GetComponent<Image>();
        m_skillImage = transform.Find("Bottom/SkillBack/TargetBack/SkillImage").GetComponent<Image>();


        m_skipText = transform.Find("Bottom/TextSkip").gameObject;
        // SkipArea lives outside this panel, under the topmost canvas. GameObject.Find only
        // returns active objects, so it must be active at this point, and it is hidden right
        // after.
        m_skipArea = GameObject.Find("UI Root/TopmostCanvas/SkipArea");
        SetActiveSkip(false);


        // Both panels go through the manager's screen-margin check, with a different flag for top
        // and bottom.
        UIManager.Instance.CheckIphoneXTransform(m_topPanelTrans, true);
        UIManager.Instance.CheckIphoneXTransform(m_bottomTransform , false);

        // 아이폰 풀스크린 레이아웃 시 버튼 찌그러짐 방지
        if(UIManager.Instance.ResoultionMargin > 0)
        {
            RectTransform userBackRT = m_itemUserBackTopBack.GetComponent<RectTransform>();
            userBackRT.sizeDelta = new Vector2(userBackRT.sizeDelta.x, userBackRT.sizeDelta.y + UIManager.Instance.ResoultionMargin/2);

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                userBackRT.localPosition = new Vector3(
                    userBackRT.localPosition.x,
                    userBackRT.localPosition.y + 88f,
                    userBackRT.localPosition.z);
            }
        }

        // The top slot bar is found anywhere in the scene. Each owned character with a nonzero
        // slot index is placed in the slot of that number, and slots still empty afterwards are
        // disabled.
        m_topCharacterSlot = FindObjectOfType<TopCharacterSlot>();
        foreach (var pair in ClientDataManager.Instance.m_characters)
        {
            if (pair.Value.m_slotIndex != 0)
                m_topCharacterSlot.AddCharacterTo((TopCharacterSlot.SlotNum) pair.Value.m_slotIndex, pair.Value);
        }

        m_topCharacterSlot.DisableEmptySlots();
    }

    public override void Close()
    {
        gameObject.SetActive(false);
    }

    public override void Open()
    {
        // Stage data is applied before the object is activated, and the item toggles are reset
        // after, so no toggle from the last stage stays selected.
        this.setInitInfo();
        gameObject.SetActive(true);

        UpdateSetItemInfo();
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kGame;
    }

    /// <summary>
    /// Shows or hides the red alert panel and switches the move counter animation to match.
    /// </summary>
    public void SetMoveAlert(bool isAlertActivate)
    {
        m_moveAlertPanelAni.gameObject.SetActive(isAlertActivate);
        if (isAlertActivate)
        {
            m_moveUIAnimator.Play(AnimatorHash.Alert);
        }
        else
        {
            m_moveUIAnimator.Play(AnimatorHash.Idle);
        }
    }

    public void ShowMoveCountPlusEffect()
    {
        m_moveCountPlusEffect.gameObject.SetActive(true);
    }

    private void setInitInfo()
    {
        // The background follows the play type. Normal stages use the chapter map's BgType, event
        // stages a fixed sprite, ranking stages the current season's bonus character type, and any
        // other type the bonus sprite.
        if(StageManager.Instance.CurrentStageType == PlayType.kNormal)
        {
            int chapterId = LogicDataManager.Instance.ChapterDataStorage.GetChapterID(StageManager.Instance.CurrentStageNum);
            StageMapData currentMapData;
            // If the chapter has no map entry, TryGetValue leaves currentMapData null and the null
            // check below falls back to the ground sprite.
            if(!LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.TryGetValue((int)chapterId, out currentMapData))
            {
            }

            if (currentMapData == null)
            {
                m_imageIngameBackground.sprite = m_backgroundSpriteGround;
            }
            else
            {
                setNormalStageBG((CharacterType) currentMapData.BgType);
            }
        }
        else if (StageManager.Instance.CurrentStageType == PlayType.kEvent)
        {
            m_imageIngameBackground.sprite = m_backgroundSpriteEvent;
        }
        else if (StageManager.Instance.CurrentStageType == PlayType.kRanking)
        {
            // The season is looked up by the server-based UTC time; with no season found, the
            // bonus sprite is used.
            RankingMapData seasonData = LogicDataManager.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow);
            
            if (seasonData != null)
            {
                setNormalStageBG((CharacterType) seasonData.bonusCharacter);
            }
            else
            {
                m_imageIngameBackground.sprite = m_backgroundSpriteBonus;
            }
        }
        else
        {
            m_imageIngameBackground.sprite = m_backgroundSpriteBonus;
        }

        // Must be set before UpdateGameGoal or GetGoalImagePosition run, since both enumerate this
        // dictionary.
        m_clearConditionDictionary = GameManager.Instance.m_clearConditionChecker.m_clearCondition.m_clearConditionDictionary;

        SetMoveAlert(false);
        m_moveCountPlusEffect.gameObject.SetActive(false);

        // All four slots are reset and hidden first; only as many are shown as there are
        // conditions. A fifth condition would index past the arrays and throw.
        for (int i = 0; i < 4; ++i)
        {
            m_imageGoalItemBacks[i].gameObject.SetActive(false);
            m_clearCheck[i].gameObject.SetActive(false);
            m_textGoalItems[i].gameObject.SetActive(true);
        }

        int count = 0;
        if (m_clearConditionDictionary != null)
        {
            foreach (var condition in m_clearConditionDictionary)
            {
                // Back and inner image get the same tile sprite; GetGoalImage returns the inner
                // one.
                m_imageGoalItemBacks[count].sprite = SpriteManager.Instance.GetClearTileSprite(condition.Key);
                m_imageGoalItems[count].sprite = m_imageGoalItemBacks[count].sprite;
                m_textGoalItems[count].text = condition.Value.ToString();
                m_imageGoalItemBacks[count].gameObject.SetActive(true);
                ++count;
            }
        }

        // Marker x = threshold / StarMaxScore * StarRate width, with y kept. Star1Score 1000,
        // StarMaxScore 4000 and a width of 370 put the first marker at 92.5.
        m_starTransform[0].anchoredPosition = new Vector2(
            (float)GameManager.Instance.CurrentStage.Star1Score / (float)GameManager.Instance.CurrentStage.StarMaxScore * m_StarRateTransform.sizeDelta.x,
            m_starTransform[0].localPosition.y);
        m_starTransform[1].anchoredPosition = new Vector2(
            (float)GameManager.Instance.CurrentStage.Star2Score / (float)GameManager.Instance.CurrentStage.StarMaxScore * m_StarRateTransform.sizeDelta.x,
            m_starTransform[1].localPosition.y);
        m_starTransform[2].anchoredPosition = new Vector2(
            (float)GameManager.Instance.CurrentStage.Star3Score / (float)GameManager.Instance.CurrentStage.StarMaxScore * m_StarRateTransform.sizeDelta.x,
            m_starTransform[2].localPosition.y);

        // Stars start hidden and the bar starts at zero width and hidden, until the first
        // UpdateStarRate shows them.
        for (int i = 0; i < 3; ++i)
        {
            m_starObject[i].SetActive(false);
        }

        m_scoreSlider.sizeDelta = new Vector2(0, m_scoreSlider.sizeDelta.y);
        m_scoreSlider.gameObject.SetActive(false);
        // The move counter starts at the checker's remaining moves; UpdateMoveText keeps it
        // current afterwards.
        m_moveText.SetNumber(GameManager.Instance.m_clearConditionChecker.RemainMoves);
    }

    /// <summary>
    /// Maps a character element to its background sprite; any value not listed uses ground.
    /// </summary>
    private void setNormalStageBG(CharacterType cType)
    {
        switch (cType)
        {
            case CharacterType.Ground:
                m_imageIngameBackground.sprite = m_backgroundSpriteGround;
                break;
            case CharacterType.Water:
                m_imageIngameBackground.sprite = m_backgroundSpriteWater;
                break;
            case CharacterType.Fire:
                m_imageIngameBackground.sprite = m_backgroundSpriteFire;
                break;
            case CharacterType.Wind:
                m_imageIngameBackground.sprite = m_backgroundSpriteWind;
                break;
            case CharacterType.Light:
                m_imageIngameBackground.sprite = m_backgroundSpriteLight;
                break;
            case CharacterType.Dark:
                m_imageIngameBackground.sprite = m_backgroundSpriteDark;
                break;
            default:
                m_imageIngameBackground.sprite = m_backgroundSpriteGround;
                break;
        }
    }

    public void UpdateItemCount()
    {
        for (int i = 0; i < 5; ++i)
        {
            // The cast binds before the addition, so toggle i reads item type i + 1; toggle 0
            // reads type 1.
            m_textInGameItemCount[i].text = ClientDataManager.Instance.GetUserItemCount((IngameItemType)i + 1).ToString();
        }
    }

    /// <summary>
    /// Deselects every item toggle and hides its background and particle. For index 3, the
    /// color-paint panel is closed first, which must be checked before isOn is cleared.
    /// </summary>
    public void DIsableAllItemPanel()
    {
        for (int i = 0; i < 5; ++i)
        {
            if (i == 3 && m_inGameItemToggles[i].isOn)
            {
                DisableColorPaintPanel();
            }

            m_inGameItemToggles[i].isOn = false;
            m_inGameItemToggleBackgrounds[i].enabled = false;
            m_checkParticles[i].SetActive(false);
        }
    }

    /// <summary>
    /// Same reset as DIsableAllItemPanel, but it also refreshes each count from the user's
    /// inventory; Open calls it every time the panel opens.
    /// </summary>
    public void UpdateSetItemInfo()
    {
        for (int i = 0; i < 5; ++i)
        {
            if (i == 3 && m_inGameItemToggles[i].isOn)
            {
                DisableColorPaintPanel();
            }

            m_inGameItemToggles[i].isOn = false;
            m_checkParticles[i].SetActive(false);
            m_inGameItemToggleBackgrounds[i].enabled = false;
            m_textInGameItemCount[i].text = ClientDataManager.Instance.GetUserItemCount((IngameItemType)i + 1).ToString();
        }
    }

    public void UpdateGameGoal(TileKind kind = TileKind.none, TileColorInfo color = TileColorInfo.none)
    {
        // The defaults give the key for "no specific tile". A key of 0 refreshes every slot; any
        // other key processes only the matching slot.
        int key = ClearCondition.GetKey((int)kind, (int)color);

        int count = 0;
        foreach (KeyValuePair<int, int> condition in this.m_clearConditionDictionary)
        {
            if (key != 0)
            {
                // Skipped entries still advance count, so the slot index stays aligned with the
                // dictionary order.
                if (condition.Key != key)
                {
                    count++;
                    continue;
                }
            }

            #region SFX
            // A drop from the last seen value means tiles were collected, which shakes the slot
            // and plays the sound. The new value is then stored for the next comparison.
            if (condition.Value < this.prevCount[count])
            {
                ShakeGameGoal(count);
                SoundManager.Instance.PlayFX(SoundType.UIGoalCollect);
            }
            this.prevCount[count] = condition.Value;
            #endregion

            // A positive count is written as text. At zero or below, the count is swapped for the
            // check mark, once only: the check's active state stops the achieved sound from
            // repeating.
            if (condition.Value > 0)
            {
                m_textGoalItems[count].text = condition.Value.ToString();
            }
            else if (m_clearCheck[count].gameObject.activeSelf == false)
            {
                m_textGoalItems[count].gameObject.SetActive(false);
                m_clearCheck[count].gameObject.SetActive(true);

                SoundManager.Instance.PlayFX(SoundType.UIGoalAchieved);
            }

            ++count;
        }
    }

    public void ShakeGameGoal(int index)
    {
        m_imageGoalAnimator[index].SetTrigger(AnimatorHash.Action);
    }

    /// <summary>
    /// Sets the bar width with no animation, capped at full width. With a score of 5000 and a max
    /// of 4000 the rate is 1.25, so the width is min(370, 462.5) = 370. Unlike linearScoreChange,
    /// it applies no minimum width.
    /// </summary>
    public void UpdateScoreSliderOnly()
    {
        float scoreRate = GameManager.Instance.CurrentScore / (float)GameManager.Instance.CurrentStage.StarMaxScore;

        m_scoreSlider.sizeDelta = new Vector2(Mathf.Min(m_kFullScoreSizeWidth, m_kFullScoreSizeWidth * scoreRate), m_scoreSlider.sizeDelta.y);
    }

    public void UpdateStarRate()
    {
        // The rate is capped at 1 so the animated bar never targets more than full width.
        float scoreRate = GameManager.Instance.CurrentScore / (float)GameManager.Instance.CurrentStage.StarMaxScore;

        if (scoreRate > 1.0f)
        {
            scoreRate = 1.0f;
        }

        if (m_scoreSlider.gameObject.activeSelf == false)
        {
            m_scoreSlider.gameObject.SetActive(true);
        }
        
        // While skipping (time scale above 1) the bar jumps straight to its width. Otherwise the
        // animation is restarted toward the new rate, which replaces any that is still running.
        if (Time.timeScale > 1f)
        {
            UpdateScoreSliderOnly();
        }
        else
        {
            if (m_scoreChangeCoroutine != null)
            {
                StopCoroutine(m_scoreChangeCoroutine);
            }
            m_scoreChangeCoroutine = StartCoroutine(linearScoreChange(scoreRate));
        }

        // The N0 format adds group separators with no decimals, following the current culture.
        m_textInGameScore.text = string.Format("{0:N0}", GameManager.Instance.CurrentScore);


        // Stars are checked from the highest down, and the flag lets only one star sound play per
        // call. A jump from 0 past Star2Score shows stars 1 and 2 but plays only the Star2 sound.
        bool isBacground = false;
        if ((GameManager.Instance.CurrentScore >= GameManager.Instance.CurrentStage.Star3Score) && 
                m_starObject[2].activeSelf == false)
        {
            m_starObject[2].SetActive(true);

            SoundManager.Instance.PlayFX(SoundType.UIIngameStar3);

            isBacground = true;
        }
            
        if ((GameManager.Instance.CurrentScore >= GameManager.Instance.CurrentStage.Star2Score) &&
            m_starObject[1].activeSelf == false)
        {
            m_starObject[1].SetActive(true);

            if (!isBacground)
            {
                SoundManager.Instance.PlayFX(SoundType.UIIngameStar2);
                isBacground = true;
            }
        }

        if ((GameManager.Instance.CurrentScore >= GameManager.Instance.CurrentStage.Star1Score) && 
                m_starObject[0].activeSelf == false)
        {
            m_starObject[0].SetActive(true);

            if (!isBacground)
            {
                SoundManager.Instance.PlayFX(SoundType.UIIngameStar1);
                isBacground = true;
            }
        }
    }

    /// <summary>
    /// Moves the bar from its current width to scoreRate * 370 over limitTime seconds of scaled
    /// time. A target of at most 14 units is set straight to 14, and a rate of 1 or more is set
    /// straight to full width.
    /// </summary>
    IEnumerator linearScoreChange(float scoreRate, float limitTime = 0.2f)
    {
        float time = 0f;

        if (scoreRate * m_kFullScoreSizeWidth > m_kSliderMinimumWidth)
        {
            if (scoreRate < 1f)
            {
                // Rate change from the current width; it is negative when the new rate is lower,
                // so the bar shrinks. From 74 (rate 0.2) to a rate of 0.5 it is 0.3, so halfway
                // through the width is 74 + 0.5 * 0.3 * 370 = 129.5, ending at 185.
                float deltaRate = scoreRate - (m_scoreSlider.sizeDelta.x / m_kFullScoreSizeWidth);

                float currentSizeX = m_scoreSlider.sizeDelta.x;
                        
                while (time < limitTime)
                {
                    time += Time.deltaTime;

                    m_scoreSlider.sizeDelta = new Vector2(Mathf.Min(m_kFullScoreSizeWidth, currentSizeX + time / limitTime * deltaRate * m_kFullScoreSizeWidth), m_scoreSlider.sizeDelta.y);

                    yield return null;
                }
            }
            else
                m_scoreSlider.sizeDelta = new Vector2(m_kFullScoreSizeWidth, m_scoreSlider.sizeDelta.y);
        }
        else
            m_scoreSlider.sizeDelta = new Vector2(m_kSliderMinimumWidth, m_scoreSlider.sizeDelta.y);
    }

    public void UpdateMoveText()
    {
        m_moveText.SetNumber(GameManager.Instance.m_clearConditionChecker.RemainMoves);

        // The alert fires only when remaining moves equal exactly 5 and the stage is not cleared:
        // it starts the worry animation, sets the worry animator bool and plays the alert sound.
        // Above 5, for example after moves are added, the alert is hidden; from 4 down to 0 it is
        // left as it was.
        if ((GameManager.Instance.m_clearConditionChecker.RemainMoves == 5) && (!GameManager.Instance.m_clearConditionChecker.IsCleared()))
        {
            SetMoveAlert(true);

            GameManager.Instance.PlayCharacterAnimation(AnimatorHash.Worry);
            GameManager.Instance.SetCharacterAnimationBool(AnimatorHash.Worry, true);
            SoundManager.Instance.PlayFX(SoundType.UIIngameMoveAlert);
        }
        else if (GameManager.Instance.m_clearConditionChecker.RemainMoves > 5)
        {
            SetMoveAlert(false);
        }
    }

    /// <summary>
    /// Pause opens only while the state is Playing and input is allowed; otherwise the click does
    /// nothing.
    /// </summary>
    public void OnClickExit()
    {
        if (GameManager.Instance.GameState != GameState.Playing)
        {
            return;
        }
        if (!GameManager.Instance.Inputable)
        {
            return;
        }

        UIManager.Instance.Open(UIType.kPausePopUp);
    }

    public void setQuitLevelMessagePopUp()
    {
    }

    /// <summary>
    /// Every path returns true, so the back key is always consumed by this panel. An open item
    /// description panel is cancelled first; otherwise pause opens under the same rules as
    /// OnClickExit.
    /// </summary>
    public override bool OnBackPressed()
    {
        if (m_itemDisablePanel.gameObject.activeSelf)
        {
            cancelItemUse();

            return true;
        }

        if (GameManager.Instance.GameState != GameState.Playing)
        {
            return true;
        }
        if (!GameManager.Instance.Inputable)
        {
            return true;
        }

        UIManager.Instance.Open(UIType.kPausePopUp);

        return true;
    }

    /// <summary>
    /// The toggle passes "disabled", so it is negated before reaching the sound manager; FX below
    /// works the same way.
    /// </summary>
    public void OnClickBGM(bool isDisable)
    {
        SoundManager.Instance.SetBGM(!isDisable);
    }

    public void OnClickFX(bool isDisable)
    {
        SoundManager.Instance.SetFX(!isDisable);
    }

    public void OnChangeMenu()
    {
        if (!GameManager.Instance.Inputable)
        {
            return;
        }
    }

    /// <summary>
    /// Runs when an item toggle changes. Turning it on shows the item's particle and description
    /// panel, then starts that item in GameManager if the user owns one. With none owned, it opens
    /// the buy popup for item id index + 1 and switches the toggle back off. Turning it off cancels
    /// the pending item.
    /// </summary>
    public void OnChangeInGameItem(int index)
    {
        if (!GameManager.Instance.Inputable)
        {
            return;
        }

        if (m_inGameItemToggles[index].isOn)
        {
            m_checkParticles[index].SetActive(true);
            OnDisablePanelItemInfo(index);

            if (ClientDataManager.Instance.GetUserItemCount((IngameItemType)(1 + index)) > 0)
            {
                SoundManager.Instance.PlayFX(SoundType.BoosterSelect);

                // Toggle index to GameManager item call: 0 drill, 1 random box, 2 color clear, 3
                // color changer, 4 shuffle.
                switch (index)
                {
                    case 0:
                        GameManager.Instance.UseIngameItemDrill();
                        break;
                    case 1:
                        GameManager.Instance.UseIngameItemRandomBox();
                        break;
                    case 2:
                        GameManager.Instance.UseIngameItemColorClear();
                        break;
                    case 3:
                        GameManager.Instance.UseIngameItemColorChanger();
                        break;
                    case 4:
                        GameManager.Instance.UseIngameItemShuffle();
                        break;
                }
            }
            else
            {
                UIBuyItemPopUp itemBuyPopUp = (UIBuyItemPopUp)UIManager.Instance.Open(UIType.kBuyItemPopUp);

                if (itemBuyPopUp != null)
                {
                    itemBuyPopUp.SetItemInfo(RewardType.kItem, 1 + index);
                }

                m_inGameItemToggles[index].isOn = false;
            }
        }
        else
        {
            GameManager.Instance.CancelItemUse();
        }
    }

    /// <summary>
    /// Only the off transition matters here; it cancels the item through the same path as the back
    /// key.
    /// </summary>
    public void OnChangeToggles(bool isOn)
    {
        if (!isOn)
        {
            cancelItemUse();
        }
    }

    /// <summary>
    /// The paint panel is closed before GameManager cancels. All toggles are then cleared and the
    /// description panel hidden; OffDisablePanelItem has the same effect on each pass of the loop.
    /// </summary>
    private void cancelItemUse()
    {
        if (m_isOnColorPaint)
        {
            DisableColorPaintPanel();
        }

        GameManager.Instance.CancelItemUse();

        for (int i = 0; i < 5; ++i)
        {
            m_checkParticles[i].SetActive(false);

            m_inGameItemToggles[i].isOn = false;
            OffDisablePanelItem();
        }
    }

    /// <summary>
    /// The sibling moves set the draw order: the item bar goes to the top of its parent, then the
    /// paint panel above it, then the chosen toggle above the other children of the bar, including
    /// the disable panel. Together they keep the chosen item and the paint panel drawn over the
    /// overlay.
    /// </summary>
    private void OnDisablePanelItemInfo(int index)
    {
        m_inGameItemToggles[index].transform.parent.SetAsLastSibling();
        m_colorPaintAnimator.transform.SetAsLastSibling();
        m_inGameItemToggles[index].transform.SetAsLastSibling();
        // The description text comes from the string bag, using the DescriptionID of item info
        // index + 1.
        m_itemText.text = LogicDataManager.Instance.StringBagStorage.GetString(LogicDataManager.Instance.ItemInfoDataStorage.ItemInfoDataPack[index + 1].DescriptionID);

        Color itemColor = Color.white;

        // Each of the five items has a fixed text tint; any other index keeps white.
        if (index == 0)
        {
            itemColor = new Color(253 / 255f, 87 / 255f, 152 / 255f, 1.0f);
        }
        else if (index == 4)
        {
            itemColor = new Color(253 / 255f, 99 / 255f, 54 / 255f, 1.0f);
        }
        else if (index == 1)
        {
            itemColor = new Color(254 / 255f, 182 / 255f, 62 / 255f, 1.0f);
        }
        else if (index == 2)
        {
            itemColor = new Color(192 / 255f, 91 / 255f, 220 / 255f, 1.0f);
        }
        else if (index == 3)
        {
            itemColor = new Color(30 / 255f, 205 / 255f, 233 / 255f, 1.0f);
        }

        m_itemText.color = itemColor;
        m_itemImage.sprite = m_inGameItemSprites[index];
        // The icon is set to native size and then scaled to 1.3 times.
        m_itemImage.SetNativeSize();
        m_itemImage.transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
        m_itemDisablePanel.gameObject.SetActive(true);
        m_itemUserBackTopBack.gameObject.SetActive(true);
    }

    private void OffDisablePanelItem()
    {
        // Moved back to the end of the sibling list while hidden; the next OnDisablePanelItemInfo
        // moves the chosen toggle above it again.
        m_itemDisablePanel.SetAsLastSibling();
        m_itemDisablePanel.gameObject.SetActive(false);
        m_itemUserBackTopBack.gameObject.SetActive(false);
    }

    public void OnClickPaintColor(int index)
    {
        if (!GameManager.Instance.Inputable)
        {
            return;
        }

        // Button index i becomes TileColorInfo i + 2. It runs as a coroutine on this component, so
        // Unity stops it if this object is deactivated first.
        StartCoroutine(GameManager.Instance.ChangeTargetColor((TileColorInfo)index + 2));
    }

    /// <summary>
    /// Shows all six paint buttons except the one for the tile's current color (value minus 2), so
    /// the player can't pick the same color. cInfo must lie in 2 to 7 or the index throws.
    /// </summary>
    public void SelectedTileColor(TileColorInfo cInfo)
    {
        for (int i = 0; i < 6; ++i)
        {
            m_paintColorButtons[i].SetActive(true);
        }

        m_paintColorButtons[(int)cInfo - 2].SetActive(false);

        // The panel animates in and the tutorial is told only on the first call; later calls, with
        // the panel already open, just change which button is hidden.
        if (!m_isOnColorPaint)
        {
            m_colorPaintAnimator.SetBool(m_kIsColorPaintAppear, true);

            if (((UITutorial) UIManager.Instance.GetUI(UIType.kTutorial)).IsActive())
                ((UITutorial) UIManager.Instance.GetUI(UIType.kTutorial)).setColorTutorial(true);
        }

        m_isOnColorPaint = true;
    }

    /// <summary>
    /// The dummy is always hidden, but the animator bool is changed only if the panel was open.
    /// </summary>
    private void DisableColorPaintPanel()
    {
        SetActiveDummy(false);

        if (m_isOnColorPaint)
        {
            m_colorPaintAnimator.SetBool(m_kIsColorPaintAppear, false);
        }

        m_isOnColorPaint = false;
    }

    public void SetActiveDummy(bool isActive)
    {
        m_dummyColorObject.SetActive(isActive);
    }

    /// <summary>
    /// Shows or hides the whole goal panel, the shared parent of all four slots.
    /// </summary>
    public void SetGoalImageActive(bool active)
    {
        m_imageGoalItemBacks[0].transform.parent.gameObject.SetActive(active);
    }

    public Sprite GetGoalImage(int index)
    {
        return m_imageGoalItems[index].sprite;
    }

    public Vector3 GetGoalImagePosition(int index)
    {
        return m_imageGoalItemBacks[index].transform.position;
    }

    public Vector3 GetGoalImagePosition(Tile tile)
    {
        // Only color changer and time bomb tiles get the second lookup, by normal kind and the
        // same color; all other kinds search by their own kind and color only.
        if ((tile.m_kind == TileKind.normal_colorchanger) ||
            (tile.m_kind == TileKind.normal_timebomb))
        {
            Vector3 changerGoalPosition = GetGoalImagePosition(tile.m_kind, tile.m_colorInfo);

            // 컬러체인저와 관련된 골 이미지가 없을 경우 일반 타일을 반환함
            if (changerGoalPosition == Vector3.zero)
            {
                changerGoalPosition = GetGoalImagePosition(TileKind.normal, tile.m_colorInfo);
            }

            return changerGoalPosition;
        }
        else
        {
            return GetGoalImagePosition(tile.m_kind, tile.m_colorInfo);
        }
    }

    /// <summary>
    /// Returns the first slot, in dictionary order, whose key equals the exact kind and color key.
    /// For a colored tile, a slot keyed to the same kind with no color also matches, whichever
    /// comes first. With no match, it returns the centre of the goal panel.
    /// </summary>
    public Vector3 GetGoalImagePosition(TileKind kind, TileColorInfo colorInfo)
    {
        int key = ClearCondition.GetKey((int)kind, (int)colorInfo);
        int keyAllColor = ClearCondition.GetKey((int)kind, (int)TileColorInfo.none);

        int count = 0;
        foreach (KeyValuePair<int, int> condition in this.m_clearConditionDictionary)
        {
            if (condition.Key == key)
            {
                return m_imageGoalItemBacks[count].transform.position;
            }

            // A colorInfo with numeric value 0 has no separate any-color key to try, so the second
            // check is skipped.
            if ((int)colorInfo != 0)
            {
                if (condition.Key == keyAllColor)
                {
                    return m_imageGoalItemBacks[count].transform.position;
                }
            }

            ++count;
        }

        return GetGoalCenterPosition();
    }

    public Vector3 GetGoalCenterPosition()
    {
        return m_imageGoalItemBacks[0].transform.parent.position;
    }

    public Vector3 GetRemainMovePos()
    {
        return m_moveText.transform.position;
    }

    /// <summary>
    /// A max of 0 gives an empty fill. Otherwise the float cast avoids integer division, so 3 of 4
    /// gives 0.75.
    /// </summary>
    public void UpdateSkill(int current, int max)
    {
        if (max == 0)
        {
            m_skillButtonBack.fillAmount = 0.0f;
        }
        else
        {
            m_skillButtonBack.fillAmount = (float)current / max;
        }
    }

    public void UpdateSkill(float value)
    {
        // The top fill animation plays only when the value actually changes, not on repeated
        // updates with the same value.
        if (m_skillButtonBack.fillAmount != value)
        {
            m_skillButtonBackFillImageTop.Play(AnimatorHash.Action);
        }

        m_skillButtonBack.fillAmount = value;
        m_skillFillImageHighlight.UpdateHighlight();

        // At 1 or more the three glow effects stay on, and the activation sound and Enable
        // animation play once per fill. Any lower value clears the latch and hides the glows.
        if (value >= 1)
        {
            if (!skillSoundPlayed)
            {
                SoundManager.Instance.PlayFX(SoundType.UISkillActivated);
                skillSoundPlayed = true;

                m_skillButtonAnimator.Play(AnimatorHash.Enable);
            }

            m_skillActiveEffect.gameObject.SetActive(true);
            m_skillActiveEffect2.gameObject.SetActive(true);
            m_skillActiveEffect3.gameObject.SetActive(true);
            
        }
        else
        {
            skillSoundPlayed = false;

            m_skillActiveEffect.gameObject.SetActive(false);
            m_skillActiveEffect2.gameObject.SetActive(false);
            m_skillActiveEffect3.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Makes the button non-interactable and clears the fill, glows, skill image and highlight,
    /// leaving the button inert until SkillUIInitialize sets it up again.
    /// </summary>
    public void InactivateSkillButton()
    {
        m_skillButtonBack.GetComponent<Button>().interactable = false;
        m_skillButtonBack.fillAmount = 0.0f;
        m_skillActiveEffect.gameObject.SetActive(false);
        m_skillActiveEffect2.gameObject.SetActive(false);
        m_skillActiveEffect3.gameObject.SetActive(false);
        m_skillImage.gameObject.SetActive(false);
        m_skillFillImageHighlight.gameObject.SetActive(false);
    }

    public void NoskillButton()
    {
        m_noskillButton.gameObject.SetActive(true);
        m_skillTarget.gameObject.SetActive(false);
        m_skillFillImageHighlight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only skills with the manual invoke type drive the gauge; a null skill or any other invoke
    /// type leaves the UI as it is.
    /// </summary>
    public void UpdateSkill(Skill skill)
    {
        if (skill == null || skill.InvokeType != InvokeType.manual)
        {
            return;
        }

        UpdateSkill(skill.GetProgress());
    }

    /// <summary>
    /// This reads the current character, whereas SkillUIInitialize reads the leader character.
    /// </summary>
    public void UpdateSkill()
    {
        if (ClientDataManager.Instance.CurrentCharacter != null)
        {
            Skill skill = ClientDataManager.Instance.CurrentCharacter.Skill;
            UpdateSkill(skill);
        }
    }

    public void ActivateSkill()
    {
        if (!GameManager.Instance.Inputable)
        {
            return;
        }

        // SkillProcess decides whether the skill fired; the button plays Action on success and
        // CantSelect on failure.
        bool result = GameManager.Instance.SkillProcess();
        if (result == true)
        {
            m_skillButtonAnimator.Play(AnimatorHash.Action);
        }
        else
        {
            m_skillButtonAnimator.Play(AnimatorHash.CantSelect);
        }
    }

    /// <summary>
    /// Sets up the skill button from the leader character. With no leader, or no skill data, it
    /// shows the no-skill state, and with no skill data the target icon is also drawn at half
    /// alpha. Skills that fire at start or per turn get an inactive button with a grey back. Manual
    /// skills keep the button usable.
    /// </summary>
    public void SkillUIInitialize()
    {
        Character character = ClientDataManager.Instance.GetLeaderCharacter();
        if (character == null)
        {
            NoskillButton();
            InactivateSkillButton();
            return;
        }

        
        CharacterData characterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(character.m_id);
        SkillData skillData = LogicDataManager.Instance.SkillDataStorage.GetSkillData(characterData);

        Sprite skillIcon = null;
        if (characterData != null)
        {
            skillIcon = SpriteManager.Instance.GetSkillTargetSprite(characterData.type);
        }

        // The target icon falls back to the shared no-skill icon when no icon exists for the
        // character type. The skill image is only assigned when both the icon and the skill data
        // exist, and it starts hidden either way.
        if (skillIcon == null)
        {
            m_skillTarget.sprite = SpriteManager.Instance.NoSkillIcon;
        }
        else
        {
            m_skillTarget.sprite = skillIcon;
            if (skillData != null)
                m_skillImage.sprite = SpriteManager.Instance.GetSkillSprite(skillData.skillIcon);
        }

        m_skillTarget.SetNativeSize();
        m_skillImage.gameObject.SetActive(false);

        if (skillData == null)
        {
            NoskillButton();
            InactivateSkillButton();
            m_skillTarget.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }
        else if (skillData.invokeType == InvokeType.start || skillData.invokeType == InvokeType.turn)
        {
            InactivateSkillButton();
            m_skillBack.color = new Color(0.5f, 0.5f, 0.5f, 1);
        }  
    }

    /// <summary>
    /// The comment popup lives under a different canvas and is found by path on every call; its
    /// input is cleared before it is shown.
    /// </summary>
    public void OnClickComment()
    {
        Transform uiRootTransform = GameObject.Find("UI Root/CanvasOverUI").transform;

        TMP_InputField inputField = uiRootTransform.Find("UIComment/Input").GetComponent<TMP_InputField>();
        inputField.text = string.Empty;

        uiRootTransform.Find("UIComment").gameObject.SetActive(true);
    }

    public void SendClickComment()
    {
        Transform uiRootTransform = GameObject.Find("UI Root/CanvasOverUI").transform;

        TMP_InputField inputField = uiRootTransform.Find("UIComment/Input").GetComponent<TMP_InputField>();
        // An empty or null input sends nothing, but the popup is still closed below.
        if (!inputField.text.Equals(string.Empty) && !string.IsNullOrEmpty(inputField.text))
        {
            int redOneClearCount;
            int blueOneClearCount;
            int redBlueOneClearCount;
            int rainbowTileClearCount;
            // The checker fills four counts of the clear conditions still remaining, and they are
            // logged alongside the stage statistics.
            GameManager.Instance.m_clearConditionChecker.GetRemainClearConditionCount(out redOneClearCount, out blueOneClearCount, out redBlueOneClearCount, out rainbowTileClearCount);

            // Logs the stage snapshot with the typed text, under a fixed label string. Play time
            // is Time.time minus the game start time, truncated to whole seconds.
            GoogleAnalyticsBP.LogStageProgress(
                StageManager.Instance.CurrentStageType,
                GameManager.Instance.m_useStartItemMissile,
                GameManager.Instance.m_useStartItemBomb,
                GameManager.Instance.m_useStartItemColorCube,
                GameManager.Instance.m_oneClearItemUseCount,
                GameManager.Instance.m_colorClearItemUseCount,
                GameManager.Instance.m_colorChangerItemUseCount,
                GameManager.Instance.m_shuffleItemUseCount,
                GameManager.Instance.m_itemCreateUseCount,
                GameManager.Instance.CurrentStage.Number,
                "의견",
                GameManager.Instance.m_remainMovesForAnalytics,
                GameManager.Instance.CurrentScore,
                GameManager.Instance.CurrentStarRate,
                GameManager.Instance.m_addMoveCount,
                (int)(Time.time - GameManager.Instance.m_gameStartTime),
                redOneClearCount,
                blueOneClearCount,
                redBlueOneClearCount,
                rainbowTileClearCount,
                inputField.text);
        }

        uiRootTransform.Find("UIComment").gameObject.SetActive(false);
    }

    /// <summary>
    /// Closes the comment popup without logging anything.
    /// </summary>
    public void onClickCommentCancelButton()
    {
        Transform uiRootTransform = GameObject.Find("UI Root/CanvasOverUI").transform;

        uiRootTransform.Find("UIComment").gameObject.SetActive(false);
    }

    public void ShowCharacterScoreBonusNotification(int bonusRate)
    {
        // Formats the rate as a signed percent: 15 gives "+15%". The notification is moved last
        // among its siblings so it draws on top.
        m_characterBonusNotiPercentage.text = string.Format("+{0}%", bonusRate);
        m_characterBonusNotification.gameObject.SetActive(true);
        m_characterBonusNotification.transform.SetAsLastSibling();

        SoundManager.Instance.PlayFX(SoundType.UICharacterBonusBegin);
    }

    public void ShowCantUseSkillAnimation()
    {
        // This is the same Animator as m_skillButtonAnimator, since both are taken from
        // m_skillBack.
        var animator = m_skillBack.GetComponent<Animator>();
        animator.Play(AnimatorHash.CantSelect);

        SoundManager.Instance.PlayFX(SoundType.UISkillFailure);
    }

    /// <summary>
    /// Starts the score pickup. For the six element colors, the effects start at the slot of the
    /// matching character type. If that slot is missing, the flag is set and nothing is shown or
    /// flown. Any other color starts 40 units above the leader slot. The trail is spawned 130 units
    /// above the start point.
    /// </summary>
    public void TryUpdateScoreUI(ScoreData scoreData)
    {
        GameObject trailEffect = null;
        GameObject ingameScoreEffect = null;
        Vector3 trailAndScoreEffectPos = Vector3.zero;
        string scoreColor = string.Empty;
        bool isError = false;

        if (scoreData.colorInfo == TileColorInfo.Wind)
        {
            Transform character = m_topCharacterSlot.GetSlotPosition(CharacterType.Wind);

            if (character != null)
            {
                EffectManager.Instance.ShowEffect(EffectType.DragonGetScoreEffectWind, character);
                ingameScoreEffect = EffectManager.Instance.ShowEffect(EffectType.ScoreEffect, character);
                trailAndScoreEffectPos = character.position;
                // Each element wraps the number in its own TextMeshPro color tag, which is closed
                // with </color> when the score text is set below.
                scoreColor = string.Format("<color={0}>", "#63D927");
                trailAndScoreEffectPos.y += 130;
                trailEffect = EffectManager.Instance.ShowEffect(EffectType.TrailEffectWind, trailAndScoreEffectPos);
            }
            else
            {
                isError = true;
            }
        }
        else if (scoreData.colorInfo == TileColorInfo.Light)
        {
            Transform character = m_topCharacterSlot.GetSlotPosition(CharacterType.Light);

            if (character != null)
            {
                EffectManager.Instance.ShowEffect(EffectType.DragonGetScoreEffectLight, character);
                ingameScoreEffect = EffectManager.Instance.ShowEffect(EffectType.ScoreEffect, character);
                trailAndScoreEffectPos = character.position;
                scoreColor = string.Format("<color={0}>", "#FFD913");
                trailAndScoreEffectPos.y += 130;
                trailEffect = EffectManager.Instance.ShowEffect(EffectType.TrailEffectLight, trailAndScoreEffectPos);
            }
            else
            {
                isError = true;
            }
        }
        else if (scoreData.colorInfo == TileColorInfo.Fire)
        {
            Transform character = m_topCharacterSlot.GetSlotPosition(CharacterType.Fire);

            if (character != null)
            {
                EffectManager.Instance.ShowEffect(EffectType.DragonGetScoreEffectFire, character);
                ingameScoreEffect = EffectManager.Instance.ShowEffect(EffectType.ScoreEffect, character);
                trailAndScoreEffectPos = character.position;
                scoreColor = string.Format("<color={0}>", "#F75827");
                trailAndScoreEffectPos.y += 130;
                trailEffect = EffectManager.Instance.ShowEffect(EffectType.TrailEffectFire, trailAndScoreEffectPos);
            }
            else
            {
                isError = true;
            }
        }
        else if (scoreData.colorInfo == TileColorInfo.Ground)
        {
            Transform character = m_topCharacterSlot.GetSlotPosition(CharacterType.Ground);

            if (character != null)
            {
                EffectManager.Instance.ShowEffect(EffectType.DragonGetScoreEffectGround, character);
                ingameScoreEffect = EffectManager.Instance.ShowEffect(EffectType.ScoreEffect, character);
                trailAndScoreEffectPos = character.position;
                scoreColor = string.Format("<color={0}>", "#D38700");
                trailAndScoreEffectPos.y += 130;
                trailEffect = EffectManager.Instance.ShowEffect(EffectType.TrailEffectGround, trailAndScoreEffectPos);
            }
            else
            {
                isError = true;
            }
        }
        else if (scoreData.colorInfo == TileColorInfo.Water)
        {
            Transform character = m_topCharacterSlot.GetSlotPosition(CharacterType.Water);

            if (character != null)
            {
                EffectManager.Instance.ShowEffect(EffectType.DragonGetScoreEffectWater, character);
                ingameScoreEffect = EffectManager.Instance.ShowEffect(EffectType.ScoreEffect, character);
                trailAndScoreEffectPos = character.position;
                scoreColor = string.Format("<color={0}>", "#18AEFF");
                trailAndScoreEffectPos.y += 130;
                trailEffect = EffectManager.Instance.ShowEffect(EffectType.TrailEffectWater, trailAndScoreEffectPos);
            }
            else
            {
                isError = true;
            }
        }
        else if (scoreData.colorInfo == TileColorInfo.Dark)
        {
            Transform character = m_topCharacterSlot.GetSlotPosition(CharacterType.Dark);

            if (character != null)
            {
                EffectManager.Instance.ShowEffect(EffectType.DragonGetScoreEffectDark, character);
                ingameScoreEffect = EffectManager.Instance.ShowEffect(EffectType.ScoreEffect, character);
                trailAndScoreEffectPos = character.position;
                scoreColor = string.Format("<color={0}>", "#AA47FC");
                trailAndScoreEffectPos.y += 130;
                trailEffect = EffectManager.Instance.ShowEffect(EffectType.TrailEffectDark, trailAndScoreEffectPos);
            }
            else
            {
                isError = true;
            }
        }
        else
        {
            Transform character = m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader);
            Vector3 scoreStartPos = character.position;
            scoreStartPos.y += 40f;
            ingameScoreEffect = EffectManager.Instance.ShowEffect(EffectType.ScoreEffect, scoreStartPos);
            trailAndScoreEffectPos = scoreStartPos;
            scoreColor = string.Format("<color={0}>", "#AAAAAA");
            trailAndScoreEffectPos.y += 130;
            trailEffect = EffectManager.Instance.ShowEffect(EffectType.TrailParticle, trailAndScoreEffectPos);
        }

        // The score is added to GameManager before any animation and even on the error path, so
        // the total is correct whether or not a trail flies.
        GameManager.Instance.UpdateCurrentScore(scoreData.score);

        if (!isError)
        {
            if (ingameScoreEffect != null)
            {
                TextMeshPro scoreText = ingameScoreEffect.GetComponentInChildren<TextMeshPro>();

                scoreText.text = $"{scoreColor}{scoreData.score.ToString()}</color>";
            }

            // The trail aims at the bar's position shifted right by the bar's current width.
            Vector3 targetPosition = m_scoreSlider.transform.position;
            targetPosition.x += m_scoreSlider.rect.width;

            Vector3 waypoint = TileUtility.GetRandomWaypoint(trailAndScoreEffectPos, targetPosition);

            // The trail follows a curved path through a random waypoint for 0.7 seconds. On
            // arrival it is disabled by message, UpdateStarRate runs and a goal effect plays, so
            // the bar and stars lag behind the score. On the error path UpdateStarRate is not
            // called from here.
            trailEffect.transform.DOPath(new[] { waypoint, targetPosition }, 0.7f, PathType.CatmullRom, PathMode.Full3D)
                .SetEase(Ease.InOutQuart)
                .OnComplete(() =>
               {
                   trailEffect.SendMessage("Disable");
                   UpdateStarRate();

                   EffectManager.Instance.ShowEffect(EffectType.GoalEffect, targetPosition);
               });
        }
    }

    /// <summary>
    /// Plays the leader bonus effect at the leader slot, with the same sound as the character bonus
    /// notification.
    /// </summary>
    public void ShowLeaderBonusEffect()
    {
        Transform character = m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader);
        EffectManager.Instance.ShowEffect(EffectType.LeaderBonusIngameEffect, character.position);
        SoundManager.Instance.PlayFX(SoundType.UICharacterBonusBegin);
    }

    /// <summary>
    /// Uses the same flight as TryUpdateScoreUI but over 1 second, with no score change and no star
    /// update on arrival.
    /// </summary>
    public void ShowLeaderBonusTrailEffect()
    {
        Transform character = m_topCharacterSlot.GetSlotTransform(TopCharacterSlot.SlotNum.Leader);
        Vector3 trailStartPos = character.position;
        trailStartPos.y += 130;
        GameObject trailEffect = EffectManager.Instance.ShowEffect(EffectType.TrailParticle, trailStartPos);
        Vector3 targetPosition = m_scoreSlider.transform.position;
        targetPosition.x += m_scoreSlider.rect.width;

        Vector3 waypoint = TileUtility.GetRandomWaypoint(trailStartPos, targetPosition);

        trailEffect.transform.DOPath(new[] { waypoint, targetPosition }, 1.0f, PathType.CatmullRom, PathMode.Full3D)
            .SetEase(Ease.InOutQuart)
            .OnComplete(() =>
            {
                trailEffect.SendMessage("Disable");

                EffectManager.Instance.ShowEffect(EffectType.LeaderBonusGoalEffect, targetPosition);
            });
    }

    /// <summary>
    /// Speeds all scaled time 16 times; while it is above 1, UpdateStarRate skips the bar animation
    /// and sets the width directly.
    /// </summary>
    public void OnClickSkip()
    {
        Time.timeScale = m_kSkipTimeScale;
        SetActiveSkip(false);
    }

    public void SetActiveSkip(bool isActive)
    {
        m_skipText.SetActive(isActive);
        m_skipArea.SetActive(isActive);
    }

    /// <summary>
    /// Brings time back to normal speed and hides the skip controls.
    /// </summary>
    public void SetSkipOver()
    {
        Time.timeScale = 1f;
        SetActiveSkip(false);
    }
}
