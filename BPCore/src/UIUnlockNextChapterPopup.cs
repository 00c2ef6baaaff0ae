/*
 * Tells the player the next chapter's unlock requirement and offers a jump to character selection.
 * Open reads the star requirement from chapter data and plays the open animation. The button
 * handler closes this popup before opening the character select UI.
 */
using UnityEngine;

using TMPro;
using PelbeLor.Library;
using DG.Tweening;
using BPCore.Logic;

public class UIUnlockNextChapterPopup : UIPopupBase {

    // 팝업 오픈 할때 열리는 애니메이션, 닫힐때 닫히는 애니메이션 가지고 있음.
    Animator m_animator;
    public override void Dispose() { }

    public override UIType GetUIType()
    {
        return UIType.kUnlockNextChapter;
    }
    [SerializeField] TextMeshProUGUI m_textDescprtion;
    public override void Initialize()
    {
        m_animator = GetComponent<Animator>();
    }

    public override void Open()
    {
        base.Open();
        
        // Integer division gives the chapter index. For example, with 20 stages per chapter, 45
        // cleared stages give 2.
        int chapterLevel = ClientDataManager.Instance.LastClearedStage / StageMapManager.kStageMaxValue;
        ChapterData chapterData = TMonoSingleton<LogicDataManager>.Instance.ChapterDataStorage.GetChapterData(chapterLevel);
        
        m_textDescprtion.text = string.Format( TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.unlockalert.description.1"), chapterData.unlock_star);
        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
    }

    public override void Close()
    {
        ClosePopUp(m_animator);
        
    }

    public void OnClickGotoCharacterScene()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        Close();
        TMonoSingleton<UIManager>.Instance.Open(UIType.kCharacterSelect);
    }
}
