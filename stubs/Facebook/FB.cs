// Stand-in for the Facebook SDK's Facebook.Unity: it starts at once and no account ever signs in, so logins and shares come back cancelled and graph calls fail.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface IAppRequestResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken
		{
			get { return null; }
		}

		public string UserId { get; private set; }
		public string TokenString { get; private set; }
	}

	public static class FB
	{
		class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
		{
			public string Error { get; set; }
			public bool Cancelled { get; set; }
			public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
			public Texture2D Texture { get; set; }
		}

		static readonly Result s_cancelled = new Result { Cancelled = true };
		static readonly Result s_notLoggedIn = new Result { Error = "not logged in" };

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			// The callback runs before Init returns; the SDK calls it later, once initialisation
			// finishes.
			onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			callback(s_cancelled);
		}

		/// <summary>
		/// Query and method are never sent; every call gets the same shared failed result.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			callback(s_notLoggedIn);
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			callback(s_cancelled);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			callback(s_cancelled);
		}
	}
}
