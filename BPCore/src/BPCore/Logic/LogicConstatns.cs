/*
 * Holds one shared read-only limit named for friend-info requests, set to 100.
 */
namespace BPCore.Logic
{
	public class LogicConstatns
	{
		public static readonly int kMaxFriendInfoRequest = 100;
	}
}
