/*
 * Shows an attendance reward board and claims the current reward through the server. SetInfo must
 * run before Open: it fills the period, title and description texts, finds or creates this
 * attendance's progress record in the client's shared attendance list, and fills one reward button
 * per day entry. Open plays the popup and button animations, swaps in the special day-7 button
 * when that reward qualifies, and starts the claim coroutine when a reward is available. Touch
 * input stays disabled from the start of that coroutine until the server answers, and back presses
 * are consumed meanwhile.
 */
using BPCore.Logic;
using BPProtocol;
using System;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

public class UIAttendanceEventPopup : UIPopupBase
{
    /// <summary>
    /// Cached by Initialize and used by Open and Close, so Initialize has to run before either.
    /// </summary>
    private Animator m_animator;

    [SerializeField]
    private TMPro.TextMeshProUGUI      m_textPeriod;

    [SerializeField]
    private List<UIEventRewardButton>  m_eventRewardButtonList;

    /// <summary>
    /// Shown in place of the last list button when the day-7 reward passes IsSpecialRewardForDV.
    /// </summary>
    [SerializeField]
    private UIEventRewardButton        m_eventRewardButtonForDV;

    private AttendanceData             m_attendanceData;
    /// <summary>
    /// The same object as the matching entry in ClientDataManager's attendance list, so changes to
    /// it show through that list.
    /// </summary>
    private AttendanceInfo             m_attendanceInfo;

    [SerializeField] TMPro.TextMeshProUGUI m_textTitle;
    [SerializeField] TMPro.TextMeshProUGUI m_textDescription;

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kAttendancePopup;
    }

    public override void Initialize()
    {
        m_animator = GetComponent<Animator>();
    }

    public override void Open()
    {
        base.Open();

        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);

        for (int i = 0; i < m_eventRewardButtonList.Count; ++i)
        {
            m_eventRewardButtonList[i].OpenAnimation();
        }

        SetSpecialButtonForDV();

        if(AttendanceManager.Instance.isGetRewardAble(m_attendanceData))
        {
            StartCoroutine(showRewardEffect());
        }
    }

    private void SetSpecialButtonForDV()
    {
        AttendanceDayData aAttendanceData = null;
        // Without a day-7 entry both buttons keep whatever visibility they already had.
        if(!m_attendanceData.dayData.TryGetValue(7,out aAttendanceData))
        {
            return;
        }

        // Only one of the last list button and the DV button is visible at a time.
        if (AttendanceManager.Instance.IsSpecialRewardForDV(aAttendanceData))
        {
            m_eventRewardButtonList[m_eventRewardButtonList.Count-1].gameObject.SetActive(false);
            m_eventRewardButtonForDV.gameObject.SetActive(true);

            m_eventRewardButtonForDV.OpenAnimation();
        }
        else
        {
            m_eventRewardButtonList[m_eventRewardButtonList.Count-1].gameObject.SetActive(true);
            m_eventRewardButtonForDV.gameObject.SetActive(false);
        }
    }

    private IEnumerator showRewardEffect()
    {
        // Touch is re-enabled in every callback path, success or failure; OnBackPressed checks
        // this state to ignore back presses until then.
        UIManager.Instance.TouchDisable();
        yield return Yielders.WaitForSeconds(0.5f);

        bool isUpdateMail = false;


        AttendanceDayData aDayData = null;
        // Looked up with Day as it is before the request; aDayData stays null when dayData has no
        // entry for that day.
        m_attendanceData.dayData.TryGetValue(m_attendanceInfo.Day, out aDayData);
        BPNetworkManager.Instance.SendAttendanceGetRewardMessage(m_attendanceInfo, () =>
        {
            UIEventRewardButton aButton = null;

            AttendanceDayData aSpecialData = null;
            // With no day-7 entry the success path only restores touch and plays no claim
            // animation.
            if(!m_attendanceData.dayData.TryGetValue(7, out aSpecialData))
            {
                UIManager.Instance.TouchEnable();
                return;
            }

            // The DV button is animated only when the earlier entry exists, the day-7 reward is
            // special and Day is 7 when the callback runs; only that case refreshes mail.
            if (aDayData != null && AttendanceManager.Instance.IsSpecialRewardForDV(aSpecialData) && m_attendanceInfo.Day == 7)
            {
                aButton = m_eventRewardButtonForDV;
                isUpdateMail = true;
            }
            else
            {
                // Day is read when the callback runs and is treated as 1-based here: Day 3
                // animates the button at index 2.
                aButton = m_eventRewardButtonList[m_attendanceInfo.Day - 1];
            }

            aButton.StartGetRewardAni();

            // Marks the next day's button; with seven list buttons and Day 7, 7 < 7 fails and
            // nothing is marked.
            if (m_attendanceInfo.Day < m_eventRewardButtonList.Count)
            {
                m_eventRewardButtonList[m_attendanceInfo.Day].SetTomorrow(true);
            }

            if (isUpdateMail)
            {
                UIMainState aMainState = (UIMainState)UIManager.Instance.GetUI(UIType.kMainState);

                // The null check skips the mail refresh when no main state UI is returned.
                if (aMainState != null)
                {
                    aMainState.RefreshMailFromServer();
                }
            }

            UIManager.Instance.TouchEnable();

        },

        () =>
        {
            UIManager.Instance.TouchEnable();
        });

    }

    public override void Close()
    {        
        ClosePopUp(m_animator);
    }

    public void SetInfo(AttendanceData aData)
    {
        m_attendanceData = aData;
        int aPos = 0;

        // Only event attendance shows a period: the duration label, then start and end month/day,
        // so a 3/1 start and 3/7 end give "label 3/1 ~ 3/7"; other types get an empty string.
        m_textPeriod.text = m_attendanceData.type == AttendanceType.kEvent ? string.Format("{0} {1}/{2} ~ {3}/{4}",LogicDataManager.Instance.StringBagStorage.GetString("main.ui.attendance.common.duration"),aData.startTime.Month, aData.startTime.Day, aData.endTime.Month, aData.endTime.Day) : string.Empty;
        m_textTitle.text = aData.type == AttendanceType.kNewUser ? LogicDataManager.Instance.StringBagStorage.GetString("main.ui.attendance.new") : LogicDataManager.Instance.StringBagStorage.GetString("main.ui.attendance.title");
        m_textDescription.text = aData.type == AttendanceType.kNewUser ? LogicDataManager.Instance.StringBagStorage.GetString("main.ui.attendance.new.desc") : LogicDataManager.Instance.StringBagStorage.GetString("main.ui.attendance.new.duration");

        m_attendanceInfo = ClientDataManager.Instance.AttendanceList.Find(
            x =>
            {
                return x.AttendanceID == m_attendanceData.dataID;
            });

        // A new record starts at Day 0 with RewardLastcheck at DateTime.MinValue and is appended
        // to the shared list, so a later SetInfo for the same data finds it instead of adding
        // another.
        if (m_attendanceInfo == null)
        {
            m_attendanceInfo = new AttendanceInfo();

            m_attendanceInfo.Day = 0;
            m_attendanceInfo.AttendanceID = m_attendanceData.dataID;
            m_attendanceInfo.RewardLastcheck = DateTime.MinValue;

            ClientDataManager.Instance.AttendanceList.Add(m_attendanceInfo);
        }

        // aDay decides which buttons show as already received; when a reward is claimable Day
        // wraps with % 7, so Day 7 gives 0 and Day 9 gives 2.
        int aDay = m_attendanceInfo.Day;
        if (AttendanceManager.Instance.isGetRewardAble(m_attendanceData))
        {
            aDay = m_attendanceInfo.Day % 7;
        }

        // aPos counts entries in the order dayData enumerates them and indexes the button list;
        // the DV entry still advances aPos, so its list slot is left unfilled here.
        foreach (var iter in aData.dayData)
        {
            // Unlimited-life rewards show the amount with an h suffix, so 24 gives "24h"; item
            // rewards then clear the text and set aIsItem instead.
            string aAmountText = iter.Value.reward.RewardType == (int)RewardType.kUnlimitedLife ? string.Format("{0}h", iter.Value.reward.RewardAmount) : iter.Value.reward.RewardAmount.ToString();

            bool aIsItem = false;
            if (iter.Value.reward.RewardType == (int)RewardType.kItem)
            {
                aAmountText = string.Empty;
                aIsItem = true;
            }

            if (AttendanceManager.Instance.IsSpecialRewardForDV(iter.Value))
            {
                // The DV button gets the premium coupon sprite and amount "1" regardless of the
                // entry's own reward.
                m_eventRewardButtonForDV.SetRewardButtonContent((aDay >= iter.Key)
                    , string.Format(LogicDataManager.Instance.StringBagStorage.GetString("main.ui.attendance.title.day"), iter.Key.ToString())
                    , SpriteManager.Instance.GachaPremiumCoupon
                    , "1"
                    , (m_attendanceInfo.Day == aPos)
                    , aIsItem);
            }
            else
            {
                // The first flag is true when the entry's key is at most aDay, and the fifth when
                // Day equals this entry's zero-based position.
                m_eventRewardButtonList[aPos].SetRewardButtonContent((aDay >= iter.Key)
                    , string.Format(LogicDataManager.Instance.StringBagStorage.GetString("main.ui.attendance.title.day"), iter.Key.ToString())
                    , SpriteManager.Instance.GetRouletteRewardSprite((RewardType)iter.Value.reward.RewardType, iter.Value.reward.RewardId)
                    , aAmountText
                    , (m_attendanceInfo.Day == aPos)
                    , aIsItem);
            }

            ++aPos;
        }
        
    }

    public override bool OnBackPressed()
    {
        // Returning true consumes the back press while the claim has touch disabled, so
        // base.OnBackPressed is not called.
        if (UIManager.Instance.IsTouchDisabled())
            return true;

        return base.OnBackPressed();
    }
}
