using System;
using System.Collections.Generic;
using UnityEngine;
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// The weekly ranking of the current season: the ranked players in server order, the player's own
/// place overall and per stage, and other players' profiles.
/// </summary>
public class WeeklyRankManager : TMonoSingleton<WeeklyRankManager>
{
	private static readonly List<RankingUserInfo> m_kNoRanking = new List<RankingUserInfo>();

	/// <summary>
	/// Ranked players of the last ranking the server sent, best first; list position is the rank.
	/// </summary>
	public List<RankingUserInfo> RankingUserInfoList
	{
		get
		{
			RankingMapResultMessage rankingMapResult = ClientDataManager.Instance.RankingMapResult;
			if (rankingMapResult == null || rankingMapResult.RankingUserInfos == null)
				return m_kNoRanking;

			return rankingMapResult.RankingUserInfos;
		}
	}

	public override void Initialize()
	{
	}

	public override void Destroy()
	{
	}

	/// <summary>
	/// Zero-based place in the ranking, or -1 when the player is not ranked.
	/// </summary>
	public int GetMyRank()
	{
		return RankingUserInfoList.FindIndex(x => x.UID == ClientDataManager.Instance.UserUID);
	}

	public RankingUserInfo GetMyUserRankInfo()
	{
		return RankingUserInfoList.Find(x => x.UID == ClientDataManager.Instance.UserUID);
	}

	/// <summary>
	/// Zero-based place by the score of one stage slot (1 is the season's first stage), or -1 when
	/// the player is not ranked.
	/// </summary>
	public int GetMyRankByStage(int stageSlot)
	{
		List<RankingUserInfo> byStage = new List<RankingUserInfo>(RankingUserInfoList);
		byStage.Sort((a, b) => b.ScoreList[stageSlot - 1].CompareTo(a.ScoreList[stageSlot - 1]));
		return byStage.FindIndex(x => x.UID == ClientDataManager.Instance.UserUID);
	}

	/// <summary>
	/// Zero-based slot of a stage number in the current season's stage list, or -1.
	/// </summary>
	public int GetStageIndex(int stageNum)
	{
		RankingMapData seasonData = TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow);
		if (seasonData == null)
			return -1;

		return seasonData.rankingStageDataList.FindIndex(x => x.rankingStage == stageNum);
	}

	public void GetUserInfoData(string uid, Action<UserInfo> onResult)
	{
		UserInfoRequestMessage request = new UserInfoRequestMessage();
		request.UID = uid;

		TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);
		NetworkManager.Instance.RequestMessage<UserInfoRequestMessage, UserInfoResultMessage>(request, (result) =>
		{
			TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
			onResult(result.UserInfo);
		}, (errorType) =>
		{
			TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
			TMonoSingleton<UIManager>.Instance.OpenErrorMessage("Fail!", errorType.ToString());
		});
	}

	/// <summary>
	/// The Facebook picture of a ranked player who is a friend, or null.
	/// </summary>
	public Texture2D GetUserProfileImage(string uid)
	{
		FriendInfo friend = ClientDataManager.Instance.GetFriendsInfoList().Find(x => x.UID == uid);
		if (friend == null)
			return null;

		return TMonoSingleton<SPASSNSManager>.Instance.GetFriendTexture(friend.PlatformUID);
	}
}
