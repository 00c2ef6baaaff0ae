/*
 * Wraps the Google Mobile Ads plugin for two ad kinds, a rewarded video and an interstitial, and
 * requests both when Start runs. A rewarded show stores the caller's success action. That action
 * runs once, and only when three flags agree: the reward event fired, the ad closed, and the app
 * is in the foreground. The reward, close and pause callbacks each retry that check, so the order
 * they arrive in does not matter. Interstitials go through checkInterstitial, which needs enough
 * counted plays, at least a minute since the last attempt, and the ad-removal and stage checks
 * before ShowInterstitial shows a loaded ad.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using PelbeLor.Library;

// AdMob
public class ADManager : TMonoSingleton<ADManager>
{
    #region private constants
    const string AdMobAppID = "ca-app-pub-0000000000000000~0000000000";

    const string AdMobUnitID_RewardVideo = "ca-app-pub-0000000000000000/0000000000";

    const string AdMobUnitID_Interstitial = "ca-app-pub-0000000000000000/1111111111";

    /// <summary>
    /// Stage threshold for checkInterstitial; with 0, any LastClearedStage of 0 or more passes that
    /// check.
    /// </summary>
    const int m_kNoAdLevel = 0;
    #endregion

    /// <summary>
    /// Success callback stored by ShowRewardBasedVideoAd; StartRewardAction clears it after
    /// invoking it, so one show pays out at most once.
    /// </summary>
    Action m_rewardActionOnSuccess;

    bool m_IsAdRemoved = false;
    public bool IsAdRemoved
    {
        get { return m_IsAdRemoved; }
        set { m_IsAdRemoved = value; }
    }

    /// <summary>
    /// checkInterstitial shows nothing while this is true.
    /// </summary>
    public bool IsAlreadyShowAD = false;

    /// <summary>
    /// Plays counted by callers; checkInterstitial needs this to reach m_showAbleADCount (3) and
    /// resets it to 0 when it tries to show an ad.
    /// </summary>
    public int PlayADCount = 0;
    int m_showAbleADCount = 3;

    /// <summary>
    /// Time of the last interstitial attempt. Start seeds it, so the first interstitial cannot come
    /// sooner than a minute after launch.
    /// </summary>
    DateTime m_adShownTime;
    public override void Destroy()
    { }

    public override void Initialize()
    { }

    void Start()
    {
        // Asks the plugin to pause the Unity app on iOS while a full-screen ad is displayed.
        MobileAds.SetiOSAppPauseOnBackground(true);

        MobileAds.Initialize(AdMobAppID);

        InitRewardVideoAd();
        InitInterstitialAd();

        m_adShownTime = DateTime.UtcNow;
    }

    /// <summary>
    /// Builds a request with no targeting options; every load call gets a fresh one.
    /// </summary>
    AdRequest MakeAdRequest()
    {
        AdRequest request = new AdRequest.Builder()
                      .Build();

        return request;
    }

    #region RewardedAd
    RewardBasedVideoAd rewardBasedVideo;

    void InitRewardVideoAd()
    {
        // RewardBasedVideoAd is a plugin singleton, so the handlers below are attached to the
        // shared instance.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Add event handlers for the events of interest.
        //Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        //Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += SCBRewardBasedVideoRewarded;

        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        rewardBasedVideo.LoadAd(MakeAdRequest(), AdMobUnitID_RewardVideo);
    }

    void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Loads the next video right away so a later CanShowRewardBasedVideoAd can succeed, then
        // marks the ad closed and tries to pay out.
        rewardBasedVideo.LoadAd(MakeAdRequest(), AdMobUnitID_RewardVideo);

        m_isRewardBasedVideoClosed = true;
        StartRewardAction();
    }

    void SCBRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward can come before or after the close event; StartRewardAction acts only once
        // both flags are set.
        m_isRewardBasedVideoRewarded = true;
        StartRewardAction();
    }
    void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    { 
    }

    void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    // Returns true if the rewarded video ad is loaded.
    // If it's not ready, it will ask for load again.
    public bool CanShowRewardBasedVideoAd()
    {
        bool loaded = rewardBasedVideo.IsLoaded();
        if (loaded == false)
            rewardBasedVideo.LoadAd(MakeAdRequest(), AdMobUnitID_RewardVideo);

        return loaded;
    }

    bool m_isRewardBasedVideoClosed;
    bool m_isRewardBasedVideoRewarded;

    /// <summary>
    /// If no video is loaded, this shows a toast text from the string table, and
    /// CanShowRewardBasedVideoAd has already asked for another load. Otherwise it stores onSuccess
    /// and shows the video.
    /// </summary>
    public void ShowRewardBasedVideoAd(string placementName, Action onSuccess)
    {
        // Both flags are cleared first so events left over from an earlier show cannot complete
        // this one.
        m_isRewardBasedVideoClosed = false;
        m_isRewardBasedVideoRewarded = false;

        bool isReady = CanShowRewardBasedVideoAd();
        if (isReady == false)
        {
            UIManager manager = UIManager.Instance;
            LogicDataManager logicManager = LogicDataManager.Instance;
            manager.ShowToastMessage(logicManager.StringBagStorage.GetString("error.message.adnotready"));
        }

        else
        {
            m_isRewardBasedVideoRewarded = false;
            m_rewardActionOnSuccess = onSuccess;

            rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// Pays out only when rewarded, foreground and closed all hold, then clears the flags. Example:
    /// the reward arrives while the app is paused and the close comes next; both calls stop at the
    /// foreground check, and OnApplicationPause(false) later finds all three true and runs the
    /// action.
    /// </summary>
    void StartRewardAction()
    {
        if (m_isRewardBasedVideoRewarded == false)
            return;

        if (m_isForeground == false)
            return;

        if (m_isRewardBasedVideoClosed == false)
            return;

        if (m_rewardActionOnSuccess != null)
        {
            m_rewardActionOnSuccess();
            m_rewardActionOnSuccess = null;
        }

        m_isRewardBasedVideoRewarded = false;
        m_isRewardBasedVideoClosed = false;
    }

    bool m_isForeground = true;
    /// <summary>
    /// Unity calls this on pause and on resume; resuming retries a reward that was held back while
    /// the app was in the background.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        this.m_isForeground = !pauseStatus;
        StartRewardAction();
    }
    #endregion

    #region Interstitial
    InterstitialAd interstitial;

    public bool ShowedInterstitialAd;
    /// <summary>
    /// Destroys any previous InterstitialAd and builds a new one with its handlers attached, so
    /// each shown interstitial is replaced, not reloaded.
    /// </summary>
    void InitInterstitialAd()
    {
        if (interstitial != null)
            interstitial.Destroy();

        string adUnitID = AdMobUnitID_Interstitial;

        interstitial = new InterstitialAd(adUnitID);
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnInterstitialAdLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnInterstitialAdFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleOnInterstitialAdOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleOnInterstitialAdClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleOnInterstitialAdLeavingApplication;


        interstitial.LoadAd(MakeAdRequest());
    }

    void HandleOnInterstitialAdLeavingApplication(object sender, EventArgs args)
    { }

    /// <summary>
    /// Closing recreates and reloads the interstitial for the next show.
    /// </summary>
    void HandleOnInterstitialAdClosed(object sender, EventArgs args)
    {
        InitInterstitialAd();
    }

    void HandleOnInterstitialAdOpened(object sender, EventArgs args)
    { }

    /// <summary>
    /// A failed load is requested again at once.
    /// </summary>
    void HandleOnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        interstitial.LoadAd(MakeAdRequest());
    }

    void HandleOnInterstitialAdLoaded(object sender, EventArgs args)
    {
        isInterstitialLoaded = true;
    }

    /// <summary>
    /// Set by the loaded event and cleared on show, so each loaded interstitial is shown once.
    /// </summary>
    bool isInterstitialLoaded = false;
    public void ShowInterstitial(string placementName)
    {
        if (this.IsAdRemoved)
            return;

        if (isInterstitialLoaded == false)
        {
            return;
        }

        ShowedInterstitialAd = true;
        interstitial.Show();

        isInterstitialLoaded = false;
    }
    #endregion

    /// <summary>
    /// Example: PlayADCount is 3, the last attempt was 61 seconds ago and ads are not removed; the
    /// timestamp and counter reset and ShowInterstitial runs. They reset even if ShowInterstitial
    /// then returns because no interstitial is loaded.
    /// </summary>
    public void checkInterstitial()
    {
        if (ClientDataManager.Instance.LastClearedStage < m_kNoAdLevel)
            return;

        if (ClientDataManager.Instance.IsInterstitalEnabled() == false)
            return;

        if (this.IsAdRemoved)
            return;

        if (IsAlreadyShowAD == false && PlayADCount >= m_showAbleADCount && DateTime.UtcNow > m_adShownTime.AddMinutes(1))
        {
            m_adShownTime = DateTime.UtcNow;

            PlayADCount = 0;
            ADManager.Instance.ShowInterstitial(placementName: "Level_Complete");
        }
    }
}
