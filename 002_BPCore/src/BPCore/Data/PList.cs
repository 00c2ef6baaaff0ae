using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BPCore.Data
{
	/// <summary>
	/// An Apple property list read from XML: the top &lt;dict&gt; as key/value pairs in file order.
	/// Values are boxed int (&lt;integer&gt;), float (&lt;real&gt;), string, bool (&lt;true/&gt;,
	/// &lt;false/&gt;), List&lt;object&gt; (&lt;array&gt;) and nested PList (&lt;dict&gt;). A repeated
	/// key throws, and the indexer throws KeyNotFoundException for a missing one.
	/// </summary>
	public class PList : Dictionary<string, object>
	{
		public PList(XmlReader reader)
		{
			XElement root = XDocument.Load(reader).Root;
			load(root.Name.LocalName == "dict" ? root : root.Element("dict"));
		}

		private PList(XElement dict)
		{
			load(dict);
		}

		private void load(XElement dict)
		{
			// Children alternate: <key>, then the value element.
			using (IEnumerator<XElement> element = dict.Elements().GetEnumerator())
			{
				while (element.MoveNext())
				{
					string key = element.Current.Value;
					if (!element.MoveNext())
					{
						throw new FormatException(string.Format("plist key \"{0}\" has no value", key));
					}
					Add(key, readValue(element.Current));
				}
			}
		}

		private static object readValue(XElement element)
		{
			switch (element.Name.LocalName)
			{
				case "dict": return new PList(element);
				case "array": return element.Elements().Select(readValue).ToList();
				case "integer": return int.Parse(element.Value, CultureInfo.InvariantCulture);
				case "real": return float.Parse(element.Value, CultureInfo.InvariantCulture);
				case "string": return element.Value;
				case "true": return true;
				case "false": return false;
				default: throw new FormatException(string.Format("unsupported plist element <{0}>", element.Name.LocalName));
			}
		}
	}
}
