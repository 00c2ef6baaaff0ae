/*
 * Contract for objects that load logic data from a path string.
 */
namespace BPCore.Logic
{
	public interface ILogicDataStorage
	{
		void Load(string path);
	}
}
