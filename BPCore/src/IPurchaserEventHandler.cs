/// <summary>
/// Defines notification permission states and a constant achievement identifier.
/// </summary>
public enum OSNotificationPermission
{
    NotDetermined = 0,
    Denied,
    Authorized
}

public static class GPGSIds
{
    public const string achievement_send = "ACHIEVEMENT_ID_PLACEHOLDER";
}
