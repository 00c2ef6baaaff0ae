/*
 * Sends the client's requests to the game server and applies the answers to the client's state.
 * Each typed request is looked up in m_kRequestTypes and serialized as the body of a RequestPacket
 * that carries the session key. A coroutine posts the packet, decodes the ResultPacket and then
 * chooses between a relogin and one resend, the result callback, the caller's error callback and
 * an error popup. The login flow starts at initNetwork, joins when needed and stores the session
 * key that later requests carry. The feature methods wrap send and update ClientDataManager, the
 * mission and achievement managers and open screens, some before and some after the caller's
 * callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// Talks to the game server. Every request goes out as a RequestPacket, posted to
/// NetworkConfig.RequestUrl, and comes back as a ResultPacket holding the result of the request's
/// type plus one or an error. The results update ClientDataManager before or after the caller's
/// callback, depending on whether the caller spends or grants locally itself.
/// </summary>
public class BPNetworkManager : TMonoSingleton<BPNetworkManager>
{
    /// <summary>
    /// One serializer instance writes both the inner request body and the outer packet, and reads
    /// both the ResultPacket and its body.
    /// </summary>
    private static readonly PrecompiledSerializer m_kSerializer = new PrecompiledSerializer();

    /// <summary>
    /// Keyed by the generic request type argument rather than the runtime type. A request type
    /// missing here makes sendRoutine throw KeyNotFoundException before anything is posted.
    /// </summary>
    private static readonly Dictionary<Type, MessageType> m_kRequestTypes = new Dictionary<Type, MessageType>
    {
        { typeof(UserJoinRequestMessage), MessageType.kUserJoinRequest },
        { typeof(UserLoginRequestMessage), MessageType.kUserLoginRequest },
        { typeof(UserReloginRequestMessage), MessageType.kUserReloginRequest },
        { typeof(UserSetProfileRequestMessage), MessageType.kUserSetProfileRequest },
        { typeof(UserInfoRequestMessage), MessageType.kUserInfoRequest },
        { typeof(StageEnterRequestMessage), MessageType.kStageEnterRequest },
        { typeof(StageClearRequestMessage), MessageType.kStageClearRequest },
        { typeof(StageContinueRequestMessage), MessageType.kStageContinueRequest },
        { typeof(ChapterRewardRequest), MessageType.kChapterRewardRequest },
        { typeof(RankingFriendsRequestMessage), MessageType.kRankingFriendsRequest },
        { typeof(PlatformJoinRequestMessage), MessageType.kPlatformJoinRequest },
        { typeof(PlatformFriendInfoRequestMessage), MessageType.kPlatformFriendInfoRequest },
        { typeof(PlatformLoadAccountRequestMessage), MessageType.kPlatformLoadAccountRequest },
        { typeof(PlatformSendLifeRequestMessage), MessageType.kPlatformSendLifeRequest },
        { typeof(CharacterGachaBuyRequest), MessageType.kCharacterGachaBuyRequest },
        { typeof(CharacterChangeRequest), MessageType.kCharacterChangeRequest },
        { typeof(CharacterCombineRequest), MessageType.kCharacterCombineRequest },
        { typeof(PostReceiveRequestMessage), MessageType.kPostReceiveRequest },
        { typeof(PostDataRequestMessage), MessageType.kPostDataRequest },
        { typeof(CharacterSlotAddRequest), MessageType.kCharacterSlotAddRequest },
        { typeof(CharacterLevelUpRequest), MessageType.kCharacterLevelUpRequest },
        { typeof(CharacterSellRequest), MessageType.kCharacterSellRequest },
        { typeof(DailyRewardClaimRequest), MessageType.kDailyRewardClaimRequest },
        { typeof(DailyRewardRefreshRequest), MessageType.kDailyRewardRefreshRequest },
        { typeof(CharacterCollectionCompleteRequest), MessageType.kCharacterCollectionCompleteRequest },
        { typeof(StoreStockBuyRequestMessage), MessageType.kStoreStockBuyRequest },
        { typeof(AchievementRewardRequest), MessageType.kAchievementRewardRequest },
        { typeof(MissionRewardRequest), MessageType.kMissionRewardRequest },
        { typeof(MissionInfoRequest), MessageType.kMissionInfoRequest },
        { typeof(ShareRewardRequest), MessageType.kShareRewardRequest },
        { typeof(AttendanceRewardRequest), MessageType.kAttendanceRewardRequest },
        { typeof(RankingMapRequestMessage), MessageType.kRankingMapRequest },
        { typeof(ADRequest), MessageType.kADRequest },
    };

    /// <summary>
    /// Set only after a login result has been fully applied and cleared while an account switch
    /// logs in again. Session errors start a relogin only while it is true.
    /// </summary>
    public bool IsLoggedIn;
    public bool IsNoneServer;
    /// <summary>
    /// Set when linking Facebook finds that the Facebook account belongs to another account, which
    /// is then loaded and logged in.
    /// </summary>
    public bool IsGuestFacebookLogin;

    /// <summary>
    /// Null until the first login succeeds, so join and login go out without a key. Login and
    /// relogin results replace it.
    /// </summary>
    private string m_sessionKey;

    private ClientDataManager clientData
    {
        get { return ClientDataManager.Instance; }
    }

    /// <summary>
    /// The player's state that the results fill is created with the connection, before the
    /// server status check writes its ad settings into it.
    /// </summary>
    public override void Initialize()
    {
        TMonoSingleton<ClientDataManager>.Create();
    }

    #region Transport
    /// <summary>
    /// Sends one request and calls onResult with its result, or onError with the error the server
    /// or the connection gave. Without onError the error is shown in a message popup. An expired
    /// session is renewed with a relogin and the request sent once more.
    /// </summary>
    public void RequestMessage<TRequest, TResult>(TRequest request, Action<TResult> onResult, Action<RequestErrorType> onError) where TResult : class
    {
        // The first attempt may relogin. The resend passes false, so one request is sent at most
        // twice.
        StartCoroutine(sendRoutine(request, onResult, onError, true));
    }

    private IEnumerator sendRoutine<TRequest, TResult>(TRequest request, Action<TResult> onResult, Action<RequestErrorType> onError, bool canRelogin) where TResult : class
    {
        MessageType type = m_kRequestTypes[typeof(TRequest)];

        RequestPacket packet = new RequestPacket();
        packet.Type = type;
        // The key is read when the coroutine starts, so the resend, which is a new coroutine,
        // carries the key that relogin stored.
        packet.SessionKey = m_sessionKey;
        // The request is serialized into bytes that become the packet's body, and the packet
        // itself is serialized again as the upload.
        packet.Body = serialize(request);

        UnityWebRequest www = new UnityWebRequest(NetworkConfig.RequestUrl, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(serialize(packet)));
        yield return www.SendWebRequest();

        RequestErrorType error = RequestErrorType.kNetworkError;
        TResult result = null;
        if (string.IsNullOrEmpty(www.error))
        {
            ResultPacket resultPacket = deserialize<ResultPacket>(www.downloadHandler.data);
            error = resultPacket.Error;
            // The body is decoded as TResult only when the server reports kNoError. Otherwise
            // result stays null and error holds the server's value.
            if (RequestErrorType.kNoError == error)
                result = deserialize<TResult>(resultPacket.Body);
        }

        // Session errors are checked first, so on the first attempt a logged-in caller never sees
        // kSessionExpired or kSessionNotExists. On the resend they fall through to onError or the
        // popup like any other error.
        if (canRelogin && IsLoggedIn && (RequestErrorType.kSessionExpired == error || RequestErrorType.kSessionNotExists == error))
            relogin(() => StartCoroutine(sendRoutine(request, onResult, onError, false)), onError);
        else if (RequestErrorType.kNoError == error)
            onResult(result);
        else if (null != onError)
            onError(error);
        else
            showError(type, error);
    }

    /// <summary>
    /// The same as RequestMessage for callers whose failure callback takes the request name and
    /// the error name.
    /// </summary>
    private void send<TRequest, TResult>(TRequest request, Action<TResult> onResult, Action<string, string> onFail = null) where TResult : class
    {
        // With no onFail, onError stays null and RequestMessage's failures open the error popup
        // instead.
        Action<RequestErrorType> onError = null;
        if (null != onFail)
            onError = error => onFail(m_kRequestTypes[typeof(TRequest)].ToString(), error.ToString());

        RequestMessage(request, onResult, onError);
    }

    /// <summary>
    /// The retry action goes to the popup. Join and login pass initNetwork, so retrying restarts
    /// the whole account flow rather than the single request.
    /// </summary>
    private void showError(MessageType type, RequestErrorType error, Action retry = null)
    {
        UIManager.Instance.OpenErrorMessage(type.ToString(), error.ToString(), string.Empty, retry);
    }

    private static byte[] serialize(object message)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            m_kSerializer.Serialize(stream, message);
            // ToArray copies the written bytes out before the using block disposes the stream.
            return stream.ToArray();
        }
    }

    private static T deserialize<T>(byte[] bytes)
    {
        // A null body becomes an empty stream, because MemoryStream would throw
        // ArgumentNullException on null.
        using (MemoryStream stream = new MemoryStream(bytes ?? new byte[0]))
        {
            return (T)m_kSerializer.Deserialize(stream, null, typeof(T));
        }
    }
    #endregion

    #region Account
    /// <summary>
    /// Logs in with the account stored on the device, joining first when there is none or the
    /// server no longer knows it. Fills ClientDataManager and sets IsLoggedIn.
    /// </summary>
    public void initNetwork()
    {
        // A null or empty stored user id means this device has no account yet, so one is joined
        // first and then logged in.
        if (string.IsNullOrEmpty(UserManager.Instance.UserProperty.userID))
            join();
        else
            login();
    }

    private void join()
    {
        UserJoinRequestMessage request = new UserJoinRequestMessage { DevicePlatform = ApplicationMain.Platform, DeviceID = SystemInfo.deviceUniqueIdentifier };
        // On success the new credentials are stored before login reads them from UserManager.
        RequestMessage<UserJoinRequestMessage, UserJoinResultMessage>(request, (result) =>
        {
            UserManager.Instance.SetAccount(result.ID, result.Password);
            login();
        }, (error) => showError(MessageType.kUserJoinRequest, error, initNetwork));
    }

    private void login()
    {
        UserProperty user = UserManager.Instance.UserProperty;
        UserLoginRequestMessage request = new UserLoginRequestMessage { ID = user.userID, Password = user.userPW, DevicePlatform = ApplicationMain.Platform, Version = ApplicationMain.ClientVersion };
        // The success steps run in order. The session key comes first so any later request carries
        // it, then the server clock offset, the player data, missions and achievements, and
        // IsLoggedIn last.
        RequestMessage<UserLoginRequestMessage, UserLoginResultMessage>(request, (result) =>
        {
            m_sessionKey = result.SessionKey;
            TimeUtility.SetServerTime(result.ServerTime);
            clientData.SetLoginData(result);
            setMissions(result.MissionList);
            AchievementManager.Instance.ResetAll();
            // Achievements are reset and rebuilt from the list; a null list leaves the manager
            // empty.
            foreach (AchievementInfo achievement in result.AchievementList ?? new List<AchievementInfo>())
                AchievementManager.Instance.CreateAchievement(achievement.AchievementID, achievement.Count, achievement.Rewarded);
            IsLoggedIn = true;
        }, (error) =>
        {
            // An account the server no longer knows is replaced by joining again, which then logs
            // in with the new credentials.
            if (RequestErrorType.kUserNotExists == error)
                join();
            else
                showError(MessageType.kUserLoginRequest, error, initNetwork);
        });
    }

    private void relogin(Action onDone, Action<RequestErrorType> onError)
    {
        UserProperty user = UserManager.Instance.UserProperty;
        // The old key goes with the id and password so the server can renew that session.
        UserReloginRequestMessage request = new UserReloginRequestMessage { ID = user.userID, Password = user.userPW, LastSessionKey = m_sessionKey };
        // Sent with canRelogin false, so a relogin that itself gets a session error does not start
        // another relogin. A failed relogin goes to the caller's onError, or to the popup when
        // that is null.
        StartCoroutine(sendRoutine<UserReloginRequestMessage, UserReloginResultMessage>(request, (result) =>
        {
            m_sessionKey = result.SessionKey;
            // Only the key is replaced; onDone then resends the original request under it.
            onDone();
        }, onError, false));
    }

    private void setMissions(List<MissionInfo> missions)
    {
        // Reset first, so missions from an earlier login or daily refresh do not stay beside the
        // new list.
        MissionManager.Instance.ResetAll();
        foreach (MissionInfo mission in missions ?? new List<MissionInfo>())
            MissionManager.Instance.CreateMission(mission.MissionID, mission.Count, mission.Rewarded);
    }

    public void SendUserSetProfile(string nickname, string profileImage, bool profilePrivate, Action onOK)
    {
        send<UserSetProfileRequestMessage, UserSetProfileResultMessage>(new UserSetProfileRequestMessage { Nickname = nickname, ProfileImage = profileImage, ProfilePrivate = profilePrivate }, (result) =>
        {
            // The nickname is taken from the result rather than the argument, so the client keeps
            // the server's form of it.
            clientData.Nickname = result.Nickname;
            onOK();
        });
    }
    #endregion

    #region Facebook
    /// <summary>
    /// Links the Facebook account to this one. When it already belongs to another account, that
    /// account is loaded and logged in instead (a guest switching to Facebook).
    /// </summary>
    public void SetFacebookLogin(string facebookID, string accessToken)
    {
        // The same platform info is reused by the account-load request when the Facebook account
        // is already taken.
        PlatformInfo platform = new PlatformInfo { Platform = PlatformType.kFacebook, PlatformUID = facebookID, Token = accessToken };
        RequestMessage<PlatformJoinRequestMessage, PlatformJoinResultMessage>(new PlatformJoinRequestMessage { PlatformInfo = platform }, (result) =>
        {
            clientData.GiveReward(result.RewardResult);
        }, (error) =>
        {
            // Only kFacebookDuplicated leads to loading the other account; every other error opens
            // the popup and stops.
            if (RequestErrorType.kFacebookDuplicated != error)
            {
                showError(MessageType.kPlatformJoinRequest, error);
                return;
            }

            // Passing null as onError sends this request's failures to the error popup.
            RequestMessage<PlatformLoadAccountRequestMessage, PlatformLoadAccountResultMessage>(new PlatformLoadAccountRequestMessage { PlatformInfo = platform }, (account) =>
            {
                UserManager.Instance.SetAccount(account.ID, account.Password);
                IsGuestFacebookLogin = true;
                // Cleared before login, so requests made during the switch are not relogged under
                // the old account; login sets it true again on success.
                IsLoggedIn = false;
                login();
            }, null);
        });
    }

    public void FacebookJoin()
    {
        // The failure callback is empty, so a failed or cancelled platform login does nothing
        // here.
        SPASSNSManager.Instance.Login(() => SetFacebookLogin(SPASSNSManager.Instance.MyUserId, SPASSNSManager.Instance.AccessToken), () => { });
    }

    public void GetPlatformFriendsInfo(List<string> platformUIDs, Action onOK)
    {
        send<PlatformFriendInfoRequestMessage, PlatformFriendInfoResultMessage>(new PlatformFriendInfoRequestMessage { PlatformUIDs = platformUIDs }, (result) =>
        {
            // A null list is stored as empty, so readers of FriendInfoList need not check for
            // null.
            clientData.FriendInfoList = result.FriendInfos ?? new List<FriendInfo>();
            onOK();
        });
    }

    public void SendPlatformLife(List<string> friendUIDs, Action onOK)
    {
        send<PlatformSendLifeRequestMessage, PlatformSendLifeResultMessage>(new PlatformSendLifeRequestMessage { PlatformUIDs = friendUIDs }, (result) =>
        {
            clientData.LifeSendInfo = result.LifeSendInfo;
            clientData.UpdateLifeSendInfo();
            onOK();
        });
    }

    public void SendShareMessage(int stage, PlatformMessageType messageType, Action onOK)
    {
        send<ShareRewardRequest, ShareRewardResult>(new ShareRewardRequest { Stage = stage, MessageType = messageType }, (result) =>
        {
            // The share count and check time are stored before the reward is given and before onOK
            // runs.
            clientData.ShareCount = result.ShareCount;
            clientData.ShareLastCheck = result.ShareLastCheck;
            clientData.GiveReward(result.RewardResult);
            onOK();
        });
    }
    #endregion

    #region Stages
    /// <summary>
    /// The server takes the life and the boosters; isADBooster marks the entry of a random
    /// booster earned by an ad, which the server counts and the caller records.
    /// </summary>
    public void SendStageEnter(int stage, PlayType playType, IList<ItemInfo> boost, Action onOK, Action<string, string> onFail, bool isADBooster)
    {
        // ItemInfos is filled by an as-cast, so an IList that is not a List<ItemInfo>, such as an
        // array, is sent as null. CurrentPlayingStage changes only after a successful entry.
        send<StageEnterRequestMessage, StageEnterResultMessage>(new StageEnterRequestMessage { Stage = stage, PlayType = playType, ItemInfos = boost as List<ItemInfo>, IsADBooster = isADBooster }, (result) =>
        {
            clientData.ApplyUserUpdate(result.UserUpdate);
            clientData.CurrentPlayingStage = stage;
            onOK();
        }, onFail);
    }

    /// <summary>
    /// The caller takes the price off locally; the server's balance follows it.
    /// </summary>
    public void SendStageContinue(PlayType playType, int stage, Action onOK)
    {
        send<StageContinueRequestMessage, StageContinueResultMessage>(new StageContinueRequestMessage { PlayType = playType, Stage = stage }, (result) =>
        {
            // The caller's local change is made first and then replaced by the server's values.
            // Reversing the order would apply the caller's deduction on top of a balance the
            // server has already reduced.
            onOK();
            clientData.ApplyUserUpdate(result.UserUpdate);
        });
    }

    /// <summary>
    /// Records the clear; its reward is kept until the map scene is back. The missions and
    /// achievements that the clear moved show their progress and completion notices.
    /// </summary>
    public void SendStageClear(PlayType playType, int stage, int score, int star, PlayLogInfo playLog, Action<StageClearResultMessage> onOK, Action<string, string> onFail)
    {
        StageClearRequestMessage request = new StageClearRequestMessage { PlayType = playType, Stage = stage, Score = score, Star = star, PlayLog = playLog };
        send<StageClearRequestMessage, StageClearResultMessage>(request, (result) =>
        {
            clientData.ApplyUserUpdate(result.UserUpdate);
            clientData.SetStageClearInfo(result.StageClearInfo);
            // The reward is queued rather than given now, unlike most other results here.
            clientData.AddRewardAfterSceneChange(result.RewardResult);
            foreach (MissionInfo mission in result.MissionInfos ?? new List<MissionInfo>())
                MissionManager.Instance.UpdateProgress(mission.MissionID, mission.Count, mission.Rewarded);
            foreach (AchievementInfo achievement in result.AchievementInfos ?? new List<AchievementInfo>())
                AchievementManager.Instance.UpdateProgress(achievement.AchievementID, achievement.Count, achievement.Rewarded);
            // onOK receives the whole result only after client data, missions and achievements
            // have been updated.
            onOK(result);
        }, onFail);
    }

    public void GetChapterRewardMessage(int chapter, Action<RewardResultInfo> onOK)
    {
        send<ChapterRewardRequest, ChapterRewardResult>(new ChapterRewardRequest { Chapter = chapter }, (result) =>
        {
            // The received-chapter list is replaced before the reward is applied and before onOK
            // gets that reward.
            clientData.ChapterRewardReceivedList = result.ChapterRewardReceivedList;
            clientData.GiveReward(result.RewardResult);
            onOK(result.RewardResult);
        });
    }

    public void GetRankingMapData(Action onOK)
    {
        send<RankingMapRequestMessage, RankingMapResultMessage>(new RankingMapRequestMessage(), (result) =>
        {
            // The whole result is stored as it came, for readers of RankingMapResult to use.
            clientData.RankingMapResult = result;
            onOK();
        });
    }
    #endregion

    #region Characters
    /// <summary>
    /// Pays with the stock's currency, a coupon or an ad, adds the drawn characters and shows them
    /// in the open gacha popup.
    /// </summary>
    public void TryGachaCharacter(GachaStockData gachaData, bool isCoupon, bool isTen = false, bool isAD = false)
    {
        send<CharacterGachaBuyRequest, CharacterGachaBuyResult>(new CharacterGachaBuyRequest { StockID = gachaData.stockId, UseCoupon = isCoupon, IsTen = isTen, IsAD = isAD }, (result) =>
        {
            List<CharacterInfo> drawn = result.CharacterInfos ?? new List<CharacterInfo>();
            List<CharacterInfo> posted = result.PostCharacterInfos ?? new List<CharacterInfo>();
            // This is worked out before any character is added, so it compares against the
            // collection as it stood before this draw. Posted characters count toward it even
            // though only the drawn ones are added here.
            bool isNewCharacter = drawn.Exists(x => !clientData.IsCharacterAlreadyGained(x.DataID)) || posted.Exists(x => !clientData.IsCharacterAlreadyGained(x.DataID));

            clientData.ApplyUserUpdate(result.UserUpdate);
            List<Character> characters = clientData.SetCharacters(drawn);
            // Only the drawn characters' uids are marked as new; the posted ones are not added.
            characters.ForEach(x => clientData.NewGachaCharacterList.Add(x.m_uid));
            if (isAD)
                clientData.AddAdRequestInfo(ADType.kGachaTicketAd);

            UICharacterGachaPopup characterGachaPopup = UIManager.Instance.GetUI(UIType.kCharacterGachaPopup) as UICharacterGachaPopup;
            UIGachaPopup gachaPopup = UIManager.Instance.GetUI(UIType.kGachaPopup) as UIGachaPopup;
            // The character gacha popup wins only while it is active; otherwise the general popup
            // also gets the posted characters. When neither is found, nothing is shown, but the
            // data above is already updated.
            if (null != characterGachaPopup && characterGachaPopup.IsActive())
                characterGachaPopup.GachaSuccessResult(gachaData, characters, isNewCharacter);
            else if (null != gachaPopup)
                gachaPopup.GachaSuccessResult(gachaData, characters, posted, isNewCharacter);
        });
    }

    /// <summary>
    /// The caller raises the level and takes the gold off locally; the server's values follow.
    /// </summary>
    public void SendCharacterLevelUpByGold(Character character, Action onOK)
    {
        send<CharacterLevelUpRequest, CharacterLevelUpResult>(new CharacterLevelUpRequest { CharacterUID = character.m_uid }, (result) =>
        {
            // onOK runs before the update, so the server's level and balance replace the caller's
            // local ones.
            onOK();
            clientData.ApplyUserUpdate(result.UserUpdate);
            clientData.SetCharacters(new List<CharacterInfo> { result.CharacterInfo });
        });
    }

    public void SendSellCharacter(string characterUID, Action onOK)
    {
        send<CharacterSellRequest, CharacterSellResult>(new CharacterSellRequest { CharacterUID = characterUID }, (result) =>
        {
            // The sold character is removed before its sale reward is added.
            clientData.RemoveCharacter(characterUID);
            clientData.GiveReward(result.RewardResult);
            onOK();
        });
    }

    /// <summary>
    /// The caller moves the character on the team slots first; the server's slots follow.
    /// </summary>
    public void SendEquipCharacter(Character character, int slotIndex, Action onOK)
    {
        send<CharacterChangeRequest, CharacterChangeResult>(new CharacterChangeRequest { CharacterUID = character.m_uid, SlotIndex = slotIndex }, (result) =>
        {
            // The server's character list replaces the slots the caller already moved.
            onOK();
            clientData.SetCharacters(result.CharacterInfos);
        });
    }

    /// <summary>
    /// Evolves the base character with the materials: all of them leave the list, the evolved one
    /// joins it and the character screen plays the evolution.
    /// </summary>
    public void Combine(Character baseCharacter, List<string> materialUIDs, Action onOK)
    {
        send<CharacterCombineRequest, CharacterCombineResult>(new CharacterCombineRequest { BaseCharacterUID = baseCharacter.m_uid, MaterialUIDs = materialUIDs }, (result) =>
        {
            clientData.ApplyUserUpdate(result.UserUpdate);
            clientData.RemoveCharacter(baseCharacter.m_uid);
            // The base and every material uid are removed, and the evolved character is added from
            // the result.
            materialUIDs.ForEach(clientData.RemoveCharacter);
            List<Character> evolved = clientData.SetCharacters(new List<CharacterInfo> { result.CharacterInfo });
            onOK();

            UICharacter characterUI = UIManager.Instance.GetUI(UIType.kCharacterSelect) as UICharacter;
            if (null != characterUI)
                characterUI.OnEvolutionSucess(evolved[0]);
        });
    }

    public void SendSlotExtend(Action onOK)
    {
        send<CharacterSlotAddRequest, CharacterSlotAddResult>(new CharacterSlotAddRequest(), (result) =>
        {
            clientData.ApplyUserUpdate(result.UserUpdate);
            // Both the slot total and the count of extensions come from the server after the cost
            // is applied.
            clientData.CharacterSlot = result.CharacterSlot;
            clientData.CharacterSlotAddCount = result.CharacterSlotAddCount;
            onOK();
        });
    }
    #endregion

    #region Rewards, mail and shop
    public void GetPostData(Action onOK)
    {
        send<PostDataRequestMessage, PostDataResultMessage>(new PostDataRequestMessage(), (result) =>
        {
            UIMainState mainState = UIManager.Instance.GetUI(UIType.kMainState) as UIMainState;
            // The mail list reaches the main screen only when it exists, and a null list is passed
            // as empty; onOK runs either way.
            if (null != mainState)
                mainState.SetMailDataList(result.PostInfos ?? new List<PostInfo>());
            onOK();
        });
    }

    /// <summary>
    /// The caller removes the received mail and applies its reward.
    /// </summary>
    public void SendPostReceive(List<string> postUIDs, Action<RewardResultInfo> onOK, Action<string, string> onFail)
    {
        // No client data changes here. The caller gets only the reward result.
        send<PostReceiveRequestMessage, PostReceiveResultMessage>(new PostReceiveRequestMessage { PostUIDs = postUIDs }, (result) => onOK(result.RewardResult), onFail);
    }

    /// <summary>
    /// A free, paid or ad spin of the roulette; the caller applies the prize after the spin.
    /// </summary>
    public void GetDailyReward(bool isFree, Action<RewardInfo, RewardResultInfo> onOK, Action<string, string> onFail, bool isAD)
    {
        send<DailyRewardClaimRequest, DailyRewardClaimResult>(new DailyRewardClaimRequest { IsFree = isFree, IsAD = isAD }, (result) =>
        {
            clientData.ApplyUserUpdate(result.UserUpdate);
            // The claim time is stored before onOK, so the caller can read the new time when it
            // applies the prize.
            clientData.LastDailyRewardClaimTime = result.LastDailyRewardClaimTime;
            onOK(result.Reward, result.RewardResult);
        }, onFail);
    }

    /// <summary>
    /// The caller keeps the new roulette.
    /// </summary>
    public void RefreshDailyReward(Action<DailyRewardRefreshResult> onOK, Action<string, string> onFail)
    {
        // The type arguments are inferred from the request and from onOK's parameter type, which
        // gives DailyRewardRefreshResult.
        send(new DailyRewardRefreshRequest(), onOK, onFail);
    }

    /// <summary>
    /// Claims the next day of the calendar into the caller's AttendanceInfo, which shows the new
    /// day when onOK runs.
    /// </summary>
    public void SendAttendanceGetRewardMessage(AttendanceInfo attendanceInfo, Action onOK, Action onFail)
    {
        // The request asks for the day after the stored one: with Day 3 it claims day 4. The day
        // and check time the server returns are then copied back into the same object.
        AttendanceRewardRequest request = new AttendanceRewardRequest { AttendanceID = attendanceInfo.AttendanceID, Day = attendanceInfo.Day + 1 };
        RequestMessage<AttendanceRewardRequest, AttendanceRewardResult>(request, (result) =>
        {
            attendanceInfo.Day = result.AttendanceInfo.Day;
            attendanceInfo.RewardLastcheck = result.AttendanceInfo.RewardLastcheck;
            clientData.GiveReward(result.RewardResult);
            onOK();
        }, (error) =>
        {
            // Every failure opens the popup without a retry and then calls onFail, so onFail must
            // not open its own error.
            showError(MessageType.kAttendanceRewardRequest, error);
            onFail();
        });
    }

    public void TryGetAchievementReward(int achievementID)
    {
        send<AchievementRewardRequest, AchievementRewardResult>(new AchievementRewardRequest { AchievementID = achievementID }, (result) =>
        {
            // The achievement is cleared before its reward is given, and the main screen's list is
            // refreshed last, only when that screen exists.
            AchievementManager.Instance.ClearAchievement(achievementID);
            clientData.GiveReward(result.RewardResult);

            UIMainState mainState = UIManager.Instance.GetUI(UIType.kMainState) as UIMainState;
            if (null != mainState)
                mainState.UpdateAchievementItems(achievementID);
        });
    }

    public void TryGetMissionReward(int missionID)
    {
        send<MissionRewardRequest, MissionRewardResult>(new MissionRewardRequest { MissionID = missionID }, (result) =>
        {
            // The mission is cleared before its reward is given, and the main screen's list is
            // refreshed last, only when that screen exists.
            MissionManager.Instance.ClearMission(missionID);
            clientData.GiveReward(result.RewardResult);

            UIMainState mainState = UIManager.Instance.GetUI(UIType.kMainState) as UIMainState;
            if (null != mainState)
                mainState.UpdateMissionItems(missionID);
        });
    }

    public void TryGetNewDailyMission(Action onOK)
    {
        send<MissionInfoRequest, MissionInfoResult>(new MissionInfoRequest(), (result) =>
        {
            // The expiry time is stored before the mission list is rebuilt and before onOK runs.
            clientData.MissionExpireTime = result.MissionExpireTime;
            setMissions(result.MissionList);
            onOK();
        });
    }

    /// <summary>
    /// The caller takes the price off locally after onOK; the bought reward is already applied.
    /// The server's balances after the buy then replace the client's.
    /// </summary>
    public void TryStoreStockBuy(int stockID, Action onOK, Action<string, string> onFail)
    {
        send<StoreStockBuyRequestMessage, StoreStockBuyResultMessage>(new StoreStockBuyRequestMessage { StockID = stockID }, (result) =>
        {
            // The bought item is added before onOK, and the server's balances are applied after
            // the caller's local deduction.
            clientData.GiveReward(result.RewardResult);
            onOK();
            clientData.ApplyUserUpdate(result.UserUpdate);
        }, onFail);
    }

    /// <summary>
    /// The caller records the ad use and applies its reward.
    /// </summary>
    public void SendRequestAD(ADType adType, Action<ADResult> onOK, Action<RequestErrorType> onError)
    {
        // Called directly rather than through send, so onError receives the RequestErrorType
        // itself; a null onError opens the popup.
        RequestMessage(new ADRequest { ADType = adType }, onOK, onError);
    }
    #endregion
}

/// <summary>
/// The name some screens use for BPNetworkManager.
/// </summary>
public class NetworkManager : BPNetworkManager
{
}
