/*
 * Builds a fixed lookup table that gives each listed BPProtocol type its own integer, from 0 to
 * 153, for this protobuf-net TypeModel subclass. The static constructor fills the static
 * knownTypes dictionary once, before the class is first used, so every later lookup sees the
 * complete table. Each entry's number is a literal, not a position the code works out, so an entry
 * keeps its number when lines are reordered. Keys are compared with the default Type equality, so
 * a type is found only under its exact Type; a derived type does not match an entry for its base
 * type.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;

public sealed partial class PrecompiledSerializer : TypeModel
{
    /// <summary>
    /// The runtime runs this constructor at most once per application domain, before any static
    /// member is touched or an instance is made, so readers never see a half-filled table. If any
    /// Add here throws, the exception reaches callers as a TypeInitializationException, and the
    /// class stays unusable for the rest of the process.
    /// </summary>
    static PrecompiledSerializer()
    {
        // The capacity of 154 matches the number of Add calls below, entries 0 through 153, so
        // filling the table needs no resize. If more entries are added without raising this
        // number, the table still works and simply grows once.
        knownTypes = new Dictionary<Type, int>(154);
        // Dictionary.Add throws ArgumentException when a Type is added a second time, which would
        // make the static constructor fail. The check covers keys only, so two types given the
        // same number would both load without error, and the table would no longer map back from a
        // number to a single type.
        knownTypes.Add(typeof(BPProtocol.AchievementRewardRequest), 0);
        knownTypes.Add(typeof(BPProtocol.AchievementRewardResult), 1);
        // From 0 to 87, each request type has an even number and the matching result type has the
        // next odd number. For example, ADRequest is 2 and ADResult is 3. Keeping the pairs side
        // by side keeps that pattern when new pairs are appended.
        knownTypes.Add(typeof(BPProtocol.ADRequest), 2);
        knownTypes.Add(typeof(BPProtocol.ADResult), 3);
        knownTypes.Add(typeof(BPProtocol.AttendanceRewardRequest), 4);
        knownTypes.Add(typeof(BPProtocol.AttendanceRewardResult), 5);
        knownTypes.Add(typeof(BPProtocol.CharacterCollectionCompleteRequest), 6);
        knownTypes.Add(typeof(BPProtocol.CharacterCollectionCompleteResult), 7);
        knownTypes.Add(typeof(BPProtocol.CharacterGachaBuyRequest), 8);
        knownTypes.Add(typeof(BPProtocol.CharacterGachaBuyResult), 9);
        knownTypes.Add(typeof(BPProtocol.CharacterChangeRequest), 10);
        knownTypes.Add(typeof(BPProtocol.CharacterChangeResult), 11);
        knownTypes.Add(typeof(BPProtocol.CharacterCombineRequest), 12);
        knownTypes.Add(typeof(BPProtocol.CharacterCombineResult), 13);
        knownTypes.Add(typeof(BPProtocol.CharacterLevelUpRequest), 14);
        knownTypes.Add(typeof(BPProtocol.CharacterLevelUpResult), 15);
        knownTypes.Add(typeof(BPProtocol.CharacterSlotAddRequest), 16);
        knownTypes.Add(typeof(BPProtocol.CharacterSlotAddResult), 17);
        knownTypes.Add(typeof(BPProtocol.CharacterSellRequest), 18);
        knownTypes.Add(typeof(BPProtocol.CharacterSellResult), 19);
        knownTypes.Add(typeof(BPProtocol.CouponUseRequest), 20);
        knownTypes.Add(typeof(BPProtocol.CouponUseResult), 21);
        knownTypes.Add(typeof(BPProtocol.DailyRewardClaimRequest), 22);
        knownTypes.Add(typeof(BPProtocol.DailyRewardClaimResult), 23);
        knownTypes.Add(typeof(BPProtocol.DailyRewardRefreshRequest), 24);
        knownTypes.Add(typeof(BPProtocol.DailyRewardRefreshResult), 25);
        knownTypes.Add(typeof(BPProtocol.DecoBuyRequest), 26);
        knownTypes.Add(typeof(BPProtocol.DecoBuyResult), 27);
        knownTypes.Add(typeof(BPProtocol.DecoEquipRequest), 28);
        knownTypes.Add(typeof(BPProtocol.DecoEquipResult), 29);
        knownTypes.Add(typeof(BPProtocol.DecoInfoRequest), 30);
        knownTypes.Add(typeof(BPProtocol.DecoInfoResult), 31);
        knownTypes.Add(typeof(BPProtocol.IAPReadyRequest), 32);
        knownTypes.Add(typeof(BPProtocol.IAPReadyResult), 33);
        knownTypes.Add(typeof(BPProtocol.IAPValidationRequest), 34);
        knownTypes.Add(typeof(BPProtocol.IAPValidationResult), 35);
        knownTypes.Add(typeof(BPProtocol.MissionInfoRequest), 36);
        knownTypes.Add(typeof(BPProtocol.MissionInfoResult), 37);
        knownTypes.Add(typeof(BPProtocol.MissionRewardRequest), 38);
        knownTypes.Add(typeof(BPProtocol.MissionRewardResult), 39);
        // The Platform entries use the longer RequestMessage and ResultMessage names but keep the
        // even and odd pairing, here 40 and 41. That pairing holds through UserInfoResultMessage
        // at 87.
        knownTypes.Add(typeof(BPProtocol.PlatformJoinRequestMessage), 40);
        knownTypes.Add(typeof(BPProtocol.PlatformJoinResultMessage), 41);
        knownTypes.Add(typeof(BPProtocol.PlatformFriendInfoRequestMessage), 42);
        knownTypes.Add(typeof(BPProtocol.PlatformFriendInfoResultMessage), 43);
        knownTypes.Add(typeof(BPProtocol.PlatformLoadAccountRequestMessage), 44);
        knownTypes.Add(typeof(BPProtocol.PlatformLoadAccountResultMessage), 45);
        knownTypes.Add(typeof(BPProtocol.PlatformSignOutRequestMessage), 46);
        knownTypes.Add(typeof(BPProtocol.PlatformSignOutResultMessage), 47);
        knownTypes.Add(typeof(BPProtocol.PlatformSendLifeRequestMessage), 48);
        knownTypes.Add(typeof(BPProtocol.PlatformSendLifeResultMessage), 49);
        knownTypes.Add(typeof(BPProtocol.PlatformInviteRequestMessage), 50);
        knownTypes.Add(typeof(BPProtocol.PlatformInviteResultMessage), 51);
        knownTypes.Add(typeof(BPProtocol.PlatformChangeRequestMessage), 52);
        knownTypes.Add(typeof(BPProtocol.PlatformChangeResultMessage), 53);
        knownTypes.Add(typeof(BPProtocol.ItemBuyRequestMessage), 54);
        knownTypes.Add(typeof(BPProtocol.ItemBuyResultMessage), 55);
        knownTypes.Add(typeof(BPProtocol.PostDataRequestMessage), 56);
        knownTypes.Add(typeof(BPProtocol.PostDataResultMessage), 57);
        knownTypes.Add(typeof(BPProtocol.PostReceiveRequestMessage), 58);
        knownTypes.Add(typeof(BPProtocol.PostReceiveResultMessage), 59);
        knownTypes.Add(typeof(BPProtocol.RankingGlobalRequestMessage), 60);
        knownTypes.Add(typeof(BPProtocol.RankingGlobalResultMessage), 61);
        knownTypes.Add(typeof(BPProtocol.RankingFriendsRequestMessage), 62);
        knownTypes.Add(typeof(BPProtocol.RankingFriendsResultMessage), 63);
        knownTypes.Add(typeof(BPProtocol.RankingMapRequestMessage), 64);
        knownTypes.Add(typeof(BPProtocol.RankingMapResultMessage), 65);
        knownTypes.Add(typeof(BPProtocol.ShareRewardRequest), 66);
        knownTypes.Add(typeof(BPProtocol.ShareRewardResult), 67);
        knownTypes.Add(typeof(BPProtocol.StageEnterRequestMessage), 68);
        knownTypes.Add(typeof(BPProtocol.StageEnterResultMessage), 69);
        knownTypes.Add(typeof(BPProtocol.StageClearRequestMessage), 70);
        knownTypes.Add(typeof(BPProtocol.StageClearResultMessage), 71);
        knownTypes.Add(typeof(BPProtocol.StageContinueRequestMessage), 72);
        knownTypes.Add(typeof(BPProtocol.StageContinueResultMessage), 73);
        knownTypes.Add(typeof(BPProtocol.ChapterRewardRequest), 74);
        knownTypes.Add(typeof(BPProtocol.ChapterRewardResult), 75);
        knownTypes.Add(typeof(BPProtocol.StoreStockBuyRequestMessage), 76);
        knownTypes.Add(typeof(BPProtocol.StoreStockBuyResultMessage), 77);
        knownTypes.Add(typeof(BPProtocol.UserJoinRequestMessage), 78);
        knownTypes.Add(typeof(BPProtocol.UserJoinResultMessage), 79);
        knownTypes.Add(typeof(BPProtocol.UserLoginRequestMessage), 80);
        knownTypes.Add(typeof(BPProtocol.UserLoginResultMessage), 81);
        knownTypes.Add(typeof(BPProtocol.UserReloginRequestMessage), 82);
        knownTypes.Add(typeof(BPProtocol.UserReloginResultMessage), 83);
        knownTypes.Add(typeof(BPProtocol.UserSetProfileRequestMessage), 84);
        knownTypes.Add(typeof(BPProtocol.UserSetProfileResultMessage), 85);
        knownTypes.Add(typeof(BPProtocol.UserInfoRequestMessage), 86);
        knownTypes.Add(typeof(BPProtocol.UserInfoResultMessage), 87);
        // From 88 the names are no longer request and result pairs, so the even and odd pattern
        // does not apply past this point. The numbers still count up by one per line, with no gaps
        // and no repeats, from 88 to 134.
        knownTypes.Add(typeof(BPProtocol.AchievementInfo), 88);
        knownTypes.Add(typeof(BPProtocol.ADRequestInfo), 89);
        knownTypes.Add(typeof(BPProtocol.AttendanceInfo), 90);
        knownTypes.Add(typeof(BPProtocol.AuthenticationInfo), 91);
        knownTypes.Add(typeof(BPProtocol.AuthenticationUserInfo), 92);
        knownTypes.Add(typeof(BPProtocol.AuthenticationSessionInfo), 93);
        knownTypes.Add(typeof(BPProtocol.CharacterCollectionInfo), 94);
        knownTypes.Add(typeof(BPProtocol.CharacterInfo), 95);
        knownTypes.Add(typeof(BPProtocol.CouponGroupUsedInfo), 96);
        knownTypes.Add(typeof(BPProtocol.CouponInfo), 97);
        knownTypes.Add(typeof(BPProtocol.DecoInfo), 98);
        knownTypes.Add(typeof(BPProtocol.FriendsCacheInfo), 99);
        knownTypes.Add(typeof(BPProtocol.FriendInfo), 100);
        knownTypes.Add(typeof(BPProtocol.FriendCachingInfo), 101);
        knownTypes.Add(typeof(BPProtocol.IAPCountInfo), 102);
        knownTypes.Add(typeof(BPProtocol.ItemInfo), 103);
        knownTypes.Add(typeof(BPProtocol.ItemCacheInfo), 104);
        knownTypes.Add(typeof(BPProtocol.LifeSendInfo), 105);
        knownTypes.Add(typeof(BPProtocol.LifeSendFriendInfo), 106);
        knownTypes.Add(typeof(BPProtocol.LoginEventInfo), 107);
        knownTypes.Add(typeof(BPProtocol.LoginEventReceiveInfo), 108);
        knownTypes.Add(typeof(BPProtocol.MissionInfo), 109);
        knownTypes.Add(typeof(BPProtocol.PaymentWallReceiptInfo), 110);
        knownTypes.Add(typeof(BPProtocol.PlatformFriendCacheInfo), 111);
        knownTypes.Add(typeof(BPProtocol.PlatformInfo), 112);
        // FacebookInfo at 113 and KakaoInfo at 114 sit between PlatformInfo and
        // PlatformInviteInfo. They are distinct keys, so each gets its own number even though the
        // names follow one theme.
        knownTypes.Add(typeof(BPProtocol.FacebookInfo), 113);
        knownTypes.Add(typeof(BPProtocol.KakaoInfo), 114);
        knownTypes.Add(typeof(BPProtocol.PlatformInviteInfo), 115);
        knownTypes.Add(typeof(BPProtocol.PlatformMessageSendInfo), 116);
        knownTypes.Add(typeof(BPProtocol.PlatformRewardInfo), 117);
        knownTypes.Add(typeof(BPProtocol.PlayInfo), 118);
        knownTypes.Add(typeof(BPProtocol.PlayLogInfo), 119);
        knownTypes.Add(typeof(BPProtocol.PostInfo), 120);
        knownTypes.Add(typeof(BPProtocol.IAPTransactionInfo), 121);
        knownTypes.Add(typeof(BPProtocol.RankingSeasonInfo), 122);
        knownTypes.Add(typeof(BPProtocol.RankingUserInfo), 123);
        knownTypes.Add(typeof(BPProtocol.ResultCacheInfo), 124);
        knownTypes.Add(typeof(BPProtocol.RewardInfo), 125);
        knownTypes.Add(typeof(BPProtocol.RewardResultInfo), 126);
        knownTypes.Add(typeof(BPProtocol.ScoreInfo), 127);
        knownTypes.Add(typeof(BPProtocol.RefreshableInfo), 128);
        knownTypes.Add(typeof(BPProtocol.SessionInfo), 129);
        knownTypes.Add(typeof(BPProtocol.StageClearRewardInfo), 130);
        knownTypes.Add(typeof(BPProtocol.StageTierInfo), 131);
        knownTypes.Add(typeof(BPProtocol.UserInfo), 132);
        knownTypes.Add(typeof(BPProtocol.UserUpdateInfo), 133);
        knownTypes.Add(typeof(BPProtocol.VersionCacheInfo), 134);
        // MessagePacket takes 135, and StageClearInfo takes 136, between it and RequestPacket at
        // 137 and ResultPacket at 138. The order is only as written here, so anything relying on
        // these four numbers must match these exact values.
        knownTypes.Add(typeof(BPProtocol.MessagePacket), 135);
        knownTypes.Add(typeof(BPProtocol.StageClearInfo), 136);
        knownTypes.Add(typeof(BPProtocol.RequestPacket), 137);
        knownTypes.Add(typeof(BPProtocol.ResultPacket), 138);
        // From 139 to 153 the names end in Type or Status, such as ADType and
        // IAPTransactionStatus. They are registered in the same table and numbered in the same way
        // as the classes above, with no separate range or flag.
        knownTypes.Add(typeof(BPProtocol.ADType), 139);
        knownTypes.Add(typeof(BPProtocol.CharacterGachaType), 140);
        knownTypes.Add(typeof(BPProtocol.IAPPlatformType), 141);
        knownTypes.Add(typeof(BPProtocol.PlatformMessageType), 142);
        knownTypes.Add(typeof(BPProtocol.PlayType), 143);
        knownTypes.Add(typeof(BPProtocol.DevicePlatformType), 144);
        knownTypes.Add(typeof(BPProtocol.PlatformType), 145);
        // The name AuthenticaionType is registered exactly as written, and typeof must match the
        // declared type name or the file will not compile. It takes number 146 like any other
        // entry.
        knownTypes.Add(typeof(BPProtocol.AuthenticaionType), 146);
        knownTypes.Add(typeof(BPProtocol.LoginEventType), 147);
        knownTypes.Add(typeof(BPProtocol.StringType), 148);
        knownTypes.Add(typeof(BPProtocol.PostType), 149);
        knownTypes.Add(typeof(BPProtocol.IAPTransactionStatus), 150);
        knownTypes.Add(typeof(BPProtocol.MessageType), 151);
        knownTypes.Add(typeof(BPProtocol.RewardType), 152);
        // This last entry, 153, brings the total to 154 entries, equal to the capacity on the
        // first line. A new type would take 154, and that capacity should rise to 155 so the table
        // still fits without a resize.
        knownTypes.Add(typeof(BPProtocol.RequestErrorType), 153);
    }
}
