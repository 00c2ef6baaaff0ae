using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The star (medal) ranking of the player and their friends on the main screen, one row per
/// entry in the order given. Rows are kept and reused when the list is set again.
/// </summary>
public class UIMedalRankList : MonoBehaviour
{
	[SerializeField]
	private UIRankUser m_rankUserPrefab = null;

	[SerializeField]
	private Transform m_contents = null;

	private List<UIRankUser> m_rankUsers = new List<UIRankUser>();

	/// <summary>
	/// The entry without a FriendInfo is the player's own.
	/// </summary>
	public void SetScrollListData(List<UIMedalRankData> medalDataList)
	{
		for (int i = 0; i < medalDataList.Count; i++)
		{
			if (m_rankUsers.Count <= i)
			{
				UIRankUser rankUser = Instantiate(m_rankUserPrefab);
				rankUser.transform.SetParent(m_contents, false);
				rankUser.Initialize();
				m_rankUsers.Add(rankUser);
			}

			UIMedalRankData data = medalDataList[i];
			m_rankUsers[i].gameObject.SetActive(true);
			m_rankUsers[i].SetUserInfo(i + 1, data.UserName, data.StarScore, data.FriendInfo == null, data.UserTexture as Texture2D);
		}

		for (int i = medalDataList.Count; i < m_rankUsers.Count; i++)
		{
			m_rankUsers[i].gameObject.SetActive(false);
		}
	}
}
