/*
 * Downloads event popup definitions as a plist XML file and decides which of them the player
 * should see. LoadEventPopupData must finish first, because until EventPopupDataWebStorage is set
 * every query returns an empty list. displayNoticePopups shows the eligible popups one at a time,
 * highest priority first, and waits while a popup stays open. The popup is given
 * setPopupNewAvailableTime, which stores the next midnight under a per-resource, per-user
 * PlayerPrefs key. Later passes use that stored time to hide the popup until then.
 * GetTypePopupList and ShowTypePopup serve popups of a single type and skip the stored-time check.
 */
using BPCore.Data;
using BPCrossPromotion;
using ProtoBuf;
using PelbeLor.Library;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xml2CSharp;

public class EventPopupManager : TMonoSingleton<EventPopupManager>
{
    /// <summary>
    /// Set to true when displayNoticePopups starts; nothing in this class sets it back to false.
    /// </summary>
    public bool IsShowEvent = false;
    /// <summary>
    /// True when the last displayNoticePopups pass found no popup to show.
    /// </summary>
    public bool IsNoEvent = false;

    /// <summary>
    /// Set by SeStopNoticePopup and consumed by displayNoticePopups, which clears it once it has
    /// stopped showing popups.
    /// </summary>
    bool m_IsStopNoticePopup = false;
    // 팝업용 웹사이트 주소용 파일 이름
    public const string kFileNameIOS = "eventpopupdata_ios.xml";
    public const string kFileNameAOS = "eventpopupdata_aos.xml";
    public const string kFileNameTAPTAPAOS = "eventpopupdata_taptap.xml";


    //웹 데이터
    public EventPopupDataWebStorage EventPopupDataWebStorage;

    public EventPopupManager() { }

    public override void Destroy()
    {
      
    }

    public override void Initialize()
    {
    }

    /// <summary>
    /// 크로스 프로모션 웹데이터 저장소를 구한다
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadEventPopupData()
    {
        var url = NetworkConfig.EventPopUp;
        // A random query value makes each request URL different, a common way to avoid receiving a
        // cached copy of the file.
        var www = new WWW(url + "?p=" + UnityEngine.Random.Range(1, 100000000).ToString());
        yield return www;

        // On a download error, the storage keeps its previous value, which is null if nothing has
        // loaded yet.
        if (null != www.error)
            yield break;

        var settings = new System.Xml.XmlReaderSettings();
        settings.ProhibitDtd = false;
        settings.XmlResolver = null;
        EventPopupDataWebStorage = new EventPopupDataWebStorage(new PList(System.Xml.XmlReader.Create(new System.IO.StringReader(www.text.Trim()), settings)));
    }

    public IEnumerator displayNoticePopups()
    {
        IsShowEvent = true;
        // The popup component is fetched once and reused for every popup in the loop.
        var eventPopup = (UIManager.Instance.GetUI(UIType.kEventPopup)) as UIEventPopup;
        var showingPopupList = getShowingPopupDataList();
        if (showingPopupList.Count == 0)
        {
            IsNoEvent = true;
        }
        else
        {
            IsNoEvent = false;
        }

        for (int index = 0; index < showingPopupList.Count; index++)
        {
            UIManager.Instance.Open(UIType.kEventPopup);
            // setPopupNewAvailableTime is passed to the popup, which receives the callback that
            // records when this popup may appear again.
            eventPopup.SetPopupData(showingPopupList[index], setPopupNewAvailableTime);
            // 팝업이 띄워진 동안 Pending
            while (UIManager.Instance.IsPopupOpened())
                yield return null;

            // A stop request takes effect only after the current popup closes, and the flag is
            // cleared so the next pass starts fresh.
            if (m_IsStopNoticePopup == true)
            {
                m_IsStopNoticePopup = false;
                break;
            }

            // 마지막 팝업까지 표시되면 끝낸다
            if (index == showingPopupList.Count - 1)
                break;
        }
    }

    private List<EventPopupData> getShowingPopupDataList()
    {
        var result = new List<EventPopupData>();
        if (EventPopupDataWebStorage == null) return result;
        var popupDataDict = EventPopupDataWebStorage.EventPopupDataDict;
        foreach (var data in popupDataDict.Values)
        {
            // The start time is inclusive and the end time exclusive, both compared against
            // server-based UTC time.
            if (TimeUtility.ServerBaseUtcNow >= data.start_time
                && TimeUtility.ServerBaseUtcNow < data.end_time
                && isEventPopupAvailabled(data))
            {
                // Popups of type 2 are dropped when the PlayerPrefs flag "CorssEventEnd" is 1 or
                // the current language is Japanese.
                if (data.type == 2)
                {
                    if (PlayerPrefs.GetInt("CorssEventEnd", 0) == 1)
                    {
                        continue;
                    }else if(LogicDataManager.Instance.StringBagStorage.CurrentLanguage == BPClient.Logic.SupportLanguage.kJapanese)
                    {
                        continue;
                    }
                }
                result.Add(data);
            }
        }

        // Sorts in descending priority, so the highest priority is shown first.
        result.Sort((x1, x2) =>
                    {
                        return x2.priority.CompareTo(x1.priority);
                    });

        return result;
    }

    private void setPopupNewAvailableTime(EventPopupData data)
    {
        var dateNow = TimeUtility.ServerBaseUtcNow;
        // Moves the time forward to the next midnight; for example, 15:30 gives TotalHours 15.5,
        // so 8.5 hours are added and the result is 00:00 the next day.
        dateNow = dateNow.AddHours(24.0 - dateNow.TimeOfDay.TotalHours);

        var playPrefsKey = string.Format("hudeventpopup_{0}_{1}", data.resource_en, ClientDataManager.Instance.UserUID);
        PlayerPrefs.SetString(playPrefsKey, TimeUtility.GetUnixTimestamp(dateNow).ToString());
    }

    private bool isEventPopupAvailabled(EventPopupData data)
    {
        // A popup needs the player's next stage to be at least its level. For example, with
        // LastClearedStage 9, a level-10 popup passes because 10 < 10 is false, but a level-11
        // popup is blocked. A bonus-stage shortcut popup is let through anyway if the player has a
        // bonus-stage clear record.
        if (ClientDataManager.Instance.LastClearedStage + 1 < data.level)
        {
            if (data.shortcut == (int)ShortCutType.kBonusStage && ClientDataManager.Instance.hasStageClearInfo(BPProtocol.PlayType.kBonus))
            {
            }
            else
            {
                return false;
            }
        }

        // The comparison is strict, so the popup appears only after the stored time has passed.
        return TimeUtility.ServerBaseUtcNow > getEventPopupAvailableTime(data);
    }

    /// <summary>
    /// key값으로 저장된 playpref, 다시 띄워줘야할 시간이 넘겨져 있지 않은 경우 해당 시간으로 바꾸어준다.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private DateTime getEventPopupAvailableTime(EventPopupData data)
    {
        var playPrefsKey = string.Format("hudeventpopup_{0}_{1}", data.resource_en, ClientDataManager.Instance.UserUID);
        var availableTimeStampStr = PlayerPrefs.GetString(playPrefsKey, string.Empty);
        long availableTimeStamp;
        // A missing or unparsable value yields a time two days in the past, so a popup never shown
        // before passes the check in isEventPopupAvailabled.
        if (!string.IsNullOrEmpty(availableTimeStampStr) && long.TryParse(availableTimeStampStr, out availableTimeStamp))
            return TimeUtility.GetTimeFromTimestamp(availableTimeStamp);
        else
            return TimeUtility.ServerBaseUtcNow.AddDays(-2.0);
    }

    /// <summary>
    /// Only takes effect while displayNoticePopups is running, after the current popup closes.
    /// </summary>
    public void SeStopNoticePopup()
    {
        m_IsStopNoticePopup = true;
    }

    public void ShowTypePopup(EventPopupData popupData)
    {
        var eventPopup = (UIEventPopup)UIManager.Instance.Open(UIType.kEventPopup);
        eventPopup.SetPopupData(popupData, setPopupNewAvailableTime);
        eventPopup.SetBottomActive(false);
    }

    /// <summary>
    /// True when at least one popup of the type matches, under the same filters GetTypePopupList
    /// applies.
    /// </summary>
    public bool IsTypePopupAvailable(int type)
    {
        var list = GetTypePopupList(type);
        return list.Count > 0;
    }

    public List<EventPopupData> GetTypePopupList(int type)
    {
        var result = new List<EventPopupData>();
        if (EventPopupDataWebStorage == null) return result;
        var popupDataDict = EventPopupDataWebStorage.EventPopupDataDict;
        foreach (var data in popupDataDict.Values)
        {
            // 내가 가진팝업의 타입이 이 타입이 아니라면 패스
            if (data.type != type) continue;

            if (TimeUtility.ServerBaseUtcNow >= data.start_time
                && TimeUtility.ServerBaseUtcNow < data.end_time)
            {
                // Unlike isEventPopupAvailabled, this has no bonus-stage exception and no
                // stored-time check; it applies only the level gate.
                if (ClientDataManager.Instance.LastClearedStage + 1 < data.level)
                {
                    continue;
                }

                result.Add(data);
            }

        }
        return result;
    }
}
