/*
 * Event map variants; kInvaild, spelled as written, holds the zero value.
 */
namespace BPCore.Logic
{
	public enum EventMapType
	{
		kInvaild,
		kGudeTama,
		kNormal,
		kChristmas
	}
}
