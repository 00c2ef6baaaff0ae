using UnityEngine;
using UnityEngine.UI;
using TMPro;

using BPProtocol;

/// <summary>
/// 스테이지 아이콘 스크립트
/// </summary>
public class StageIcon : MonoBehaviour
{
    /// <summary>
    /// 해당 위치의 스테이지 번호
    /// </summary>
    public int StageNumber;

    #region UI_feild
    /// <summary>
    /// 스테이지 번호 텍스트
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI m_stageText;
    [SerializeField]
    private TextMeshProUGUI m_DisableStageText;

    /// <summary>
    /// 플레이 가능 스테이지 배경
    /// </summary>
    [SerializeField]
    private GameObject m_enableIcon;

    /// <summary>
    /// 플레이 불가능 스테이지 배경
    /// </summary>
    [SerializeField]
    private GameObject m_disableIcon;

    /// <summary>
    /// 획득한 스타, 최대 3개 오브젝트 활성화 처리
    /// </summary>
    [SerializeField]
    private GameObject[] m_starRateStars;
    [SerializeField]
    private GameObject m_starRateBack;
    #endregion

    /// <summary>
    /// 스테이지 아이콘 초기화 외 다른 필요한 처리 함수
    /// </summary>
    public void Initialize(int stageNum, bool isInverse)
    {
        StageNumber = stageNum;
        // Names the object by its stage number, for example "Stage17".
        gameObject.name = string.Format("Stage{0}", stageNum);

        // All stars are cleared here because UpdateStageInfo only turns stars on, so a reused icon
        // would keep stars from before.
        m_starRateBack.SetActive(false);
        for (int i = 0; i < 3; i++) m_starRateStars[i].SetActive(false);
        // Flipping the icon back on an inverted page keeps its number readable.
        gameObject.transform.localScale = !isInverse ? Vector3.one : new Vector3(-1f, 1f, 1f);
    }

    /// <summary>
    /// 해당 스테이지의 활성화 상태 및 별 갯수에 대한 설정
    /// </summary>
    public void UpdateStageInfo(bool isCloudOpen)
    {
        int starTier = 0;

        //현재 스테이지가 최대 플레이 가능 스테이지인가
        bool state = StageNumber <= ClientDataManager.Instance.MaxPlayAbleStage && isCloudOpen;
        m_enableIcon.SetActive(state);
        m_disableIcon.SetActive(!state);

        m_stageText.text = StageNumber.ToString();
        m_DisableStageText.text = StageNumber.ToString();

        //플래이 가능 상태의 스테이지라면 클리어 하였다면 표시되는 별 아이콘 표시
        if (state)
        {
            starTier = ClientDataManager.Instance.GetStarTier(PlayType.kNormal, StageNumber);
            m_starRateBack.gameObject.SetActive(starTier > 0);
            // Assumes a star tier of at most 3, the number of star objects.
            for (int i = 0; i < starTier; i++)
            {
                m_starRateStars[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// 스테이지 선택 함수
    /// </summary>
    public void OnClickStage()
    {
        StageManager.Instance.SetCurrentStageNum(PlayType.kNormal, StageNumber);
        ClientDataManager.Instance.CurrentPlayingStage = StageNumber;
        UIManager.Instance.Open(UIType.kStagePopup);
        SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
    }
}
