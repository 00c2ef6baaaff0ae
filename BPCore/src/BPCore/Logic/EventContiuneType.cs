/*
 * Whether an event permits continuing, with kInvalid holding the zero default.
 */
namespace BPCore.Logic
{
	public enum EventContiuneType
	{
		kInvalid,
		kNotAllowContinue,
		kAllowContinue
	}
}
