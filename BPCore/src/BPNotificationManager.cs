using PelbeLor.Library;

/// <summary>
/// Clears the device's local notifications and badge when the game starts and whenever it comes
/// back to the foreground.
/// </summary>
public class BPNotificationManager : TMonoSingleton<BPNotificationManager>
{
	public override void Initialize()
	{
		clearNotifications();
	}

	public override void Destroy()
	{
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
			clearNotifications();
	}

	private void clearNotifications()
	{
		LocalNotification.CancelAllNotifications();
		LocalNotification.ClearBadgeCount();
	}
}
