/*
 * One mailbox entry. Setup takes a PostInfo and fills the title, description, sender picture,
 * reward image and amount, resolving each string by its type. It also resets the countdown cache.
 * Update shows the time left until expiry, rewriting the label only when the shown units change,
 * and shows an expired message once. OnClickItem checks life capacity and character slots, copies
 * coupon text, or asks the server to receive the mail and then removes the item through
 * UIMainState. Expired items are only removed.
 */
using BPClient.Logic;
using BPCore.Data;
using BPProtocol;
using PelbeLor.Library;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMailItem : MonoBehaviour
{
    [SerializeField]
    private RawImage m_senderImage;
    [SerializeField]
    private Image m_itemImage;
    [SerializeField]
    private TextMeshProUGUI m_textTitle;
    [SerializeField]
    private TextMeshProUGUI m_textDescription;
    [SerializeField]
    private TextMeshProUGUI m_textItemValue;
    [SerializeField]
    private TextMeshProUGUI m_textTime;
    [SerializeField]
    private Text m_textUserName;
    [SerializeField]
    private TextMeshProUGUI m_textButton;
    /// <summary>
    /// Side length used to size the reward image, in both branches of Setup.
    /// </summary>
    public const float KItemImageSIze = 76;
    private PostInfo m_postInfo;

    /// <summary>
    /// Last shown countdown parts. Setup sets them to -1 so the first Update always writes the
    /// label.
    /// </summary>
    private int preDays;
    private int preHours;
    private int preMinutes;
    private int preSeconds;
    private TimeSpan remainTime;

    /// <summary>
    /// Set once the expired text is shown; OnClickItem then deletes the item instead of claiming
    /// it.
    /// </summary>
    private bool isShowExpired;

    public PostInfo PostInfo
    {
        get
        {
            return m_postInfo;
        }
    }

    public void Setup(PostInfo postInfo)
    {
        // Stored by reference, so the default title assigned below also changes the caller's
        // PostInfo.
        m_postInfo = postInfo;
        // The title text and the user name text take turns; only kUserID shows the user name.
        m_textTitle.gameObject.SetActive(true);
        m_textUserName.gameObject.SetActive(false);
        // Default button label; coupon descriptions swap it for the copy label.
        m_textButton.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("main.ui.dailyreward.getreward");

        switch (m_postInfo.TitleType)
        {
            case StringType.kStringBag:
                // An empty string-bag title falls back to the receive key before lookup.
                if(string.IsNullOrEmpty(m_postInfo.Title))
                {
                    m_postInfo.Title = "ui.mail.receive";
                }
                m_textTitle.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(m_postInfo.Title);
                break;
            case StringType.kUserID:
                m_textTitle.gameObject.SetActive(false);
                m_textUserName.gameObject.SetActive(true);
                // For kUserID the title holds a friend ID, which is looked up to get a display
                // name.
                m_textUserName.text = ClientDataManager.Instance.GetFriendName(m_postInfo.Title);
                break;
            default:
                m_textTitle.text = m_postInfo.Title;
                break;
        }

        switch (m_postInfo.DescriptionType)
        {
            case StringType.kStringBag:
                m_textDescription.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(m_postInfo.Description);
                break;
            case StringType.kCharcterID:
                int characterID = 0;
                // A description that is not an int leaves the description text as it already was.
                if(int.TryParse(m_postInfo.Description, out characterID))
                {
                    var characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(characterID);
                    m_textDescription.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(characterData.name);
                }
                break;
            case StringType.kRanking:
                // The description fills the ranking string's format slot.
                m_textDescription.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("main.ui.sidepanel.mailbox.weeklyranking.reward.contents"), m_postInfo.Description);
                break;
            case StringType.kCoupon:
                m_textDescription.text = m_postInfo.Description;
                m_textButton.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.mail.copy");
                break;
            default:
                m_textDescription.text = m_postInfo.Description;
                break;
        }

        Texture2D npcImage = TMonoSingleton<SpriteManager>.Instance.NpcProfileTexture;
        // Friend mail shows the friend's picture, looked up by the title; all other mail shows the
        // NPC profile texture.
        m_senderImage.texture = m_postInfo.PostType == PostType.kFriend ?
            ClientDataManager.Instance.GetFriendPostTexture(m_postInfo.Title) : npcImage;

        // Unlimited life is shown in hours, e.g. 3 becomes "3h". Character and coupon rewards show
        // no number, and others show the bare amount.
        if (m_postInfo.Reward.RewardType == RewardType.kUnlimitedLife)
        {
            m_textItemValue.text = string.Format("{0}h", m_postInfo.Reward.Amount);
        }
        else if (m_postInfo.Reward.RewardType == RewardType.kCharacter || m_postInfo.Reward.RewardType == RewardType.kCoupon)
        {
            m_textItemValue.text = String.Empty;
        }
        else
        {
            m_textItemValue.text = string.Format("{0}", m_postInfo.Reward.Amount);
        }

        // Coupons replace this sprite. Non-character sprites are then fitted to 76 units by the
        // helper, while character sprites are forced into a 76 by 76 box.
        m_itemImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetRouletteRewardSprite(m_postInfo.Reward.RewardType, m_postInfo.Reward.TypeID);
        if (m_postInfo.Reward.RewardType != RewardType.kCharacter)
        {
            if (m_postInfo.Reward.RewardType == RewardType.kCoupon)
            {
                m_itemImage.sprite = TMonoSingleton<SpriteManager>.Instance.CrossDBCoupon;
            }
            BPUtillity.SetImageNativeFixedSize(m_itemImage, KItemImageSIze, 0f, false);
        }
        else
        {
            m_itemImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, KItemImageSIze);
            m_itemImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, KItemImageSIze);
        }

        // -1 never equals a real time part, so the next Update redraws.
        preDays = -1;
        preHours = -1;
        preMinutes = -1;
        preSeconds = -1;
        isShowExpired = false;
    }

    private void Update()
    {
        // Nothing in this class turns the label back on, so hiding it below stops the countdown
        // for good.
        if (m_textTime.gameObject.activeSelf == false)
        {
            return;
        }

        if (m_postInfo != null)
        {
            if (m_postInfo.ExpiredTime > TimeUtility.ServerBaseUtcNow)
            {
                remainTime = (m_postInfo.ExpiredTime - TimeUtility.ServerBaseUtcNow);

                // Expiries a year or more away show no countdown at all.
                if (remainTime.Days >= 365)
                {
                    m_textTime.gameObject.SetActive(false);
                    return;
                }

                // Picks two units by size and skips the write when both are unchanged: 2 days 5
                // hours shows "02d 05h", 3 hours 7 minutes shows "03h 07m", and 42 seconds shows
                // "00m 42s".
                if (remainTime.Days > 0)
                {
                    if (preDays == remainTime.Days && preHours == remainTime.Hours)
                    {
                        return;
                    }
                    m_textTime.text = string.Format("{0:D2}d {1:D2}h", remainTime.Days, remainTime.Hours);
                    preDays = remainTime.Days;
                    preHours = remainTime.Hours;
                }
                else if (remainTime.Hours > 0)
                {
                    if (preHours == remainTime.Hours && preMinutes == remainTime.Minutes)
                    {
                        return;
                    }
                    m_textTime.text = string.Format("{0:D2}h {1:D2}m", remainTime.Hours, remainTime.Minutes);
                    preHours = remainTime.Hours;
                    preMinutes = remainTime.Minutes;
                }
                else
                {
                    if (preMinutes == remainTime.Minutes && preSeconds == remainTime.Seconds)
                    {
                        return;
                    }
                    m_textTime.text = string.Format("{0:D2}m {1:D2}s", remainTime.Minutes, remainTime.Seconds);
                    preMinutes = remainTime.Minutes;
                    preSeconds = remainTime.Seconds;
                }
            }
            else if (isShowExpired == false)
            {
                m_textTime.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.mail.expired");
                isShowExpired = true;
            }
        }
    }

    public void OnClickItem()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched, false);

        // The receive request takes a list; here it holds only this mail's UID.
        List<string> m_mailUIDList = new List<string>();
        m_mailUIDList.Add(m_postInfo.UID);

        if (isShowExpired == false)
        {
            // Refuses a life reward that would exceed MaxLife: with 4 lives, a reward of 2 and a
            // max of 5, the sum is 6, so a popup shows and nothing is sent.
            int nextHeart = ClientDataManager.Instance.LifeInfo.Value;
            if (m_postInfo.Reward.RewardType == RewardType.kLife)
            {
                nextHeart += m_postInfo.Reward.Amount;
                if (nextHeart > TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.MaxLife)
                {
                    var messageBox = (UIMessagePopUp)TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp);
                    messageBox.SetMassegePopUp(BPMessageType.kOk,
                        TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice"),
                        TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.noheartleft.full"),
                        TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.ok"),
                        "Cancel", "No", false, null);
                    return;
                }
            }

            // Character rewards are blocked while the character slots are full; the popup's
            // callback does nothing.
            if (m_postInfo.Reward.RewardType == RewardType.kCharacter)
            {
                if (ClientDataManager.Instance.IsCharacterSlotIsFull() == true)
                {
                    var messageBox = (UIMessagePopUp)TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp);
                    if (messageBox != null)
                    {
                        string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
                        string content = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("character.ui.slot.lack");
                        string yesString = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.ok");

                        messageBox.SetMassegePopUp(BPMessageType.kOk, title, content, yesString, "Cancel", "No", true, delegate
                        {
                        });
                    }
                    return;
                }

            }

            // Coupon mail is not sent to the server; its shown description is copied to the
            // clipboard and the item stays in the list.
            if (m_postInfo.DescriptionType == StringType.kCoupon)
            {
                UniClipboard.SetText(m_textDescription.text);
                TMonoSingleton<UIManager>.Instance.ShowToastMessage(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("message_clipboardcopied"));
            }
            else
            {
                // On success the reward is applied locally and a character reward also opens the
                // event reward popup. The item is then removed through UIMainState and the buttons
                // are refreshed. On failure the server's error message is shown.
                TMonoSingleton<BPNetworkManager>.Instance.SendPostReceive(m_mailUIDList
                    , delegate (RewardResultInfo rewards)
                    {
                        ClientDataManager.Instance.GiveReward(rewards);

                        if (m_postInfo.Reward.RewardType == RewardType.kCharacter)
                        {
                            var uiEventReward = (UIEventRewardPopup)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kEventRewardPopup);
                            uiEventReward.Open();
                            uiEventReward.StartRewardCharacterCoroutine(m_postInfo.Reward.TypeID);
                        }

                        UIMainState uiMainState = (UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState);
                        if (uiMainState != null)
                        {
                            uiMainState.DeleteMailItem(m_postInfo);
                            uiMainState.RefreshButtons();
                        }
                    }
                    , delegate (string resultMessage, string errorType)
                    {
                        TMonoSingleton<UIManager>.Instance.OpenErrorMessage(resultMessage, errorType);
                    });
            }
        }
        else
        {
            // Expired mail skips the server and is only removed from the list.
            UIMainState uiMainState = (UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState);
            if (uiMainState != null)
            {
                uiMainState.DeleteMailItem(m_postInfo);
            }
        }
    }
}
