/*
 * Plain data classes that the protocol messages nest. Each holds only auto-properties, with no
 * logic or checks. Lists and objects stay null, and DateTime fields stay DateTime.MinValue, until
 * assigned. Rewards appear in two shapes: RewardInfo, one typed amount, and RewardResultInfo, the
 * totals of several kinds at once.
 */
using System;
using System.Collections.Generic;

namespace BPProtocol
{
  public class AchievementInfo
  {
    public int AchievementID { get; set; }
    public int Count { get; set; }
    public bool Rewarded { get; set; }
  }

  /// <summary>
  /// Count and LastRequestTime are kept per ADType, the same enum an ADRequest names.
  /// </summary>
  public class ADRequestInfo
  {
    public ADType ADType { get; set; }
    public int Count { get; set; }
    public DateTime LastRequestTime { get; set; }
  }

  public class AttendanceInfo
  {
    public int AttendanceID { get; set; }
    public int Day { get; set; }
    public DateTime RewardLastcheck { get; set; }
  }

  /// <summary>
  /// Type names the credential kind as kPassword or kSession.
  /// </summary>
  public class AuthenticationInfo
  {
    public AuthenticaionType Type { get; set; }
    public string ID { get; set; }
    public string Token { get; set; }
  }

  public class AuthenticationUserInfo
  {
    public string UID { get; set; }
    public string ID { get; set; }
    public string Password { get; set; }
  }

  /// <summary>
  /// Holds the same three fields as SessionInfo.
  /// </summary>
  public class AuthenticationSessionInfo
  {
    public string UID { get; set; }
    public string SessionKey { get; set; }
    public DateTime ExpireTime { get; set; }
  }

  public class CharacterCollectionInfo
  {
    public List<int> CompleteList { get; set; }
  }

  public class CharacterInfo
  {
    public string UID { get; set; }
    public int DataID { get; set; }
    public int Level { get; set; }
    public int Exp { get; set; }
    public int SlotIndex { get; set; }
  }

  public class CouponGroupUsedInfo
  {
    public int GroupID { get; set; }
    public DateTime UsedTime { get; set; }
  }

  /// <summary>
  /// A coupon belongs to a GroupID, the key that CouponGroupUsedInfo also records with its
  /// UsedTime.
  /// </summary>
  public class CouponInfo
  {
    public string Key { get; set; }
    public int GroupID { get; set; }
    public RewardInfo Reward { get; set; }
    public DateTime ExpireTime { get; set; }
  }

  public class DecoInfo
  {
    public int DataID { get; set; }
    public bool Equipped { get; set; }
  }

  public class FriendsCacheInfo
  {
    public List<FriendInfo> FriendInfos { get; set; }
    public DateTime ExpireTime { get; set; }
  }

  /// <summary>
  /// The main screen's medal list treats an entry without a FriendInfo as the player's own.
  /// WeeklyRankManager passes PlatformUID to fetch a friend's picture.
  /// </summary>
  public class FriendInfo
  {
    public string UID { get; set; }
    public string PlatformUID { get; set; }
    public string Nickname { get; set; }
    public int LastClearStage { get; set; }
    public int StarScore { get; set; }
    public string CurrentCharacter { get; set; }
    public List<CharacterInfo> CharacterInfos { get; set; }
  }

  public class FriendCachingInfo
  {
    public string UID { get; set; }
    public string PlatformUID { get; set; }
    public DateTime CachedTime { get; set; }
  }

  public class IAPCountInfo
  {
    public string ProductID { get; set; }
    public int Count { get; set; }
  }

  public class ItemInfo
  {
    public int ItemID { get; set; }
    public int Count { get; set; }
  }

  /// <summary>
  /// An item list with a Version number, as VersionCacheInfo pairs a Value with a Version.
  /// </summary>
  public class ItemCacheInfo
  {
    public List<ItemInfo> ItemInfos { get; set; }
    public int Version { get; set; }
  }

  /// <summary>
  /// Holds a SendCount of its own beside the per-UID SendCount entries in LifeSendFriendInfos.
  /// </summary>
  public class LifeSendInfo
  {
    public int SendCount { get; set; }
    public DateTime LastResetTime { get; set; }
    public List<LifeSendFriendInfo> LifeSendFriendInfos { get; set; }
  }

  public class LifeSendFriendInfo
  {
    public string UID { get; set; }
    public int SendCount { get; set; }
    public DateTime LastSendTime { get; set; }
  }

  public class LoginEventInfo
  {
    public int EventID { get; set; }
    public LoginEventType Type { get; set; }
    public int Day { get; set; }
    public DateTime ReceiveTime { get; set; }
  }

  public class LoginEventReceiveInfo
  {
    public int EventID { get; set; }
    public int Day { get; set; }
    public RewardResultInfo RewardResult { get; set; }
  }

  public class MissionInfo
  {
    public int MissionID { get; set; }
    public int Count { get; set; }
    public bool Rewarded { get; set; }
  }

  public class PaymentWallReceiptInfo
  {
    public string ReceiptID { get; set; }
    public string ProductID { get; set; }
    public DateTime ReceiptTime { get; set; }
  }

  /// <summary>
  /// Holds the platform friend UIDs as strings with an ExpireTime, as FriendsCacheInfo does for
  /// full FriendInfo entries.
  /// </summary>
  public class PlatformFriendCacheInfo
  {
    public PlatformType Platform { get; set; }
    public List<string> FriendUIDs { get; set; }
    public DateTime ExpireTime { get; set; }
  }

  /// <summary>
  /// The platform join, load account and change requests each send one of these.
  /// </summary>
  public class PlatformInfo
  {
    public PlatformType Platform { get; set; }
    public string PlatformUID { get; set; }
    public string Token { get; set; }
  }

  public class FacebookInfo
  {
    public string FacebookID { get; set; }
    public string AccessToken { get; set; }
    public string Name { get; set; }
  }

  public class KakaoInfo
  {
    public string PlayerID { get; set; }
    public string AccessToken { get; set; }
    public string Nickname { get; set; }
  }

  public class PlatformInviteInfo
  {
    public string PlatformUID { get; set; }
    public DateTime InviteTime { get; set; }
  }

  public class PlatformMessageSendInfo
  {
    public PlatformMessageType MessageType { get; set; }
    public string PlatformUID { get; set; }
    public DateTime SendTime { get; set; }
  }

  public class PlatformRewardInfo
  {
    public PlatformType Platform { get; set; }
    public RewardInfo Reward { get; set; }
    public bool Received { get; set; }
  }

  /// <summary>
  /// Records a stage play: its PlayType, Stage, the items taken in and the StartTime.
  /// StageEnterResultMessage returns one.
  /// </summary>
  public class PlayInfo
  {
    public PlayType PlayType { get; set; }
    public int Stage { get; set; }
    public List<ItemInfo> ItemInfos { get; set; }
    public DateTime StartTime { get; set; }
  }

  /// <summary>
  /// Counters sent with a stage clear as its PlayLog.
  /// </summary>
  public class PlayLogInfo
  {
    public int BrokenBlocks { get; set; }
    public int BrokenBlocksOneTouch { get; set; }
    public int ClearLevelLastTouch { get; set; }
    public int ClearLevelTouchNumber { get; set; }
    public int CreatedPowerBlocks { get; set; }
    public int UseSkills { get; set; }
  }

  /// <summary>
  /// TitleType and DescriptionType sit beside the Title and Description strings they go with.
  /// </summary>
  public class PostInfo
  {
    public string UID { get; set; }
    public PostType PostType { get; set; }
    public StringType TitleType { get; set; }
    public string Title { get; set; }
    public StringType DescriptionType { get; set; }
    public string Description { get; set; }
    public RewardInfo Reward { get; set; }
    public DateTime ExpiredTime { get; set; }
  }

  /// <summary>
  /// TransactionID is the same kind of key that IAPReadyResult returns and IAPValidationRequest
  /// sends.
  /// </summary>
  public class IAPTransactionInfo
  {
    public string TransactionID { get; set; }
    public string ProductID { get; set; }
    public IAPPlatformType Platform { get; set; }
    public IAPTransactionStatus Status { get; set; }
    public DateTime CreateTime { get; set; }
  }

  public class RankingSeasonInfo
  {
    public int Season { get; set; }
    public int MapID { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
  }

  /// <summary>
  /// WeeklyRankManager finds the player by UID and reads ScoreList by stage slot, so index 0 holds
  /// the score of slot 1, the season's first ranking stage.
  /// </summary>
  public class RankingUserInfo
  {
    public string UID { get; set; }
    public string Nickname { get; set; }
    public int CharacterID { get; set; }
    public List<int> ScoreList { get; set; }
  }

  /// <summary>
  /// A Type with a raw Body byte array, the same pair that MessagePacket carries.
  /// </summary>
  public class ResultCacheInfo
  {
    public MessageType Type { get; set; }
    public byte[] Body { get; set; }
  }

  public class RewardInfo
  {
    public RewardType RewardType { get; set; }
    public int TypeID { get; set; }
    public int Amount { get; set; }
  }

  /// <summary>
  /// Life and UnlimitedLife are both ints here, while UserUpdateInfo holds UnlimitedLife as a
  /// DateTime and life as a RefreshableInfo.
  /// </summary>
  public class RewardResultInfo
  {
    public int Gold { get; set; }
    public int Cash { get; set; }
    public int Life { get; set; }
    public int UnlimitedLife { get; set; }
    public List<ItemInfo> ItemInfos { get; set; }
    public List<CharacterInfo> CharacterInfos { get; set; }
  }

  public class ScoreInfo
  {
    public string UID { get; set; }
    public int Score { get; set; }
  }

  /// <summary>
  /// A value paired with the time it was last refreshed. UserUpdateInfo and the login result carry
  /// life in this form.
  /// </summary>
  public class RefreshableInfo
  {
    public int Value { get; set; }
    public DateTime LastRefreshTime { get; set; }
  }

  public class SessionInfo
  {
    public string UID { get; set; }
    public string SessionKey { get; set; }
    public DateTime ExpireTime { get; set; }
  }

  /// <summary>
  /// A RewardInfo tied to a stage and a star count.
  /// </summary>
  public class StageClearRewardInfo
  {
    public int Stage { get; set; }
    public int Star { get; set; }
    public RewardInfo Reward { get; set; }
  }

  public class StageTierInfo
  {
    public int Tier { get; set; }
    public int MinScore { get; set; }
  }

  /// <summary>
  /// WeeklyRankManager requests this by UID and hands it to the caller's callback.
  /// </summary>
  public class UserInfo
  {
    public string UID { get; set; }
    public string Nickname { get; set; }
    public string ProfileImage { get; set; }
    public int LastClearStage { get; set; }
    public int StarScore { get; set; }
    public string CurrentCharacter { get; set; }
    public List<CharacterInfo> CharacterInfos { get; set; }
  }

  /// <summary>
  /// A snapshot of currencies, life, items and characters; many result messages carry one as
  /// UserUpdate.
  /// </summary>
  public class UserUpdateInfo
  {
    public int Gold { get; set; }
    public int Cash { get; set; }
    public RefreshableInfo LifeInfo { get; set; }
    public DateTime UnlimitedLife { get; set; }
    public List<ItemInfo> ItemInfos { get; set; }
    public List<CharacterInfo> CharacterInfos { get; set; }
  }

  /// <summary>
  /// The login result carries the star score in this form, as a Value with a Version.
  /// </summary>
  public class VersionCacheInfo
  {
    public int Value { get; set; }
    public int Version { get; set; }
  }

  public class MessagePacket
  {
    public MessageType Type { get; set; }
    public byte[] Body { get; set; }
  }

  /// <summary>
  /// The same PlayType, Stage, Score and Star fields that a StageClearRequestMessage sends, without
  /// the PlayLog.
  /// </summary>
  public class StageClearInfo
  {
    public PlayType PlayType { get; set; }
    public int Stage { get; set; }
    public int Score { get; set; }
    public int Star { get; set; }
  }

  /// <summary>
  /// A request packet is a Type, the SessionKey and the body bytes; a ResultPacket swaps the
  /// SessionKey for an Error.
  /// </summary>
  public class RequestPacket
  {
    public MessageType Type { get; set; }
    public string SessionKey { get; set; }
    public byte[] Body { get; set; }
  }

  public class ResultPacket
  {
    public MessageType Type { get; set; }
    public RequestErrorType Error { get; set; }
    public byte[] Body { get; set; }
  }
}
