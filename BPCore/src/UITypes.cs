/// <summary>
/// Two enums naming screens and popups: UIType counts up from kInvalid at zero, with kRank set to
/// 11 so 10 goes unused and kUnlockNextChapter ends at 50; UIPopupType is a separate short list
/// valued zero to four.
/// </summary>
public enum UIType
{
	kInvalid,
	kMainState,
	kStagePopup,
	kGame,
	kPopUpResult,
	kStartGoalPopUp,
	kMessagePopUp,
	kBuyItemPopUp,
	kBuyCashPopUp,
	kPausePopUp,
	kRank = 11,
	kGachaPopup,
	kCombine,
	kReward,
	kRankingUp,
	kDailyReward,
	kCharacterCollection,
	kHeart,
	kNoHeartLeft,
	kAddMove,
	kPostPopup,
	kFriendInfo,
	kUserHome,
	kGetRewardPopup,
	kTutorial,
	kSetting,
	kCharacterPopup,
	kCharacterSelect,
	kCharacterInfoPopup,
	kCurrency,
	kCharacterCombine,
	kRatingPopup,
	kEventPopup,
	kScrollEventPopup,
	kShopPopup,
	kLoginBase,
	kNotice,
	kSpecialOffer,
	kEventStage,
	kAttendancePopup,
	kInviteReward,
	kEventRewardPopup,
	kNewUserRewardPopup,
	kWeeklyRank,
	kCharacterGachaPopup,
	kStageMap,
	kCharacterDB,
	kBuySlot,
	kStageRewardPopup,
	kUnlockNextChapter
}
public enum UIPopupType
{
	kInvalid,
	kAlert,
	kProfile,
	kMailBox,
	kSettings
}
