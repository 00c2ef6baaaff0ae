/*
 * A two-step popup for new users. It opens on the unlimited-heart panel, and its close button or
 * the back key switches to the cash reward panel. There, a watched rewarded video ad triggers a
 * server request. Success grants the reward, disables the ad button, shows the stage reward popup
 * and closes this one; failure opens an error message.
 */
using BPClient.Logic;
using BPProtocol;
using SimpleJSON;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;


public class UINewUserRewardPopup : UIPopupBase
{
    [SerializeField]
    GameObject m_unlimitedHeartPanel;

    [SerializeField]
    GameObject m_rewardCashPanel;

    [SerializeField]
    GameObject m_enableAdButtonGo;

    [SerializeField]
    GameObject m_disableAdButtonGo;

    public override void Dispose()
    {

    }

    public override UIType GetUIType()
    {
        return UIType.kNewUserRewardPopup;
    }

    public override void Initialize()
    {

    }
    /// <summary>
    /// After the base close, the object is also deactivated directly.
    /// </summary>
    public override void Close()
    {
        base.Close();

        this.ClosePopUp(null, false, false);
        this.gameObject.SetActive(false);
    }

    public override void Open()
    {
        base.Open();
        SetADButton(true);
        m_unlimitedHeartPanel.SetActive(true);
        m_rewardCashPanel.SetActive(false);
    }

    /// <summary>
    /// The caller's flag is overridden to disabled whenever ClientDataManager reports that no
    /// kContinue ad can be requested.
    /// </summary>
    public void SetADButton(bool isEnable)
    {
        if (!ClientDataManager.Instance.CanRequestAD(ADType.kContinue))
        {
            isEnable = false;
        }

        m_enableAdButtonGo.SetActive(isEnable);
        m_disableAdButtonGo.SetActive(!isEnable);
    }

    public void OnClickFreeJewel()
    {
        // The server request is sent only from the ad's completion callback, so the reward depends
        // on the ad finishing.
        ADManager.Instance.ShowRewardBasedVideoAd("Welcome", () => 
        {
            BPNetworkManager.Instance.SendRequestAD(ADType.kContinue, requestResult => 
            {
                //Reward!
                ClientDataManager.Instance.GiveReward(requestResult.RewardResult, false);

                //노AD!
                SetADButton(false);

                //보상 보여주기
                var popup = UIManager.Instance.Open(UIType.kStageRewardPopup) as UIStageRewardPopup;
                popup.SetInfo(requestResult.RewardResult);
                Close();
            }, errorType => 
            {
                UIManager.Instance.OpenErrorMessage(errorType.ToString(), errorType.ToString(), string.Empty);
            });
        });
    }

    public void OnClickCloseUnlimitedHeartPopup()
    {
        m_unlimitedHeartPanel.SetActive(false);
        m_rewardCashPanel.SetActive(true);
    }

    /// <summary>
    /// The first back press only switches panels; once the cash panel is showing, the base popup
    /// handles the press.
    /// </summary>
    public override bool OnBackPressed()
    {
        if (m_unlimitedHeartPanel.activeSelf)
        {
            OnClickCloseUnlimitedHeartPopup();
            return true;
        }
        else
        {
            return base.OnBackPressed();
        }
    }
}
