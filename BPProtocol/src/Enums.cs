/*
 * Integer enums used by the protocol messages. Each one starts at kInvalid = 0, so a field of
 * these types that is never assigned reads as kInvalid.
 */
namespace BPProtocol
{
  public enum ADType : int
  {
    kInvalid                       = 0,
    kContinue                      = 1,
    kDailyReward                   = 2,
    kHeart                         = 3,
    kStageRewardX2                 = 4,
    kStageStar                     = 5,
    kBoosterStart                  = 6,
    kRandomBooster                 = 7,
    kGachaTicketAd                 = 8,
    kTreasureBoxAd                 = 9,
  }

  /// <summary>
  /// 3 is the only value besides kInvalid; 1 and 2 are not defined.
  /// </summary>
  public enum CharacterGachaType : int
  {
    kInvalid                       = 0,
    kSamGachaTicket                = 3,
  }

  /// <summary>
  /// The shop popup opens the Coin tab for kGold, the Package tab for kLife and the Gem tab for any
  /// other value.
  /// </summary>
  public enum CurrencyType : int
  {
    kInvalid                       = 0,
    kGold                          = 1,
    kCash                          = 2,
    kLife                          = 3,
  }

  public enum DevicePlatformType : int
  {
    kInvalid                       = 0,
    kApple                         = 1,
    kAndroid                       = 2,
    kChinaAndroid                  = 3,
  }

  public enum IAPPlatformType : int
  {
    kInvalid                       = 0,
    kApple                         = 1,
    kGoogle                        = 2,
  }

  public enum AuthenticaionType : int
  {
    kInvalid                       = 0,
    kPassword                      = 1,
    kSession                       = 2,
  }

  public enum LoginEventType : int
  {
    kInvalid                       = 0,
    kDaily                         = 1,
    kNewUser                       = 2,
  }

  /// <summary>
  /// The Status of an IAPTransactionInfo.
  /// </summary>
  public enum IAPTransactionStatus : int
  {
    kInvalid                       = 0,
    kReady                         = 1,
    kCompleted                     = 2,
    kFinished                      = 3,
  }
}
