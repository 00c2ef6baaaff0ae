using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using BPClient.Logic;
using BPCore.Logic;
using BPProtocol;

/// <summary>
/// 각 페이지별 스테이지 맵 배치 및 구성 관리 스크립트
/// </summary>
public class StageMap : MonoBehaviour
{
    /// <summary>
    /// 배치되어 있는 StageIcon 오브젝트 인덱스 및 갯수 확인용
    /// </summary>
    public List<StageIcon> m_stageList;

    /// <summary>
    /// 관리하는 Manager 필드
    /// </summary>
    [SerializeField]
    UIStageMap m_stageMap;

    /// <summary>
    /// 챕터 타이틀 텍스트
    /// </summary>
    [SerializeField]
    TextMeshProUGUI m_titleText;

    /// <summary>
    /// 스테이지 맵 엘리멘트 배치 오브젝트
    /// </summary>
    [SerializeField]
    Transform m_mapElements;

    /// <summary>
    /// 오브젝트 프리팹 부모 오브젝트
    /// </summary>
    [SerializeField]
    Transform m_objectPrefabsTrans;

    /// <summary>
    /// 현재 챕터의 보너스스테이지 아이콘
    /// </summary>
    [SerializeField]
    BonusStageIcon m_bonusStageIcon;

    /// <summary>
    /// 챕터별 배경
    /// </summary>
    [SerializeField]
    Image m_imageBg;

    /// <summary>
    /// 챕터 보상 게이지
    /// </summary>
    [SerializeField]
    RectTransform m_starBarRect;
    [SerializeField]
    TextMeshProUGUI m_textTotalStarValue;
    const float m_kStarRectMax = 539f;
    /// <summary>
    /// Stays -1 until the first valid page is set.
    /// </summary>
    int m_stageMapIndex = -1;

    /// <summary>
    /// 현재 StageMap의 스테이지 갯수
    /// </summary>
    public int StageCount { get { return m_stageList.Count; } }

    /// <summary>
    /// 클라우드 애니메이터
    /// </summary>
    [SerializeField]
    Animator m_cloudAnimator;

    public int StageMapIndex { get { return m_stageMapIndex; } }
    public bool IsCloudActive { get { return m_cloudAnimator.gameObject.activeSelf; } }

    /// <summary>
    /// 챕터 보상 아이콘들 활성화 여부
    /// </summary>
    [SerializeField]
    GameObject m_chapterRewardComplete;
    [SerializeField]
    GameObject m_chapterRewardGetNow;
    [SerializeField]
    GameObject m_chapterRewardIcon;
    [SerializeField]
    GameObject m_chapterToolTipGo;
    [SerializeField]
    MapStageRewardIcon m_mapStageRewardIcon;


    const string m_kChapterNormalRewardString = "egg_normal";
    const string m_kChapterPremiumRewardString = "egg_premium";

    /// <summary>
    /// Does nothing; the page is set up in SetStageMap.
    /// </summary>
    public void Initialize()
    {
    }

    /// <summary>
    /// 스테이지 맵을 초기화 및 기존 오브젝트 프리팹들 재활용을 위해 재생성하거나 재활용하기위한 함수
    /// </summary>
    /// <param name="stageMapIndex"></param>
    public void SetStageMap(int stageMapIndex)
    {
        //MaxValue
        if (stageMapIndex < 1 || stageMapIndex > StageManager.Instance.MapMaxIndex)
        {
            gameObject.SetActive(false);
            return;
        }

        m_stageMapIndex = stageMapIndex;
        gameObject.SetActive(true);


        StageMapData dataInfo;

        // Pages sit side by side one screen width apart, so chapter 3 is placed at two screen
        // widths.
        gameObject.transform.localPosition = new Vector3((stageMapIndex - 1) * m_stageMap.ScreenWidth, 0.0f, 0.0f);

        //스테이지 맵 엘리멘트 오브젝트들을 설정
        m_titleText.text = string.Format(LogicDataManager.Instance.StringBagStorage.GetString("main.ui.chapter"), stageMapIndex);
        gameObject.name = string.Format("StageMap{0}", stageMapIndex);
        // If the chapter has no map data, the page is hidden.
        if (!LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.TryGetValue(stageMapIndex, out dataInfo))
        {
            gameObject.SetActive(false);
            return;
        }
        m_mapElements.localScale = !dataInfo.IsInverse ? Vector3.one : new Vector3(-1f, 1f, 1f);

        int stageIndex;

        // Chapters past the highest unlocked chapter stay under cloud.
        bool isCloudOpen = stageMapIndex <= ClientDataManager.Instance.MaxUnlockChapter;

        //각 스테이지 활성화 별 활성화함
        for (int i = 0; i < m_stageList.Count; i++)
        {
            // Stage numbers run on from the chapter: with 15 stages per chapter, chapter 2 slot 0
            // is stage 16.
            stageIndex = (stageMapIndex - 1) * StageMapManager.kStageMaxValue + i + 1;

            m_stageList[i].Initialize(stageIndex, dataInfo.IsInverse);
            m_stageList[i].UpdateStageInfo(isCloudOpen);
            m_stageMap.UpdateFirendIcons(stageIndex, m_stageList[i].transform.position);
            m_stageMap.UpdateStageRewardIcon(stageIndex, m_stageList[i].transform.position);
        }
        
        //재할용하기 위한 오브젝트 프리팹 초기화 및 생성
        for (int i = 0; i < m_objectPrefabsTrans.childCount; i++)
        {
            GameObject.Destroy(m_objectPrefabsTrans.GetChild(i).gameObject);
        }

        for (int i = 0; i < dataInfo.ObjectPrefabList.Count; i++)
        {
            // Names with no matching resource are skipped.
            if (Resources.Load<GameObject>("Prefabs/Objects/" + dataInfo.ObjectPrefabList[i]) == null) continue;

            GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Objects/" + dataInfo.ObjectPrefabList[i]));
            go.transform.SetParent(m_objectPrefabsTrans, false);
        }

        //클라우드 활성화 여부 체크
        SetActiveCloud(!isCloudOpen);

        //보너스스테이지 아이콘 활성화
        m_bonusStageIcon.Initialize();
        m_bonusStageIcon.UpdateStageInfo(stageMapIndex, dataInfo.IsInverse, isCloudOpen);

        //현재 스테이지 챕터에 대한 보상 획득여부
        ChapterData chapterdataInfo = LogicDataManager.Instance.ChapterDataStorage.GetChapterData(stageMapIndex);
        int starCount = ClientDataManager.Instance.GetChapterTotalStar(stageMapIndex);
        // Divides by unlock_star, so the chapter data must give a value above zero; 30 of 45 stars
        // fills the bar to 0.67 of 539, about 359.
        float chapterRewardGauge = (float)starCount / (float)chapterdataInfo.unlock_star;
        bool isUnlock = chapterRewardGauge >= 1f;

        //챕터 보상에 대한 타입 체크 및 설정
        m_mapStageRewardIcon.gameObject.SetActive(true);
        // Reward id 3 shows the normal egg; every other id shows the premium egg.
        m_mapStageRewardIcon.SetRewardIconImage(chapterdataInfo.reward.RewardId == 3 ? m_kChapterNormalRewardString : m_kChapterPremiumRewardString);

        //챕터 보상 스타바 
        m_starBarRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Min(m_kStarRectMax, m_kStarRectMax * chapterRewardGauge));
        m_textTotalStarValue.text = string.Format("{0}/{1}", starCount, chapterdataInfo.unlock_star);

        updateChapterRewardState(isUnlock);

        //챕터에 대한 맵 이미지 설정
        m_imageBg.sprite = m_stageMap.GetChapterBG(m_stageMapIndex);
    }

    /// <summary>
    /// 클라우드 활성화
    /// </summary>
    public void SetActiveCloud(bool isActive)
    {
        m_cloudAnimator.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// 다음 스테이지로 유저를 이동시키기위한 로직에서 사용
    /// </summary>
    public void SetActiveNextIcon(bool isActive)
    {

    }

    public void PlayOpenCloudAni()
    {
        m_cloudAnimator.gameObject.SetActive(true);
        m_cloudAnimator.Play(AnimatorHash.Open);
    }

    public Vector3 GetStageIconPos(int stageNum)
    {
        // Uses the stage number modulo 15 as the slot, so stage 15 maps to slot 0 and stage 16 to
        // slot 1.
        return m_stageList[stageNum % StageMapManager.kStageMaxValue].transform.position;
    }

    public void PlayCloudOpen()
    {
        StartCoroutine(BPUtillity.SleepEndEvent(()=>
        {

        }, 1.8f));
    }

    /// <summary>
    /// 보너스스테이지 이펙트 적용하기전 보너스스테이지 닫힘
    /// </summary>
    public void DisableBonusStage()
    {
        m_bonusStageIcon.DisableIconForAnimation();
    }

    /// <summary>
    /// 보너스스테이지가 열리는 연출
    /// </summary>
    public void OpenBonusStage()
    {
        m_bonusStageIcon.OnBonusStageOpenAni();
    }

    /// <summary>
    /// 챕터 보상을 획득하고자 하는 경우
    /// </summary>
    public void OnClickGetChapterReward()
    {
        // Claiming works only while the claim marker is shown; otherwise the tooltip appears
        // unless the chapter is under cloud.
        if(m_chapterRewardGetNow.activeSelf)
        {
            BPNetworkManager.Instance.GetChapterRewardMessage(m_stageMapIndex, (BPProtocol.RewardResultInfo reward) => {

                // Touch stays blocked from the egg animation until the reward popup is open.
                UIManager.Instance.TouchDisable();
                m_mapStageRewardIcon.PlayOpenAni();

                StartCoroutine(BPUtillity.SleepEndEvent(() => {
                    (UIManager.Instance.Open(UIType.kStageRewardPopup) as UIStageRewardPopup).SetInfo(reward);

                    updateChapterRewardState(true);
                    UIManager.Instance.TouchEnable();
                }, 1f));
            });
        }
        else if(!IsCloudActive)
        {
            m_chapterToolTipGo.SetActive(true);
        }
    }

    /// <summary>
    /// Resets all three reward states first, then turns on just the one that applies: claimable,
    /// locked, or already claimed.
    /// </summary>
    void updateChapterRewardState(bool isRewardUnlock)
    {
        m_chapterRewardIcon.SetActive(false);
        m_chapterRewardGetNow.SetActive(false);
        m_chapterRewardComplete.SetActive(false);
        if (!ClientDataManager.Instance.GetChapterReward(m_stageMapIndex))
        {
            if (isRewardUnlock)
            {
                m_chapterRewardIcon.SetActive(true);
                m_chapterRewardGetNow.SetActive(true);
            }
            else
            {
                m_chapterRewardIcon.SetActive(true);
            }
        }
        else
        {
            // An already claimed chapter shows a full bar with no count.
            m_starBarRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, m_kStarRectMax);
            m_textTotalStarValue.text = string.Format(string.Empty);
            m_chapterRewardComplete.SetActive(true);
        }
    }
}
