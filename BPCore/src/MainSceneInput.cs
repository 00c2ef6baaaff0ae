/*
 * Turns a mouse release on the stage map into either a scroll or a tap. OnMouseUp works out the
 * vertical distance covered per frame, projected onto a plane through this object. A fast release
 * marks the map as translating; a slow one is treated as a tap. A tap opens a friend's info panel,
 * or the stage popup when the tapped stage matches the current one. SetTranslating(false) clears
 * the drag state.
 */
using UnityEngine;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;

public class MainSceneInput : MonoBehaviour
{
    const float fResistanceFactor = 0.8f;

    public float fStopThreashold = 0.05f;

    public Transform StagePivotTrans;

    private Plane planeHit;
    private Vector3 v3StartPos;
    private Vector3 v3LastPos;
    private Vector3 v3Delta;
    private Vector3 m_translatingVector;

    private float fStartTime;

    private bool m_isTouchBegan = false;
    private bool bTranslating = false;

    private float m_maxHeight;
    private float m_minHeight;
    private int m_currentStageNum = 0;
    private int m_currentBonusStageNum = 0;

    private MapUserCharIcon m_currentOpenMapuserCharIcon;
    private FriendInfo m_currentClickFriendInfo;

    public float MaxHeight
    {
        get
        {
            return m_maxHeight;
        }
    }
    public float MinHeight
    {
        get
        {
            return m_minHeight;
        }
    }

    /// <summary>
    /// The pivot is always replaced by this object's own transform. The plane faces along world Z
    /// through it, so GetHitPoint projects the pointer onto this object's XY plane.
    /// </summary>
    void Start()
    {
        StagePivotTrans = this.transform;

        planeHit = new Plane(Vector3.forward, StagePivotTrans.position);
    }

    private void OnMouseUp()
    {

        v3Delta = GetHitPoint();

        // Average displacement per second, scaled by this frame's deltaTime. For example 300 units
        // of y in 0.5 s at deltaTime 0.02 gives 300 / 0.5 × 0.02 = 12, which is above 10, so the
        // release counts as a scroll.
        v3Delta = ((v3Delta) - this.v3StartPos) / (Time.time - this.fStartTime) * Time.deltaTime;
        v3Delta.y = Mathf.Clamp(v3Delta.y, -120.0f, 120.0f);

        if (Mathf.Abs(v3Delta.y) > 10.0f)
            bTranslating = true;
        else
        {
            var friendInfo = GetFriendInfoByCollider();
            if (friendInfo != null)
            {
                var ui = (UIFriendInfo)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.GetUI(UIType.kFriendInfo);
                ui.SetUserInfo(friendInfo);
                ui.Open();
                PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
                //굳이 슬라이드 체크할 필요 없음. 
                return;
            }

            // A stage tap counts only when m_currentStageNum is nonzero and the Stage collider
            // under the pointer has that same number.
            if (m_currentStageNum != 0 && this.GetStageColliderNumber() == m_currentStageNum)
            {
                // A stage number above TotalStages has no data, so a warning popup appears instead
                // of the stage popup.
                if (StageManager.Instance.TotalStages >= m_currentStageNum)
                {
                    StageManager.Instance.SetCurrentStageNum(PlayType.kNormal, m_currentStageNum);

                    //editor용
                    ClientDataManager.Instance.CurrentPlayingStage = m_currentStageNum;

                    PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kStagePopup);
                    PelbeLor.Library.TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
                }
                else
                {
                    UIMessagePopUp ui = (UIMessagePopUp)PelbeLor.Library.TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp);
                    if (ui != null)
                    {
                        ui.SetMassegePopUp(BPMessageType.kOk, "Warning!", "Can not find stagedata..", "Ok", "Cancel", "No", false);
                    }
                    return;
                }
            }
        }
    }


    /// <summary>
    /// A raycast with a zero direction tests only the pointer's world point. The first Stage-tagged
    /// hit wins, and its parent must carry a StageIcon. Returns 0 when nothing matches.
    /// </summary>
    private int GetStageColliderNumber()
    {
        RaycastHit2D[] hitArr = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

        foreach (var hit in hitArr)
        {
            if (hit.collider != null && hit.collider.CompareTag("Stage"))
                return hit.collider.transform.parent.GetComponent<StageIcon>().StageNumber;
        }

        return 0;
    }

    private FriendInfo GetFriendInfoByCollider()
    {
        // Only the first hit is checked, so a friend icon under another collider is not found,
        // unlike the stage lookup, which scans every hit.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null && hit.collider.CompareTag("FriendIcon"))
        {
            return hit.collider.GetComponent<MapUserIconElement>().GetFriendInfo();
        }
        return null;
    }



    /// <summary>
    /// Zeroing x keeps only vertical motion. When the ray misses the plane the result is
    /// Vector3.zero.
    /// </summary>
    private Vector3 GetHitPoint()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float enter = 0.0f;
        if (planeHit.Raycast(ray, out enter))
        {
            Vector3 hitPoint = ray.GetPoint(enter);
            hitPoint.x = 0.0f;
            return hitPoint;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Only false does anything: it clears the touch and translating flags and the stored
    /// positions. Passing true leaves all state unchanged.
    /// </summary>
    public void SetTranslating(bool isTranslating)
    {
        if (isTranslating == false)
        {
            m_isTouchBegan = false;
            bTranslating = false;

            v3StartPos = Vector3.zero;
            v3LastPos = Vector3.zero;
            v3Delta = Vector3.zero;
        }
    }

}
