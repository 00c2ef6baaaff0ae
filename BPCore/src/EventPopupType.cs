/// <summary>
/// Types of the web event popups that the main screen lists by number; type 2 is the
/// cross-promotion popup.
/// </summary>
public static class EventPopupType
{
	public const int kCross = 2;
}
