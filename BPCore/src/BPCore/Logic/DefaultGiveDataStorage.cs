/*
 * Loads the DefaultGive plist as one DefaultGiveData object rather than a keyed dictionary. All
 * field parsing is left to DefaultGiveData.LoadFromPlist, and the property returns the last loaded
 * result.
 */
using BPCore.Data;

namespace BPCore.Logic
{
	public class DefaultGiveDataStorage : LogicDataStorageBase
	{
		private static readonly string m_kPlistFileName = "DefaultGive";
		private DefaultGiveData m_defaultGiveData;

		public DefaultGiveDataStorage(string path, bool useLocalData = false)
		{
			setDataType(useLocalData);
			if (m_useLocalData == true)
			{
				Load(path + m_kPlistFileName);
			}
			else
			{
				Load(m_kPlistFileName);
			}
		}

		public DefaultGiveData DefaultGiveData
		{
			get
			{
				return m_defaultGiveData;
			}
		}

		public override void Load(PList plist)
		{
			m_defaultGiveData = DefaultGiveData.LoadFromPlist(plist);
		}
	}
}
