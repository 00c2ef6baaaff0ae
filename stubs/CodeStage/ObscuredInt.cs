// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredInt: a plain int holder, no encoding.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt
	{
		/// <summary>
		/// Unlike the toolkit's type, nothing here watches the value for outside changes, so no
		/// cheat detection fires.
		/// </summary>
		int m_value;

		ObscuredInt(int value)
		{
			m_value = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.m_value;
		}

		public static ObscuredInt operator ++(ObscuredInt input)
		{
			return new ObscuredInt(input.m_value + 1);
		}

		public override string ToString()
		{
			return m_value.ToString();
		}
	}
}
