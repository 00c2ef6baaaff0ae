/*
 * Draws one chapter entry on the world map: its icon, name, stage range, collected versus required
 * stars, road progress and star bar. UpdateItemInfo must run before OnClickMapIcon, because it
 * stores the chapter index the tap uses. Tapping the icon moves the main state's world map to that
 * chapter.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using PelbeLor.Library;
using BPClient.Manager;
using BPCore.Logic;

public class UIWorldMapItem : MonoBehaviour {

    int m_stageMapIndex;

    [SerializeField] Image m_stageMapIconImage;
    [SerializeField] Image m_roadFillImage;
    [SerializeField] RectTransform m_roadBackTrans;
    [SerializeField] TextMeshProUGUI m_textmapName;
    [SerializeField] TextMeshProUGUI m_textTotalStageNum;

    [SerializeField] TextMeshProUGUI m_textCurrentStarValue;
    [SerializeField] TextMeshProUGUI m_textNeedStarValue;
    [SerializeField] TextMeshProUGUI m_textChapterLevel;

    [SerializeField] RectTransform m_starBarRect;

    private const int m_kStageIconMax = 12;
    public const float kWroldMapItemHeight = 322.0f;
    private const float m_kStarBarMax = 179.2f;

    public void UpdateItemInfo(int mapIndex)
    {
        m_stageMapIndex = mapIndex;
        m_roadFillImage.fillAmount = 0;

        UIMainSprites UISprites = ((UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState)).UIMainSprites;
        BPClient.Logic.StageMapData stageMapData = TMonoSingleton<LogicDataManager>.Instance.StageMapDataStorage.StageMapDataPack[mapIndex];
        ChapterData chapterData = TMonoSingleton<LogicDataManager>.Instance.ChapterDataStorage.GetChapterData(mapIndex);
        m_stageMapIconImage.sprite = UISprites.GetWorldMapIcon(stageMapData);
        m_textTotalStageNum.text = (mapIndex * StageMapManager.kStageMaxValue).ToString();
        m_textmapName.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("main.ui.chapter"), mapIndex);
        m_textCurrentStarValue.text = string.Format("{0}", ClientDataManager.Instance.GetChapterTotalStar(mapIndex));
        m_textNeedStarValue.text = string.Format("/{0}", chapterData.unlock_star);
        // Chapter indexes start at 1 here, so index 1 shows Lv.1~kStageMaxValue.
        m_textChapterLevel.text = string.Format("Lv.{0}~{1}", StageMapManager.kStageMaxValue * (mapIndex - 1) + 1, StageMapManager.kStageMaxValue * (mapIndex));

        // This is the chapter in progress. For example, with 20 stages per chapter and 45 cleared,
        // it is 3: chapters 1 and 2 get a full road, chapter 3 fills (45 - 40) / 20 = 0.25, and
        // later chapters stay empty.
        int nextStageMapLevel = ClientDataManager.Instance.LastClearedStage / StageMapManager.kStageMaxValue + 1;
        m_roadFillImage.fillAmount = 0;

        if (m_stageMapIndex < nextStageMapLevel)
        {
            m_roadFillImage.fillAmount = 1;
        }
        else if (m_stageMapIndex == nextStageMapLevel)
        {
            m_roadFillImage.fillAmount = (float)(ClientDataManager.Instance.LastClearedStage - StageMapManager.kStageMaxValue * (m_stageMapIndex - 1)) / StageMapManager.kStageMaxValue;
        }

        // Collected stars over required stars, capped at 1 so surplus stars never widen the bar
        // past m_kStarBarMax.
        float barSizeX = Mathf.Min(1f, (float)ClientDataManager.Instance.GetChapterTotalStar(mapIndex) / (float)chapterData.unlock_star);

        m_starBarRect.sizeDelta = new Vector2(barSizeX * m_kStarBarMax, m_starBarRect.sizeDelta.y);

    }

    public float getUserPosY(int stageNum)
    {
        // Maps stageNum, as a fraction of a chapter, onto the road's height and offsets it by the
        // road's y position. For example, a stageNum equal to half of kStageMaxValue gives half
        // the height.
        return (((float)stageNum) / StageMapManager.kStageMaxValue) * m_roadBackTrans.sizeDelta.y + m_roadBackTrans.position.y;
    }   

    public void OnClickMapIcon()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIMapSelected);

        UIMainState uiMainState = (UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState);
        // Moves the world map to this chapter, then cancels through OnClickCancel(false).
        uiMainState.WorldMapMove(m_stageMapIndex);
        uiMainState.OnClickCancel(false);
    }
}
