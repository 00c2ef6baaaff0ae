/*
 * Drives the event stage map screen. Initialize caches the current event map and the profile
 * picture. Open fills the map through SetInfo, shows the currency bar and starts
 * StartEventStageMap. SetInfo enables the buttons for cleared stages plus the next one, checks the
 * cleared ones, places the player icon and starts a once-a-minute countdown. When
 * IsMaxEventStageCleared is set, StartEventStageMap slides the icon from the last cleared stage to
 * the next, then opens that stage's popup or, after the final stage, the reward popup. Close stops
 * the countdown and returns to the main scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIEventStage : UIBase
{
    [SerializeField] private List<Button> m_stageButtonList;
    [SerializeField] private Transform m_myIconTransform;
    [SerializeField] private Transform m_backButtonTransform;
    [SerializeField] private Transform m_rewardPrefabPivot;
    [SerializeField] private GameObject m_BackButton;
    [SerializeField] private RawImage m_myProfileImage;

    BPCore.Logic.EventMapData m_currentEventMapData;

    [SerializeField]
    TextMeshProUGUI m_textRemainTime;
    [SerializeField]
    RectTransform m_remainTimeRect;
    public override void Close()
    {
        // Stopping by name works only because SetInfo starts this coroutine by the same string
        // name.
        StopCoroutine("updateRemainTime");

        UIManager.Instance.OnLoadingActive(true);
        SceneManager.Instance.ChangeScene(SceneType.kMain);
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kEventStage;
    }

    public override void Initialize()
    {
        // This cached map supplies the stage list to OnStageEnter; updateRemainTime reads the
        // manager's map directly.
        m_currentEventMapData = EventStageManager.Instance.CurrentEventMapData;

        UIManager.Instance.CheckIphoneXTransform(m_backButtonTransform, true);
        UIManager.Instance.CheckIphoneXTransform(m_remainTimeRect, true);

        // Logged-in users see their own picture; everyone else sees the default texture.
        m_myProfileImage.texture = SPASSNSManager.Instance.IsLogin ? SPASSNSManager.Instance.MyPicture : SpriteManager.Instance.DefaultUserTexture;
    }

    public override void Open()
    {
        SetInfo();

        UICurrency curcurrency = UIManager.Instance.Open(UIType.kCurrency) as UICurrency;
        if (curcurrency != null)
        {
            curcurrency.SetPanelInfo(UICurrency.alignType.kRgihtTriple, false);
            curcurrency.UpdateCurrency();
        }

        StartCoroutine(StartEventStageMap());
    }

    public void SetInfo()
    {
        // 보상 캐릭터 넣어주기
        var hintCharaterPrefab = EventStageManager.Instance.GetClearRewardCharacterPrefab();
        // A reward character prefab is parented under the pivot on every SetInfo call.
        hintCharaterPrefab.transform.SetParent(m_rewardPrefabPivot, false);

        // 스테이지 버튼에 영향을 끼침
        for (int i = 0; i < m_stageButtonList.Count; i++)
        {
            m_stageButtonList[i].interactable = false;
        }

        // Example with 5 buttons and LastClearedEventStage 2: buttons 0 and 1 become interactable
        // with a check, button 2 becomes interactable without one and holds the icon, and buttons
        // 3 and 4 stay disabled. With a value of 5, the loop reaches i == 5 and puts the icon on
        // the last button instead.
        for (int i = 0; i < ClientDataManager.Instance.LastClearedEventStage + 1; i++)
        {
            if (i == m_stageButtonList.Count)
            {
                m_myIconTransform.localPosition = m_stageButtonList[m_stageButtonList.Count - 1].transform.localPosition;
                break;
            }

            m_stageButtonList[i].interactable = true;

            if (i == ClientDataManager.Instance.LastClearedEventStage)
            {
                m_stageButtonList[i].transform.Find("CheckButton").gameObject.SetActive(false);
                m_myIconTransform.localPosition = m_stageButtonList[i].transform.localPosition;
            }
            else
            {
                m_stageButtonList[i].transform.Find("CheckButton").gameObject.SetActive(true);
            }
        }

        // Started by string name so Close can stop it by the same name.
        StartCoroutine("updateRemainTime");
    }

    public IEnumerator StartEventStageMap()
    {
        UIManager.Instance.TouchDisable();

        // The range 1 to Count keeps the index LastClearedEventStage - 1 valid for startPos.
        if (ClientDataManager.Instance.IsMaxEventStageCleared && ClientDataManager.Instance.LastClearedEventStage <= m_stageButtonList.Count && ClientDataManager.Instance.LastClearedEventStage > 0)
        {
            Vector3 startPos = m_stageButtonList[ClientDataManager.Instance.LastClearedEventStage - 1].transform.localPosition;
            Vector3 desPos;

            // After the final stage the start and destination are the same button, so the icon
            // does not move.
            if (ClientDataManager.Instance.LastClearedEventStage == m_stageButtonList.Count)
                desPos = m_stageButtonList[ClientDataManager.Instance.LastClearedEventStage - 1].transform.localPosition;
            else
                desPos = m_stageButtonList[ClientDataManager.Instance.LastClearedEventStage].transform.localPosition;

            m_myIconTransform.localPosition = startPos;

            yield return Yielders.WaitForSeconds(1.3f);
            yield return StartCoroutine(BPUtillity.LocalPositionMove(m_myIconTransform, startPos, desPos, 0.3f));
            yield return Yielders.WaitForSeconds(0.3f);

            if (ClientDataManager.Instance.LastClearedEventStage == m_stageButtonList.Count)
            {
                int characterID = EventStageManager.Instance.GetStageClearRewardCharacterID();
                // An ID of -1 means there is no reward, so touch is re-enabled here; otherwise the
                // reward popup's coroutine re-enables it at the end of its reveal.
                if (characterID != -1)
                {
                    var popup = UIManager.Instance.Open(UIType.kEventRewardPopup) as UIEventRewardPopup;
                    popup.StartRewardCharacterCoroutine(characterID);
                }
                else
                {
                    UIManager.Instance.TouchEnable();
                }
            }
            else
            {
                // LastClearedEventStage serves here as the zero-based index of the next stage,
                // which opens automatically after the move.
                OnStageEnter(ClientDataManager.Instance.LastClearedEventStage);
                UIManager.Instance.TouchEnable();
            }
        }
        else
        {
            // The tutorial is checked only when the screen was reached from the main scene.
            if (SceneManager.Instance.PreScene == SceneType.kMain && TutorialMananger.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kEventSceneLoad))
            {
                TutorialMananger.Instance.ShowTutorial(false);
            }

            UIManager.Instance.TouchEnable();
        }
    }

    public void OnStageEnter(int stageNum)
    {
        // Indexes beyond the map's stage list are ignored, so nothing opens and no sound plays.
        if (stageNum >= m_currentEventMapData.eventStageDataList.Count)
            return;

        StageManager.Instance.SetCurrentStageNum(BPProtocol.PlayType.kEvent, m_currentEventMapData.eventStageDataList[stageNum].eventStage);
        UIManager.Instance.Open(UIType.kStagePopup);

        SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
    }

    IEnumerator updateRemainTime()
    {
        // The remaining time is read once and then counted down locally rather than being re-read
        // from the server clock.
        TimeSpan remainTime = EventStageManager.Instance.CurrentEventMapData.endTime - BPCore.Data.TimeUtility.ServerBaseUtcNow;
        int RemainDuration = (int)remainTime.TotalSeconds;
        while (RemainDuration > 0)
        {
            // Sixty seconds are subtracted before formatting. For example, 90061 seconds becomes
            // 90001 and displays as 1D:01:00; the loop ends once the count reaches zero or below.
            RemainDuration -= 60;
            m_textRemainTime.text = string.Format("{0}D:{1:D2}:{2:D2}", RemainDuration / 86400, (RemainDuration / 3600) % 24, (RemainDuration / 60) % 60);
            yield return Yielders.WaitForSeconds(60f);
        }
    }
}
