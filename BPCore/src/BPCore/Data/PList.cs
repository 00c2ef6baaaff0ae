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
	/// Values are boxed int (&lt;integer&gt;), float (&lt;real&gt;), string, List&lt;object&gt;
	/// (&lt;array&gt;) and nested PList (&lt;dict&gt;). The indexer throws KeyNotFoundException for a
	/// missing key.
	/// </summary>
	public class PList : Dictionary<string, object>
	{
		public PList(XmlReader reader)
			: this(XDocument.Load(reader).Root.Element("dict"))
		{
		}

		private PList(XElement dict)
		{
			// Children alternate: <key>, then the value element.
			using (IEnumerator<XElement> element = dict.Elements().GetEnumerator())
			{
				while (element.MoveNext())
				{
					string key = element.Current.Value;
					element.MoveNext();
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
				default: throw new FormatException(string.Format("unsupported plist element <{0}>", element.Name.LocalName));
			}
		}
	}
}
