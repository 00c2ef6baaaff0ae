/*
 * Turns pointer drag and click events into page-by-page movement of a horizontal stage map.
 * BeginDrag records the map's starting X and the start time, OnDrag moves the map by each pointer
 * delta within the map's bounds, and EndDrag picks a target one screen width away or back at the
 * start, which translatingAuto tweens to. While that tween runs, m_isTranslating blocks new drags
 * and clicks. Clicks raycast under the pointer and pass the click on to a Button that was hit.
 */
using System;
using System.Collections.Generic;
using PelbeLor;
using PelbeLor.Extension;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;


public class UIMainInputEvents : MonoBehaviour
{
    private bool m_isBeginDrag;
    private DateTime m_beginDragTime;
    [SerializeField]
    private Transform m_stageMapTranform;
    [SerializeField]
    private UIStageMap m_uiStageMap;

    private float m_stageMapPrePositionX = 0f;
    private const string m_kClickAbleIconName = "UserIcon";

    private bool m_isTranslating = false;
    public void BeginDrag(BaseEventData eData)
    {
        if (m_isTranslating || m_uiStageMap.SetFriendsDisableIcon(eData))
            return;

        m_isBeginDrag = true;
        PointerEventData eventData = eData as PointerEventData;

        // Saved as the page origin that EndDrag measures the drag against.
        m_stageMapPrePositionX = m_stageMapTranform.localPosition.x;
        m_beginDragTime = DateTime.UtcNow;

        m_uiStageMap.EnableSieMap();
    }

    public void EndDrag(BaseEventData eData)
    {
        if (!m_isBeginDrag)
            return;

        PointerEventData eventData = eData as PointerEventData;

        m_isTranslating = true;
        float desPosX = 0f;
        // A quick flick counts even when short: with 150 pixels leftward inside 0.5 seconds, the
        // target is one screen width to the left.
        if (eventData.pressPosition.x - eventData.position.x > 100f && DateTime.UtcNow < m_beginDragTime.AddSeconds(0.5))
        {
            desPosX = m_stageMapPrePositionX - m_uiStageMap.ScreenWidth;
        }
        else if (eventData.pressPosition.x - eventData.position.x < -100f && DateTime.UtcNow < m_beginDragTime.AddSeconds(0.5))
        {
            desPosX = m_stageMapPrePositionX + m_uiStageMap.ScreenWidth;
        }
        else if (eventData.pressPosition.x - eventData.position.x > m_uiStageMap.ScreenWidth / 2)
        {
            desPosX = m_stageMapPrePositionX - m_uiStageMap.ScreenWidth;
        }
        else if (eventData.pressPosition.x - eventData.position.x < -m_uiStageMap.ScreenWidth / 2)
        {
            desPosX = m_stageMapPrePositionX + m_uiStageMap.ScreenWidth;
        }
        else
        {
            desPosX = m_stageMapPrePositionX;
        }

        // Cleared before the tween so the next BeginDrag can start once m_isTranslating drops.
        m_isBeginDrag = false;
        translatingAuto(desPosX);
    }

    private void translatingAuto(float desPosX)
    {
        if (m_stageMapPrePositionX != desPosX)
        {
            // The argument is true when the target lies to the right of the origin.
            this.m_uiStageMap.TranslateEnd(m_stageMapPrePositionX < desPosX);
        }

        m_stageMapTranform.DOLocalMoveX(desPosX, 0.3f).OnComplete(
        () =>
        {
            this.m_uiStageMap.DisableSideMap();
            // Only the tween's completion re-enables input, so EndDrag and MoveNextChapter depend
            // on this callback.
            m_isTranslating = false;
        });
    }

    public void MoveNextChapter()
    {
        // Uses the current position rather than a stored origin, so a call lands one screen width
        // left of wherever the map sits.
        m_stageMapPrePositionX = m_stageMapTranform.localPosition.x;
        float desPosX = m_stageMapPrePositionX - this.m_uiStageMap.ScreenWidth;

        m_isTranslating = true;
        translatingAuto(desPosX);
    }

    public void OnDrag(BaseEventData eData)
    {
        if (m_isTranslating || m_isBeginDrag == false || m_uiStageMap.SetFriendsDisableIcon(eData))
            return;

        PointerEventData eventData = eData as PointerEventData;

        this.m_uiStageMap.EnableSieMap();

        // The right bound is X 0. Reaching it pins the map and clears m_isBeginDrag, so EndDrag
        // then returns early and no snap tween runs.
        if (m_stageMapTranform.localPosition.x + eventData.delta.x >= 0)
        {
            m_stageMapTranform.localPosition = new Vector3(0, m_stageMapTranform.localPosition.y, 0);
            this.m_uiStageMap.DisableSideMap();
            m_isBeginDrag = false;
            return;
        }

        // Left bound is the last page: with MapMaxIndex 3 and ScreenWidth 1080 it is -2160.
        if (m_stageMapTranform.localPosition.x + eventData.delta.x <= -(TMonoSingleton<StageManager>.Instance.MapMaxIndex - 1) * this.m_uiStageMap.ScreenWidth)
        {
            m_stageMapTranform.localPosition = new Vector3(-(TMonoSingleton<StageManager>.Instance.MapMaxIndex - 1) * this.m_uiStageMap.ScreenWidth, m_stageMapTranform.localPosition.y, 0);
            this.m_uiStageMap.DisableSideMap();
            m_isBeginDrag = false;
            return;
        }

        // The map follows the pointer only while the total drag stays within half a screen width
        // either way.
        if (eventData.pressPosition.x - eventData.position.x < m_uiStageMap.ScreenWidth / 2)
        {
            if (eventData.pressPosition.x - eventData.position.x > -m_uiStageMap.ScreenWidth / 2)
            {
                m_stageMapTranform.localPosition = new Vector3(m_stageMapTranform.localPosition.x + eventData.delta.x, m_stageMapTranform.localPosition.y, 0);
            }
        }
    }

    public void OnClick(BaseEventData eData)
    {
        if (m_isTranslating || m_isBeginDrag || m_uiStageMap.SetFriendsDisableIcon(eData))
            return;

        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eData as PointerEventData, results);

        if (null != results)
        {
            if (m_uiStageMap.isCurrentActiveMap() == false)
            {
                // On an inactive map only hits whose name contains "UserIcon" respond, and any
                // other click shows the unlock toast. Find returns a default RaycastResult with a
                // null gameObject when nothing matches.
                var raycastResult = results.Find(x => x.gameObject.name.Contains(m_kClickAbleIconName));
                if (null == raycastResult.gameObject)
                {
                    TMonoSingleton<UIManager>.Instance.ShowToastMessage(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.unlockchapter.toast"));
                }
                else
                {
                    raycastResult.gameObject.GetComponent<Button>().OnPointerClick(eData as PointerEventData);
                }
            }
            else
            {
                // On the active map the first hit that carries a Button receives the click.
                var raycastResult = results.Find(x => null != x.gameObject.GetComponent<Button>());
                if (raycastResult.gameObject != null)
                {
                    raycastResult.gameObject.GetComponent<Button>().OnPointerClick(eData as PointerEventData);
                }
            }
        }
    }
}
