using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// Facebook sign-in: the player's own id, name and picture, the friends who play the game, app
/// requests for sending hearts and feed shares.
/// </summary>
public class SPASSNSManager : TMonoSingleton<SPASSNSManager>
{
	private static readonly string[] m_kReadPermissions = { "public_profile", "user_friends" };
	private const string m_kMyInfoQuery = "/me?fields=id,name";
	private const string m_kFriendsQuery = "/me/friends?fields=id,name&limit=500";
	private const string m_kPictureQuery = "/{0}/picture?type=square&width=128&height=128";

	private bool m_isFBInitialized;
	private string m_myName;
	private Texture2D m_myPicture;
	private Dictionary<string, FBUserInfos> m_friendsInfoDict = new Dictionary<string, FBUserInfos>();

	#region getter
	public bool IsFBInitialized
	{
		get { return m_isFBInitialized; }
	}

	public bool IsLogin
	{
		get { return m_isFBInitialized && FB.IsLoggedIn; }
	}

	public string MyUserId
	{
		get { return Facebook.Unity.AccessToken.CurrentAccessToken.UserId; }
	}

	public string AccessToken
	{
		get { return Facebook.Unity.AccessToken.CurrentAccessToken.TokenString; }
	}

	public string MyName
	{
		get { return m_myName; }
	}

	public Texture2D MyPicture
	{
		get { return m_myPicture; }
	}

	/// <summary>
	/// Friends who also play, keyed by their Facebook id.
	/// </summary>
	public Dictionary<string, FBUserInfos> FriendsInfoDict
	{
		get { return m_friendsInfoDict; }
	}
	#endregion

	public override void Initialize()
	{
		// The callback means the SDK has finished starting, whether or not a player is signed in.
		FB.Init(() =>
		{
			m_isFBInitialized = true;
		});
	}

	public override void Destroy()
	{
	}

	public void Login(Action onSuccess, Action onFail)
	{
		FB.LogInWithReadPermissions(m_kReadPermissions, (ILoginResult result) =>
		{
			if (!isSucceeded(result) || !FB.IsLoggedIn)
			{
				onFail();
				return;
			}

			loadMyInfo(onSuccess);
		});
	}

	/// <summary>
	/// Rebuilds the friend list; the pictures arrive afterwards, one request per friend.
	/// </summary>
	public void GetUserFriendsInfo(Action onDone)
	{
		FB.API(m_kFriendsQuery, HttpMethod.GET, (IGraphResult result) =>
		{
			m_friendsInfoDict.Clear();
			if (isSucceeded(result))
			{
				foreach (object friend in (List<object>)result.ResultDictionary["data"])
				{
					var friendDict = (Dictionary<string, object>)friend;
					FBUserInfos info = new FBUserInfos();
					info.UserFbID = (string)friendDict["id"];
					info.UserName = (string)friendDict["name"];
					m_friendsInfoDict[info.UserFbID] = info;
					loadFriendPicture(info.UserFbID);
				}
			}

			onDone();
		});
	}

	public Texture2D GetFriendTexture(string fbID)
	{
		FBUserInfos info;
		if (m_friendsInfoDict.TryGetValue(fbID, out info))
			return info.texture;

		return null;
	}

	/// <summary>
	/// Sends a Facebook app request to the given friends; onSuccess runs only when it was sent.
	/// </summary>
	public void AppReqeust(string message, List<string> toFbIDs, string title, Action onSuccess)
	{
		FB.AppRequest(message, toFbIDs, null, null, null, string.Empty, title, (IAppRequestResult result) =>
		{
			if (isSucceeded(result))
				onSuccess();
		});
	}

	public void FeedShare(string title, string content, FriendInfo destUserInfo, Action onSuccess)
	{
		FB.FeedShare(destUserInfo.PlatformUID, null, title, string.Empty, content, null, string.Empty, (IShareResult result) =>
		{
			if (isSucceeded(result))
				onSuccess();
		});
	}

	private void loadMyInfo(Action onDone)
	{
		FB.API(m_kMyInfoQuery, HttpMethod.GET, (IGraphResult result) =>
		{
			if (isSucceeded(result))
				m_myName = (string)result.ResultDictionary["name"];

			FB.API(string.Format(m_kPictureQuery, "me"), HttpMethod.GET, (IGraphResult pictureResult) =>
			{
				if (isSucceeded(pictureResult))
					m_myPicture = pictureResult.Texture;

				onDone();
			});
		});
	}

	private void loadFriendPicture(string fbID)
	{
		FB.API(string.Format(m_kPictureQuery, fbID), HttpMethod.GET, (IGraphResult result) =>
		{
			FBUserInfos info;
			if (isSucceeded(result) && m_friendsInfoDict.TryGetValue(fbID, out info))
			{
				info.texture = result.Texture;
				m_friendsInfoDict[fbID] = info;
			}
		});
	}

	private bool isSucceeded(IResult result)
	{
		return string.IsNullOrEmpty(result.Error) && !result.Cancelled;
	}
}
