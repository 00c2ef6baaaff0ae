using System.Collections.Generic;
using UnityEngine;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// Popup that sends a heart to every friend who has not had one yet, or asks every friend for one.
/// </summary>
public class UIHeart : UIPopupBase
{
	private Animator m_animator;
	private bool m_isAsk;
	private List<FriendInfo> m_targetFriends = new List<FriendInfo>();

	public override void Initialize()
	{
		m_animator = GetComponent<Animator>();
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kHeart;
	}

	public override void Open()
	{
		base.Open();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
	}

	public override void Close()
	{
		ClosePopUp(m_animator);
	}

	/// <summary>
	/// With isAsk every friend is asked; otherwise the friends already sent a heart are left out.
	/// </summary>
	public void SetInfo(bool isAsk)
	{
		m_isAsk = isAsk;
		m_targetFriends.Clear();

		foreach (FriendInfo friend in ClientDataManager.Instance.GetFriendsInfoList())
		{
			if (isAsk || ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Find(x => x.UID == friend.UID) == null)
				m_targetFriends.Add(friend);
		}
	}

	public void OnClickOk()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		if (m_targetFriends.Count == 0)
		{
			Close();
			return;
		}

		var stringBag = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage;
		string title = stringBag.GetString("common.game.title");
		List<string> platformUIDs = m_targetFriends.ConvertAll(x => x.PlatformUID);

		if (m_isAsk)
		{
			TMonoSingleton<SPASSNSManager>.Instance.AppReqeust(stringBag.GetString("common.facebook.askheart"), platformUIDs, title, Close);
		}
		else
		{
			// The server records the hearts only after Facebook has delivered the requests.
			List<string> uids = m_targetFriends.ConvertAll(x => x.UID);
			string message = string.Format(stringBag.GetString("common.facebook.sendheart"), TMonoSingleton<SPASSNSManager>.Instance.MyName);
			TMonoSingleton<SPASSNSManager>.Instance.AppReqeust(message, platformUIDs, title, () =>
			{
				TMonoSingleton<BPNetworkManager>.Instance.SendPlatformLife(uids, Close);
			});
		}
	}
}
