/*
 * Holds the numeric codes the BPProtocol namespace uses to name message kinds, post kinds, play
 * modes, request errors, reward kinds, string kinds, login platforms and platform message kinds.
 * The types don't call or hold each other; they are only named values. Every member sets its value
 * by hand, so moving a line never changes a number, but the compiler accepts two members with the
 * same value, so a reused number would quietly give one code two names. Each enum declares
 * kInvalid as zero, which is what default(T) and any field that was never set will hold.
 */
namespace BPProtocol
{
  /// <summary>
  /// Requests and results come in pairs where the request is odd and its result is the next number
  /// up, for example kStageEnterRequest 301 and kStageEnterResult 302; every pair below keeps this,
  /// so new pairs should too.
  /// </summary>
  public enum MessageType : int
  {
    /// <summary>
    /// Zero is the default for any enum field, so a message whose type was never set reads as
    /// kInvalid rather than as a real request.
    /// </summary>
    kInvalid                       = 0,
    
    /// <summary>
    /// User account messages fill 101 to 110 with no gaps, five request and result pairs.
    /// </summary>
    kUserJoinRequest               = 101,
    kUserJoinResult                = 102,
    kUserLoginRequest              = 103,
    kUserLoginResult               = 104,
    kUserReloginRequest            = 105,
    kUserReloginResult             = 106,
    kUserSetProfileRequest         = 107,
    kUserSetProfileResult          = 108,
    kUserInfoRequest               = 109,
    kUserInfoResult                = 110,

    /// <summary>
    /// Stage and chapter messages share the 3xx block, with chapter rewards at 307 and 308 after
    /// the three stage pairs.
    /// </summary>
    kStageEnterRequest             = 301,
    kStageEnterResult              = 302,
    kStageClearRequest             = 303,
    kStageClearResult              = 304,
    kStageContinueRequest          = 305,
    kStageContinueResult           = 306,
    kChapterRewardRequest          = 307,
    kChapterRewardResult           = 308,

    kItemBuyRequest                = 401,
    kItemBuyResult                 = 402,

    /// <summary>
    /// The 5xx block holds both ranking and platform messages, so the hundreds digit alone does not
    /// tell which feature a code belongs to.
    /// </summary>
    kRankingGlobalRequest          = 501,
    kRankingGlobalResult           = 502,
    kRankingFriendsRequest         = 503,
    kRankingFriendsResult          = 504,

    /// <summary>
    /// Platform codes skip 507 to 508 and 511 to 512, so they can't be treated as one unbroken
    /// range.
    /// </summary>
    kPlatformJoinRequest           = 505,
    kPlatformJoinResult            = 506,
    kPlatformFriendInfoRequest     = 509,
    kPlatformFriendsInfoResult     = 510,
    kPlatformLoadAccountRequest    = 513,
    kPlatformLoadAccountResult     = 514,
    kPlatformSignOutRequest        = 515,
    kPlatformSignOutResult         = 516,
    kPlatformSendLifeRequest       = 517,
    kPlatformSendLifeResult        = 518,
    kPlatformInviteRequest         = 519,
    kPlatformInviteResult          = 520,
    kPlatformChangeRequest         = 521,
    kPlatformChangeResult          = 522,

    kCharacterGachaBuyRequest      = 601,
    kCharacterGachaBuyResult       = 602,
    kCharacterChangeRequest        = 603,
    kCharacterChangeResult         = 604,
    kCharacterCombineRequest       = 605,
    kCharacterCombineResult        = 606,
    /// <summary>
    /// Post messages sit inside the 6xx character block, and the character codes pick up again at
    /// 621 after them.
    /// </summary>
    kPostReceiveRequest            = 607,
    kPostReceiveResult             = 608,
    kPostDataRequest               = 609,
    kPostDataResult                = 610,
    kCharacterSlotAddRequest       = 621,
    kCharacterSlotAddResult        = 622,
    kCharacterLevelUpRequest       = 623,
    kCharacterLevelUpResult        = 624,
    kCharacterSellRequest          = 625,
    kCharacterSellResult           = 626,

    kDailyRewardClaimRequest       = 701,
    kDailyRewardClaimResult        = 702,
    kDailyRewardRefreshRequest     = 703,
    kDailyRewardRefreshResult      = 704,

    /// <summary>
    /// Collection and store stock messages share the 8xx block, 801 to 804.
    /// </summary>
    kCharacterCollectionCompleteRequest = 801,
    kCharacterCollectionCompleteResult  = 802,

    kStoreStockBuyRequest           = 803,
    kStoreStockBuyResult            = 804,

    /// <summary>
    /// Deco messages fill 901 to 906, three pairs for buying, equipping and fetching info.
    /// </summary>
    kDecoBuyRequest              = 901,
    kDecoBuyResult               = 902,
    kDecoEquipRequest            = 903,
    kDecoEquipResult             = 904,
    kDecoInfoRequest             = 905,
    kDecoInfoResult              = 906,

    kAchievementRewardRequest       = 1001,
    kAchievementRewardResult        = 1002,

    kMissionRewardRequest           = 1101,
    kMissionRewardResult            = 1102,
    kMissionInfoRequest             = 1103,
    kMissionInfoResult              = 1104,

    kShareRewardRequest             = 1201,
    kShareRewardResult              = 1202,

    kAttendanceRewardRequest        = 1301,
    kAttendanceRewardResult         = 1302,

    /// <summary>
    /// Ranking map messages follow attendance at 1303 in the 13xx block, not in the 5xx ranking
    /// block.
    /// </summary>
    kRankingMapRequest              = 1303,
    kRankingMapResult               = 1304,
    kRankingMapRankingRequest       = 1305,
    kRankingMapRankingResult        = 1306,

    // IAP 관련
    kIAPReadyRequest               = 100001,
    /// <summary>
    /// In-app purchase codes jump to six digits, starting at 100001, well clear of the feature
    /// blocks above.
    /// </summary>
    kIAPReadyResult                = 100002,
    kIAPValidationRequest          = 100003,
    kIAPValidationResult           = 100004,

    /// <summary>
    /// Coupon use starts its own ten-thousand block at 110001.
    /// </summary>
    kCouponUseRequest              = 110001,
    kCouponUseResult               = 110002,

    /// <summary>
    /// The AD pair starts another ten-thousand block at 120001.
    /// </summary>
    kADRequest                     = 120001,
    kADResult                      = 120002,
  }

  /// <summary>
  /// Two post kinds besides the zero default: 1 for friend posts, 2 for gifts.
  /// </summary>
  public enum PostType : int
  {
    kInvalid                       = 0,
    kFriend                        = 1,
    kGift                          = 2,
  }

  /// <summary>
  /// The values are spaced 1, 10, 100 and 200, so an array indexed by value or a loop counting up
  /// from zero does not line up with the members, and casting a number such as 2 gives a PlayType
  /// that matches no name; Enum.IsDefined returns false for it.
  /// </summary>
  public enum PlayType : int
  {
    kInvalid                       = 0,
    kNormal                        = 1,
    kBonus                         = 10,
    kEvent                         = 100,
    kRanking                       = 200,
  }

  /// <summary>
  /// Success is kNoError at 1000001, not zero, so a code left at its default reads as kInvalid; a
  /// check for success has to compare against kNoError rather than test for zero.
  /// </summary>
  public enum RequestErrorType : int
  {
    kInvalid                                  = 0,
    /// <summary>
    /// Codes 1 to 4 tell apart a bad packet from a bad message, each on the request side and the
    /// result side.
    /// </summary>
    kInvalidRequsetPacket                     = 1,
    kInvalidRequestMessage                    = 2,
    kInvalidResultPacket                      = 3,
    kInvalidResultMessage                     = 4,

    /// <summary>
    /// Codes 11 and 12 set apart a logic failure with no finer code from a network failure.
    /// </summary>
    kUnknownLogicError                        = 11,
    kNetworkError                             = 12,

    /// <summary>
    /// Codes 101 to 103 cover a missing request or authentication processor and bad authentication
    /// data.
    /// </summary>
    kRequestProcessorNotExists                = 101,
    kAuthenticaionProcessorsNotExists         = 102,
    kInvalidAuthData                          = 103,

    /// <summary>
    /// The 2xx to 7xx blocks name database errors, one hundred block for each store: user, post at
    /// 251, score, session, recommended, global and log.
    /// </summary>
    kUserDBError                              = 201,
    kUserDBUpdateFailed                       = 202,

    kPostDBError                              = 251,

    kScoreDBError                             = 301,
    kScoreDBGetWorldRangkingError             = 302,
    kScoreDBGetUserRangkingError              = 303,

    /// <summary>
    /// Session errors run 401 to 407, from a session that is missing or expired through a bad key
    /// to a request that is duplicated, missing or overflowing.
    /// </summary>
    kSessionDBError                           = 401,
    kSessionNotExists                         = 402,
    kSessionExpired                           = 403,
    kSessionKeyInvalid                        = 404,
    kSessionRequestDuplicate                  = 405,
    kSessionRequestMissing                    = 406,
    kSessionRequestOverflow                   = 407,

    kRecommendedDBError                       = 501,

    kGlobalDBError                            = 601,

    kLogDBError                               = 701,

    /// <summary>
    /// From 1001 on, the thousands digit mostly picks the feature, starting with user errors such
    /// as a duplicate ID, short gold or cash, or a ban.
    /// </summary>
    kUserDuplicateID                          = 1001,
    kUserNotExists                            = 1002,
    kUserUpdateFailed                         = 1003,
    kUserGoldNotEnough                        = 1004,
    kUserCashNotEnough                        = 1005,
    kUserAlreadyRelogin                       = 1006,
    kUserRemoved                              = 1007,
    kUserNicknameChangeNotAllow               = 1008,
    kUserInvalidPassword                      = 1009,
    kUserNicknameDuplicated                   = 1010,
    kUserNicknameInvalid                      = 1011,
    kUserBanned                               = 1012,

    /// <summary>
    /// Stage errors use 20xx for ordinary stages and chapter rewards, then 21xx for bonus, 22xx for
    /// event and 23xx for ranking stages.
    /// </summary>
    kStageClearInvalidStage                   = 2001,
    kStageEnterUserLifeNotEnough              = 2002,  
    kStageEnterStageNotUnlocked               = 2003,
    kStageNotCleared                          = 2004,
    kStageNotOpened                           = 2005,
    kStageInvalidPlayType                     = 2006,
    kStageInvalidData                         = 2007,
    kStageContinueInvalidStage                = 2008,
    kStageNotStarted                          = 2009,
    kChapterRewardNotAvailable                = 2010,
    kChapterRewardAlreadyReceived             = 2011,

    kBonusStageRequiredStageNotCleared        = 2101,
    kBonusStageNotUnlocked                    = 2102,
    kBonusStageRewardNotExists                = 2103,

    kEventStageNotExists                      = 2201,
    kEventMapNotExists                        = 2202,
    kEventMapExpired                          = 2203,
    kEventStageNotCleared                     = 2204,
    kEventStageAlreadyCleared                 = 2205,

    kRankingStageNotExists                    = 2301,
    kRankingMapNotExists                      = 2302,
    kRankingMapExpired                        = 2303,
    kRankingStageNotCleared                   = 2304,
    kRankingMapNotSeason                      = 2305,
    kRankingUserInsertFailed                  = 2306,
    kRankingUserUpdateFailed                  = 2307,
    kRankingUserNotExsits                     = 2308,

    /// <summary>
    /// Character errors split into gacha at 3001 to 3006, combining at 3501 to 3508, and general
    /// character errors at 4001 to 4006.
    /// </summary>
    kCharacterGachaInvalidStockID             = 3001,
    kCharacterGachaInvalidType                = 3002,
    kCharacterGachaInvalidGachaID             = 3003,
    kCharacterGachaInvalidProbData            = 3004,
    kCharacterGachaDiscountNotAllow           = 3005,
    kCharacterGachaCouponNotAllow             = 3006,

    kCharacterCombineInvalidType              = 3501,
    kCharacterCombineInvalidMaterialCount     = 3502,
    kCharacterCombineInvalidMaterialGrade     = 3503,
    kCharacterCombineMaterialNotExists        = 3504,
    kCharacterCombineMaterialEquiped          = 3505,
    kCharacterCombineBaseCharacterNotExists   = 3506,
    kCharacterCombineBaseCharacterLevelNotEnough   = 3507,
    kCharacterCombineInvalidGrade             = 3508,

    kCharacterInvalidID                       = 4001,
    kCharacterNotExists                       = 4002,
    kCharacterAlreadyEquiped                  = 4003,
    kCharacterDataNotExists                   = 4004,
    kCharacterGenerateFailed                  = 4005,
    kCharacterAlreadyMaxLevel                 = 4006,

    kPostReceiveInvalidData                   = 5001,
    kPostReceiveNotExists                     = 5002,
    kPostReceiveExpired                       = 5003,

    /// <summary>
    /// Reward errors run 6001 to 6004 for bad type, ID, amount or result, and 6201 for a failed
    /// give.
    /// </summary>
    kRewardInvalidType                        = 6001,
    kRewardInvalidID                          = 6002,
    kRewardInvalidAmount                      = 6003,
    kRewardResultGenreateFailed               = 6004,
    kRewardGiveFailed                         = 6201,

    kDailyRewardNotAvailable                  = 7001,
    kDailyRewardInvalidReward                 = 7002,
    kDailyRewardExpired                       = 7003,

    kCharacterCollectionInvalidID             = 8001,
    kCharacterCollectionInvalidReward         = 8002,
    kCharacterCollectionNotComplete           = 8003,
    kCharacterCollectionAlreadyComplete       = 8004,

    /// <summary>
    /// Store stock errors take 9001 to 9004, the last being kItemNotEnough.
    /// </summary>
    kStoreStockInvalidId                      = 9001,
    kStoreStockBuyNotAllow                    = 9002,
    kStoreStockNotOpen                        = 9003,
    kItemNotEnough                            = 9004,

    kDecoAlreadyHave                          = 10001,
    kDecoInvalidID                            = 10002,
    kDecoNotExists                            = 10003,

    kMissionExpired                           = 11001,  
    kMissionNotCompleted                      = 11002,
    kMissionNotExists                         = 11003,
    kMissionInvalidID                         = 11004,  
    kMissionAlreadyCleared                    = 11005,

    kAchievementNotCompleted                  = 12001,
    kAchievementNotExists                     = 12002,
    kAchievementInvalidID                     = 12003,
    kAchievementAlreadyCleared                = 12004,

    kShareLimit                               = 13001,

    /// <summary>
    /// Platform errors begin at 100001, with Facebook at 101xxx, friends at 102xxx, attendance at
    /// 103xxx and Kakao at 104xxx, so a Facebook or Kakao failure can be told apart from a general
    /// platform one.
    /// </summary>
    kPlatformAlreadyJoined                    = 100001,
    kPlatformInvalidData                      = 100002,
    kPlatformInvalidType                      = 100003,
    kPlatformNotSupported                     = 100004,
    kPlatformFriendInfoRequestCountInvalid    = 100005,
    kPlatformInvalidAuth                      = 100006,
    kPlatformBaseUserNotFind                  = 100007,
    kPlatformBaseUserInvalidPlatform          = 100008,
    kPlatformAlreadyChanged                   = 100009,
    kPlatformRewardUpdateFailed               = 100010,
    kPlatformChangeNotAllowJoinDate           = 1000011,
    /// <summary>
    /// Life sending limits use 100051 and 100052, apart from the other platform errors, one for the
    /// daily total and one for each friend.
    /// </summary>
    kPlatformLifeSendDailyCountLimit          = 100051,
    kPlatformLifeSendDailyCountPerFriendLimit = 100052,

    kFacebookDuplicated                       = 101001,
    kFacebookConnectFailed                    = 101002,
    kFacebookInvalidFBID                      = 101003,

    kFriendNotExists                          = 102001,
    kFriendsCacheNotExpired                   = 102002,
    kFriendsAuthFailed                        = 102003,

    kAttendanceInvalidID                      = 103001,
    kAttendanceNotTime                        = 103002,
    kAttendanceRewardNotTime                  = 103003,
    kAttendanceInvalidDay                     = 103004,
    kAttendanceJoinNotTime                    = 103005,
    kAttendancePreAttendanceNotFinish         = 103006,

    kKakaoDuplicated                          = 104001,
    kKakaoConnectFailed                       = 104002,
    kKakaoInvalidPlayerID                     = 104003,
    kKakaoAuthFailed                          = 104004,
    kKakaoPlayerRemoveFailed                  = 104005,

    /// <summary>
    /// The six-digit blocks go on by hundred thousands: 200xxx purchase validation, 300xxx coupons,
    /// 400xxx payment, 500xxx AD requests and 600001 for the cross coupon update.
    /// </summary>
    kIAPInvalidDeveloperPayload               = 200001,
    kIAPInvalidID                             = 200002,
    kIAPDeveloperPayloadNotMatch              = 200003,
    kIAPIDNotMatch                            = 200004,
    kIAPInvalidReceipt                        = 200005,
    kIAPInvalidBundleID                       = 200006,
    kIAPNotCompleted                          = 200007,
    kIAPTransactionInsertFailed               = 200008,
    kIAPTransactionAlreadyFinished            = 200009,
    kIAPTransactionNotExists                  = 200010,
    kIAPTransactionInvalidState               = 200011,
    kIAPPlatformNotMatch                      = 200012,
    kIAPInvalidPlatform                       = 200013,

    kCouponInvalidKey                         = 300001,
    kCouponAlreadyUsedKey                     = 300002,
    kCouponExpired                            = 300003,
    kCouponUpdateFailed                       = 300004,
    kCouponGroupUsedInsertFailed              = 300005,
    kCouponAlreadyUsedGroup                   = 300006,

    kPaymentWallValidationFailed              = 400001, 
    kPaymentWallCancelable                    = 400002,
    kPaymentWallReceiptNotDelivered           = 400003,
    kPaymentWallAlreadyGive                   = 400004,

    kADRequestOverflow                        = 500001,
    kADRequestInvalidType                     = 500002,

    kDVCrossCouponUpdateFailed                = 600001,

    /// <summary>
    /// The two general results, no error and not supported, sit at 1000001 and 1000002, apart from
    /// every feature block.
    /// </summary>
    kNoError                                  = 1000001,
    kNotSupported                             = 1000002,
  }

  /// <summary>
  /// Values are grouped by tens: 1 to 7 are currencies and life, 11 to 13 items, 21 and 22
  /// characters, 31 packages, 41 deco, and 101 coupons.
  /// </summary>
  public enum RewardType : int
  {
    kInvalid                       = 0,

    kGold                          = 1,
    kCash                          = 2,
    kLife                          = 3,
    kUnlimitedLife                 = 4,
    kUnit                          = 5,
    kCatCoin                       = 6,
    kEventCurrency                 = 7,

    kItem                          = 11,
    kItemGacha                     = 12,
    kJam                           = 13,

    kCharacter                     = 21,
    kCharacterGacha                = 22,

    kPackage                       = 31,

    kDeco                          = 41,

    kCoupon                        = 101,
  }

  /// <summary>
  /// String kinds run from 0 to 7 with no gaps, so unlike PlayType they can be used as consecutive
  /// indices.
  /// </summary>
  public enum StringType : int
  {
    kInvalid                       = 0,

    kText                          = 1,
    kStringBag                     = 2,

    kUserID                        = 3,
    kRanking                       = 4,

    kCharcterID                    = 5,

    kCoupon                        = 6,

    kEvent3                        = 7,
  }

  /// <summary>
  /// Guest is 1, not the zero default, so a platform field left unset reads as kInvalid and is
  /// never mistaken for a guest.
  /// </summary>
  public enum PlatformType : int
  {
    kInvalid                     = 0,
    kGuest                       = 1,
    kFacebook                    = 2,
    kKakao                       = 3,
  }

  /// <summary>
  /// Besides the zero default, the values split into a story post at 1, friend score and level
  /// messages at 2 and 3, and heart send and request at 4 and 5.
  /// </summary>
  public enum PlatformMessageType : int
  {
    kInvalid                       = 0,

    kStory                         = 1,

    kScoreFriend                   = 2,
    kLevelFriend                   = 3,

    kHeartSend                     = 4,
    kHeartRequest                  = 5,
  }
}
