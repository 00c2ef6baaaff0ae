// Stand-in for the game's server: the one account it keeps in memory and its answer to each request, priced and rewarded from the game's own data tables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BPProtocol;

namespace BPGameServer
{
	public class GameAccount
	{
		public static readonly Dictionary<MessageType, Type> RequestTypes = new Dictionary<MessageType, Type>
		{
			{ MessageType.kUserJoinRequest, typeof(UserJoinRequestMessage) },
			{ MessageType.kUserLoginRequest, typeof(UserLoginRequestMessage) },
			{ MessageType.kUserReloginRequest, typeof(UserReloginRequestMessage) },
			{ MessageType.kUserSetProfileRequest, typeof(UserSetProfileRequestMessage) },
			{ MessageType.kUserInfoRequest, typeof(UserInfoRequestMessage) },
			{ MessageType.kStageEnterRequest, typeof(StageEnterRequestMessage) },
			{ MessageType.kStageClearRequest, typeof(StageClearRequestMessage) },
			{ MessageType.kStageContinueRequest, typeof(StageContinueRequestMessage) },
			{ MessageType.kChapterRewardRequest, typeof(ChapterRewardRequest) },
			{ MessageType.kRankingFriendsRequest, typeof(RankingFriendsRequestMessage) },
			{ MessageType.kPlatformJoinRequest, typeof(PlatformJoinRequestMessage) },
			{ MessageType.kPlatformFriendInfoRequest, typeof(PlatformFriendInfoRequestMessage) },
			{ MessageType.kPlatformLoadAccountRequest, typeof(PlatformLoadAccountRequestMessage) },
			{ MessageType.kPlatformSendLifeRequest, typeof(PlatformSendLifeRequestMessage) },
			{ MessageType.kCharacterGachaBuyRequest, typeof(CharacterGachaBuyRequest) },
			{ MessageType.kCharacterChangeRequest, typeof(CharacterChangeRequest) },
			{ MessageType.kCharacterCombineRequest, typeof(CharacterCombineRequest) },
			{ MessageType.kPostReceiveRequest, typeof(PostReceiveRequestMessage) },
			{ MessageType.kPostDataRequest, typeof(PostDataRequestMessage) },
			{ MessageType.kCharacterSlotAddRequest, typeof(CharacterSlotAddRequest) },
			{ MessageType.kCharacterLevelUpRequest, typeof(CharacterLevelUpRequest) },
			{ MessageType.kCharacterSellRequest, typeof(CharacterSellRequest) },
			{ MessageType.kDailyRewardClaimRequest, typeof(DailyRewardClaimRequest) },
			{ MessageType.kDailyRewardRefreshRequest, typeof(DailyRewardRefreshRequest) },
			{ MessageType.kCharacterCollectionCompleteRequest, typeof(CharacterCollectionCompleteRequest) },
			{ MessageType.kStoreStockBuyRequest, typeof(StoreStockBuyRequestMessage) },
			{ MessageType.kAchievementRewardRequest, typeof(AchievementRewardRequest) },
			{ MessageType.kMissionRewardRequest, typeof(MissionRewardRequest) },
			{ MessageType.kMissionInfoRequest, typeof(MissionInfoRequest) },
			{ MessageType.kShareRewardRequest, typeof(ShareRewardRequest) },
			{ MessageType.kAttendanceRewardRequest, typeof(AttendanceRewardRequest) },
			{ MessageType.kRankingMapRequest, typeof(RankingMapRequestMessage) },
			{ MessageType.kADRequest, typeof(ADRequest) },
		};

		private const int m_kMissionCount = 3;
		private const int m_kRouletteCount = 8;

		public string ID;
		/// <summary>
		/// The player's whole state, in the shape login sends it; null until the account joins.
		/// </summary>
		public UserLoginResultMessage User;
		public TimeSpan SessionLifetime = TimeSpan.FromHours(1);
		/// <summary>
		/// The stages the account's friends cleared, with their best scores, by friend UID.
		/// </summary>
		public readonly Dictionary<string, List<StageClearInfo>> FriendStageClearInfos = new Dictionary<string, List<StageClearInfo>>();

		private readonly string m_dataPath;
		private readonly Dictionary<string, Dictionary<string, object>> m_tables = new Dictionary<string, Dictionary<string, object>>();
		private readonly Random m_random = new Random(1);
		private readonly List<PostInfo> m_posts = new List<PostInfo>();
		private readonly List<float> m_rouletteProbs = new List<float>();
		private string m_password;
		private string m_facebookID;
		private DateTime m_sessionExpireTime;
		private PlayInfo m_playing;
		private StageClearRequestMessage m_lastClear;
		private RewardResultInfo m_lastClearReward;
		private int m_continueCount;
		private int m_lastUID;

		public GameAccount(string dataPath)
		{
			m_dataPath = dataPath;
		}

		private static DateTime now
		{
			get { return DateTime.UtcNow; }
		}

		/// <summary>
		/// Every request but join, login and relogin needs the session that login gave.
		/// </summary>
		public object Handle(string sessionKey, object message)
		{
			if (!(message is UserJoinRequestMessage || message is UserLoginRequestMessage || message is UserReloginRequestMessage))
			{
				if (null == User || sessionKey != User.SessionKey)
					throw new GameError(RequestErrorType.kSessionNotExists);
				if (now > m_sessionExpireTime)
					throw new GameError(RequestErrorType.kSessionExpired);
			}

			refreshLife();
			switch (message)
			{
				case UserJoinRequestMessage _: return join();
				case UserLoginRequestMessage m: return login(m.ID, m.Password);
				case UserReloginRequestMessage m: return relogin(m);
				case UserSetProfileRequestMessage m: return setProfile(m);
				case UserInfoRequestMessage m: return userInfo(m);
				case StageEnterRequestMessage m: return stageEnter(m);
				// stars(0) is read before stageClear runs, so countClear can tell the stars the clear raised.
				case StageClearRequestMessage m: return countClear(m, stars(0), (StageClearResultMessage)stageClear(m));
				case StageContinueRequestMessage m: return stageContinue(m);
				case ChapterRewardRequest m: return chapterReward(m);
				case RankingFriendsRequestMessage m: return rankingFriends(m);
				case PlatformJoinRequestMessage m: return platformJoin(m);
				// No other account plays on this server, so no friend is found.
				case PlatformFriendInfoRequestMessage _: return new PlatformFriendInfoResultMessage();
				case PlatformLoadAccountRequestMessage m: return platformLoadAccount(m);
				case PlatformSendLifeRequestMessage m: return sendLife(m);
				case CharacterGachaBuyRequest m: return gacha(m);
				case CharacterChangeRequest m: return changeCharacter(m);
				case CharacterCombineRequest m: return combine(m);
				case PostReceiveRequestMessage m: return receivePosts(m);
				case PostDataRequestMessage _: return new PostDataResultMessage { PostInfos = m_posts };
				case CharacterSlotAddRequest _: return addSlot();
				case CharacterLevelUpRequest m: return levelUp(m);
				case CharacterSellRequest m: return sell(m);
				case DailyRewardClaimRequest m: return claimDailyReward(m);
				case DailyRewardRefreshRequest _: return refreshDailyReward();
				case CharacterCollectionCompleteRequest m: return completeCollection(m);
				case StoreStockBuyRequestMessage m: return buyStoreStock(m);
				case AchievementRewardRequest m: return achievementReward(m);
				case MissionRewardRequest m: return missionReward(m);
				case MissionInfoRequest _: return missionInfo();
				case ShareRewardRequest _: return share();
				case AttendanceRewardRequest m: return attendance(m);
				case RankingMapRequestMessage _: return rankingMap();
				case ADRequest m: return ad(m);
			}

			throw new GameError(RequestErrorType.kRequestProcessorNotExists);
		}

		#region Tables
		private Dictionary<string, object> table(string name)
		{
			Dictionary<string, object> data;
			if (!m_tables.TryGetValue(name, out data))
			{
				data = (Dictionary<string, object>)GameServer.ReadPList(Path.Combine(m_dataPath, name + ".xml"));
				m_tables.Add(name, data);
			}

			return data;
		}

		private Dictionary<string, object> row(string tableName, int id, RequestErrorType missing)
		{
			object data;
			if (!table(tableName).TryGetValue(id.ToString(), out data))
				throw new GameError(missing);

			return (Dictionary<string, object>)data;
		}

		private int constant(string name)
		{
			return (int)table("GameConstants")[name];
		}

		private DateTime lastResetTime
		{
			get
			{
				DateTime reset = now.Date.AddHours(constant("DailyRefreshTime"));
				return reset > now ? reset.AddDays(-1) : reset;
			}
		}

		/// <summary>
		/// An index drawn with the given odds.
		/// </summary>
		private int pick(List<float> odds)
		{
			double value = m_random.NextDouble() * odds.Sum();
			for (int i = 0; i < odds.Count - 1; ++i)
			{
				value -= odds[i];
				if (value < 0)
					return i;
			}

			return odds.Count - 1;
		}
		#endregion

		#region Account and balances
		private object join()
		{
			ID = "guest" + now.Ticks;
			m_password = Guid.NewGuid().ToString("N");
			m_facebookID = null;
			m_lastClear = null;
			m_lastClearReward = null;
			m_posts.Clear();

			Dictionary<string, object> give = table("DefaultGive");
			User = new UserLoginResultMessage();
			User.UID = "user" + now.Ticks;
			User.Platform = PlatformType.kGuest;
			User.Nickname = string.Empty;
			User.JoinDate = now;
			User.Gold = (int)give["gold"];
			User.Cash = (int)give["cash"];
			User.LifeInfo = new RefreshableInfo { Value = (int)give["life"], LastRefreshTime = now };
			User.CharacterSlot = (int)give["characterSlot"];
			User.StarScore = new VersionCacheInfo();
			User.LifeSendInfo = new LifeSendInfo { LastResetTime = now, LifeSendFriendInfos = new List<LifeSendFriendInfo>() };
			User.CharacterCollectionInfo = new CharacterCollectionInfo { CompleteList = new List<int>() };
			User.ItemInfos = new List<ItemInfo>();
			User.CharacterInfos = new List<CharacterInfo>();
			User.StageClearInfos = new List<StageClearInfo>();
			User.AttendanceList = new List<AttendanceInfo>();
			User.ADRequestInfoList = new List<ADRequestInfo>();
			User.ChapterRewardReceivedList = new List<int>();
			User.StageStarADList = new List<int>();
			User.AchievementList = new List<AchievementInfo>();
			foreach (KeyValuePair<string, object> item in (Dictionary<string, object>)give["item"])
				addItem(int.Parse(item.Key), (int)item.Value);
			foreach (KeyValuePair<string, object> character in (Dictionary<string, object>)give["character"])
			{
				for (int i = 0; i < (int)character.Value; ++i)
					newCharacter(int.Parse(character.Key));
			}
			User.CharacterInfos[0].SlotIndex = 1;
			User.CurrentCharacter = User.CharacterInfos[0].UID;
			foreach (string id in table("AchievementTable").Keys)
				User.AchievementList.Add(new AchievementInfo { AchievementID = int.Parse(id) });
			refreshDailyReward();
			missionInfo();

			addPost("post1", "Welcome", new RewardInfo { RewardType = RewardType.kGold, Amount = 500 });
			addPost("post2", "Welcome", new RewardInfo { RewardType = RewardType.kCash, Amount = 10 });

			return new UserJoinResultMessage { ID = ID, Password = m_password };
		}

		private UserLoginResultMessage login(string id, string password)
		{
			if (null == User || id != ID)
				throw new GameError(RequestErrorType.kUserNotExists);
			if (password != m_password)
				throw new GameError(RequestErrorType.kUserInvalidPassword);

			User.SessionKey = Guid.NewGuid().ToString("N");
			User.ServerTime = now;
			m_sessionExpireTime = now + SessionLifetime;
			return User;
		}

		private object relogin(UserReloginRequestMessage request)
		{
			if (null == User || request.LastSessionKey != User.SessionKey)
				throw new GameError(RequestErrorType.kSessionKeyInvalid);

			return new UserReloginResultMessage { SessionKey = login(request.ID, request.Password).SessionKey };
		}

		/// <summary>
		/// Lives come back one refresh period at a time up to the maximum.
		/// </summary>
		private void refreshLife()
		{
			if (null == User)
				return;

			RefreshableInfo life = User.LifeInfo;
			TimeSpan interval = TimeSpan.FromMinutes(constant("LifeRefreshMinute"));
			int refills = (int)((now - life.LastRefreshTime).Ticks / interval.Ticks);
			if (life.Value >= constant("MaxLife"))
				life.LastRefreshTime = now;
			else if (refills > 0)
			{
				life.Value = Math.Min(constant("MaxLife"), life.Value + refills * constant("LifeRefreshAmount"));
				life.LastRefreshTime += TimeSpan.FromTicks(interval.Ticks * refills);
			}
		}

		/// <summary>
		/// The balances after what a request cost, taken before its reward is given.
		/// </summary>
		private UserUpdateInfo update(List<ItemInfo> items = null)
		{
			return new UserUpdateInfo { Gold = User.Gold, Cash = User.Cash, LifeInfo = new RefreshableInfo { Value = User.LifeInfo.Value, LastRefreshTime = User.LifeInfo.LastRefreshTime }, UnlimitedLife = User.UnlimitedLife, ItemInfos = items };
		}

		private void pay(int currencyType, int price)
		{
			if (CurrencyType.kGold == (CurrencyType)currencyType && User.Gold >= price)
				User.Gold -= price;
			else if (CurrencyType.kCash == (CurrencyType)currencyType && User.Cash >= price)
				User.Cash -= price;
			else
				throw new GameError(CurrencyType.kGold == (CurrencyType)currencyType ? RequestErrorType.kUserGoldNotEnough : RequestErrorType.kUserCashNotEnough);
		}

		private ItemInfo addItem(int itemID, int count)
		{
			ItemInfo item = User.ItemInfos.Find(x => x.ItemID == itemID);
			if (null == item)
			{
				item = new ItemInfo { ItemID = itemID };
				User.ItemInfos.Add(item);
			}

			if (item.Count + count < 0)
				throw new GameError(RequestErrorType.kItemNotEnough);

			item.Count += count;
			return item;
		}

		private CharacterInfo newCharacter(int dataID)
		{
			CharacterInfo character = new CharacterInfo { UID = User.UID + "_c" + (++m_lastUID), DataID = dataID, Level = 1 };
			User.CharacterInfos.Add(character);
			return character;
		}

		private CharacterInfo character(string uid, RequestErrorType missing)
		{
			CharacterInfo character = User.CharacterInfos.Find(x => x.UID == uid);
			if (null == character)
				throw new GameError(missing);

			return character;
		}

		private RewardResultInfo give(int rewardType, int rewardID, int amount, RewardResultInfo result = null)
		{
			result = result ?? new RewardResultInfo();
			switch ((RewardType)rewardType)
			{
				case RewardType.kGold:
					User.Gold += amount;
					result.Gold += amount;
					break;
				case RewardType.kCash:
					User.Cash += amount;
					result.Cash += amount;
					break;
				case RewardType.kLife:
					User.LifeInfo.Value += amount;
					result.Life += amount;
					break;
				case RewardType.kUnlimitedLife:
					User.UnlimitedLife = (User.UnlimitedLife > now ? User.UnlimitedLife : now).AddMinutes(amount);
					result.UnlimitedLife += amount;
					break;
				case RewardType.kItem:
					addItem(rewardID, amount);
					(result.ItemInfos = result.ItemInfos ?? new List<ItemInfo>()).Add(new ItemInfo { ItemID = rewardID, Count = amount });
					break;
				case RewardType.kCharacter:
					for (int i = 0; i < amount; ++i)
						(result.CharacterInfos = result.CharacterInfos ?? new List<CharacterInfo>()).Add(newCharacter(rewardID));
					break;
				default:
					throw new GameError(RequestErrorType.kRewardInvalidType);
			}

			return result;
		}

		private RewardResultInfo give(Dictionary<string, object> data, string amountKey)
		{
			return give((int)data["rewardType"], (int)data["rewardID"], (int)data[amountKey]);
		}

		private object setProfile(UserSetProfileRequestMessage request)
		{
			if (string.IsNullOrEmpty(request.Nickname) || request.Nickname.Length > 12)
				throw new GameError(RequestErrorType.kUserNicknameInvalid);

			User.Nickname = request.Nickname;
			User.ProfileImage = request.ProfileImage;
			User.ProfilePrivate = request.ProfilePrivate;
			User.NicknameChnageCount++;
			return new UserSetProfileResultMessage { Nickname = User.Nickname, ProfileImage = User.ProfileImage, ProfilePrivate = User.ProfilePrivate, NicknameChnageCount = User.NicknameChnageCount };
		}

		private object userInfo(UserInfoRequestMessage request)
		{
			if (request.UID != User.UID)
				throw new GameError(RequestErrorType.kUserNotExists);

			return new UserInfoResultMessage { UserInfo = new UserInfo { UID = User.UID, Nickname = User.Nickname, ProfileImage = User.ProfileImage, LastClearStage = User.LastClearStage, StarScore = User.StarScore.Value, CharacterInfos = User.CharacterInfos } };
		}
		#endregion

		#region Stages
		private object stageEnter(StageEnterRequestMessage request)
		{
			if (PlayType.kNormal == request.PlayType && request.Stage > User.LastClearStage + 1)
				throw new GameError(RequestErrorType.kStageEnterStageNotUnlocked);
			if (User.UnlimitedLife <= now && User.LifeInfo.Value < 1)
				throw new GameError(RequestErrorType.kStageEnterUserLifeNotEnough);
			if (request.IsADBooster)
				countAD(ADType.kRandomBooster);

			List<ItemInfo> used = new List<ItemInfo>();
			foreach (ItemInfo boost in request.ItemInfos ?? used)
				used.Add(addItem(boost.ItemID, -boost.Count));
			if (User.UnlimitedLife <= now)
				User.LifeInfo.Value--;

			m_playing = new PlayInfo { PlayType = request.PlayType, Stage = request.Stage, ItemInfos = request.ItemInfos, StartTime = now };
			m_continueCount = 0;
			return new StageEnterResultMessage { PlayInfo = m_playing, UserUpdate = update(used) };
		}

		private void checkPlaying(PlayType playType, int stage)
		{
			if (null == m_playing || m_playing.PlayType != playType || m_playing.Stage != stage)
				throw new GameError(RequestErrorType.kStageNotStarted);
		}

		/// <summary>
		/// Each continue of one play costs twice the one before.
		/// </summary>
		private object stageContinue(StageContinueRequestMessage request)
		{
			checkPlaying(request.PlayType, request.Stage);
			pay(constant("StageContinuePriceType"), constant("StageContinuePrice") << m_continueCount);
			m_continueCount++;
			return new StageContinueResultMessage { UserUpdate = update() };
		}

		/// <summary>
		/// Keeps the best score and stars; a first clear of a normal stage opens the next one and
		/// pays the chapter's first-clear gold, a replay the second-clear gold.
		/// </summary>
		private object stageClear(StageClearRequestMessage request)
		{
			checkPlaying(request.PlayType, request.Stage);
			m_playing = null;

			StageClearInfo clear = User.StageClearInfos.Find(x => x.PlayType == request.PlayType && x.Stage == request.Stage);
			if (null == clear)
				User.StageClearInfos.Add(clear = new StageClearInfo { PlayType = request.PlayType, Stage = request.Stage });
			clear.Score = Math.Max(clear.Score, request.Score);
			clear.Star = Math.Max(clear.Star, request.Star);

			UserUpdateInfo userUpdate = update();
			RewardResultInfo reward = null;
			if (PlayType.kNormal == request.PlayType)
			{
				bool isFirstClear = request.Stage > User.LastClearStage;
				User.LastClearStage = Math.Max(User.LastClearStage, request.Stage);
				User.StarScore.Value = stars(0);
				reward = give((int)RewardType.kGold, 0, (int)row("ChapterData", (request.Stage - 1) / 15 + 1, RequestErrorType.kStageClearInvalidStage)[isFirstClear ? "gold_first" : "gold_second"]);
			}

			m_lastClear = request;
			m_lastClearReward = reward;

			return new StageClearResultMessage { StageClearInfo = clear, RewardResult = reward, ScoreInfos = friendScores(request.PlayType, request.Stage), UserUpdate = userUpdate };
		}

		/// <summary>
		/// Counts a clear and its play log toward the missions and achievements not yet rewarded,
		/// and returns those that moved with the clear's result.
		/// </summary>
		private object countClear(StageClearRequestMessage request, int starsBefore, StageClearResultMessage result)
		{
			int starsGained = stars(0) - starsBefore;
			result.MissionInfos = new List<MissionInfo>();
			foreach (MissionInfo mission in User.MissionList.FindAll(x => !x.Rewarded))
			{
				int count = progress(row("MissionTable", mission.MissionID, RequestErrorType.kMissionInvalidID), mission.Count, request, starsGained);
				if (count != mission.Count)
				{
					mission.Count = count;
					result.MissionInfos.Add(mission);
				}
			}

			result.AchievementInfos = new List<AchievementInfo>();
			foreach (AchievementInfo achievement in User.AchievementList.FindAll(x => !x.Rewarded))
			{
				int count = progress(row("AchievementTable", achievement.AchievementID, RequestErrorType.kAchievementInvalidID), achievement.Count, request, starsGained);
				if (count != achievement.Count)
				{
					achievement.Count = count;
					result.AchievementInfos.Add(achievement);
				}
			}

			return result;
		}

		/// <summary>
		/// A condition's count after one clear, by the goal type of its table row.
		/// </summary>
		private static int progress(Dictionary<string, object> goal, int count, StageClearRequestMessage request, int starsGained)
		{
			PlayLogInfo log = request.PlayLog ?? new PlayLogInfo();
			switch ((int)goal["goalType"])
			{
				case 1: return count + starsGained;                                    // getStars
				case 3: return count + (3 == request.Star ? 1 : 0);                    // getThreeStarTimes
				case 4: return count + 1;                                              // clearLevelTimes
				case 6: return count + (PlayType.kBonus == request.PlayType ? 1 : 0);  // completeBonusLevels
				case 7: return count + log.BrokenBlocks;                               // brokenBlocks
				case 8: return count + log.CreatedPowerBlocks;                         // createdPowerBlocks
				case 18: return count + log.UseSkills;                                 // useSkills
				case 21: return count + log.ClearLevelLastTouch;                       // clearLevelLastTouch
				case 22: return Math.Max(count, log.BrokenBlocksOneTouch);             // brokenBlocksOneTouch
				default: return count;
			}
		}

		private object chapterReward(ChapterRewardRequest request)
		{
			Dictionary<string, object> chapter = row("ChapterData", request.Chapter, RequestErrorType.kChapterRewardNotAvailable);
			if (User.ChapterRewardReceivedList.Contains(request.Chapter))
				throw new GameError(RequestErrorType.kChapterRewardAlreadyReceived);
			if (stars(request.Chapter) < (int)chapter["unlock_star"])
				throw new GameError(RequestErrorType.kChapterRewardNotAvailable);

			User.ChapterRewardReceivedList.Add(request.Chapter);
			return new ChapterRewardResult { RewardResult = give(chapter, "amount"), ChapterRewardReceivedList = User.ChapterRewardReceivedList };
		}

		/// <summary>
		/// Stars of the normal stages of one chapter, or of all with chapter 0; a stage raised to
		/// three stars by an ad counts three.
		/// </summary>
		private int stars(int chapter)
		{
			return User.StageClearInfos.FindAll(x => PlayType.kNormal == x.PlayType && (0 == chapter || (x.Stage - 1) / 15 + 1 == chapter)).ConvertAll(x => User.StageStarADList.Contains(x.Stage) ? 3 : x.Star).Sum();
		}

		private List<ScoreInfo> friendScores(PlayType playType, int stage)
		{
			List<ScoreInfo> scores = new List<ScoreInfo>();
			foreach (KeyValuePair<string, List<StageClearInfo>> friend in FriendStageClearInfos)
			{
				StageClearInfo clear = friend.Value.Find(x => x.PlayType == playType && x.Stage == stage);
				if (null != clear)
					scores.Add(new ScoreInfo { UID = friend.Key, Score = clear.Score });
			}

			return scores;
		}

		private object rankingFriends(RankingFriendsRequestMessage request)
		{
			StageClearInfo clear = User.StageClearInfos.Find(x => x.PlayType == request.PlayType && x.Stage == request.Stage);
			List<ScoreInfo> scores = friendScores(request.PlayType, request.Stage);
			scores.Add(new ScoreInfo { UID = User.UID, Score = null == clear ? 0 : clear.Score });
			return new RankingFriendsResultMessage { ScoreInfos = scores };
		}

		/// <summary>
		/// The season running now, ranking this account alone by its best score on each stage.
		/// </summary>
		private object rankingMap()
		{
			foreach (KeyValuePair<string, object> season in table("RankingMapData"))
			{
				Dictionary<string, object> data = (Dictionary<string, object>)season.Value;
				DateTime start = DateTime.Parse((string)data["startTime"]), end = DateTime.Parse((string)data["endTime"]);
				if (start > now || now >= end)
					continue;

				RankingUserInfo me = new RankingUserInfo { UID = User.UID, Nickname = User.Nickname, ScoreList = new List<int>() };
				foreach (object stage in (List<object>)data["rankingStage"])
				{
					StageClearInfo clear = User.StageClearInfos.Find(x => PlayType.kRanking == x.PlayType && x.Stage == (int)stage);
					me.ScoreList.Add(null == clear ? 0 : clear.Score);
				}

				CharacterInfo leader = User.CharacterInfos.Find(x => 1 == x.SlotIndex);
				me.CharacterID = null == leader ? 0 : leader.DataID;
				RankingSeasonInfo seasonInfo = new RankingSeasonInfo { Season = int.Parse(season.Key), MapID = int.Parse(season.Key), StartTime = start, EndTime = end };
				return new RankingMapResultMessage { SeasonInfo = seasonInfo, RankingUserInfos = new List<RankingUserInfo> { me }, MyRankingInfo = me };
			}

			throw new GameError(RequestErrorType.kRankingMapNotSeason);
		}
		#endregion

		#region Platform
		private object platformJoin(PlatformJoinRequestMessage request)
		{
			if (null != m_facebookID && m_facebookID != request.PlatformInfo.PlatformUID)
				throw new GameError(RequestErrorType.kPlatformAlreadyJoined);

			m_facebookID = request.PlatformInfo.PlatformUID;
			User.Platform = PlatformType.kFacebook;
			return new PlatformJoinResultMessage { Platform = User.Platform };
		}

		private object platformLoadAccount(PlatformLoadAccountRequestMessage request)
		{
			if (null == m_facebookID || m_facebookID != request.PlatformInfo.PlatformUID)
				throw new GameError(RequestErrorType.kPlatformBaseUserNotFind);

			return new PlatformLoadAccountResultMessage { ID = ID, Password = m_password };
		}

		/// <summary>
		/// One life a day to each friend.
		/// </summary>
		private object sendLife(PlatformSendLifeRequestMessage request)
		{
			LifeSendInfo lifeSend = User.LifeSendInfo;
			if (lifeSend.LastResetTime < lastResetTime)
			{
				lifeSend.SendCount = 0;
				lifeSend.LifeSendFriendInfos = new List<LifeSendFriendInfo>();
				lifeSend.LastResetTime = now;
			}

			foreach (string uid in request.PlatformUIDs ?? new List<string>())
			{
				if (lifeSend.LifeSendFriendInfos.Exists(x => x.UID == uid))
					throw new GameError(RequestErrorType.kPlatformLifeSendDailyCountPerFriendLimit);

				lifeSend.LifeSendFriendInfos.Add(new LifeSendFriendInfo { UID = uid, SendCount = 1, LastSendTime = now });
				lifeSend.SendCount++;
			}

			return new PlatformSendLifeResultMessage { LifeSendInfo = lifeSend };
		}

		private object share()
		{
			if (User.ShareLastCheck < lastResetTime)
				User.ShareCount = 0;
			if (User.ShareCount >= constant("ShareDailyLimit"))
				throw new GameError(RequestErrorType.kShareLimit);

			User.ShareCount++;
			User.ShareLastCheck = now;
			return new ShareRewardResult { RewardResult = give((int)RewardType.kGold, 0, constant("ShareRewardGold")), ShareCount = User.ShareCount, ShareLastCheck = now };
		}
		#endregion

		#region Characters
		/// <summary>
		/// Draws from the stock's pool, where a unit pool (gachaType 3xx) holds the characters of
		/// one element: a grade by the stock's odds among the grades the pool holds, then one of
		/// its characters. Those beyond the free slots go to the mailbox.
		/// </summary>
		private object gacha(CharacterGachaBuyRequest request)
		{
			Dictionary<string, object> stock = row("GachaStock", request.StockID, RequestErrorType.kCharacterGachaInvalidStockID);
			int gachaType = (int)stock["gachaType"];
			Dictionary<int, List<int>> pool = new Dictionary<int, List<int>>();
			foreach (KeyValuePair<string, object> data in table("Character"))
			{
				Dictionary<string, object> character = (Dictionary<string, object>)data.Value;
				object prob;
				if ((3 != gachaType / 100 || gachaType % 100 == (int)character["type"]) && stock.TryGetValue("prob" + character["grade"], out prob) && Convert.ToSingle(prob) > 0)
				{
					if (!pool.ContainsKey((int)character["grade"]))
						pool.Add((int)character["grade"], new List<int>());
					pool[(int)character["grade"]].Add(int.Parse(data.Key));
				}
			}

			if (0 == pool.Count)
				throw new GameError(RequestErrorType.kCharacterGachaInvalidProbData);

			List<int> grades = pool.Keys.ToList();
			List<float> odds = grades.ConvertAll(x => Convert.ToSingle(stock["prob" + x]));
			int count = request.IsTen ? 10 : 1;
			if (request.UseCoupon)
			{
				if (0 == (int)stock["couponID"])
					throw new GameError(RequestErrorType.kCharacterGachaCouponNotAllow);
				addItem((int)stock["couponID"], -1);
				count = 1;
			}
			else if (request.IsAD)
			{
				countAD(ADType.kGachaTicketAd);
				count = 1;
			}
			else
			{
				pay((int)stock["priceType"], (int)stock[request.IsTen ? "priceValueTen" : "priceValue"]);
			}

			CharacterGachaBuyResult result = new CharacterGachaBuyResult { UserUpdate = update(User.ItemInfos), CharacterInfos = new List<CharacterInfo>(), PostCharacterInfos = new List<CharacterInfo>() };
			for (int i = 0; i < count; ++i)
			{
				List<int> characters = pool[grades[pick(odds)]];
				int dataID = characters[m_random.Next(characters.Count)];
				if (User.CharacterInfos.Count < User.CharacterSlot)
				{
					result.CharacterInfos.Add(newCharacter(dataID));
					continue;
				}

				result.PostCharacterInfos.Add(new CharacterInfo { DataID = dataID, Level = 1 });
				addPost("post" + now.Ticks + "_" + i, "Gacha", new RewardInfo { RewardType = RewardType.kCharacter, TypeID = dataID, Amount = 1 });
			}

			return result;
		}

		/// <summary>
		/// A character put in an occupied slot swaps with the one there when it came from another
		/// slot, and sends it to the inventory otherwise.
		/// </summary>
		private object changeCharacter(CharacterChangeRequest request)
		{
			CharacterInfo moving = character(request.CharacterUID, RequestErrorType.kCharacterNotExists);
			CharacterInfo current = User.CharacterInfos.Find(x => x.SlotIndex == request.SlotIndex && x != moving);
			List<CharacterInfo> changed = new List<CharacterInfo> { moving };
			if (null != current)
			{
				current.SlotIndex = moving.SlotIndex;
				changed.Add(current);
			}

			moving.SlotIndex = request.SlotIndex;
			CharacterInfo leader = User.CharacterInfos.Find(x => 1 == x.SlotIndex);
			User.CurrentCharacter = null == leader ? null : leader.UID;
			return new CharacterChangeResult { CharacterInfos = changed, CurrentCharacter = User.CurrentCharacter };
		}

		private object combine(CharacterCombineRequest request)
		{
			CharacterInfo baseCharacter = character(request.BaseCharacterUID, RequestErrorType.kCharacterCombineBaseCharacterNotExists);
			Dictionary<string, object> data = row("Character", baseCharacter.DataID, RequestErrorType.kCharacterDataNotExists);
			if (0 == (int)data["next_grade"])
				throw new GameError(RequestErrorType.kCharacterCombineInvalidGrade);

			List<string> materials = request.MaterialUIDs ?? new List<string>();
			foreach (string uid in materials)
			{
				if (0 != character(uid, RequestErrorType.kCharacterCombineMaterialNotExists).SlotIndex)
					throw new GameError(RequestErrorType.kCharacterCombineMaterialEquiped);
			}

			pay((int)CurrencyType.kGold, (int)data["gold"]);
			User.CharacterInfos.RemoveAll(x => x == baseCharacter || materials.Contains(x.UID));
			CharacterInfo evolved = newCharacter((int)data["next_grade"]);
			evolved.SlotIndex = baseCharacter.SlotIndex;
			return new CharacterCombineResult { CharacterInfo = evolved, RemovedUIDs = materials, UserUpdate = update() };
		}

		/// <summary>
		/// Priced like the client shows it: the exp missing to the next level times the level's
		/// gold, rounded up to tens.
		/// </summary>
		private object levelUp(CharacterLevelUpRequest request)
		{
			CharacterInfo levelUpCharacter = character(request.CharacterUID, RequestErrorType.kCharacterNotExists);
			Dictionary<string, object> level = row("CharacterLevelData", levelUpCharacter.Level, RequestErrorType.kCharacterAlreadyMaxLevel);
			if (!table("CharacterLevelData").ContainsKey((levelUpCharacter.Level + 1).ToString()))
				throw new GameError(RequestErrorType.kCharacterAlreadyMaxLevel);

			pay((int)CurrencyType.kGold, (int)Math.Ceiling((float)((int)level["exp"] - levelUpCharacter.Exp) * (int)level["levelup_gold"] / 10) * 10);
			levelUpCharacter.Level++;
			levelUpCharacter.Exp = 0;
			return new CharacterLevelUpResult { CharacterInfo = levelUpCharacter, UserUpdate = update() };
		}

		private object sell(CharacterSellRequest request)
		{
			CharacterInfo sold = character(request.CharacterUID, RequestErrorType.kCharacterNotExists);
			if (0 != sold.SlotIndex)
				throw new GameError(RequestErrorType.kCharacterAlreadyEquiped);

			User.CharacterInfos.Remove(sold);
			return new CharacterSellResult { RewardResult = give((int)RewardType.kGold, 0, (int)row("Character", sold.DataID, RequestErrorType.kCharacterDataNotExists)["sell_price"]) };
		}

		private object addSlot()
		{
			pay((int)CurrencyType.kCash, constant("CharacterSlotAddPrice") + User.CharacterSlotAddCount * constant("CharacterSlotAddPriceIncrease"));
			User.CharacterSlot += constant("CharacterSlotAddCount");
			User.CharacterSlotAddCount++;
			return new CharacterSlotAddResult { CharacterSlot = User.CharacterSlot, CharacterSlotAddCount = User.CharacterSlotAddCount, UserUpdate = update() };
		}

		private object completeCollection(CharacterCollectionCompleteRequest request)
		{
			Dictionary<string, object> collection = row("CharacterCollection", request.CollectionID, RequestErrorType.kCharacterCollectionInvalidID);
			if (User.CharacterCollectionInfo.CompleteList.Contains(request.CollectionID))
				throw new GameError(RequestErrorType.kCharacterCollectionAlreadyComplete);
			if (!((List<object>)collection["character"]).TrueForAll(id => User.CharacterInfos.Exists(x => x.DataID == (int)id)))
				throw new GameError(RequestErrorType.kCharacterCollectionNotComplete);

			User.CharacterCollectionInfo.CompleteList.Add(request.CollectionID);
			return new CharacterCollectionCompleteResult { RewardResult = give(collection, "amount") };
		}
		#endregion

		#region Rewards, mail and shop
		private void addPost(string uid, string title, RewardInfo reward)
		{
			m_posts.Add(new PostInfo { UID = uid, PostType = PostType.kGift, TitleType = StringType.kText, Title = title, DescriptionType = StringType.kText, Description = title, ExpiredTime = now.AddDays(30), Reward = reward });
		}

		private object receivePosts(PostReceiveRequestMessage request)
		{
			List<PostInfo> received = m_posts.FindAll(x => null != request.PostUIDs && request.PostUIDs.Contains(x.UID));
			if (0 == received.Count)
				throw new GameError(RequestErrorType.kPostReceiveNotExists);

			RewardResultInfo reward = new RewardResultInfo();
			foreach (PostInfo post in received)
			{
				give((int)post.Reward.RewardType, post.Reward.TypeID, post.Reward.Amount, reward);
				m_posts.Remove(post);
			}

			return new PostReceiveResultMessage { ReceivedUIDs = received.ConvertAll(x => x.UID), RewardResult = reward };
		}

		/// <summary>
		/// One free spin a day, then paid or ad spins; the prize is drawn from the current
		/// roulette.
		/// </summary>
		private object claimDailyReward(DailyRewardClaimRequest request)
		{
			if (User.DailyRewardExpireTime <= now)
				throw new GameError(RequestErrorType.kDailyRewardExpired);

			if (request.IsAD)
			{
				countAD(ADType.kDailyReward);
			}
			else if (request.IsFree)
			{
				if (User.LastDailyRewardClaimTime >= lastResetTime)
					throw new GameError(RequestErrorType.kDailyRewardNotAvailable);
				User.LastDailyRewardClaimTime = now;
			}
			else
			{
				pay(constant("DailyRewardRefreshPriceType"), constant("DailyRewardRefreshPrice"));
			}

			int index = pick(m_rouletteProbs);
			RewardInfo prize = User.DailyRewardList[index];
			UserUpdateInfo userUpdate = update();
			return new DailyRewardClaimResult { RewardIndex = index, Reward = prize, RewardResult = give((int)prize.RewardType, prize.TypeID, prize.Amount), LastDailyRewardClaimTime = User.LastDailyRewardClaimTime, UserUpdate = userUpdate };
		}

		/// <summary>
		/// The roulette's eight prizes, each drawn from the table by its probSelect; a spin lands
		/// on one by their probRoulette.
		/// </summary>
		private object refreshDailyReward()
		{
			List<object> prizes = (List<object>)table("DailyRewardClient")["1"];
			User.DailyRewardList = new List<RewardInfo>();
			m_rouletteProbs.Clear();
			for (int i = 0; i < m_kRouletteCount; ++i)
			{
				Dictionary<string, object> data = (Dictionary<string, object>)prizes[pick(prizes.ConvertAll(x => (float)(int)((Dictionary<string, object>)x)["probSelect"]))];
				User.DailyRewardList.Add(new RewardInfo { RewardType = (RewardType)(int)data["rewardType"], TypeID = (int)data["rewardID"], Amount = (int)data["amount"] });
				m_rouletteProbs.Add((int)data["probRoulette"]);
			}

			User.DailyRewardExpireTime = lastResetTime.AddDays(1);
			return new DailyRewardRefreshResult { RoulletteList = User.DailyRewardList, ExpireTime = User.DailyRewardExpireTime };
		}

		/// <summary>
		/// The next day of the calendar, once a day, wrapping after the seventh.
		/// </summary>
		private object attendance(AttendanceRewardRequest request)
		{
			Dictionary<string, object> calendar = row("Attendance", request.AttendanceID, RequestErrorType.kAttendanceInvalidID);
			AttendanceInfo info = User.AttendanceList.Find(x => x.AttendanceID == request.AttendanceID);
			if (null == info)
				User.AttendanceList.Add(info = new AttendanceInfo { AttendanceID = request.AttendanceID });
			if (info.RewardLastcheck >= lastResetTime)
				throw new GameError(RequestErrorType.kAttendanceRewardNotTime);

			info.Day = info.Day % 7 + 1;
			info.RewardLastcheck = now;
			Dictionary<string, object> day = (Dictionary<string, object>)((Dictionary<string, object>)calendar["AttendanceReward"])[info.Day.ToString()];
			return new AttendanceRewardResult { AttendanceInfo = info, RewardResult = give(day, "rewardValue") };
		}

		private object achievementReward(AchievementRewardRequest request)
		{
			Dictionary<string, object> data = row("AchievementTable", request.AchievementID, RequestErrorType.kAchievementInvalidID);
			AchievementInfo info = User.AchievementList.Find(x => x.AchievementID == request.AchievementID);
			if (info.Rewarded)
				throw new GameError(RequestErrorType.kAchievementAlreadyCleared);
			if (info.Count < (int)data["goalCount"])
				throw new GameError(RequestErrorType.kAchievementNotCompleted);

			info.Rewarded = true;
			return new AchievementRewardResult { AchievementInfo = info, RewardResult = give(data, "rewardValue") };
		}

		/// <summary>
		/// Pays a mission of the day's list once its count reaches the goal, and only once.
		/// </summary>
		private object missionReward(MissionRewardRequest request)
		{
			Dictionary<string, object> data = row("MissionTable", request.MissionID, RequestErrorType.kMissionInvalidID);
			MissionInfo info = User.MissionList.Find(x => x.MissionID == request.MissionID);
			if (null == info)
				throw new GameError(RequestErrorType.kMissionNotExists);
			if (info.Rewarded)
				throw new GameError(RequestErrorType.kMissionAlreadyCleared);
			if (info.Count < (int)data["goalCount"])
				throw new GameError(RequestErrorType.kMissionNotCompleted);

			info.Rewarded = true;
			return new MissionRewardResult { MissionInfo = info, RewardResult = give(data, "rewardValue") };
		}

		/// <summary>
		/// The day's missions: the all-clear mission and the first others of the table, new after
		/// each daily reset.
		/// </summary>
		private object missionInfo()
		{
			if (User.MissionExpireTime <= now)
			{
				User.MissionList = new List<MissionInfo>();
				foreach (string id in table("MissionTable").Keys)
				{
					if (User.MissionList.Count < m_kMissionCount)
						User.MissionList.Add(new MissionInfo { MissionID = int.Parse(id) });
				}

				User.MissionExpireTime = lastResetTime.AddDays(1);
			}

			return new MissionInfoResult { MissionList = User.MissionList, MissionExpireTime = User.MissionExpireTime };
		}

		/// <summary>
		/// The user update is taken after the reward: the client applies it last, after its own
		/// deduction of the price.
		/// </summary>
		private object buyStoreStock(StoreStockBuyRequestMessage request)
		{
			Dictionary<string, object> stock = row("StoreStock", request.StockID, RequestErrorType.kStoreStockInvalidId);
			pay((int)stock["priceType"], (int)stock["priceValue"]);
			RewardResultInfo reward = give(stock, "amount");
			return new StoreStockBuyResultMessage { RewardResult = reward, UserUpdate = update(User.ItemInfos) };
		}

		/// <summary>
		/// Counts one more ad of the type today, refused past the daily count of its policy.
		/// </summary>
		private void countAD(ADType type)
		{
			ADRequestInfo info = User.ADRequestInfoList.Find(x => x.ADType == type);
			if (null == info)
				User.ADRequestInfoList.Add(info = new ADRequestInfo { ADType = type });
			if (info.LastRequestTime < lastResetTime)
				info.Count = 0;

			object policy;
			if (table("ADPolicy").TryGetValue(((int)type).ToString(), out policy) && info.Count >= (int)((Dictionary<string, object>)policy)["count"])
				throw new GameError(RequestErrorType.kADRequestOverflow);

			info.Count++;
			info.LastRequestTime = now;
		}

		/// <summary>
		/// The ads after a clear act on the last clear: its reward paid again, or its stage raised
		/// to three stars. The new-user ad pays the new-user reward; the others what their policy
		/// gives.
		/// </summary>
		private object ad(ADRequest request)
		{
			countAD(request.ADType);

			object policy;
			RewardResultInfo reward = new RewardResultInfo();
			if (ADType.kStageRewardX2 == request.ADType && null != m_lastClearReward)
			{
				reward = give((int)RewardType.kGold, 0, m_lastClearReward.Gold);
				m_lastClearReward = null;
			}
			else if (ADType.kStageStar == request.ADType && null != m_lastClear && PlayType.kNormal == m_lastClear.PlayType && !User.StageStarADList.Contains(m_lastClear.Stage))
			{
				User.StageStarADList.Add(m_lastClear.Stage);
				User.StarScore.Value = stars(0);
			}
			else if (ADType.kContinue == request.ADType)
				reward = give(constant("NewUserRewardType"), constant("NewUserRewardID"), constant("NewUserRewardAmount"));
			else if (table("ADPolicy").TryGetValue(((int)request.ADType).ToString(), out policy) && 0 != (int)((Dictionary<string, object>)policy)["rewardType"])
				reward = give((Dictionary<string, object>)policy, "rewardAmount");

			return new ADResult { RewardResult = reward };
		}
		#endregion
	}
}
