// Stand-in for the OneSignal push SDK: keeps the tags it is sent and hands them back to GetTags.
using System.Collections.Generic;

public class OneSignal
{
	public delegate void TagsReceived(Dictionary<string, object> tags);

	static readonly Dictionary<string, object> s_tags = new Dictionary<string, object>();

	public static void SendTag(string tagName, string tagValue)
	{
		s_tags[tagName] = tagValue;
	}

	public static void GetTags(TagsReceived inTagsReceivedDelegate)
	{
		inTagsReceivedDelegate(new Dictionary<string, object>(s_tags));
	}
}
