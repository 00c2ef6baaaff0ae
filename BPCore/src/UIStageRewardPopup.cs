/*
 * Shows the result of a stage reward in one of two panels: a character panel when the reward
 * carries at least one character, otherwise an item panel with up to as many slots as m_imageItems
 * holds. SetInfo fills whichever panel applies, using static data from LogicDataManager and
 * sprites from SpriteManager. It then clears the pending normal stage reward on StageMapManager.
 * Open plays a pop sound. Close hides the popup and, if the tutorial manager reports a step for
 * closing this popup at the highest playable stage, shows that step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using PelbeLor.Library;
using BPCore.Logic;
using BPCore.Collection;
using BPCore.CustomException;
using BPClient.Logic;
using BPClient.Manager;
using BPClient.Network;
using BPProtocol;
using DG.Tweening;
public class UIStageRewardPopup : UIPopupBase
{
    [SerializeField] private GameObject m_itemRewardPanelGo;
    [SerializeField] private GameObject m_characterRewardPanelGo;
    [SerializeField] private Transform m_characterPivot;

    [SerializeField] private Image[] m_imageItems;
    [SerializeField] private TextMeshProUGUI[] m_textItemRewards;

    [SerializeField] private Image m_imageSkillIcon;
    [SerializeField] private TextMeshProUGUI m_textCharacterName;
    [SerializeField] private TextMeshProUGUI m_textBonusValue;
    [SerializeField] private TextMeshProUGUI m_textSkillDescption;
    [SerializeField] private Image m_typeImage;
    [SerializeField] private Image m_skillImageBack;
    [SerializeField] private GameObject[] m_starGos;

    [SerializeField] private GameObject m_normalEffect;
    [SerializeField] private GameObject m_premiumEffect;
    [SerializeField] private GameObject m_premiumSEffect;


    /// <summary>
    /// Character prefab spawned by the last character reward. It is kept so the next SetInfo call
    /// can destroy it before spawning another.
    /// </summary>
    private GameObject m_currentCharacterGo;

    [SerializeField] private List<GameObject> m_resultGradeStarBacks;
    [SerializeField] private UnityEngine.UI.ContentSizeFitter m_gradeFitter;
    [SerializeField] private UnityEngine.UI.ContentSizeFitter m_starBackFitter;

    /// <summary>
    /// Fixed size passed to SetImageNativeFixedSize for every item slot image.
    /// </summary>
    private const float m_kItemSize = 175f;

    public override void Dispose() { }

    public override UIType GetUIType() { return UIType.kStageRewardPopup; }

    public override void Initialize() { }

    public override void Close()
    {
        base.Close();

        ClosePopUp(null, false, false);
        gameObject.SetActive(false);

        if (TMonoSingleton<TutorialMananger>.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kCloseStageRewardPopup))
        {
            TMonoSingleton<TutorialMananger>.Instance.ShowTutorial(false);
        }
    }


    public override void Open()
    {
        base.Open();
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIGachaEggDisappearCharacterPop);
    }

    public void SetInfo(BPProtocol.RewardResultInfo stageReward)
    {
        // A null CharacterInfos and an empty one both count as an item reward. When several
        // characters are present, only the first is displayed.
        bool isCharacterReward = stageReward.CharacterInfos != null && stageReward.CharacterInfos.Count > 0;
        m_itemRewardPanelGo.SetActive(!isCharacterReward);
        m_characterRewardPanelGo.SetActive(isCharacterReward);

        if (isCharacterReward)
        {
            CharacterData characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(stageReward.CharacterInfos[0].DataID);

            m_typeImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetCharacterTypeIconSprite((CharacterType)characterData.type);
            // Walks the next_grade chain to its end, where 0 marks the last link, so level becomes
            // the highest grade this character can reach. For example, a grade 3 character whose
            // chain leads to grade 5 lights five star backs but only three stars.
            var temp = characterData;
            int level = temp.grade;
            while (temp.next_grade != 0)
            {
                temp = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(temp.next_grade);
                level = temp.grade;
            }

            for (int i = 0; i < m_resultGradeStarBacks.Count; i++)
            {
                m_resultGradeStarBacks[i].gameObject.SetActive(i < level);
            }

            for (int i = 0; i < m_starGos.Length; i++)
            {
                m_starGos[i].gameObject.SetActive(i < characterData.grade);
            }
            // Forces the fitters to resize now, star backs first, so the grade row is laid out in
            // this frame with the new star counts instead of waiting for the next layout pass.
            m_starBackFitter.SetLayoutVertical();
            m_starBackFitter.SetLayoutHorizontal();
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_starBackFitter.transform as RectTransform);

            m_gradeFitter.SetLayoutVertical();
            m_gradeFitter.SetLayoutHorizontal();
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_gradeFitter.transform as RectTransform);

            // Destroying the previous prefab keeps repeated SetInfo calls from stacking characters
            // under the pivot.
            if (m_currentCharacterGo != null)
            {
                Destroy(m_currentCharacterGo);
            }

            m_currentCharacterGo = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(characterData.ID);
            // Passing false keeps the prefab's local transform under the pivot rather than
            // preserving its world position.
            m_currentCharacterGo.transform.SetParent(m_characterPivot, false);

            DragonGameObject dragonGameObject = m_currentCharacterGo.GetComponent<DragonGameObject>();
            dragonGameObject.SetSortingLayerOrder(
                0,
                "OverCharacterUI");

            m_textCharacterName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(characterData.name);
            // The localized format string receives leader_bonus as {0} and block_bonus as {1}.
            m_textBonusValue.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.scorebonus.sum"),
                                                characterData.leader_bonus,
                                                characterData.block_bonus);

            SkillData skillData = TMonoSingleton<LogicDataManager>.Instance.SkillDataStorage.GetSkillData(characterData);

            if (skillData != null)
            {
                m_imageSkillIcon.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(skillData.skillIcon);
                m_skillImageBack.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(skillData.invokeType, true);
                m_textSkillDescption.text = CharacterData.GetCharacterDescription(skillData);
            }
            else
            {
                // A character without skill data gets an empty skill icon, the none-invoke
                // background and the upper-cased no-skill text.
                m_imageSkillIcon.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(string.Empty);
                m_skillImageBack.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(InvokeType.none, true);
                m_textSkillDescption.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.skill.none").ToUpper();
            }

            // The effect tier follows the character's current grade, not the top grade computed
            // above.
            turnOnEffect(characterData.grade);
        }
        else
        {
            // Every slot is hidden first, and only the slots filled below are shown again, so
            // entries left over from an earlier call stay invisible.
            for (int i = 0; i < m_imageItems.Length; i++)
            {
                m_imageItems[i].gameObject.SetActive(false);
            }

            int imageIndex = 0;

            // Slots fill in a fixed order: unlimited life, then items, then cash, then gold, each
            // taking the next free index. Unlimited life always lands in slot 0, so it needs no
            // bound check.
            if (stageReward.UnlimitedLife != 0)
            {
                m_imageItems[imageIndex].sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(RewardType.kUnlimitedLife, 0);
                BPUtillity.SetImageNativeFixedSize(m_imageItems[imageIndex], m_kItemSize);
                m_imageItems[imageIndex].gameObject.SetActive(true);

                m_textItemRewards[imageIndex].text = string.Format("X{0}", stageReward.UnlimitedLife);
                ++imageIndex;
            }

            if (stageReward.ItemInfos != null)
            {
                foreach (ItemInfo itemInfo in stageReward.ItemInfos)
                {
                    m_imageItems[imageIndex].sprite = TMonoSingleton<SpriteManager>.Instance.GetItemSprite((IngameItemType)itemInfo.ItemID);
                    BPUtillity.SetImageNativeFixedSize(m_imageItems[imageIndex], m_kItemSize);
                    m_imageItems[imageIndex].gameObject.SetActive(true);

                    m_textItemRewards[imageIndex].text = string.Format("x{0}", itemInfo.Count);
                    ++imageIndex;

                    // Stops adding items once every slot is used, and the cash and gold checks
                    // below are then skipped too. For example, with four slots, unlimited life
                    // plus three items leaves no room for cash or gold.
                    if (imageIndex == m_imageItems.Length)
                        break;
                }
            }

            // Cash and gold appear only when their amount is positive and a slot remains.
            if (stageReward.Cash > 0 && imageIndex < m_imageItems.Length)
            {
                m_imageItems[imageIndex].sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(RewardType.kCash, 0);
                BPUtillity.SetImageNativeFixedSize(m_imageItems[imageIndex], m_kItemSize);
                m_imageItems[imageIndex].gameObject.SetActive(true);

                m_textItemRewards[imageIndex].text = string.Format("x{0}", stageReward.Cash);
                ++imageIndex;
            }

            if (stageReward.Gold > 0 && imageIndex < m_imageItems.Length)
            {
                m_imageItems[imageIndex].sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(RewardType.kGold, 0);
                BPUtillity.SetImageNativeFixedSize(m_imageItems[imageIndex], m_kItemSize);
                m_imageItems[imageIndex].gameObject.SetActive(true);

                m_textItemRewards[imageIndex].text = string.Format("x{0}", stageReward.Gold);
                ++imageIndex;
            }
        }



        // 스테이지 보상과 캐릭터 보상 체크 초기화
        TMonoSingleton<StageMapManager>.Instance.SetGiveNormalStageReward(null);
    }

    /// <summary>
    /// Exactly one effect is active for any grade: grade 2 or lower shows normal, grades 3 and 4
    /// show premium, and grade 5 and above shows premiumS.
    /// </summary>
    private void turnOnEffect(int grade)
    {
        m_normalEffect.SetActive(grade <= 2);
        m_premiumEffect.SetActive(grade > 2 && grade < 5);
        m_premiumSEffect.SetActive(grade >= 5);
    }

    public override bool OnBackPressed()
    {
        return base.OnBackPressed();

    }
}
