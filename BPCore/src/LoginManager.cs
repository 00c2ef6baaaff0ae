/*
 * Runs the start-up login sequence as a coroutine, then decides whether to link the Facebook
 * session before showing the login screen. LoginCheck waits for the game server login, lets a
 * guest-Facebook session end for up to five seconds, and waits for the Facebook SDK to initialize.
 * checkSNSLogin either opens the login UI at once or starts an SNS login whose callbacks lead to
 * snsLoginSuccess. Every path ends in openLoginUI, which acts only while the login scene is
 * current.
 */
using System.Collections;
using PelbeLor.Library;
using BPClient.Logic;
using BPProtocol;
using UnityEngine;

public class LoginManager : TMonoSingleton<LoginManager>
{
    #region Public Methods
    public bool isFirstLogin;
    public LoginManager()
    {
    }

    public override void Initialize()
    {
    }

    public override void Destroy()
    {
    }
    #endregion
    #region Login
    /// <summary>
    /// Must be started as a coroutine. The loading screen is hidden as soon as checkSNSLogin
    /// returns, even while its SNS login callbacks are still pending; the success callback turns it
    /// back on.
    /// </summary>
    public IEnumerator LoginCheck()
    {
        float time = 0;

        while (PelbeLor.Library.TMonoSingleton<BPNetworkManager>.Instance.IsLoggedIn == false)
        {
            yield return null;
        }
        if (TMonoSingleton<BPNetworkManager>.Instance.IsGuestFacebookLogin)
        {
            time = 0;

            // Counts frame time, so this stops when the SNS session reports logged out or after
            // just over 5 seconds, whichever comes first.
            while (PelbeLor.Library.TMonoSingleton<SPASSNSManager>.Instance.IsLogin == true)
            {
                time += Time.deltaTime;

                if (time > 5f)
                    break;

                yield return null;
            }
            TMonoSingleton<BPNetworkManager>.Instance.IsGuestFacebookLogin = false;
        }

        while (PelbeLor.Library.TMonoSingleton<SPASSNSManager>.Instance.IsFBInitialized == false)
        {
            yield return null;
        }


        checkSNSLogin();


        TMonoSingleton<UIManager>.Instance.OnLoadingActive(false, false);
    }

    /// <summary>
    /// With no SNS login, or with IsNoneServer set, the login UI opens at once. Otherwise the SNS
    /// login runs, and on failure the UI opens and the loading screen is hidden.
    /// </summary>
    private void checkSNSLogin()
    {
        if (!SPASSNSManager.Instance.IsLogin)
        {
            openLoginUI();
            return;
        }
        else
        {
            if (BPNetworkManager.Instance.IsNoneServer)
            {
                openLoginUI();
                return;
            }

            SPASSNSManager.Instance.Login(() =>
            {
                TMonoSingleton<UIManager>.Instance.OnLoadingActive(true, false);

                // A friend list that is already cached is reused; only an empty or null list
                // triggers a new fetch.
                if (SPASSNSManager.Instance.FriendsInfoDict != null && SPASSNSManager.Instance.FriendsInfoDict.Count > 0)
                    snsLoginSuccess();
                else
                {
                    SPASSNSManager.Instance.GetUserFriendsInfo(() => { snsLoginSuccess(); });
                }
            }, () =>
            {
                openLoginUI();

                TMonoSingleton<UIManager>.Instance.OnLoadingActive(false, false);
            });
        }
    }




    /// <summary>
    /// Collects every friend id except the player's own, registers the Facebook user id and token
    /// with the network manager, and fetches platform info for those friends before opening the
    /// login UI.
    /// </summary>
    private void snsLoginSuccess()
    {
        var friendsIds = new System.Collections.Generic.List<string>();
        foreach (var friendInfo in SPASSNSManager.Instance.FriendsInfoDict)
        {
            if (SPASSNSManager.Instance.MyUserId.Equals(friendInfo.Key) == false)
                friendsIds.Add(friendInfo.Key);
        }
        //페이스북과연결
        TMonoSingleton<BPNetworkManager>.Instance.SetFacebookLogin(SPASSNSManager.Instance.MyUserId, SPASSNSManager.Instance.AccessToken);

        if (friendsIds != null && friendsIds.Count > 0)
        {
            TMonoSingleton<BPNetworkManager>.Instance.GetPlatformFriendsInfo(friendsIds, () =>
            {
                openLoginUI();
            });
        }
        else
        {
            openLoginUI();
        }
    }

    /// <summary>
    /// A callback that arrives after the scene has changed does nothing here.
    /// </summary>
    private void openLoginUI()
    {
        if (SceneManager.Instance.CurrentScene == SceneType.kLogin)
            UIManager.Instance.Open(UIType.kLoginBase, 0);
    }
    #endregion
}
