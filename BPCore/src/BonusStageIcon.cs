using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BPProtocol;

/// <summary>
/// Icon for a chapter's bonus stage; it opens once the ninth stage of that chapter is cleared and
/// stays closed while the chapter is still under cloud.
/// </summary>
public class BonusStageIcon : MonoBehaviour
{
    /// <summary>
    /// 별표 게임오브젝트
    /// </summary>
    [SerializeField]
    GameObject[] m_starRateStars;
    [SerializeField]
    GameObject m_starRateBack;
    /// <summary>
    /// 스테이지 오픈후 나타나는 애니메이션 컴포넌트
    /// </summary>
    Animator m_bonusStageAnimator;
    /// <summary>
    /// 현재 챕터 번호
    /// </summary>
    int m_chapterIndex;
    /// <summary>
    /// 보너스스테이지 텍스트 아이콘 
    /// </summary>
    [SerializeField]
    GameObject m_bonusStageTextIcon;
    /// <summary>
    /// 보너스스테이지 활성화 상태 표시 아이콘들
    /// </summary>
    [SerializeField]
    GameObject m_enableIcon;
    [SerializeField]
    GameObject m_disableIcon;
    [SerializeField]
    Button m_button;
    /// <summary>
    /// 오픈 전용 이펙트 지정
    /// </summary>
    [SerializeField]
    GameObject m_effectOpenAniGo;


    /// <summary>
    /// 보너스스테이지 아이콘 초기화 시 나타내기위한 함수
    /// </summary>
    public void Initialize()
    {
    }

    /// <summary>
    /// 보너스스테이지 아이콘 초기화
    /// </summary>
    /// <param name="chapterIndex"></param>
    public void UpdateStageInfo(int chapterIndex, bool isInverse = false, bool isCloudOpen = true)
    {
        //현재 스테이지 챕터 인덱스를 기억한다
        m_chapterIndex = chapterIndex;

        //현재 스테이지 챕터에서 보너스스테이지 오픈이 되어있는지의 여부 판단
        //각 챕터 별 - 첫 보너스스테이지 오픈은 항상 스테이지가 9로 고정
        bool isStagePlayAble = (chapterIndex - 1) * StageMapManager.kStageMaxValue + StageMapManager.kBonusStageEnableIndex <= ClientDataManager.Instance.LastClearedStage;
        // A chapter still under cloud keeps the bonus icon closed even when enough stages are
        // cleared.
        if (!isCloudOpen)
        {
            isStagePlayAble = false;
        }

        //획득한 별들을 적용하여 활성화한다
        int starTier = ClientDataManager.Instance.GetStarTier(PlayType.kBonus, chapterIndex);
        // Each star object is set on or off every call, so a reused icon never keeps stars from an
        // earlier chapter.
        for (int i = 0; i < m_starRateStars.Length; i++) m_starRateStars[i].SetActive(i < starTier);

        //보너스스테이지 아이콘 활성화
        m_enableIcon.SetActive(isStagePlayAble);
        m_disableIcon.SetActive(!isStagePlayAble);
        // The open effect is hidden on every refresh and is shown again only by the open
        // animation.
        m_effectOpenAniGo.SetActive(false);

        m_button.interactable = isStagePlayAble;

        //스테이지 전 영역 UI 좌우반전 여부에 따라 별 아이콘과 버튼 텍스트 위치를 반전시킨다.
        m_starRateBack.transform.localScale = !isInverse ? Vector3.one : new Vector3(-1f, 1f, 1f);
        m_bonusStageTextIcon.transform.localScale = !isInverse ? Vector3.one : new Vector3(-1f, 1f, 1f);
    }

   
    /// <summary>
    /// 보너스스테이지 선택시
    /// </summary>
    public void OnClickBonusStage()
    {
        // The bonus stage is keyed by chapter number, not by stage number.
        StageManager.Instance.SetCurrentStageNum(PlayType.kBonus, m_chapterIndex);

        // Reward info is set before the stage popup opens so the popup shows this chapter's
        // reward.
        var reward = UIManager.Instance.GetUI(UIType.kReward) as UIReward;
        if (reward != null) reward.setRewardInfo(m_chapterIndex);

        UIManager.Instance.Open(UIType.kStagePopup);
        SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
    }

    /// <summary>
    /// 보너스스테이지 오픈에 대한 애니메이션 호출부
    /// </summary>
    public void OnBonusStageOpenAni()
    {
        StartCoroutine(StartOpenBonusStageAni());
    }

    /// <summary>
    /// Shows the closed state first so the open animation can switch it to open on screen.
    /// </summary>
    public void DisableIconForAnimation()
    {
        m_enableIcon.SetActive(false);
        m_disableIcon.SetActive(true);
    }

    /// <summary>
    /// Touch is blocked for the whole sequence and is enabled again through BonusStageAniEnd, which
    /// calls TouchEnable on both of its paths.
    /// </summary>
    private IEnumerator StartOpenBonusStageAni()
    {
        UIManager.Instance.TouchDisable();
        m_effectOpenAniGo.SetActive(true);

        // The icon switches to open one second into the effect, then waits about 1.933 more
        // seconds, about 2.9 seconds in all, before handing control back.
        yield return Yielders.WaitForSeconds(1f);

        m_enableIcon.SetActive(true);
        m_disableIcon.SetActive(false);

        yield return Yielders.WaitForSeconds(1.933f);

        StageMapManager.Instance.BonusStageAniEnd();
    }
}
