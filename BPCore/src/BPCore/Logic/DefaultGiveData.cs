/*
 * Holds the starting grant of gold, cash, life, character slots, items and characters, read from a
 * PList by LoadFromPlist. The four scalar keys are unboxed directly. The "item" and "character"
 * sub-dictionaries have their string keys parsed into int ids, each mapped to a count.
 */
using BPCore.Data;
using System.Collections.Generic;

namespace BPCore.Logic
{
	public class DefaultGiveData
	{
		#region properties(serializable)

		public int gold { get; set; }

		public int cash { get; set; }

		public int life { get; set; }

		public int characterSlot { get; set; }

		public Dictionary<int, int> item { get; set; }

		public Dictionary<int, int> character { get; set; }

		#endregion


		public DefaultGiveData()
		{
		}

		public static DefaultGiveData LoadFromPlist(BPCore.Data.PList plist)
		{
			DefaultGiveData result = new DefaultGiveData
			{
				gold = (int)plist["gold"],
				cash = (int)plist["cash"],
				life = (int)plist["life"],
				characterSlot = (int)plist["characterSlot"]
			};
			result.item = new Dictionary<int, int>();
			result.character = new Dictionary<int, int>();

			// Keys must be numeric strings, and a duplicate id after parsing makes Dictionary.Add
			// throw.
			foreach (KeyValuePair<string, object> item in (PList)plist["item"])
			{
				result.item.Add(int.Parse(item.Key), (int)item.Value);
			}

			foreach (KeyValuePair<string, object> item in (PList)plist["character"])
			{
				result.character.Add(int.Parse(item.Key), (int)item.Value);
			}

			return result;
		}
	}
}
