/*
 * Shows the character granted as an event reward and plays its reveal.
 * StartRewardCharacterCoroutine runs SetInfoRewardCharacter, which looks up the character data,
 * fills the type icon, name, bonus and skill fields, and spawns the character prefab under a
 * pivot. It then plays a timed reveal of the result panel and its grade stars. There is one star
 * slot for each grade reachable through the next_grade chain, but only the character's own grade
 * of stars light up. In the event-stage scene a start and an end animation play first, and the
 * back button is swallowed while touch is disabled.
 */
using BPCore.Logic;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIEventRewardPopup : UIPopupBase
{
    [SerializeField] private GameObject m_resultStartAniGo;
    [SerializeField] private GameObject m_resultEndAniGo;
    [SerializeField] private Transform m_characterPivot;
    [SerializeField] private GameObject m_resultPanelGo;
    [SerializeField] private List<Animator> m_resultGradeStars;
    [SerializeField] private List<GameObject> m_resultGradeStarBacks;
    [SerializeField] private ContentSizeFitter m_gradeFitter;
    [SerializeField] private ContentSizeFitter m_starBackFitter;
    [SerializeField] private Image m_typeImage;
    [SerializeField] private Image m_skillImage;
    [SerializeField] private Image m_skillImageBack;
    [SerializeField] private TextMeshProUGUI m_textCharacterName;
    [SerializeField] private TextMeshProUGUI m_textSkillValue;
    [SerializeField] private TextMeshProUGUI m_textBonusValue;
    [SerializeField] private GameObject m_newImageGo;

    [SerializeField] private GameObject m_buttonMoveCharacterScene;

    /// <summary>
    /// Character prefab instance shown under m_characterPivot; each reveal destroys the previous
    /// one and creates a new one.
    /// </summary>
    private GameObject m_charcterGo;
    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kEventRewardPopup;
    }

    public override void Initialize()
    {
    }

    /// <summary>
    /// Hides only the result panel; the popup object itself stays open.
    /// </summary>
    public void OnClickOk()
    {
        m_resultPanelGo.SetActive(false);
    }

    public override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// The result panel is hidden as well, so the next reveal starts with the panel closed until
    /// its timed step turns it on.
    /// </summary>
    public override void Close()
    {
        ClosePopUp(null, false, false);
        m_resultPanelGo.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The coroutine runs on this component, so deactivating the popup in Close stops it.
    /// </summary>
    public void StartRewardCharacterCoroutine(int characterID)
    {
        StartCoroutine(SetInfoRewardCharacter(characterID));
    }

    /// <summary>
    /// Touch stays disabled for the whole reveal and is re-enabled only at the end. If the
    /// character ID is not in the data, touch is re-enabled before the early yield break.
    /// </summary>
    public IEnumerator SetInfoRewardCharacter(int charID)
    {
        UIManager.Instance.TouchDisable();

        CharacterData cData;
        if (!LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue(charID, out cData))
        {
            UIManager.Instance.TouchEnable();
            yield break;
        }

        m_typeImage.sprite = SpriteManager.Instance.GetCharacterTypeIconSprite((CharacterType)cData.type);

        CharacterData currentData = cData;
        int maxGrade = currentData.grade;
        // Follows the upgrade chain to its end. For example, grade 2 pointing to a grade 3 entry
        // whose next_grade is 0 gives maxGrade 3, so three star backs are shown.
        while (currentData.next_grade != 0)
        {
            currentData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(currentData.next_grade);
            maxGrade = currentData.grade;
        }

        // Backs mark every reachable grade, while all stars start hidden and are lit one by one
        // later.
        for (int i = 0; i < m_resultGradeStarBacks.Count; ++i)
            m_resultGradeStarBacks[i].gameObject.SetActive(i < maxGrade);
        for (int i = 0; i < m_resultGradeStars.Count; ++i)
            m_resultGradeStars[i].gameObject.SetActive(false);

        // The layout is forced to rebuild now so the fitters resize to the newly active slots in
        // this frame instead of on the next layout pass.
        m_starBackFitter.SetLayoutVertical();
        m_starBackFitter.SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_starBackFitter.transform as RectTransform);

        m_gradeFitter.SetLayoutVertical();
        m_gradeFitter.SetLayoutHorizontal();
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_gradeFitter.transform as RectTransform);

        // Destroying the old instance keeps repeated reveals from stacking characters under the
        // pivot.
        if (m_charcterGo != null)
        {
            Destroy(m_charcterGo);
        }

        m_charcterGo = SpriteManager.Instance.GetCharacterPrefab(cData.ID);
        m_charcterGo.transform.SetParent(m_characterPivot, false);

        DragonGameObject dragonGameObject = m_charcterGo.GetComponent<DragonGameObject>();
        // Moves the character's rendering to the OverCharacterUI sorting layer at order 0 so it
        // draws above the popup's UI.
        dragonGameObject.SetSortingLayerOrder(0, "OverCharacterUI");

        m_textCharacterName.text = LogicDataManager.Instance.StringBagStorage.GetString(cData.name);
        // The localized format receives the leader bonus and the block bonus as arguments 0 and 1.
        m_textBonusValue.text = string.Format(LogicDataManager.Instance.StringBagStorage.GetString("common.ui.scorebonus.sum"), cData.leader_bonus, cData.block_bonus);

        var skillData = LogicDataManager.Instance.SkillDataStorage.GetSkillData(cData);
        if (skillData != null)
        {
            m_skillImage.sprite = SpriteManager.Instance.GetSkillSprite(skillData.skillIcon);
            m_skillImageBack.sprite = SpriteManager.Instance.GetSkillBGSprite(skillData.invokeType, true);
            m_textSkillValue.text = CharacterData.GetCharacterDescription(skillData);
        }
        else
        {
            // With no skill data, the fields get an empty-name icon, the none background and the
            // uppercased no-skill string.
            m_skillImage.sprite = SpriteManager.Instance.GetSkillSprite(string.Empty);
            m_skillImageBack.sprite = SpriteManager.Instance.GetSkillBGSprite(InvokeType.none, true);
            m_textSkillValue.text = LogicDataManager.Instance.StringBagStorage.GetString("ui.skill.none").ToUpper();
        }

        // The button is shown only in the main scene, and stays hidden there while the gacha
        // tutorial is showing.
        m_buttonMoveCharacterScene.SetActive(false);
        if (SceneManager.Instance.CurrentScene == SceneType.kMain)
        {
            m_buttonMoveCharacterScene.SetActive(true);
            m_buttonMoveCharacterScene.SetActive(!TutorialMananger.Instance.IsShowGachaTutorial);
        }

        // Checked against the client's owned characters when the reveal runs; a true result shows
        // the new badge.
        bool isNewCharacter = !ClientDataManager.Instance.IsCharacterAlreadyGained(charID);
        m_newImageGo.SetActive(isNewCharacter);

        // Only the event stage plays the intro animations, adding 12.31 seconds before the result
        // panel appears.
        if (SceneManager.Instance.CurrentScene == SceneType.kEventStage)
        {
            m_resultStartAniGo.SetActive(true);
            yield return Yielders.WaitForSeconds(5f);
            m_resultStartAniGo.SetActive(false);

            m_resultEndAniGo.SetActive(true);

            yield return Yielders.WaitForSeconds(7.31f);
        }
        m_resultPanelGo.SetActive(true);

        yield return Yielders.WaitForSeconds(0.8f);

        // Stars light up 0.15 seconds apart. For grade 3 they appear 0.8, 0.95 and 1.1 seconds
        // after the panel opens.
        for (int i = 0; i < cData.grade; ++i)
        {
            m_resultGradeStars[i].gameObject.SetActive(true);
            yield return Yielders.WaitForSeconds(0.15f);
        }

        yield return Yielders.WaitForSeconds(0.4f);

        // After a 0.4 second pause, every lit star is switched to its Idle animation state.
        for (int i = 0; i < cData.grade; ++i)
        {
            m_resultGradeStars[i].Play(AnimatorHash.Idle);
        }

        // Characters of grade 4 or above raise the rating popup chance by 100.
        if (cData.grade >= 4)
        {
            UIManager.Instance.RaiseRatingPopupChance(100);
        }

        UIManager.Instance.TouchEnable();
    }

    public void OnClickChangeCharacterScene()
    {
        SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);

        // The popup closes before character select opens, so the two are not left open together.
        Close();
        UIManager.Instance.Open(UIType.kCharacterSelect);
    }

    public override bool OnBackPressed()
    {
        // Returning true consumes the back press, so the popup cannot be closed while touch is
        // disabled during the reveal.
        if (UIManager.Instance.IsTouchDisabled()) return true;
        return base.OnBackPressed();
    }
}
