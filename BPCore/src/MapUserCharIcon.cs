using System.Collections.Generic;
using BPProtocol;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 유저 아이콘 오버랩 스크립트
/// </summary>
public class MapUserCharIcon : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI m_textFriendCount;

    /// <summary>
    /// 사용가능한 유저 아이콘 재활용 및 엘리멘트 리스트
    /// </summary>
    [SerializeField]
    MapUserIconElement[] m_mapUserElements;
    List<MapUserIconElement> m_activeMapUserElementList = new List<MapUserIconElement>();

    /// <summary>
    /// 스테이지 아이콘 이상의 위치높이
    /// </summary>
    const int m_kIconSortingOrder = 15;
    /// <summary>
    /// 오픈되어있을 시 나타날 베이스 오브젝트
    /// </summary>
    [SerializeField]
    GameObject m_overlapObject;
    [SerializeField]
    GameObject m_countBackObject;
    /// <summary>
    /// 유저 아이콘 사이즈
    /// </summary>
    public const int kUserIconSize = 77;
    /// <summary>
    /// 오픈 시 퍼지는 유저 사이의 간격
    /// </summary>
    const float m_kUserIconStep = kUserIconSize + 1;
    /// <summary>
    /// 유저 아이콘 위치
    /// </summary>
    const float m_kUserIconPosY = 77.7f;

    /// <summary>
    /// 오버랩 유저 아이콘 클래스 버튼 활성화 여부
    /// </summary>
    bool m_enableButton;
    public bool IsEnableButton { get { return m_enableButton; } }

    /// <summary>
    /// 유저 아이콘 입력
    /// </summary>
    /// <param name="fInfo"></param>
    /// <param name="userTexture"></param>
    public void SetUsercharIcon(FriendInfo fInfo, Texture2D userTexture = null)
    {
        // Icons beyond the number of pooled elements are dropped without notice.
        if (m_activeMapUserElementList.Count >= m_mapUserElements.Length) return;
        // With only one friend the icon acts as a button on its own; from the second friend on,
        // the overlap must be spread out first.
        m_enableButton = true;

        // Elements are filled in pool order, so the count before Add is the index of the next free
        // element.
        m_mapUserElements[m_activeMapUserElementList.Count].Initiaize(fInfo, userTexture);
        m_activeMapUserElementList.Add(m_mapUserElements[m_activeMapUserElementList.Count]);

        m_overlapObject.SetActive(false);
        m_countBackObject.SetActive(false);

        //유저 아이콘이 추가 될 수 록 오버랩 오브젝트 추가
        if (m_activeMapUserElementList.Count > 1)
        {
            m_overlapObject.SetActive(true);
            m_countBackObject.SetActive(true);
            m_textFriendCount.text = m_activeMapUserElementList.Count.ToString();
            // Each added icon after the first is moved to the shared stack height.
            m_activeMapUserElementList[m_activeMapUserElementList.Count - 1].transform.localPosition = new Vector3(0, m_kUserIconPosY, 0);
            m_enableButton = false;
        }
    }


    /// <summary>
    /// 오버랩 오브젝트 선택 시
    /// </summary>
    public void OnClickOverlap()
    {
        // Once spread out, a tap on the overlap does nothing until OnDisableIcons closes it again.
        if (m_enableButton) return;

        m_overlapObject.SetActive(false);
        m_countBackObject.SetActive(false);

        for (int i = 0; i < m_activeMapUserElementList.Count; i++)
        {
            // Icons on the right half of the screen spread leftward, and icons on the left spread
            // rightward, keeping the row on screen; with a step of 78, the third icon lands 156
            // units away.
            int lastIconDir = transform.position.x >= 0 ? -i : i;

            m_activeMapUserElementList[i].gameObject.SetActive(true);
            // Any running tween is stopped first, so a close that is still under way cannot hide
            // the icon after it opens again.
            DOTween.Kill(m_activeMapUserElementList[i].transform);
            m_activeMapUserElementList[i].transform.DOLocalMoveX(lastIconDir * m_kUserIconStep, 0.35f);
        }

        (UIManager.Instance.GetUI(UIType.kStageMap) as UIStageMap).SetCurrentOpenOverlapIcon(this);

        m_enableButton = true;
    }

    /// <summary>
    /// 오버랩이 펼쳐진 상태에서 다른공간 혹은 스테이지를 선택하였을 때 펼쳐진 유저를 숨김
    /// </summary>
    public void OnDisableIcons()
    {
        for (int i = 1; i < m_activeMapUserElementList.Count; i++) // 1부터 해야 첫번째 유저아이콘은 고정된다
        {
            GameObject go = m_activeMapUserElementList[i].gameObject;
            DOTween.Kill(m_activeMapUserElementList[i].transform);
            m_activeMapUserElementList[i].transform.DOLocalMoveX(0, 0.35f).OnComplete( () => go.SetActive(false));
        }

        m_overlapObject.SetActive(true);
        m_countBackObject.SetActive(true);
        
        m_enableButton = false;
    }
}
