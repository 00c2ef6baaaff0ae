/*
 * Request and result bodies for server calls, in pairs named Request and Result, some with a
 * Message suffix. Like the info classes, they hold only auto-properties and nest the types from
 * Infos. Many results return a UserUpdateInfo or a RewardResultInfo alongside their own data.
 * WeeklyRankManager shows the pattern: it sends a UserInfoRequestMessage with a UID and reads
 * UserInfo from the UserInfoResultMessage, or shows the error type on failure.
 */
using System;
using System.Collections.Generic;

namespace BPProtocol
{
  /// <summary>
  /// Claims by AchievementID; the result returns the AchievementInfo and a RewardResult.
  /// </summary>
  public class AchievementRewardRequest
  {
    public int AchievementID { get; set; }
  }

  public class AchievementRewardResult
  {
    public AchievementInfo AchievementInfo { get; set; }
    public RewardResultInfo RewardResult { get; set; }
  }

  public class ADRequest
  {
    public ADType ADType { get; set; }
  }

  public class ADResult
  {
    public RewardResultInfo RewardResult { get; set; }
  }

  /// <summary>
  /// Names the attendance and the Day; the result returns the AttendanceInfo with its
  /// RewardLastcheck.
  /// </summary>
  public class AttendanceRewardRequest
  {
    public int AttendanceID { get; set; }
    public int Day { get; set; }
  }

  public class AttendanceRewardResult
  {
    public AttendanceInfo AttendanceInfo { get; set; }
    public RewardResultInfo RewardResult { get; set; }
  }

  /// <summary>
  /// Names a collection by ID; the result holds only a RewardResult.
  /// </summary>
  public class CharacterCollectionCompleteRequest
  {
    public int CollectionID { get; set; }
  }

  public class CharacterCollectionCompleteResult
  {
    public RewardResultInfo RewardResult { get; set; }
  }

  /// <summary>
  /// Sends a StockID with three independent flags: UseCoupon, IsTen and IsAD. The result lists
  /// characters in two lists, CharacterInfos and PostCharacterInfos, along with a UserUpdate.
  /// </summary>
  public class CharacterGachaBuyRequest
  {
    public int StockID { get; set; }
    public bool UseCoupon { get; set; }
    public bool IsTen { get; set; }
    public bool IsAD { get; set; }
  }

  public class CharacterGachaBuyResult
  {
    public List<CharacterInfo> CharacterInfos { get; set; }
    public List<CharacterInfo> PostCharacterInfos { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
  }

  /// <summary>
  /// Places one character, by UID, into a SlotIndex; the result returns the character list and
  /// CurrentCharacter.
  /// </summary>
  public class CharacterChangeRequest
  {
    public string CharacterUID { get; set; }
    public int SlotIndex { get; set; }
  }

  public class CharacterChangeResult
  {
    public List<CharacterInfo> CharacterInfos { get; set; }
    public string CurrentCharacter { get; set; }
  }

  /// <summary>
  /// The base character and the materials are both named by UID; the result returns one
  /// CharacterInfo, the RemovedUIDs and a UserUpdate.
  /// </summary>
  public class CharacterCombineRequest
  {
    public string BaseCharacterUID { get; set; }
    public List<string> MaterialUIDs { get; set; }
  }

  public class CharacterCombineResult
  {
    public CharacterInfo CharacterInfo { get; set; }
    public List<string> RemovedUIDs { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
  }

  /// <summary>
  /// Names the character by UID and returns a CharacterInfo with a UserUpdate.
  /// </summary>
  public class CharacterLevelUpRequest
  {
    public string CharacterUID { get; set; }
  }

  public class CharacterLevelUpResult
  {
    public CharacterInfo CharacterInfo { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
  }

  /// <summary>
  /// Carries no fields, so the call itself is the whole request. The same holds for
  /// DecoInfoRequest, MissionInfoRequest, PostDataRequestMessage and RankingMapRequestMessage.
  /// </summary>
  public class CharacterSlotAddRequest
  {
  }

  public class CharacterSlotAddResult
  {
    public int CharacterSlot { get; set; }
    public int CharacterSlotAddCount { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
  }

  public class CharacterSellRequest
  {
    public string CharacterUID { get; set; }
  }

  public class CharacterSellResult
  {
    public RewardResultInfo RewardResult { get; set; }
  }

  public class CouponUseRequest
  {
    public string Key { get; set; }
  }

  public class CouponUseResult
  {
    public RewardResultInfo RewardResult { get; set; }
  }

  /// <summary>
  /// IsFree and IsAD are separate flags. The result returns a RewardIndex, a Reward, a
  /// RewardResult, LastDailyRewardClaimTime and a UserUpdate.
  /// </summary>
  public class DailyRewardClaimRequest
  {
    public bool IsFree { get; set; }
    public bool IsAD { get; set; }
  }

  public class DailyRewardClaimResult
  {
    public int RewardIndex { get; set; }
    public RewardInfo Reward { get; set; }
    public RewardResultInfo RewardResult { get; set; }
    public DateTime LastDailyRewardClaimTime { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
  }

  public class DailyRewardRefreshRequest
  {
    public bool IsAD { get; set; }
  }

  /// <summary>
  /// RoulletteList is a list of RewardInfo with its ExpireTime; the login result carries the same
  /// pair as DailyRewardList and DailyRewardExpireTime.
  /// </summary>
  public class DailyRewardRefreshResult
  {
    public List<RewardInfo> RoulletteList { get; set; }
    public DateTime ExpireTime { get; set; }
  }

  /// <summary>
  /// DecoBuy returns one DecoInfo and a UserUpdate. DecoEquip sends a DataID with an Equipped flag
  /// and gets the whole DecoList back.
  /// </summary>
  public class DecoBuyRequest
  {
    public int DataID { get; set; }
  }

  public class DecoBuyResult
  {
    public DecoInfo DecoInfo { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
  }

  public class DecoEquipRequest
  {
    public int DataID { get; set; }
    public bool Equipped { get; set; }
  }

  public class DecoEquipResult
  {
    public List<DecoInfo> DecoList { get; set; }
  }

  public class DecoInfoRequest
  {
  }

  public class DecoInfoResult
  {
    public List<DecoInfo> DecoList { get; set; }
  }

  /// <summary>
  /// IAPReadyResult returns a TransactionID. IAPValidationRequest sends a TransactionID with the
  /// same ProductID and Platform fields, plus a Receipt string.
  /// </summary>
  public class IAPReadyRequest
  {
    public string ProductID { get; set; }
    public IAPPlatformType Platform { get; set; }
  }

  public class IAPReadyResult
  {
    public string TransactionID { get; set; }
  }

  public class IAPValidationRequest
  {
    public string TransactionID { get; set; }
    public string ProductID { get; set; }
    public IAPPlatformType Platform { get; set; }
    public string Receipt { get; set; }
  }

  public class IAPValidationResult
  {
    public RewardResultInfo RewardResult { get; set; }
    public IAPCountInfo IAPCountInfo { get; set; }
  }

  public class MissionInfoRequest
  {
  }

  /// <summary>
  /// The mission list comes back with its MissionExpireTime; the login result and the stage clear
  /// result also carry mission lists.
  /// </summary>
  public class MissionInfoResult
  {
    public List<MissionInfo> MissionList { get; set; }
    public DateTime MissionExpireTime { get; set; }
  }

  /// <summary>
  /// Claims one mission by ID; the result returns a MissionInfo and a RewardResult.
  /// </summary>
  public class MissionRewardRequest
  {
    public int MissionID { get; set; }
  }

  public class MissionRewardResult
  {
    public MissionInfo MissionInfo { get; set; }
    public RewardResultInfo RewardResult { get; set; }
  }

  public class PlatformJoinRequestMessage
  {
    public PlatformInfo PlatformInfo { get; set; }
  }

  public class PlatformJoinResultMessage
  {
    public PlatformType Platform { get; set; }
    public RewardResultInfo RewardResult { get; set; }
  }

  public class PlatformFriendInfoRequestMessage
  {
    public List<string> PlatformUIDs { get; set; }
  }

  public class PlatformFriendInfoResultMessage
  {
    public List<FriendInfo> FriendInfos { get; set; }
  }

  public class PlatformLoadAccountRequestMessage
  {
    public PlatformInfo PlatformInfo { get; set; }
  }

  /// <summary>
  /// This result, PlatformSignOutResultMessage, PlatformChangeResultMessage and
  /// UserJoinResultMessage each return an ID and a Password, the two fields that the login and
  /// relogin requests send.
  /// </summary>
  public class PlatformLoadAccountResultMessage
  {
    public string ID { get; set; }
    public string Password { get; set; }
  }

  public class PlatformSignOutRequestMessage
  {
    public PlatformType Platform { get; set; }
  }

  public class PlatformSignOutResultMessage
  {
    public string ID { get; set; }
    public string Password { get; set; }
  }

  /// <summary>
  /// Takes a list of platform UIDs; the result returns the LifeSendInfo counters and the
  /// PlatformMessageSendList.
  /// </summary>
  public class PlatformSendLifeRequestMessage
  {
    public List<string> PlatformUIDs { get; set; }
  }

  public class PlatformSendLifeResultMessage
  {
    public LifeSendInfo LifeSendInfo { get; set; }
    public List<PlatformMessageSendInfo> PlatformMessageSendList { get; set; }
  }

  public class PlatformInviteRequestMessage
  {
    public List<string> PlatformUIDs { get; set; }
  }

  public class PlatformInviteResultMessage
  {
    public List<PlatformInviteInfo> PlatformInviteList { get; set; }
    public RewardResultInfo RewardResult { get; set; }
  }

  public class PlatformChangeRequestMessage
  {
    public PlatformInfo PlatformInfo { get; set; }
  }

  public class PlatformChangeResultMessage
  {
    public string ID { get; set; }
    public string Password { get; set; }
  }

  /// <summary>
  /// ItemBuy and StoreStockBuy both send only a StockID. ItemBuy returns ItemInfos and
  /// StoreStockBuy returns a RewardResult, and both return a UserUpdate.
  /// </summary>
  public class ItemBuyRequestMessage
  {
    public int StockID { get; set; }
  }

  public class ItemBuyResultMessage
  {
    public List<ItemInfo> ItemInfos { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
  }

  public class PostDataRequestMessage
  {
  }

  public class PostDataResultMessage
  {
    public List<PostInfo> PostInfos { get; set; }
  }

  /// <summary>
  /// PostUIDs can name several posts at once; the result returns the ReceivedUIDs and one
  /// RewardResult.
  /// </summary>
  public class PostReceiveRequestMessage
  {
    public List<string> PostUIDs { get; set; }
  }

  public class PostReceiveResultMessage
  {
    public List<string> ReceivedUIDs { get; set; }
    public RewardResultInfo RewardResult { get; set; }
  }

  /// <summary>
  /// The global ranking returns ScoreInfos plus MyRanking. The friends variant sends the UIDs to
  /// rank and returns ScoreInfos only.
  /// </summary>
  public class RankingGlobalRequestMessage
  {
    public PlayType PlayType { get; set; }
    public int Stage { get; set; }
  }

  public class RankingGlobalResultMessage
  {
    public List<ScoreInfo> ScoreInfos { get; set; }
    public int MyRanking { get; set; }
  }

  public class RankingFriendsRequestMessage
  {
    public PlayType PlayType { get; set; }
    public int Stage { get; set; }
    public List<string> UIDs { get; set; }
  }

  public class RankingFriendsResultMessage
  {
    public List<ScoreInfo> ScoreInfos { get; set; }
  }

  public class RankingMapRequestMessage
  {
  }

  /// <summary>
  /// WeeklyRankManager reads RankingUserInfos in order as the ranking and treats a missing message
  /// or a null list as no ranking. MyRankingInfo is sent beside it.
  /// </summary>
  public class RankingMapResultMessage
  {
    public RankingSeasonInfo SeasonInfo { get; set; }
    public List<RankingUserInfo> RankingUserInfos { get; set; }
    public RankingUserInfo MyRankingInfo { get; set; }
  }

  /// <summary>
  /// The result returns ShareCount and ShareLastCheck, the same two fields that the login result
  /// carries.
  /// </summary>
  public class ShareRewardRequest
  {
    public int Stage { get; set; }
    public PlatformMessageType MessageType { get; set; }
  }

  public class ShareRewardResult
  {
    public RewardResultInfo RewardResult { get; set; }
    public int ShareCount { get; set; }
    public DateTime ShareLastCheck { get; set; }
  }

  /// <summary>
  /// IsADBooster is sent beside the chosen ItemInfos; the result returns the PlayInfo and a
  /// UserUpdate.
  /// </summary>
  public class StageEnterRequestMessage
  {
    public PlayType PlayType { get; set; }
    public int Stage { get; set; }
    public List<ItemInfo> ItemInfos { get; set; }
    public bool IsADBooster { get; set; }
  }

  public class StageEnterResultMessage
  {
    public PlayInfo PlayInfo { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
  }

  /// <summary>
  /// Score, Star and a PlayLog of counters are sent. The result is the widest of the stage
  /// messages, carrying rewards, characters, scores, missions and achievements.
  /// </summary>
  public class StageClearRequestMessage
  {
    public PlayType PlayType { get; set; }
    public int Stage { get; set; }
    public int Score { get; set; }
    public int Star { get; set; }
    public PlayLogInfo PlayLog { get; set; }
  }

  public class StageClearResultMessage
  {
    public StageClearInfo StageClearInfo { get; set; }
    public RewardResultInfo RewardResult { get; set; }
    public List<CharacterInfo> CharacterInfos { get; set; }
    public List<ScoreInfo> ScoreInfos { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
    public List<MissionInfo> MissionInfos { get; set; }
    public List<AchievementInfo> AchievementInfos { get; set; }
  }

  /// <summary>
  /// Names the play by PlayType and Stage and returns only a UserUpdate.
  /// </summary>
  public class StageContinueRequestMessage
  {
    public PlayType PlayType { get; set; }
    public int Stage { get; set; }
  }

  public class StageContinueResultMessage
  {
    public UserUpdateInfo UserUpdate { get; set; }
  }

  /// <summary>
  /// The result returns the ChapterRewardReceivedList, which the login result also carries.
  /// </summary>
  public class ChapterRewardRequest
  {
    public int Chapter { get; set; }
  }

  public class ChapterRewardResult
  {
    public RewardResultInfo RewardResult { get; set; }
    public List<int> ChapterRewardReceivedList { get; set; }
  }

  public class StoreStockBuyRequestMessage
  {
    public int StockID { get; set; }
  }

  public class StoreStockBuyResultMessage
  {
    public RewardResultInfo RewardResult { get; set; }
    public UserUpdateInfo UserUpdate { get; set; }
  }

  /// <summary>
  /// Needs only the device platform and a device ID; the result returns an ID and a Password, the
  /// same fields a login request sends.
  /// </summary>
  public class UserJoinRequestMessage
  {
    public DevicePlatformType DevicePlatform { get; set; }
    public string DeviceID { get; set; }
  }

  public class UserJoinResultMessage
  {
    public string ID { get; set; }
    public string Password { get; set; }
  }

  /// <summary>
  /// Version is sent as a string alongside the credentials and the device platform.
  /// </summary>
  public class UserLoginRequestMessage
  {
    public string ID { get; set; }
    public string Password { get; set; }
    public DevicePlatformType DevicePlatform { get; set; }
    public string Version { get; set; }
  }

  /// <summary>
  /// The widest message: an account snapshot that includes ServerTime, UID and SessionKey along
  /// with currencies, characters, rewards, missions and platform lists.
  /// </summary>
  public class UserLoginResultMessage
  {
    public string UID { get; set; }
    public RefreshableInfo LifeInfo { get; set; }
    public List<ItemInfo> ItemInfos { get; set; }
    public int LastClearStage { get; set; }
    public PlatformType Platform { get; set; }
    public string SessionKey { get; set; }
    public string CurrentCharacter { get; set; }
    public List<CharacterInfo> CharacterInfos { get; set; }
    public int Gold { get; set; }
    public int Cash { get; set; }
    public DateTime LastDailyRewardClaimTime { get; set; }
    public CharacterCollectionInfo CharacterCollectionInfo { get; set; }
    public List<StageClearInfo> StageClearInfos { get; set; }
    public FriendsCacheInfo FriendsCacheInfo { get; set; }
    public LifeSendInfo LifeSendInfo { get; set; }
    public VersionCacheInfo StarScore { get; set; }
    public DateTime DailyRewardExpireTime { get; set; }
    public List<RewardInfo> DailyRewardList { get; set; }
    public List<DecoInfo> DecoList { get; set; }
    public DateTime UnlimitedLife { get; set; }
    public List<MissionInfo> MissionList { get; set; }
    public DateTime MissionExpireTime { get; set; }
    public List<AchievementInfo> AchievementList { get; set; }
    public DateTime ShareLastCheck { get; set; }
    public int ShareCount { get; set; }
    public List<IAPCountInfo> IAPCountInfo { get; set; }
    public DateTime JoinDate { get; set; }
    public DateTime ServerTime { get; set; }
    public List<AttendanceInfo> AttendanceList { get; set; }
    public List<PlatformMessageSendInfo> PlatformMessageSendList { get; set; }
    public List<PlatformInviteInfo> PlatformInviteList { get; set; }
    public int PlatformInviteRewardReceived { get; set; }
    public string Nickname { get; set; }
    public string ProfileImage { get; set; }
    public int NicknameChnageCount { get; set; }
    public bool ProfilePrivate { get; set; }
    public int CharacterSlot { get; set; }
    public int CharacterSlotAddCount { get; set; }
    public List<ADRequestInfo> ADRequestInfoList { get; set; }
    public List<int> StageStarADList { get; set; }
    public List<int> ChapterRewardReceivedList { get; set; }
  }

  /// <summary>
  /// Sends the credentials and the LastSessionKey, and gets only a SessionKey back.
  /// </summary>
  public class UserReloginRequestMessage
  {
    public string ID { get; set; }
    public string Password { get; set; }
    public string LastSessionKey { get; set; }
  }

  public class UserReloginResultMessage
  {
    public string SessionKey { get; set; }
  }

  /// <summary>
  /// The result returns the same three profile fields plus NicknameChnageCount.
  /// </summary>
  public class UserSetProfileRequestMessage
  {
    public string Nickname { get; set; }
    public string ProfileImage { get; set; }
    public bool ProfilePrivate { get; set; }
  }

  public class UserSetProfileResultMessage
  {
    public string Nickname { get; set; }
    public string ProfileImage { get; set; }
    public bool ProfilePrivate { get; set; }
    public int NicknameChnageCount { get; set; }
  }

  /// <summary>
  /// WeeklyRankManager turns the loading indicator on before sending this and off again in both the
  /// success and the failure callbacks.
  /// </summary>
  public class UserInfoRequestMessage
  {
    public string UID { get; set; }
  }

  public class UserInfoResultMessage
  {
    public UserInfo UserInfo { get; set; }
  }
}
