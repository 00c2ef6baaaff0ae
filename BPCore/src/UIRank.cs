/*
 * Ranking panel that lists players' scores for the current stage in a horizontal scroll view.
 * Initialize builds a pool of 7 row objects. Open hides every row and shows a loading image unless
 * no server is in use. SetCurrentStage asks ClientDataManager for the current stage's score list.
 * ShowCurrentRank fills rows from that list, growing the pool as needed. It marks the local
 * player's row and uses friend names and pictures when the friend list is available, then hides
 * the leftover rows and scrolls toward the player.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using PelbeLor.Library;

public class UIRank : UIBase
{
	/// <summary>
	/// Pool of rows, reused across calls; it grows but is never trimmed.
	/// </summary>
	List<UIRankUser> m_currentRankList;
	Transform m_contentTrans;

	const int m_kBaseRankUserNum = 7;

	ScrollRect m_rankScrollRect;
	GameObject m_loadingImage;

	public override void Initialize()
	{
		m_currentRankList = new List<UIRankUser>();
		m_contentTrans = transform.Find("PanelBack/RankScrollRect/ViewPort/Content");
		m_rankScrollRect = transform.Find("PanelBack/RankScrollRect").GetComponent<ScrollRect>();
		m_loadingImage = transform.Find("ImgLoading").gameObject;

		for (int i = 0; i < m_kBaseRankUserNum; i++)
		{
			createRankUser();
		}

		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(transform);
	}

	public override UIType GetUIType()
	{
		return UIType.kRank;
	}

	public override void Dispose()
	{

	}

	public override void Close()
	{
		for (int i = 0; i < m_currentRankList.Count; i++)
		{
			m_currentRankList[i].gameObject.SetActive(false);
		}

		gameObject.SetActive(false);
	}

	public override void Open()
	{
		if (gameObject.activeSelf == false)
		{
			for (int i = 0; i < m_currentRankList.Count; i++)
			{
				m_currentRankList[i].gameObject.SetActive(false);
			}

			gameObject.SetActive(true);

			if (!TMonoSingleton<BPNetworkManager>.Instance.IsNoneServer)
			{
				m_loadingImage.SetActive(true);
			}
		}
	}

	public void SetCurrentStage()
	{
		// If the panel closed while waiting, the request is skipped and the loading image is
		// hidden.
		if (gameObject.activeSelf == false)
		{
			m_loadingImage.SetActive(false);
			return;
		}
		ClientDataManager.Instance.SetStageScoreList(TMonoSingleton<StageManager>.Instance.CurrentStageNum);
	}

	public void ShowCurrentRank(List<BPProtocol.ScoreInfo> scoreList)
	{
		Texture2D myTexture = null;

		if (scoreList != null)
		{
			// For example, 10 scores with 7 pooled rows creates 3 new rows; fewer scores than rows
			// creates none.
			int createUserNum = scoreList.Count - m_currentRankList.Count;
			int myRankNum = 0;

			if (createUserNum > 0)
			{
				for (int i = 0; i < createUserNum; i++)
				{
					createRankUser();
				}
			}

			bool myRank;
			long rank;
			for (int i = 0; i < scoreList.Count; i++)
			{
				// Rank comes from the list position, so the list must already be sorted best
				// first.
				rank = i + 1;
				myRank = false;
				string name = scoreList[i].UID;

				myTexture = null;

				// The local player's row is labelled with the localized "me" string instead of a
				// UID.
				if (ClientDataManager.Instance.UserUID.Equals(scoreList[i].UID))
				{
					myRank = true;
					myRankNum = i;
					name = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.me");
				}

				var friendInfoList = ClientDataManager.Instance.GetFriendsInfoList();
				if (friendInfoList != null)
				{
					var findResult = friendInfoList.Find(x => x.UID == scoreList[i].UID);

					// Pictures and friend names are set only when the friend list exists;
					// otherwise rows show the UID and the default picture.
					if (myRank) {
						myTexture = ClientDataManager.Instance.getMyTexture();
					} else if (findResult != null) {
						myTexture = ClientDataManager.Instance.GetFriendTexture(findResult);
						name = ClientDataManager.Instance.GetFriendName(findResult);
					}
				}

				m_currentRankList[i].SetUserInfo(rank, name, scoreList[i].Score, myRank, myTexture);
				m_currentRankList[i].gameObject.SetActive(true);
			}

			// Hides pooled rows left over from a longer previous list.
			for (int i = scoreList.Count; i < m_currentRankList.Count; i++)
			{
				m_currentRankList[i].gameObject.SetActive(false);
			}

			// Scrolls so the player's row is in view, e.g. rank index 3 of 7 gives 3/6 = 0.5. A
			// single entry stays at the start.
			StartCoroutine(setkScrollRectPosition(scoreList.Count > 1 ? (float)myRankNum / (float)(scoreList.Count - 1) : 0f));
		}

		// The loading image is hidden even when the score list is null.
		m_loadingImage.SetActive(false);
	}

	IEnumerator setkScrollRectPosition(float value)
	{
		// Waits a frame so the layout has sized the content before the position is set.
		yield return Yielders.EndOfFrame;
		m_rankScrollRect.horizontalNormalizedPosition = value;
	}

	void createRankUser()
	{
		GameObject go = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>("Prefabs/UI/UIRankUser"));
		// Parented without keeping world position so the row takes the content's layout.
		go.transform.SetParent(m_contentTrans, false);
		go.transform.localScale = Vector3.one;
		go.SetActive(false);
		UIRankUser rankUser = go.GetComponent<UIRankUser>();
		rankUser.Initialize();
		m_currentRankList.Add(rankUser);
	}

	public override bool OnBackPressed()
	{
		return false;
	}
}
