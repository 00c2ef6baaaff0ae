// Stand-in for the Firebase SDK (app, analytics, dynamic links): dependencies are available, events are kept, no link arrives.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available
	}

	public sealed class FirebaseApp
	{
		static FirebaseApp s_defaultInstance;

		public static FirebaseApp DefaultInstance
		{
			get
			{
				if (s_defaultInstance == null)
				{
					s_defaultInstance = new FirebaseApp();
				}
				return s_defaultInstance;
			}
		}

		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			// Nothing is checked, where the SDK's task ends only after examining the device's
			// dependencies.
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public const string EventLogin = "login";

		static readonly List<string> s_loggedEvents = new List<string>();

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			lock (s_loggedEvents)
			{
				// Events stay in this list; the SDK sends them on to Analytics.
				s_loggedEvents.Add(parameters.Length == 0 ? name : name + " " + string.Join<Parameter>(" ", parameters));
			}
		}
	}

	public sealed class Parameter
	{
		readonly string m_name;
		readonly object m_value;

		public Parameter(string name, string value)
		{
			m_name = name;
			m_value = value;
		}

		public Parameter(string name, long value)
		{
			m_name = name;
			m_value = value;
		}

		public override string ToString()
		{
			return m_name + "=" + m_value;
		}
	}
}

namespace Firebase.DynamicLinks
{
	public sealed class ReceivedDynamicLinkEventArgs : EventArgs
	{
	}

	public static class DynamicLinks
	{
		public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;
	}
}
