/*
 * Shows the stage's clear conditions at game start, then flies each goal icon to the game UI and
 * starts the stage. Initialize caches four goal slots from the child hierarchy. Open fills them,
 * hides the game UI's goal images and starts a three-second timer that calls Close. Close can be
 * reached from the timer, from a screen tap or directly, and runs once per opening. It launches
 * the flying effects and plays the close animation, then later changes game state, starts the
 * stage and re-enables the game UI goal images.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

using PelbeLor.Library;
using DG.Tweening;

public class UIStartGoalPopUp : UIPopupBase {

    Image[] m_imageGoalItems;
    TextMeshProUGUI[] m_textGoalItems;
    Dictionary<int, int> m_clearConditionDictionary;
    Animator m_animator;
    TextMeshProUGUI m_textTitle;
    /// <summary>
    /// Set on the first Close and reset in Open, so the timer and a tap arriving together still
    /// close the popup only once.
    /// </summary>
    bool isClosed;
	public override void Initialize()
	{
		this.m_imageGoalItems = new Image[4];
        this.m_textGoalItems = new TextMeshProUGUI[4];

        this.m_animator = GetComponent<Animator>();
        // The child paths are fixed: PanelBack/Title, and PanelBack/Grid/Item0 to Item3, each with
        // an ItemNum text child.
        this.m_textTitle = this.transform.Find("PanelBack/Title").GetComponent<TextMeshProUGUI>();

        for (int i = 0; i < 4; i++)
        {
            this.m_imageGoalItems[i] = this.transform.Find("PanelBack/Grid/Item" + i ).GetComponent<Image>();
            this.m_textGoalItems[i] = this.m_imageGoalItems[i].transform.Find("ItemNum").GetComponent<TextMeshProUGUI>();
        }
	}

    public void setGoalInfo()
    {
        m_clearConditionDictionary = TMonoSingleton<GameManager>.Instance.m_clearConditionChecker.m_clearCondition.m_clearConditionDictionary;

        for (int i = 0; i < 4; i++)
        {
            this.m_imageGoalItems[i].gameObject.SetActive(false);
            this.m_textGoalItems[i].gameObject.SetActive(true);
        }

        if (m_clearConditionDictionary != null)
        {
            int index = 0;
            // Entries map to slots in enumeration order, so the dictionary is expected to hold at
            // most four. Each key picks the tile sprite and each value is the required count.
            foreach (KeyValuePair<int, int> i in m_clearConditionDictionary)
            {
                this.m_imageGoalItems[index].sprite = TMonoSingleton<SpriteManager>.Instance.GetClearTileSprite(i.Key);
                
                this.m_textGoalItems[index].text = i.Value.ToString();
                this.m_imageGoalItems[index].gameObject.SetActive(true);
                index++;
            }
        }
    }

    public override void Open()
    {
        base.Open();

        setGoalInfo();

        StartCoroutine(closeCorutine());
        isClosed = false;

        UIGame gameUI = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
        gameUI.SetGoalImageActive(false);

        
    }

    public override void Close()
    {
        if (isClosed) return;
        isClosed = true;

        StopCoroutine("closeCorutine");
        
        int index = 0;
        UIGame gameUI = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
        // Uses the same enumeration order as setGoalInfo, so each effect starts at the slot that
        // showed that condition and flies to the goal image with the matching index in the game
        // UI.
        if (m_clearConditionDictionary != null)
        foreach (KeyValuePair<int, int> i in m_clearConditionDictionary)
        {
            //여기에서 이펙트를 생성하여 날림.

            GameObject effectGameObject = TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.FlyingMissionObject, this.m_imageGoalItems[index].transform.position);
            Vector3 targetPosition = gameUI.GetGoalImagePosition(index);
            // z is zeroed so the effect moves in the 2D plane whatever the goal image's depth.
            targetPosition.z = 0;

            effectGameObject.transform.DOMove(targetPosition, 0.5f).SetEase(Ease.InQuad).OnComplete(() =>
            {
                TMonoSingleton<EffectManager>.Instance.ShowEffect(EffectType.FlyingMissionObjectArrived, targetPosition);
            });

            effectGameObject.GetComponentInChildren<SpriteRenderer>().sprite = gameUI.GetGoalImage(index);

            // 보내고 임시로 목표 이미지 꺼두기.
            this.m_imageGoalItems[index].gameObject.SetActive(false);
            index++;
        }

        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIGoalPanelFly);

        // This callback is handed to SleepEndEvent with 1.1f, while the close animation below
        // starts at once. Inside it, the tutorial check chooses between the Tutorial and
        // StartItemSetting states before StageStart runs.
        StartCoroutine(BPUtillity.SleepEndEvent(() =>
        {
            if (TMonoSingleton<TutorialMananger>.Instance.CheckTutorial(TMonoSingleton<StageManager>.Instance.CurrentStageNum, Tutorial.CheckType.kGameStart))
            {
                TMonoSingleton<GameManager>.Instance.ChangeGameState(GameState.Tutorial);
                TMonoSingleton<TutorialMananger>.Instance.ShowTutorial(false);
            }
            else
            {
                TMonoSingleton<GameManager>.Instance.ChangeGameState(GameState.StartItemSetting);
            }

            TMonoSingleton<GameManager>.Instance.PlayCharacterAnimation(AnimatorHash.Hello);
            TMonoSingleton<GameManager>.Instance.StageStart();

            ClosePopUp(m_animator);
            TMonoSingleton<UIManager>.Instance.ClearPopUpList();
            gameObject.SetActive(false);
            gameUI.SetGoalImageActive(true);
        }
        , 1.1f));

        m_animator.SetTrigger(m_kCloseTriggerHashID);
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIGoalPanelOut);
    }
    public override void Dispose() { }

    IEnumerator closeCorutine()
    {
        yield return Yielders.WaitForSeconds(3.0f);
        Close();

    }

    public void OnClickScreen()
    {
        Close();
    }

    public override UIType GetUIType()
    {
        return UIType.kStartGoalPopUp;
    }

    public override bool OnBackPressed()
    {
        // Returns true without closing the popup or calling the base handler.
        return true;
    }
}
