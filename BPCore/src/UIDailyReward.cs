/*
 * Runs the daily reward roulette popup. The board's eight slots are filled from
 * ClientDataManager.DailyRewardInfo. A spin is paid for by the free daily turn, by a gold price
 * from the game constants, or by a rewarded video ad. InitRoulette refreshes the slot list from
 * the server when needed and then opens the popup, and Open fills the slots and picks which start
 * and ad buttons show. A spin locks the close button and screen touch, asks the server for the
 * reward, finds its slot and runs a timed coroutine that grants the reward and unlocks input only
 * at its end; OnClickOk then dismisses the result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using BPClient;
using BPProtocol;
using TMPro;

public class UIDailyReward : UIPopupBase
{
    /// <summary>
    /// Pointer turned about the z axis toward the won slot; its angle is the slot index times 360
    /// divided by m_kRewardCount.
    /// </summary>
    [SerializeField]
    private Transform m_hiddenHand;
    [SerializeField]
    private Animator m_animator;
    [SerializeField]
    private Animator m_rouletteBoardAnimator;
    /// <summary>
    /// Gives 360 / 8 = 45 degrees per slot, so slot i of m_dailyRewardItems sits at i * 45 degrees.
    /// </summary>
    private const int m_kRewardCount = 8;
    /// <summary>
    /// Its interactable flag also works as the spin lock: it is false from the start of a request
    /// until the result shows or the request fails, and Close and OnBackPressed do nothing while it
    /// is false.
    /// </summary>
    [SerializeField]
    private Button m_buttonClose;
    [SerializeField]
    private Button m_buttonStart;
    [SerializeField]
    private Button m_buttonGoldStart;
    [SerializeField]
    private Button m_buttonDisabled;
    [SerializeField]
    private Button m_buttonADStart;
    [SerializeField]
    private GameObject m_buttonADStartDisabled;
    [SerializeField]
    private Image m_imageRewardItem;
    [SerializeField]
    private TextMeshProUGUI m_textReward;
    /// <summary>
    /// Result dialog shown when a spin ends; while it is active, a back press closes it through
    /// m_resultPanelAnimator instead of closing the whole popup.
    /// </summary>
    [SerializeField]
    private GameObject m_dialogPanel;
    [SerializeField]
    private Image m_priceIcon;
    [SerializeField]
    private TextMeshProUGUI m_textButtonGoldStart;
    /// <summary>
    /// Slot views in board order; FindMatchedItem returns an index into this list, and that index
    /// sets the pointer angle.
    /// </summary>
    [SerializeField]
    private List<UIDailyRewardItem> m_dailyRewardItems;
    [SerializeField]
    private Animator m_resultPanelAnimator;
    [SerializeField]
    private GameObject m_description;
    [SerializeField]
    private GameObject m_descriptionWithText;

    public override void Initialize()
    {

    }

    public override UIType GetUIType()
    {
        return UIType.kDailyReward;
    }

    public override void Dispose()
    {

    }

    /// <summary>
    /// Returns true on every path, so the back press is consumed even while the close button is
    /// locked during a spin and nothing closes.
    /// </summary>
    public override bool OnBackPressed()
    {
        if (m_buttonClose.interactable && gameObject.activeSelf)
        {
            if (m_dialogPanel.gameObject.activeSelf == true)
            {
                m_resultPanelAnimator.Play(AnimatorHash.Close);
                return true;
            }

            m_animator.Play(AnimatorHash.Close);
            return true;
        }
        return true;
    }
    /// <summary>
    /// Puts the currency bar in its double layout and orders it after this transform, then fills
    /// the slots and sets the ad and start buttons from the current free-spin state.
    /// </summary>
    public override void Open()
    {
        gameObject.SetActive(true);
        (UIManager.Instance.GetUI(UIType.kCurrency) as UICurrency).SetPanelInfo(UICurrency.alignType.kDouble, false);
        (UIManager.Instance.GetUI(UIType.kCurrency) as UICurrency).SetLastSibling(transform, false);
        SetImage();
        SetADButton();
        updateGetDailyRewardState();
    }

    /// <summary>
    /// Plays the close animation only when the spin lock is off; during a spin the call has no
    /// effect.
    /// </summary>
    public override void Close()
    {
        if (m_buttonClose.interactable)
        {
            m_animator.Play(AnimatorHash.Close);
        }
    }

    /// <summary>
    /// Both paths end with UIManager opening this popup; the server fetch runs first only when
    /// ClientDataManager reports that the slot list needs a refresh.
    /// </summary>
    public void InitRoulette()
    {
        if (ClientDataManager.Instance.NeedDailyRewardRefresh())
        {
            RefreshDailyReward();
        }
        else
        {
            UIManager.Instance.Open(UIType.kDailyReward);
        }
    }

    /// <summary>
    /// On success the new list and its expiry time are stored before the popup opens, so SetImage
    /// in Open reads the fresh list; on failure an error message shows and this popup's Close runs
    /// when it is dismissed.
    /// </summary>
    private void RefreshDailyReward()
    {
        BPNetworkManager.Instance.RefreshDailyReward(
            refreshResult =>
            {
                ClientDataManager.Instance.DailyRewardInfo = refreshResult.RoulletteList;
                ClientDataManager.Instance.DailyRewardExpireTime = refreshResult.ExpireTime;
                UIManager.Instance.Open(UIType.kDailyReward);
            },
            (requestType, errorType) =>
            {
                UIManager.Instance.OpenErrorMessage("Error", errorType.ToString(), string.Empty, () =>
                {
                    Close();
                });
            }
        );
    }

    /// <summary>
    /// Copies each server reward into the slot with the same index; if the two counts differ, no
    /// slot is touched and the board keeps what it showed before.
    /// </summary>
    private void SetImage()
    {
        if (ClientDataManager.Instance.DailyRewardInfo.Count != m_dailyRewardItems.Count)
        {
            return;
        }

        for(int i = 0; i < ClientDataManager.Instance.DailyRewardInfo.Count; ++i)
        {
            m_dailyRewardItems[i].SetInformation(ClientDataManager.Instance.DailyRewardInfo[i]);
        }
    }

    /// <summary>
    /// Free spin available: shows the free start button and the plain description. Otherwise shows
    /// the gold start button with the price type's icon and the price from the game constants, plus
    /// the description with text. The disabled button is hidden either way.
    /// </summary>
    private void updateGetDailyRewardState()
    {
        if(ClientDataManager.Instance.IsDailyRewardFree() == true)
        {
            m_buttonStart.gameObject.SetActive(true);
            m_buttonGoldStart.gameObject.SetActive(false);
            m_buttonDisabled.gameObject.SetActive(false);
            m_description.SetActive(true);
            m_descriptionWithText.SetActive(false);
        }
        else
        {
            m_buttonStart.gameObject.SetActive(false);
            m_buttonGoldStart.gameObject.SetActive(true);
            m_buttonDisabled.gameObject.SetActive(false);
            m_priceIcon.sprite = SpriteManager.Instance.GetPriceTypeSprite(LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPriceType);
            m_priceIcon.SetNativeSize();
            m_textButtonGoldStart.text = LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPrice.ToString();
            m_description.SetActive(false);
            m_descriptionWithText.SetActive(true);
        }
    }

    /// <summary>
    /// Result dialog's OK handler: it resets the start buttons, releases the close button and touch
    /// locks left by the spin, and closes the result panel.
    /// </summary>
    public void OnClickOk()
    {
        updateGetDailyRewardState();
        m_buttonClose.interactable = true;
        UIManager.Instance.TouchEnable();
        m_resultPanelAnimator.Play(AnimatorHash.Close);
    }

    /// <summary>
    /// When the free spin is used up and the player cannot afford the gold price, the shop opens on
    /// the cash tab and no request is sent.
    /// </summary>
    public void OnClickStart()
    {
        if (ClientDataManager.Instance.IsDailyRewardFree() == false && 
            ClientDataManager.Instance.CheckBuyAbleCurrency((CurrencyType)LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPriceType, LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.DailyRewardRefreshPrice) == false)
        {
            UIShopPopup shopPopup = UIManager.Instance.Open(UIType.kShopPopup) as UIShopPopup;
            shopPopup.OpenOrderToggle(CurrencyType.kCash);
            return;
        }

        // Only the disabled button stays visible, so a second spin cannot start while the request
        // and the animation run.
        m_buttonStart.gameObject.SetActive(false);
        m_buttonGoldStart.gameObject.SetActive(false);
        m_buttonDisabled.gameObject.SetActive(true);

        m_buttonClose.interactable = false;
        UIManager.Instance.TouchDisable();

        // The free flag is read before the request and sent with it, so the server learns whether
        // this spin is meant to be free or paid.
        bool m_isFree = ClientDataManager.Instance.IsDailyRewardFree();
        BPNetworkManager.Instance.GetDailyReward(m_isFree, (rewardInfo, resultInfo) =>
        {
            setRewardInfo(rewardInfo, resultInfo);
        },

        (requestType, errorType) => {
            // On failure the locks are released and the start button restored before the popup
            // closes; a message popup then reports the error and refreshes the start buttons when
            // confirmed.
            m_buttonClose.interactable = true;
            m_buttonStart.gameObject.SetActive(true);
            m_buttonDisabled.gameObject.SetActive(false);
            UIManager.Instance.TouchEnable();

            Close();

            UIMessagePopUp messagePopUp = UIManager.Instance.Open(UIType.kMessagePopUp) as UIMessagePopUp;

            if (messagePopUp != null)
                messagePopUp.SetMassegePopUp(BPMessageType.kOk, requestType, errorType, LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice"), "Cancel", "No", false,
                                                () =>
                                                {
                                                    updateGetDailyRewardState();
                                                }
                                                , null, null, MessageXButtonType.kOk);
        },
        false);
    }

    /// <summary>
    /// Returns the first slot whose type, type ID and amount all equal the reward, or -1 when none
    /// matches; rouletteAnimation handles -1 by placing the reward in slot 0.
    /// </summary>
    private int FindMatchedItem(RewardType rewardType, int typeID, int amount)
    {
        for (int i = 0; i < m_dailyRewardItems.Count; i++)
        {
            if (m_dailyRewardItems[i].IsEqual(rewardType, typeID, amount))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Sets the result panel's picture and text, finds the won slot, refreshes the currency bar and
    /// starts the spin coroutine; the reward itself is granted only at the end of that coroutine.
    /// </summary>
    private void setRewardInfo(RewardInfo rewardInfo, RewardResultInfo resultInfo)
    {
        string rewardString = string.Empty;
        switch (rewardInfo.RewardType)
        {
            case RewardType.kGold:
                m_imageRewardItem.sprite = SpriteManager.Instance.DailyRewardItemGold;
                rewardString = LogicDataManager.Instance.StringBagStorage.GetString("reward.gold");
                break;
            case RewardType.kCash:
                m_imageRewardItem.sprite = SpriteManager.Instance.DailyRewardItemDiamond;
                rewardString = LogicDataManager.Instance.StringBagStorage.GetString("reward.cash");
                break;
            case RewardType.kLife:
                m_imageRewardItem.sprite = SpriteManager.Instance.DailyRewardItemApple;
                rewardString = LogicDataManager.Instance.StringBagStorage.GetString("reward.life");
                break;
            // These types leave the sprite from the previous result in place and the reward name
            // empty, so the message carries only the amount.
            case RewardType.kUnit:
            case RewardType.kCatCoin:
            case RewardType.kEventCurrency:
                break;
            case RewardType.kItem:
                m_imageRewardItem.sprite = SpriteManager.Instance.GetItemSprite((IngameItemType)rewardInfo.TypeID);
                rewardString = LogicDataManager.Instance.StringBagStorage.GetString($"{"reward.item."}{rewardInfo.TypeID}");
                break;
            default:
                break;
        }

        BPUtillity.SetImageNativeFixedSize(m_imageRewardItem, 128f, 0, true);
        // The reward name and the amount are passed as the first and second format arguments of
        // the localized message.
        m_textReward.text = string.Format(LogicDataManager.Instance.StringBagStorage.GetString("main.ui.dailyreward.resultmessage"), rewardString, rewardInfo.Amount);

        int value = FindMatchedItem(rewardInfo.RewardType, rewardInfo.TypeID, rewardInfo.Amount);

        UICurrency ui = UIManager.Instance.GetUI(UIType.kCurrency) as UICurrency;
        if (ui != null)
        {
            ui.UpdateCurrency(true);
        }
        StartCoroutine(rouletteAnimation(value, rewardInfo, resultInfo));
    }

    /// <summary>
    /// A spin runs in this order: start sound and board animation from its first frame, a 1.5 s
    /// wait, pointer rotation, a 5.5 s wait, then the result dialog, unlocked input, the reward
    /// grant and a button refresh.
    /// </summary>
    IEnumerator rouletteAnimation(int resultValue, RewardInfo rewardInfo, RewardResultInfo resultInfo)
    {
        SoundManager.Instance.PlayFX(SoundType.UIWheelSpin, false);
        m_rouletteBoardAnimator.Play(AnimatorHash.Action, -1, 0);
        // Integer arithmetic, exact because 360 / 8 is whole: slot 3 gives 3 * 360 / 8 = 135
        // degrees. An unmatched reward (-1) gives -45 here, which is reset to 0 below.
        float angle = (resultValue * 360) / m_kRewardCount;   // m_kRewardCount는 보상품의 가지 수
        
        yield return Yielders.WaitForSeconds(1.5f);

        // An unmatched reward overwrites slot 0 both on screen and in
        // ClientDataManager.DailyRewardInfo, so the pointer at 0 degrees points at what was won.
        if (resultValue == -1)
        {
            //0번째 아이템받는걸로 세팅.
            angle = 0;
            m_dailyRewardItems[0].SetInformation(rewardInfo);
            ClientDataManager.Instance.DailyRewardInfo[0] = rewardInfo; // set last daily reward
        }

        float elapsedTime = 0.0f;
        while (elapsedTime < 1.0f)
        {
            elapsedTime += Time.deltaTime;
            m_hiddenHand.eulerAngles = new Vector3(0, 0, angle * elapsedTime);
        }

        yield return Yielders.WaitForSeconds(5.5f);
        m_dialogPanel.SetActive(true);
        
        m_buttonStart.gameObject.SetActive(true);
        m_buttonClose.interactable = true;
        UIManager.Instance.TouchEnable();
        SoundManager.Instance.PlayFX(SoundType.UIGainItem, false);

        // The grant comes after the animation, so currency and items change only when the result
        // shows; the start and ad buttons are then recomputed from the updated state.
        ClientDataManager.Instance.GiveReward(resultInfo, false);
        updateGetDailyRewardState();
        SetADButton();
    }

    /// <summary>
    /// Restores the currency bar and hides this object and the result dialog, so the next Open
    /// starts without the dialog. It then refreshes the main screen buttons and removes the popup
    /// from UIManager.
    /// </summary>
    public override void aniEventDisableObject()
    {
        base.aniEventDisableObject();

        (UIManager.Instance.GetUI(UIType.kCurrency) as UICurrency).ReturnBaseSetting();

        gameObject.SetActive(false);
        m_dialogPanel.SetActive(false);

        UIMainState uiMainState = UIManager.Instance.GetUI(UIType.kMainState) as UIMainState;
        if (uiMainState != null)
        {
            uiMainState.RefreshButtons();
        }

        UIManager.Instance.ClosePopUp(this, false);
    }

    /// <summary>
    /// While the free spin is available, both ad buttons are hidden. Otherwise either the live ad
    /// button or its disabled version shows, depending on whether ClientDataManager still allows a
    /// daily reward ad.
    /// </summary>
    public void SetADButton()
    {
        if (ClientDataManager.Instance.IsDailyRewardFree())
        {
            m_buttonADStart.gameObject.SetActive(false);
            m_buttonADStartDisabled.gameObject.SetActive(false);
        }
        else
        {
            bool canADShow = true;
            if (!ClientDataManager.Instance.CanRequestAD(ADType.kDailyReward))
            {
                canADShow = false;
            }

            if (canADShow)
            {
                m_buttonADStart.gameObject.SetActive(true);
                m_buttonADStartDisabled.gameObject.SetActive(false);
            }
            else
            {
                m_buttonADStart.gameObject.SetActive(false);
                m_buttonADStartDisabled.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// After the rewarded video, input is locked as for a normal spin and the reward is requested
    /// with the free flag set. The ad is counted only when the server call succeeds, just before
    /// the same setRewardInfo path runs.
    /// </summary>
    public void OnClickAD()
    {
        ADManager.Instance.ShowRewardBasedVideoAd("DailyReward", () =>
        {
            m_buttonClose.interactable = false;
            m_buttonADStart.gameObject.SetActive(false);
            m_buttonADStartDisabled.gameObject.SetActive(true);

            UIManager.Instance.TouchDisable();

            BPNetworkManager.Instance.GetDailyReward(true, (rewardInfo, resultInfo) =>
            {
                ClientDataManager.Instance.AddAdRequestInfo(ADType.kDailyReward);
                setRewardInfo(rewardInfo, resultInfo);
            }, (requestType, errorType) =>
            {
                m_buttonClose.interactable = true;
                m_buttonStart.gameObject.SetActive(true);
                m_buttonDisabled.gameObject.SetActive(false);
                UIManager.Instance.TouchEnable();

                Close();

                UIMessagePopUp messagePopUp = UIManager.Instance.Open(UIType.kMessagePopUp) as UIMessagePopUp;

                if (messagePopUp != null)
                    messagePopUp.SetMassegePopUp(BPMessageType.kOk, requestType, errorType, LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice"), "Cancel", "No", false,
                        () =>
                        {
                            updateGetDailyRewardState();
                        }
                        , null, null, MessageXButtonType.kOk);
            }, true);
        });
        
    }
}
