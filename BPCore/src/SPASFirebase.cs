/*
 * Starts Firebase when this object wakes and keeps it alive across scene loads. Initialization
 * runs only after CheckAndFixDependenciesAsync reports Available. It then marks the shared isReady
 * flag, caches the default FirebaseApp, subscribes to dynamic link events and logs a login
 * analytics event. On any other status, an error is logged and nothing is subscribed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Firebase;
using Firebase.Analytics;
using Firebase.DynamicLinks;

/// <summary>
/// Firebase 초기화를 담당합니다.
/// </summary>
public class SPASFirebase : MonoBehaviour 
{
	/// <summary>
	/// Static, so it is shared by every instance of this component.
	/// </summary>
	static bool isReady; //초기화가 완료 되었는지 여부

    private const string kADTreasureBoxDisableRegion = "ad_treasurechest_disable_region";
    private const string kADTreasureBoxInappDays = "ad_treasurechest_inapp_days";

	private void Awake()
	{
        DontDestroyOnLoad(this);
		Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
		{
			var dependencyStatus = task.Result;
			if (dependencyStatus == Firebase.DependencyStatus.Available)
			{
				Initialize();
			}
			else
			{
                UnityEngine.Debug.LogError(String.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
				isReady = false;
			}
		});
	}

	private void Initialize()
	{
		isReady = true;
		firebaseInstance = FirebaseApp.DefaultInstance;
        DynamicLinks.DynamicLinkReceived += OnDynamicLink;
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
	}

    private void OnDynamicLink(object sender, EventArgs args)
    {
        // The "as" cast yields null if the event arguments are of another type.
        var dynamicLinkEventArgs = args as ReceivedDynamicLinkEventArgs;
    }

	private static FirebaseApp firebaseInstance = null;
}
