namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Placement values set explicitly and not consecutive, so a member's value cannot be derived
	/// from its order.
	/// </summary>
	public enum Gravity
	{
		TOP = 48,
		BOTTOM = 80,
		LEFT = 3,
		RIGHT = 5,
		CENTER_HORIZONTAL = 1
	}
}
