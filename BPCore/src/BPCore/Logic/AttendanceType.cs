/*
 * Attendance kinds; kInvalid is zero, so a default-initialized field reads as kInvalid.
 */
namespace BPCore.Logic
{
	public enum AttendanceType
	{
		kInvalid,
		kNewUser,
		kNormal,
		kEvent
	}
}
