/*
 * Converts the BPProtocol request, result, info and packet types to and from the protobuf wire
 * format with explicit per-field code rather than reflection. GetKeyImpl maps a runtime Type to an
 * integer key through knownTypes. protobuf-net's TypeModel passes that key to Serialize or
 * Deserialize, whose two switches give every key the same type and route it to a typed Write or
 * Read overload. Write overloads emit header then value in ascending field order, omit null
 * references, and frame nested objects as sub-items that recurse into these overloads. Read
 * overloads loop over headers until the reader reports 0, assign known fields, skip others and
 * return the filled instance.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using BPProtocol;

public sealed partial class PrecompiledSerializer : TypeModel
{
	/// <summary>
	/// Maps each registered message type to the integer key that Serialize and Deserialize switch
	/// on; GetKeyImpl is its reader. The reference is static and readonly, so it is fixed after
	/// type initialization and shared by every instance of the model. For a round trip to work, the
	/// index stored for a type must equal the case number that casts to that type. For example,
	/// typeof(AchievementInfo) must map to 88; any other index sends it to a case whose cast throws
	/// InvalidCastException.
	/// </summary>
	private static readonly Dictionary<Type, int> knownTypes;

	/// <summary>
	/// Called by TypeModel to learn whether this model handles a type and under which key. The
	/// lookup uses exact Type equality, so a derived class is not found through its base class
	/// entry. Such a class gets -1, which tells protobuf-net that this model has no key for it.
	/// </summary>
	protected override int GetKeyImpl(Type key)
	{
		int index;
		// TryGetValue reports a missing type through its bool result rather than an exception, so
		// an unknown type costs one hash lookup and yields -1. A null key would still make the
		// Dictionary throw ArgumentNullException.
		return knownTypes.TryGetValue(key, out index) ? index : -1;
	}

	/// <summary>
	/// Writes the fields of value for the given key, where the key is the one GetKeyImpl produced
	/// for value's type. Nothing here adds framing: each Write overload emits only its own fields,
	/// and any outer header or length prefix is left to the caller.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoWriter dest)
	{
		// Each case casts value at runtime, so a key that does not match value's real type throws
		// InvalidCastException before any byte is written.
		switch (key)
		{
			// Keys 0 to 87 alternate between request (even) and result (odd) for each operation,
			// and keys 88 to 138 cover the shared info and packet types. Adding a type means
			// giving it one number and using that number identically in knownTypes, in this switch
			// and in the switch in Deserialize.
			case 0: Write((AchievementRewardRequest)value, dest); break;
			case 1: Write((AchievementRewardResult)value, dest); break;
			case 2: Write((ADRequest)value, dest); break;
			case 3: Write((ADResult)value, dest); break;
			case 4: Write((AttendanceRewardRequest)value, dest); break;
			case 5: Write((AttendanceRewardResult)value, dest); break;
			case 6: Write((CharacterCollectionCompleteRequest)value, dest); break;
			case 7: Write((CharacterCollectionCompleteResult)value, dest); break;
			case 8: Write((CharacterGachaBuyRequest)value, dest); break;
			case 9: Write((CharacterGachaBuyResult)value, dest); break;
			case 10: Write((CharacterChangeRequest)value, dest); break;
			case 11: Write((CharacterChangeResult)value, dest); break;
			case 12: Write((CharacterCombineRequest)value, dest); break;
			case 13: Write((CharacterCombineResult)value, dest); break;
			case 14: Write((CharacterLevelUpRequest)value, dest); break;
			case 15: Write((CharacterLevelUpResult)value, dest); break;
			case 16: Write((CharacterSlotAddRequest)value, dest); break;
			case 17: Write((CharacterSlotAddResult)value, dest); break;
			case 18: Write((CharacterSellRequest)value, dest); break;
			case 19: Write((CharacterSellResult)value, dest); break;
			case 20: Write((CouponUseRequest)value, dest); break;
			case 21: Write((CouponUseResult)value, dest); break;
			case 22: Write((DailyRewardClaimRequest)value, dest); break;
			case 23: Write((DailyRewardClaimResult)value, dest); break;
			case 24: Write((DailyRewardRefreshRequest)value, dest); break;
			case 25: Write((DailyRewardRefreshResult)value, dest); break;
			case 26: Write((DecoBuyRequest)value, dest); break;
			case 27: Write((DecoBuyResult)value, dest); break;
			case 28: Write((DecoEquipRequest)value, dest); break;
			case 29: Write((DecoEquipResult)value, dest); break;
			case 30: Write((DecoInfoRequest)value, dest); break;
			case 31: Write((DecoInfoResult)value, dest); break;
			case 32: Write((IAPReadyRequest)value, dest); break;
			case 33: Write((IAPReadyResult)value, dest); break;
			case 34: Write((IAPValidationRequest)value, dest); break;
			case 35: Write((IAPValidationResult)value, dest); break;
			case 36: Write((MissionInfoRequest)value, dest); break;
			case 37: Write((MissionInfoResult)value, dest); break;
			case 38: Write((MissionRewardRequest)value, dest); break;
			case 39: Write((MissionRewardResult)value, dest); break;
			case 40: Write((PlatformJoinRequestMessage)value, dest); break;
			case 41: Write((PlatformJoinResultMessage)value, dest); break;
			case 42: Write((PlatformFriendInfoRequestMessage)value, dest); break;
			case 43: Write((PlatformFriendInfoResultMessage)value, dest); break;
			case 44: Write((PlatformLoadAccountRequestMessage)value, dest); break;
			case 45: Write((PlatformLoadAccountResultMessage)value, dest); break;
			case 46: Write((PlatformSignOutRequestMessage)value, dest); break;
			case 47: Write((PlatformSignOutResultMessage)value, dest); break;
			case 48: Write((PlatformSendLifeRequestMessage)value, dest); break;
			case 49: Write((PlatformSendLifeResultMessage)value, dest); break;
			case 50: Write((PlatformInviteRequestMessage)value, dest); break;
			case 51: Write((PlatformInviteResultMessage)value, dest); break;
			case 52: Write((PlatformChangeRequestMessage)value, dest); break;
			case 53: Write((PlatformChangeResultMessage)value, dest); break;
			case 54: Write((ItemBuyRequestMessage)value, dest); break;
			case 55: Write((ItemBuyResultMessage)value, dest); break;
			case 56: Write((PostDataRequestMessage)value, dest); break;
			case 57: Write((PostDataResultMessage)value, dest); break;
			case 58: Write((PostReceiveRequestMessage)value, dest); break;
			case 59: Write((PostReceiveResultMessage)value, dest); break;
			case 60: Write((RankingGlobalRequestMessage)value, dest); break;
			case 61: Write((RankingGlobalResultMessage)value, dest); break;
			case 62: Write((RankingFriendsRequestMessage)value, dest); break;
			case 63: Write((RankingFriendsResultMessage)value, dest); break;
			case 64: Write((RankingMapRequestMessage)value, dest); break;
			case 65: Write((RankingMapResultMessage)value, dest); break;
			case 66: Write((ShareRewardRequest)value, dest); break;
			case 67: Write((ShareRewardResult)value, dest); break;
			case 68: Write((StageEnterRequestMessage)value, dest); break;
			case 69: Write((StageEnterResultMessage)value, dest); break;
			case 70: Write((StageClearRequestMessage)value, dest); break;
			case 71: Write((StageClearResultMessage)value, dest); break;
			case 72: Write((StageContinueRequestMessage)value, dest); break;
			case 73: Write((StageContinueResultMessage)value, dest); break;
			case 74: Write((ChapterRewardRequest)value, dest); break;
			case 75: Write((ChapterRewardResult)value, dest); break;
			case 76: Write((StoreStockBuyRequestMessage)value, dest); break;
			case 77: Write((StoreStockBuyResultMessage)value, dest); break;
			case 78: Write((UserJoinRequestMessage)value, dest); break;
			case 79: Write((UserJoinResultMessage)value, dest); break;
			case 80: Write((UserLoginRequestMessage)value, dest); break;
			case 81: Write((UserLoginResultMessage)value, dest); break;
			case 82: Write((UserReloginRequestMessage)value, dest); break;
			case 83: Write((UserReloginResultMessage)value, dest); break;
			case 84: Write((UserSetProfileRequestMessage)value, dest); break;
			case 85: Write((UserSetProfileResultMessage)value, dest); break;
			case 86: Write((UserInfoRequestMessage)value, dest); break;
			case 87: Write((UserInfoResultMessage)value, dest); break;
			case 88: Write((AchievementInfo)value, dest); break;
			case 89: Write((ADRequestInfo)value, dest); break;
			case 90: Write((AttendanceInfo)value, dest); break;
			case 91: Write((AuthenticationInfo)value, dest); break;
			case 92: Write((AuthenticationUserInfo)value, dest); break;
			case 93: Write((AuthenticationSessionInfo)value, dest); break;
			case 94: Write((CharacterCollectionInfo)value, dest); break;
			case 95: Write((CharacterInfo)value, dest); break;
			case 96: Write((CouponGroupUsedInfo)value, dest); break;
			case 97: Write((CouponInfo)value, dest); break;
			case 98: Write((DecoInfo)value, dest); break;
			case 99: Write((FriendsCacheInfo)value, dest); break;
			case 100: Write((FriendInfo)value, dest); break;
			case 101: Write((FriendCachingInfo)value, dest); break;
			case 102: Write((IAPCountInfo)value, dest); break;
			case 103: Write((ItemInfo)value, dest); break;
			case 104: Write((ItemCacheInfo)value, dest); break;
			case 105: Write((LifeSendInfo)value, dest); break;
			case 106: Write((LifeSendFriendInfo)value, dest); break;
			case 107: Write((LoginEventInfo)value, dest); break;
			case 108: Write((LoginEventReceiveInfo)value, dest); break;
			case 109: Write((MissionInfo)value, dest); break;
			case 110: Write((PaymentWallReceiptInfo)value, dest); break;
			case 111: Write((PlatformFriendCacheInfo)value, dest); break;
			case 112: Write((PlatformInfo)value, dest); break;
			case 113: Write((FacebookInfo)value, dest); break;
			case 114: Write((KakaoInfo)value, dest); break;
			case 115: Write((PlatformInviteInfo)value, dest); break;
			case 116: Write((PlatformMessageSendInfo)value, dest); break;
			case 117: Write((PlatformRewardInfo)value, dest); break;
			case 118: Write((PlayInfo)value, dest); break;
			case 119: Write((PlayLogInfo)value, dest); break;
			case 120: Write((PostInfo)value, dest); break;
			case 121: Write((IAPTransactionInfo)value, dest); break;
			case 122: Write((RankingSeasonInfo)value, dest); break;
			case 123: Write((RankingUserInfo)value, dest); break;
			case 124: Write((ResultCacheInfo)value, dest); break;
			case 125: Write((RewardInfo)value, dest); break;
			case 126: Write((RewardResultInfo)value, dest); break;
			case 127: Write((ScoreInfo)value, dest); break;
			case 128: Write((RefreshableInfo)value, dest); break;
			case 129: Write((SessionInfo)value, dest); break;
			case 130: Write((StageClearRewardInfo)value, dest); break;
			case 131: Write((StageTierInfo)value, dest); break;
			case 132: Write((UserInfo)value, dest); break;
			case 133: Write((UserUpdateInfo)value, dest); break;
			case 134: Write((VersionCacheInfo)value, dest); break;
			case 135: Write((MessagePacket)value, dest); break;
			case 136: Write((StageClearInfo)value, dest); break;
			case 137: Write((RequestPacket)value, dest); break;
			case 138: Write((ResultPacket)value, dest); break;
			// Any key outside 0 to 138 lands here. ThrowUnexpectedType raises an exception naming
			// value's runtime type, so an unregistered type never produces silently empty output.
			default: TypeModel.ThrowUnexpectedType(value.GetType()); break;
		}
	}

	/// <summary>
	/// Reads fields for the given key into value, or into a new instance when value is null, and
	/// returns the object actually filled. Callers must use the return value, because the argument
	/// may have been null. A non-null value of the wrong type fails the cast with
	/// InvalidCastException, while null passes every cast.
	/// </summary>
	protected override object Deserialize(int key, object value, ProtoReader source)
	{
		// Each case calls the Read overload picked by the cast's static type. This switch and the
		// one in Serialize must therefore list the same type under the same key for a round trip
		// to reproduce the original type.
		switch (key)
		{
			case 0: return Read((AchievementRewardRequest)value, source);
			case 1: return Read((AchievementRewardResult)value, source);
			case 2: return Read((ADRequest)value, source);
			case 3: return Read((ADResult)value, source);
			case 4: return Read((AttendanceRewardRequest)value, source);
			case 5: return Read((AttendanceRewardResult)value, source);
			case 6: return Read((CharacterCollectionCompleteRequest)value, source);
			case 7: return Read((CharacterCollectionCompleteResult)value, source);
			case 8: return Read((CharacterGachaBuyRequest)value, source);
			case 9: return Read((CharacterGachaBuyResult)value, source);
			case 10: return Read((CharacterChangeRequest)value, source);
			case 11: return Read((CharacterChangeResult)value, source);
			case 12: return Read((CharacterCombineRequest)value, source);
			case 13: return Read((CharacterCombineResult)value, source);
			case 14: return Read((CharacterLevelUpRequest)value, source);
			case 15: return Read((CharacterLevelUpResult)value, source);
			case 16: return Read((CharacterSlotAddRequest)value, source);
			case 17: return Read((CharacterSlotAddResult)value, source);
			case 18: return Read((CharacterSellRequest)value, source);
			case 19: return Read((CharacterSellResult)value, source);
			case 20: return Read((CouponUseRequest)value, source);
			case 21: return Read((CouponUseResult)value, source);
			case 22: return Read((DailyRewardClaimRequest)value, source);
			case 23: return Read((DailyRewardClaimResult)value, source);
			case 24: return Read((DailyRewardRefreshRequest)value, source);
			case 25: return Read((DailyRewardRefreshResult)value, source);
			case 26: return Read((DecoBuyRequest)value, source);
			case 27: return Read((DecoBuyResult)value, source);
			case 28: return Read((DecoEquipRequest)value, source);
			case 29: return Read((DecoEquipResult)value, source);
			case 30: return Read((DecoInfoRequest)value, source);
			case 31: return Read((DecoInfoResult)value, source);
			case 32: return Read((IAPReadyRequest)value, source);
			case 33: return Read((IAPReadyResult)value, source);
			case 34: return Read((IAPValidationRequest)value, source);
			case 35: return Read((IAPValidationResult)value, source);
			case 36: return Read((MissionInfoRequest)value, source);
			case 37: return Read((MissionInfoResult)value, source);
			case 38: return Read((MissionRewardRequest)value, source);
			case 39: return Read((MissionRewardResult)value, source);
			case 40: return Read((PlatformJoinRequestMessage)value, source);
			case 41: return Read((PlatformJoinResultMessage)value, source);
			case 42: return Read((PlatformFriendInfoRequestMessage)value, source);
			case 43: return Read((PlatformFriendInfoResultMessage)value, source);
			case 44: return Read((PlatformLoadAccountRequestMessage)value, source);
			case 45: return Read((PlatformLoadAccountResultMessage)value, source);
			case 46: return Read((PlatformSignOutRequestMessage)value, source);
			case 47: return Read((PlatformSignOutResultMessage)value, source);
			case 48: return Read((PlatformSendLifeRequestMessage)value, source);
			case 49: return Read((PlatformSendLifeResultMessage)value, source);
			case 50: return Read((PlatformInviteRequestMessage)value, source);
			case 51: return Read((PlatformInviteResultMessage)value, source);
			case 52: return Read((PlatformChangeRequestMessage)value, source);
			case 53: return Read((PlatformChangeResultMessage)value, source);
			case 54: return Read((ItemBuyRequestMessage)value, source);
			case 55: return Read((ItemBuyResultMessage)value, source);
			case 56: return Read((PostDataRequestMessage)value, source);
			case 57: return Read((PostDataResultMessage)value, source);
			case 58: return Read((PostReceiveRequestMessage)value, source);
			case 59: return Read((PostReceiveResultMessage)value, source);
			case 60: return Read((RankingGlobalRequestMessage)value, source);
			case 61: return Read((RankingGlobalResultMessage)value, source);
			case 62: return Read((RankingFriendsRequestMessage)value, source);
			case 63: return Read((RankingFriendsResultMessage)value, source);
			case 64: return Read((RankingMapRequestMessage)value, source);
			case 65: return Read((RankingMapResultMessage)value, source);
			case 66: return Read((ShareRewardRequest)value, source);
			case 67: return Read((ShareRewardResult)value, source);
			case 68: return Read((StageEnterRequestMessage)value, source);
			case 69: return Read((StageEnterResultMessage)value, source);
			case 70: return Read((StageClearRequestMessage)value, source);
			case 71: return Read((StageClearResultMessage)value, source);
			case 72: return Read((StageContinueRequestMessage)value, source);
			case 73: return Read((StageContinueResultMessage)value, source);
			case 74: return Read((ChapterRewardRequest)value, source);
			case 75: return Read((ChapterRewardResult)value, source);
			case 76: return Read((StoreStockBuyRequestMessage)value, source);
			case 77: return Read((StoreStockBuyResultMessage)value, source);
			case 78: return Read((UserJoinRequestMessage)value, source);
			case 79: return Read((UserJoinResultMessage)value, source);
			case 80: return Read((UserLoginRequestMessage)value, source);
			case 81: return Read((UserLoginResultMessage)value, source);
			case 82: return Read((UserReloginRequestMessage)value, source);
			case 83: return Read((UserReloginResultMessage)value, source);
			case 84: return Read((UserSetProfileRequestMessage)value, source);
			case 85: return Read((UserSetProfileResultMessage)value, source);
			case 86: return Read((UserInfoRequestMessage)value, source);
			case 87: return Read((UserInfoResultMessage)value, source);
			case 88: return Read((AchievementInfo)value, source);
			case 89: return Read((ADRequestInfo)value, source);
			case 90: return Read((AttendanceInfo)value, source);
			case 91: return Read((AuthenticationInfo)value, source);
			case 92: return Read((AuthenticationUserInfo)value, source);
			case 93: return Read((AuthenticationSessionInfo)value, source);
			case 94: return Read((CharacterCollectionInfo)value, source);
			case 95: return Read((CharacterInfo)value, source);
			case 96: return Read((CouponGroupUsedInfo)value, source);
			case 97: return Read((CouponInfo)value, source);
			case 98: return Read((DecoInfo)value, source);
			case 99: return Read((FriendsCacheInfo)value, source);
			case 100: return Read((FriendInfo)value, source);
			case 101: return Read((FriendCachingInfo)value, source);
			case 102: return Read((IAPCountInfo)value, source);
			case 103: return Read((ItemInfo)value, source);
			case 104: return Read((ItemCacheInfo)value, source);
			case 105: return Read((LifeSendInfo)value, source);
			case 106: return Read((LifeSendFriendInfo)value, source);
			case 107: return Read((LoginEventInfo)value, source);
			case 108: return Read((LoginEventReceiveInfo)value, source);
			case 109: return Read((MissionInfo)value, source);
			case 110: return Read((PaymentWallReceiptInfo)value, source);
			case 111: return Read((PlatformFriendCacheInfo)value, source);
			case 112: return Read((PlatformInfo)value, source);
			case 113: return Read((FacebookInfo)value, source);
			case 114: return Read((KakaoInfo)value, source);
			case 115: return Read((PlatformInviteInfo)value, source);
			case 116: return Read((PlatformMessageSendInfo)value, source);
			case 117: return Read((PlatformRewardInfo)value, source);
			case 118: return Read((PlayInfo)value, source);
			case 119: return Read((PlayLogInfo)value, source);
			case 120: return Read((PostInfo)value, source);
			case 121: return Read((IAPTransactionInfo)value, source);
			case 122: return Read((RankingSeasonInfo)value, source);
			case 123: return Read((RankingUserInfo)value, source);
			case 124: return Read((ResultCacheInfo)value, source);
			case 125: return Read((RewardInfo)value, source);
			case 126: return Read((RewardResultInfo)value, source);
			case 127: return Read((ScoreInfo)value, source);
			case 128: return Read((RefreshableInfo)value, source);
			case 129: return Read((SessionInfo)value, source);
			case 130: return Read((StageClearRewardInfo)value, source);
			case 131: return Read((StageTierInfo)value, source);
			case 132: return Read((UserInfo)value, source);
			case 133: return Read((UserUpdateInfo)value, source);
			case 134: return Read((VersionCacheInfo)value, source);
			case 135: return Read((MessagePacket)value, source);
			case 136: return Read((StageClearInfo)value, source);
			case 137: return Read((RequestPacket)value, source);
			case 138: return Read((ResultPacket)value, source);
			// Unlike Serialize, an unknown key does not throw here: value comes back unchanged, no
			// input is consumed, and the reader stays positioned where it was.
			default: return value;
		}
	}

	/// <summary>
	/// Every field is written even at its default, so a default instance costs six bytes. Worked
	/// example: AchievementID 5, Count 2 and Rewarded true give 08 05 10 02 18 01. Each header byte
	/// is the field number shifted left three bits, combined with wire type 0 for Variant.
	/// </summary>
	private static void Write(AchievementInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.AchievementID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Count, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.Rewarded, writer);
	}

	/// <summary>
	/// Every Read overload here follows this pattern. Create an instance when obj is null and
	/// register it, then consume field headers until ReadFieldHeader returns 0, which happens at
	/// end of input or at the end of the enclosing sub-item. A field absent from the input leaves
	/// its property as it was, whether that is the constructor's value or the caller's existing
	/// value.
	/// </summary>
	private static AchievementInfo Read(AchievementInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new AchievementInfo();
			// NoteObject hands the new instance to the reader's object cache, which protobuf-net
			// uses for reference tracking. It runs only for objects created here, never for an
			// instance the caller supplied.
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		// Field order on the wire does not matter, and a repeated scalar field overwrites the
		// earlier value. Receiving field 2 twice, first 3 and then 7, leaves Count equal to 7.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.AchievementID = reader.ReadInt32(); break;
				case 2: obj.Count = reader.ReadInt32(); break;
				case 3: obj.Rewarded = reader.ReadBoolean(); break;
				// An unrecognised field number is skipped using the wire type from its header, so
				// input from a sender with extra fields still reads. The skipped data is dropped,
				// not kept on the object.
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// ADType is an enum written through an int cast, so the wire carries its underlying number.
	/// Renaming enum members keeps old data readable; renumbering them does not.
	/// </summary>
	private static void Write(ADRequestInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.ADType, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Count, writer);
		// The header uses WireType.String because BclHelpers.WriteDateTime writes the DateTime as
		// a nested, length-delimited message rather than as a single scalar. A Variant header here
		// would not match the bytes that follow.
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.LastRequestTime, writer);
	}

	private static ADRequestInfo Read(ADRequestInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ADRequestInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				// The cast back to ADType accepts any integer, including values with no named
				// member; nothing here checks the range.
				case 1: obj.ADType = (ADType)reader.ReadInt32(); break;
				case 2: obj.Count = reader.ReadInt32(); break;
				// ReadDateTime opens and closes the nested DateTime message itself, so no
				// StartSubItem call is made around it here.
				case 3: obj.LastRequestTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Writes two varints followed by a DateTime sub-message at field 3. The shape is the same as
	/// ADRequestInfo, except that field 1 is a plain int rather than an enum.
	/// </summary>
	private static void Write(AttendanceInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.AttendanceID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Day, writer);
		// Field 3 is written even when RewardLastcheck is default(DateTime), so a reader always
		// receives it and cannot tell an unset time from DateTime.MinValue.
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.RewardLastcheck, writer);
	}

	private static AttendanceInfo Read(AttendanceInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new AttendanceInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.AttendanceID = reader.ReadInt32(); break;
				case 2: obj.Day = reader.ReadInt32(); break;
				case 3: obj.RewardLastcheck = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Type is always written; ID and Token are omitted when null. After a round trip, a null
	/// string stays as the new instance's constructor left it. A zero-length string is instead
	/// written as a field of length 0 and reads back as a zero-length string, not null.
	/// </summary>
	private static void Write(AuthenticationInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Type, writer);
		if (obj.ID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.ID, writer);
		}
		if (obj.Token != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(obj.Token, writer);
		}
	}

	private static AuthenticationInfo Read(AuthenticationInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new AuthenticationInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				// The enum is named AuthenticaionType as declared; the cast accepts any integer
				// without validation.
				case 1: obj.Type = (AuthenticaionType)reader.ReadInt32(); break;
				case 2: obj.ID = reader.ReadString(); break;
				case 3: obj.Token = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// All three fields are optional strings. An instance whose UID, ID and Password are all null
	/// serializes to zero bytes and reads back as an untouched new instance.
	/// </summary>
	private static void Write(AuthenticationUserInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		if (obj.ID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.ID, writer);
		}
		if (obj.Password != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(obj.Password, writer);
		}
	}

	private static AuthenticationUserInfo Read(AuthenticationUserInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new AuthenticationUserInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.ID = reader.ReadString(); break;
				case 3: obj.Password = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Uses the same field numbers and wire types as SessionInfo: UID at 1, SessionKey at 2 and
	/// ExpireTime at 3. Bytes written for one of the two types therefore read cleanly as the other.
	/// </summary>
	private static void Write(AuthenticationSessionInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		if (obj.SessionKey != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.SessionKey, writer);
		}
		// ExpireTime is written unconditionally after the optional strings, so even an instance
		// with both strings null still produces field 3.
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ExpireTime, writer);
	}

	private static AuthenticationSessionInfo Read(AuthenticationSessionInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new AuthenticationSessionInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.SessionKey = reader.ReadString(); break;
				case 3: obj.ExpireTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Each element of CompleteList gets its own header rather than one packed block, so [4, 9]
	/// becomes 08 04 08 09. A null list and an empty list both write nothing, so a reader cannot
	/// tell them apart.
	/// </summary>
	private static void Write(CharacterCollectionInfo obj, ProtoWriter writer)
	{
		if (obj.CompleteList != null)
		{
			foreach (int item in obj.CompleteList)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
				ProtoWriter.WriteInt32(item, writer);
			}
		}
	}

	private static CharacterCollectionInfo Read(CharacterCollectionInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterCollectionInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					// The list is created on the first element and reused afterwards. When merging
					// into an instance that already holds a CompleteList, incoming values are
					// appended after the existing ones rather than replacing them.
					List<int> list = obj.CompleteList ?? (obj.CompleteList = new List<int>());
					// The field number is captured so that TryReadFieldHeader consumes the next
					// header only if it carries the same number. Any other header is left for the
					// outer while loop.
					int fieldNumber = reader.FieldNumber;
					// A do/while is used because ReadFieldHeader has already consumed the first
					// element's header. For 08 04 08 09 the body runs twice, adding 4 and then 9,
					// and stops when the next header differs or the input ends.
					do
					{
						list.Add(reader.ReadInt32());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// UID is optional, while the four ints are always written. Int32 varints sign-extend negative
	/// numbers, so a SlotIndex of -1 costs ten bytes after its header, while 0 costs one.
	/// </summary>
	private static void Write(CharacterInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.DataID, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Level, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Exp, writer);
		ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.SlotIndex, writer);
	}

	private static CharacterInfo Read(CharacterInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.DataID = reader.ReadInt32(); break;
				case 3: obj.Level = reader.ReadInt32(); break;
				case 4: obj.Exp = reader.ReadInt32(); break;
				case 5: obj.SlotIndex = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Both fields are always present: GroupID as a varint and UsedTime as a DateTime sub-message.
	/// The smallest possible output therefore still contains both headers.
	/// </summary>
	private static void Write(CouponGroupUsedInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.GroupID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.UsedTime, writer);
	}

	private static CouponGroupUsedInfo Read(CouponGroupUsedInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CouponGroupUsedInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.GroupID = reader.ReadInt32(); break;
				case 2: obj.UsedTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Key is optional and GroupID is always written. Reward is framed as a sub-item: the field 3
	/// header comes first, StartSubItem marks where the nested bytes begin, and EndSubItem with the
	/// same token lets the writer record their length. The null check keeps a null Reward out of a
	/// Write overload that reads its argument's members.
	/// </summary>
	private static void Write(CouponInfo obj, ProtoWriter writer)
	{
		if (obj.Key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.Key, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.GroupID, writer);
		if (obj.Reward != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			// The token from StartSubItem must go back to EndSubItem in matching order. Any
			// sub-item opened inside the nested Write is closed before this one is.
			SubItemToken token = ProtoWriter.StartSubItem(obj.Reward, writer);
			// The overload is chosen at compile time from Reward's declared type, so the nested
			// bytes follow that type's field layout.
			PrecompiledSerializer.Write(obj.Reward, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ExpireTime, writer);
	}

	private static CouponInfo Read(CouponInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CouponInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Key = reader.ReadString(); break;
				case 2: obj.GroupID = reader.ReadInt32(); break;
				case 3:
				{
					// StartSubItem reads the length prefix and limits the reader to it. The nested
					// Read loop then sees ReadFieldHeader return 0 at the boundary, and EndSubItem
					// restores the outer limit.
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Passing the current obj.Reward makes a repeated field 3 merge into the
					// existing instance. A second occurrence carrying only one field updates that
					// field and keeps the others.
					obj.Reward = PrecompiledSerializer.Read(obj.Reward, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				// Fields after a sub-item are read normally, because the sub-item's bytes were
				// fully consumed within its length before EndSubItem ran.
				case 4: obj.ExpireTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Writes two always-present varints, using the same numbering and wire types as
	/// DecoEquipRequest (DataID at 1, Equipped at 2). The two types therefore read each other's
	/// bytes.
	/// </summary>
	private static void Write(DecoInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.DataID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.Equipped, writer);
	}

	private static DecoInfo Read(DecoInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DecoInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.DataID = reader.ReadInt32(); break;
				case 2: obj.Equipped = reader.ReadBoolean(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Every FriendInfo element is written as header 0A, a length prefix and the element's own
	/// fields, one block per element. ExpireTime follows the whole list at field 2 and is always
	/// written.
	/// </summary>
	private static void Write(FriendsCacheInfo obj, ProtoWriter writer)
	{
		if (obj.FriendInfos != null)
		{
			foreach (FriendInfo item in obj.FriendInfos)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				// Each iteration opens and closes its own sub-item, so no token outlives its loop
				// pass.
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ExpireTime, writer);
	}

	private static FriendsCacheInfo Read(FriendsCacheInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new FriendsCacheInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					// Interleaving is tolerated. If field 1 elements are separated by a field 2,
					// case 1 is entered again and the ?? reuses the list, so all elements end up
					// in wire order in one list.
					List<FriendInfo> list = obj.FriendInfos ?? (obj.FriendInfos = new List<FriendInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						// Casting null selects the FriendInfo overload and makes it build a fresh
						// instance for each element, so elements never merge into one another.
						list.Add(PrecompiledSerializer.Read((FriendInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2: obj.ExpireTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Field numbers line up with UserInfo's for fields 1 and 4 to 7. However, field 2 is
	/// PlatformUID here and Nickname there, and field 3 is Nickname here and ProfileImage there.
	/// Because all of these are strings, reading one type's bytes as the other would place values
	/// in the wrong properties without raising any error.
	/// </summary>
	private static void Write(FriendInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		if (obj.PlatformUID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.PlatformUID, writer);
		}
		if (obj.Nickname != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(obj.Nickname, writer);
		}
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.LastClearStage, writer);
		ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.StarScore, writer);
		if (obj.CurrentCharacter != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(obj.CurrentCharacter, writer);
		}
		if (obj.CharacterInfos != null)
		{
			foreach (CharacterInfo item in obj.CharacterInfos)
			{
				ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static FriendInfo Read(FriendInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new FriendInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.PlatformUID = reader.ReadString(); break;
				case 3: obj.Nickname = reader.ReadString(); break;
				case 4: obj.LastClearStage = reader.ReadInt32(); break;
				case 5: obj.StarScore = reader.ReadInt32(); break;
				case 6: obj.CurrentCharacter = reader.ReadString(); break;
				case 7:
				{
					// CharacterInfos uses the same lazy-create-and-append pattern as the other
					// repeated fields. Each element is read as a new CharacterInfo inside its own
					// sub-item.
					List<CharacterInfo> list = obj.CharacterInfos ?? (obj.CharacterInfos = new List<CharacterInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((CharacterInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// UID and PlatformUID are optional strings; CachedTime is always written as a DateTime
	/// sub-message at field 3.
	/// </summary>
	private static void Write(FriendCachingInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		if (obj.PlatformUID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.PlatformUID, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.CachedTime, writer);
	}

	private static FriendCachingInfo Read(FriendCachingInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new FriendCachingInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.PlatformUID = reader.ReadString(); break;
				case 3: obj.CachedTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// ProductID is omitted when null and Count is always written. An instance with a null
	/// ProductID and Count 0 therefore produces exactly 10 00.
	/// </summary>
	private static void Write(IAPCountInfo obj, ProtoWriter writer)
	{
		if (obj.ProductID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.ProductID, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Count, writer);
	}

	private static IAPCountInfo Read(IAPCountInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new IAPCountInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ProductID = reader.ReadString(); break;
				case 2: obj.Count = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Both fields are always written. Worked example: ItemID 3 and Count 150 give 08 03 10 96 01.
	/// The value 150 needs two varint bytes: the low seven bits, 22, with the continuation bit set
	/// (0x96), then 1.
	/// </summary>
	private static void Write(ItemInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.ItemID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Count, writer);
	}

	private static ItemInfo Read(ItemInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ItemInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ItemID = reader.ReadInt32(); break;
				case 2: obj.Count = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// The ItemInfo list comes first at field 1 and Version last at field 2; the reader accepts
	/// them in either order.
	/// </summary>
	private static void Write(ItemCacheInfo obj, ProtoWriter writer)
	{
		if (obj.ItemInfos != null)
		{
			foreach (ItemInfo item in obj.ItemInfos)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Version, writer);
	}

	private static ItemCacheInfo Read(ItemCacheInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ItemCacheInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<ItemInfo> list = obj.ItemInfos ?? (obj.ItemInfos = new List<ItemInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						// Each element starts as a new ItemInfo, so two elements with the same
						// ItemID stay as separate entries in the list.
						list.Add(PrecompiledSerializer.Read((ItemInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2: obj.Version = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// SendCount and LastResetTime are always written, before the optional list of
	/// LifeSendFriendInfo sub-items at field 3.
	/// </summary>
	private static void Write(LifeSendInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.SendCount, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.LastResetTime, writer);
		if (obj.LifeSendFriendInfos != null)
		{
			foreach (LifeSendFriendInfo item in obj.LifeSendFriendInfos)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static LifeSendInfo Read(LifeSendInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new LifeSendInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.SendCount = reader.ReadInt32(); break;
				case 2: obj.LastResetTime = BclHelpers.ReadDateTime(reader); break;
				case 3:
				{
					// Merging into an existing LifeSendInfo appends received friend entries after
					// those it already holds; nothing here removes duplicates by UID.
					List<LifeSendFriendInfo> list = obj.LifeSendFriendInfos ?? (obj.LifeSendFriendInfos = new List<LifeSendFriendInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((LifeSendFriendInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// UID is optional, while SendCount and LastSendTime are always written. An instance with a
	/// null UID therefore still produces fields 2 and 3.
	/// </summary>
	private static void Write(LifeSendFriendInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.SendCount, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.LastSendTime, writer);
	}

	private static LifeSendFriendInfo Read(LifeSendFriendInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new LifeSendFriendInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.SendCount = reader.ReadInt32(); break;
				case 3: obj.LastSendTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// All four fields are always present. Type at field 2 is a LoginEventType enum, written as its
	/// underlying int.
	/// </summary>
	private static void Write(LoginEventInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.EventID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Type, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Day, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ReceiveTime, writer);
	}

	private static LoginEventInfo Read(LoginEventInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new LoginEventInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.EventID = reader.ReadInt32(); break;
				// The cast accepts any integer, so an unrecognised event type number arrives as an
				// unnamed LoginEventType value rather than causing a failure.
				case 2: obj.Type = (LoginEventType)reader.ReadInt32(); break;
				case 3: obj.Day = reader.ReadInt32(); break;
				case 4: obj.ReceiveTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// EventID and Day are always written; RewardResult is written as a sub-item at field 3 only
	/// when it is non-null.
	/// </summary>
	private static void Write(LoginEventReceiveInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.EventID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Day, writer);
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static LoginEventReceiveInfo Read(LoginEventReceiveInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new LoginEventReceiveInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.EventID = reader.ReadInt32(); break;
				case 2: obj.Day = reader.ReadInt32(); break;
				case 3:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Reading merges into any RewardResult already present, following the same
					// sub-item pattern as Reward in CouponInfo.
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same field numbers and wire types as AchievementInfo: two ints and a bool at fields 1 to 3.
	/// The two types are wire-compatible, and a default instance is six bytes.
	/// </summary>
	private static void Write(MissionInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.MissionID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Count, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.Rewarded, writer);
	}

	private static MissionInfo Read(MissionInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new MissionInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.MissionID = reader.ReadInt32(); break;
				case 2: obj.Count = reader.ReadInt32(); break;
				case 3: obj.Rewarded = reader.ReadBoolean(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// ReceiptID and ProductID are optional strings; ReceiptTime is always written as a DateTime
	/// sub-message.
	/// </summary>
	private static void Write(PaymentWallReceiptInfo obj, ProtoWriter writer)
	{
		if (obj.ReceiptID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.ReceiptID, writer);
		}
		if (obj.ProductID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.ProductID, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ReceiptTime, writer);
	}

	private static PaymentWallReceiptInfo Read(PaymentWallReceiptInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PaymentWallReceiptInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ReceiptID = reader.ReadString(); break;
				case 2: obj.ProductID = reader.ReadString(); break;
				case 3: obj.ReceiptTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Platform is always written. Each FriendUIDs string gets its own field 2 header, because
	/// length-delimited values cannot be packed. ExpireTime follows at field 3.
	/// </summary>
	private static void Write(PlatformFriendCacheInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Platform, writer);
		if (obj.FriendUIDs != null)
		{
			foreach (string item in obj.FriendUIDs)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				ProtoWriter.WriteString(item, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ExpireTime, writer);
	}

	private static PlatformFriendCacheInfo Read(PlatformFriendCacheInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformFriendCacheInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Platform = (PlatformType)reader.ReadInt32(); break;
				case 2:
				{
					List<string> list = obj.FriendUIDs ?? (obj.FriendUIDs = new List<string>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						// Strings are appended in wire order. A merging read keeps the existing
						// FriendUIDs ahead of the new ones.
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 3: obj.ExpireTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Platform is always present as an enum varint; PlatformUID and Token are omitted when null.
	/// </summary>
	private static void Write(PlatformInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Platform, writer);
		if (obj.PlatformUID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.PlatformUID, writer);
		}
		if (obj.Token != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(obj.Token, writer);
		}
	}

	private static PlatformInfo Read(PlatformInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Platform = (PlatformType)reader.ReadInt32(); break;
				case 2: obj.PlatformUID = reader.ReadString(); break;
				case 3: obj.Token = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Three optional strings at fields 1 to 3. An instance with all of them null serializes to
	/// nothing.
	/// </summary>
	private static void Write(FacebookInfo obj, ProtoWriter writer)
	{
		if (obj.FacebookID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.FacebookID, writer);
		}
		if (obj.AccessToken != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.AccessToken, writer);
		}
		if (obj.Name != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(obj.Name, writer);
		}
	}

	private static FacebookInfo Read(FacebookInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new FacebookInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.FacebookID = reader.ReadString(); break;
				case 2: obj.AccessToken = reader.ReadString(); break;
				case 3: obj.Name = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same shape as FacebookInfo, three optional strings at fields 1 to 3. The two types read each
	/// other's bytes positionally, so PlayerID lands where FacebookID was.
	/// </summary>
	private static void Write(KakaoInfo obj, ProtoWriter writer)
	{
		if (obj.PlayerID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.PlayerID, writer);
		}
		if (obj.AccessToken != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.AccessToken, writer);
		}
		if (obj.Nickname != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(obj.Nickname, writer);
		}
	}

	private static KakaoInfo Read(KakaoInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new KakaoInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.PlayerID = reader.ReadString(); break;
				case 2: obj.AccessToken = reader.ReadString(); break;
				case 3: obj.Nickname = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PlatformUID is optional; InviteTime is always written at field 2 as a DateTime sub-message.
	/// </summary>
	private static void Write(PlatformInviteInfo obj, ProtoWriter writer)
	{
		if (obj.PlatformUID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.PlatformUID, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.InviteTime, writer);
	}

	private static PlatformInviteInfo Read(PlatformInviteInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformInviteInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.PlatformUID = reader.ReadString(); break;
				case 2: obj.InviteTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// MessageType enum at field 1, optional PlatformUID at 2, and SendTime always written at 3.
	/// </summary>
	private static void Write(PlatformMessageSendInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.MessageType, writer);
		if (obj.PlatformUID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.PlatformUID, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.SendTime, writer);
	}

	private static PlatformMessageSendInfo Read(PlatformMessageSendInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformMessageSendInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.MessageType = (PlatformMessageType)reader.ReadInt32(); break;
				case 2: obj.PlatformUID = reader.ReadString(); break;
				case 3: obj.SendTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// The nested Reward sits between two varints. This works because a sub-item carries its own
	/// length, so field 3 is found right after it.
	/// </summary>
	private static void Write(PlatformRewardInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Platform, writer);
		if (obj.Reward != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.Reward, writer);
			PrecompiledSerializer.Write(obj.Reward, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.Received, writer);
	}

	private static PlatformRewardInfo Read(PlatformRewardInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformRewardInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Platform = (PlatformType)reader.ReadInt32(); break;
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.Reward = PrecompiledSerializer.Read(obj.Reward, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 3: obj.Received = reader.ReadBoolean(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PlayType and Stage are always written. ItemInfos elements follow as sub-items at field 3,
	/// then StartTime at field 4.
	/// </summary>
	private static void Write(PlayInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.PlayType, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Stage, writer);
		if (obj.ItemInfos != null)
		{
			foreach (ItemInfo item in obj.ItemInfos)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.StartTime, writer);
	}

	private static PlayInfo Read(PlayInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlayInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.PlayType = (PlayType)reader.ReadInt32(); break;
				case 2: obj.Stage = reader.ReadInt32(); break;
				case 3:
				{
					List<ItemInfo> list = obj.ItemInfos ?? (obj.ItemInfos = new List<ItemInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((ItemInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 4: obj.StartTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Six always-written ints at fields 1 to 6. A default instance is twelve bytes: one header
	/// byte and one zero byte per field.
	/// </summary>
	private static void Write(PlayLogInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.BrokenBlocks, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.BrokenBlocksOneTouch, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.ClearLevelLastTouch, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.ClearLevelTouchNumber, writer);
		ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.CreatedPowerBlocks, writer);
		ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.UseSkills, writer);
	}

	private static PlayLogInfo Read(PlayLogInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlayLogInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.BrokenBlocks = reader.ReadInt32(); break;
				case 2: obj.BrokenBlocksOneTouch = reader.ReadInt32(); break;
				case 3: obj.ClearLevelLastTouch = reader.ReadInt32(); break;
				case 4: obj.ClearLevelTouchNumber = reader.ReadInt32(); break;
				case 5: obj.CreatedPowerBlocks = reader.ReadInt32(); break;
				case 6: obj.UseSkills = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Uses every kind of field found here: enums at 2, 3 and 5, optional strings at 1, 4 and 6, a
	/// nested Reward at 7, and an always-written DateTime at 8. TitleType and DescriptionType share
	/// the StringType enum but travel in separate fields.
	/// </summary>
	private static void Write(PostInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.PostType, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.TitleType, writer);
		if (obj.Title != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(obj.Title, writer);
		}
		ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.DescriptionType, writer);
		if (obj.Description != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(obj.Description, writer);
		}
		if (obj.Reward != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.Reward, writer);
			PrecompiledSerializer.Write(obj.Reward, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ExpiredTime, writer);
	}

	private static PostInfo Read(PostInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PostInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.PostType = (PostType)reader.ReadInt32(); break;
				// Both StringType fields are cast from raw integers without a range check.
				case 3: obj.TitleType = (StringType)reader.ReadInt32(); break;
				case 4: obj.Title = reader.ReadString(); break;
				case 5: obj.DescriptionType = (StringType)reader.ReadInt32(); break;
				case 6: obj.Description = reader.ReadString(); break;
				case 7:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Reward merges into an existing instance if one is present, as with the other
					// singular nested fields.
					obj.Reward = PrecompiledSerializer.Read(obj.Reward, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 8: obj.ExpiredTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// TransactionID and ProductID are optional; the Platform and Status enums and CreateTime are
	/// always written.
	/// </summary>
	private static void Write(IAPTransactionInfo obj, ProtoWriter writer)
	{
		if (obj.TransactionID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.TransactionID, writer);
		}
		if (obj.ProductID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.ProductID, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Platform, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Status, writer);
		ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.CreateTime, writer);
	}

	private static IAPTransactionInfo Read(IAPTransactionInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new IAPTransactionInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.TransactionID = reader.ReadString(); break;
				case 2: obj.ProductID = reader.ReadString(); break;
				case 3: obj.Platform = (IAPPlatformType)reader.ReadInt32(); break;
				case 4: obj.Status = (IAPTransactionStatus)reader.ReadInt32(); break;
				case 5: obj.CreateTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Two DateTime fields, each written as its own sub-message. StartTime and EndTime are
	/// independent, and on read either one can be absent without affecting the other.
	/// </summary>
	private static void Write(RankingSeasonInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Season, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.MapID, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.StartTime, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.EndTime, writer);
	}

	private static RankingSeasonInfo Read(RankingSeasonInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RankingSeasonInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Season = reader.ReadInt32(); break;
				case 2: obj.MapID = reader.ReadInt32(); break;
				case 3: obj.StartTime = BclHelpers.ReadDateTime(reader); break;
				case 4: obj.EndTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// ScoreList ints are written unpacked, one 0x20 header per element, after the optional strings
	/// and the always-present CharacterID.
	/// </summary>
	private static void Write(RankingUserInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		if (obj.Nickname != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.Nickname, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.CharacterID, writer);
		if (obj.ScoreList != null)
		{
			foreach (int item in obj.ScoreList)
			{
				ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
				ProtoWriter.WriteInt32(item, writer);
			}
		}
	}

	private static RankingUserInfo Read(RankingUserInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RankingUserInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.Nickname = reader.ReadString(); break;
				case 3: obj.CharacterID = reader.ReadInt32(); break;
				case 4:
				{
					// Values are appended in wire order, so ScoreList keeps the sender's order. A
					// merging read appends after any existing entries.
					List<int> list = obj.ScoreList ?? (obj.ScoreList = new List<int>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadInt32());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Type is always written; Body is copied as raw bytes at field 2, and nothing here interprets
	/// them. The field numbers and wire types match MessagePacket, so the two types read each
	/// other's bytes.
	/// </summary>
	private static void Write(ResultCacheInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Type, writer);
		if (obj.Body != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteBytes(obj.Body, writer);
		}
	}

	private static ResultCacheInfo Read(ResultCacheInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ResultCacheInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Type = (MessageType)reader.ReadInt32(); break;
				// AppendBytes with null allocates a new array of exactly the field's length.
				// Because null is passed instead of obj.Body, a repeated field 2 replaces the
				// earlier bytes rather than concatenating them.
				case 2: obj.Body = ProtoReader.AppendBytes(null, reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Three always-written varints. Worked example: TypeID 10 and Amount 300 give 10 0A 18 AC 02
	/// for fields 2 and 3. The value 300 needs two varint bytes: 44 with the continuation bit set,
	/// then 2.
	/// </summary>
	private static void Write(RewardInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.RewardType, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.TypeID, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Amount, writer);
	}

	private static RewardInfo Read(RewardInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RewardInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.RewardType = (RewardType)reader.ReadInt32(); break;
				case 2: obj.TypeID = reader.ReadInt32(); break;
				case 3: obj.Amount = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Writes four always-present ints (Gold, Cash, Life and UnlimitedLife), followed by two
	/// repeated sub-item lists: ItemInfos at 5 and CharacterInfos at 6.
	/// </summary>
	private static void Write(RewardResultInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Gold, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Cash, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Life, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.UnlimitedLife, writer);
		if (obj.ItemInfos != null)
		{
			foreach (ItemInfo item in obj.ItemInfos)
			{
				ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.CharacterInfos != null)
		{
			foreach (CharacterInfo item in obj.CharacterInfos)
			{
				ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static RewardResultInfo Read(RewardResultInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RewardResultInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Gold = reader.ReadInt32(); break;
				case 2: obj.Cash = reader.ReadInt32(); break;
				case 3: obj.Life = reader.ReadInt32(); break;
				case 4: obj.UnlimitedLife = reader.ReadInt32(); break;
				case 5:
				{
					List<ItemInfo> list = obj.ItemInfos ?? (obj.ItemInfos = new List<ItemInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((ItemInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 6:
				{
					// The two lists are kept apart only by field number; an element's header alone
					// decides which list it joins.
					List<CharacterInfo> list = obj.CharacterInfos ?? (obj.CharacterInfos = new List<CharacterInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((CharacterInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// UID is optional and Score is always written.
	/// </summary>
	private static void Write(ScoreInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Score, writer);
	}

	private static ScoreInfo Read(ScoreInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ScoreInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.Score = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Value and LastRefreshTime are always written, so a default instance still produces both
	/// fields.
	/// </summary>
	private static void Write(RefreshableInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Value, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.LastRefreshTime, writer);
	}

	private static RefreshableInfo Read(RefreshableInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RefreshableInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Value = reader.ReadInt32(); break;
				case 2: obj.LastRefreshTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Matches AuthenticationSessionInfo field for field. UID and SessionKey are omitted when null;
	/// ExpireTime is never omitted.
	/// </summary>
	private static void Write(SessionInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		if (obj.SessionKey != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.SessionKey, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ExpireTime, writer);
	}

	private static SessionInfo Read(SessionInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new SessionInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.SessionKey = reader.ReadString(); break;
				case 3: obj.ExpireTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Stage and Star are always written; Reward is nested at field 3 only when present.
	/// </summary>
	private static void Write(StageClearRewardInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Stage, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Star, writer);
		if (obj.Reward != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.Reward, writer);
			PrecompiledSerializer.Write(obj.Reward, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static StageClearRewardInfo Read(StageClearRewardInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StageClearRewardInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Stage = reader.ReadInt32(); break;
				case 2: obj.Star = reader.ReadInt32(); break;
				case 3:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.Reward = PrecompiledSerializer.Read(obj.Reward, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Two always-written varints; Tier and MinScore still cost two bytes each when they are 0.
	/// </summary>
	private static void Write(StageTierInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Tier, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.MinScore, writer);
	}

	private static StageTierInfo Read(StageTierInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StageTierInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Tier = reader.ReadInt32(); break;
				case 2: obj.MinScore = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Writes three optional strings, two always-present ints, an optional CurrentCharacter string
	/// and a list of CharacterInfo sub-items at 7. StarScore here is an int, whereas
	/// UserLoginResultMessage writes a nested object under its StarScore.
	/// </summary>
	private static void Write(UserInfo obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		if (obj.Nickname != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.Nickname, writer);
		}
		if (obj.ProfileImage != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(obj.ProfileImage, writer);
		}
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.LastClearStage, writer);
		ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.StarScore, writer);
		if (obj.CurrentCharacter != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(obj.CurrentCharacter, writer);
		}
		if (obj.CharacterInfos != null)
		{
			foreach (CharacterInfo item in obj.CharacterInfos)
			{
				ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static UserInfo Read(UserInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				case 2: obj.Nickname = reader.ReadString(); break;
				case 3: obj.ProfileImage = reader.ReadString(); break;
				case 4: obj.LastClearStage = reader.ReadInt32(); break;
				case 5: obj.StarScore = reader.ReadInt32(); break;
				case 6: obj.CurrentCharacter = reader.ReadString(); break;
				case 7:
				{
					List<CharacterInfo> list = obj.CharacterInfos ?? (obj.CharacterInfos = new List<CharacterInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((CharacterInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Shares field numbers 1, 2, 5 and 6 with RewardResultInfo. Field 3, however, is a nested
	/// LifeInfo here and an int there, and field 4 is a DateTime here and an int there, so the two
	/// types are not interchangeable on the wire.
	/// </summary>
	private static void Write(UserUpdateInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Gold, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Cash, writer);
		if (obj.LifeInfo != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.LifeInfo, writer);
			PrecompiledSerializer.Write(obj.LifeInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
		// UnlimitedLife is a DateTime in this type and is written as a sub-message at field 4
		// regardless of its value.
		BclHelpers.WriteDateTime(obj.UnlimitedLife, writer);
		if (obj.ItemInfos != null)
		{
			foreach (ItemInfo item in obj.ItemInfos)
			{
				ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.CharacterInfos != null)
		{
			foreach (CharacterInfo item in obj.CharacterInfos)
			{
				ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static UserUpdateInfo Read(UserUpdateInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserUpdateInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Gold = reader.ReadInt32(); break;
				case 2: obj.Cash = reader.ReadInt32(); break;
				case 3:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// LifeInfo merges into any existing instance, like the other singular nested
					// fields.
					obj.LifeInfo = PrecompiledSerializer.Read(obj.LifeInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 4: obj.UnlimitedLife = BclHelpers.ReadDateTime(reader); break;
				case 5:
				{
					List<ItemInfo> list = obj.ItemInfos ?? (obj.ItemInfos = new List<ItemInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((ItemInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 6:
				{
					List<CharacterInfo> list = obj.CharacterInfos ?? (obj.CharacterInfos = new List<CharacterInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((CharacterInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Two always-written varints, Value then Version.
	/// </summary>
	private static void Write(VersionCacheInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Value, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Version, writer);
	}

	private static VersionCacheInfo Read(VersionCacheInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new VersionCacheInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Value = reader.ReadInt32(); break;
				case 2: obj.Version = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Type is always written; Body is written as raw bytes only when non-null, and nothing here
	/// interprets it. A MessagePacket with a null Body therefore reads back with Body untouched.
	/// </summary>
	private static void Write(MessagePacket obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Type, writer);
		if (obj.Body != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteBytes(obj.Body, writer);
		}
	}

	private static MessagePacket Read(MessagePacket obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new MessagePacket();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Type = (MessageType)reader.ReadInt32(); break;
				// Same byte handling as ResultCacheInfo: each occurrence gets a fresh array, and
				// the last occurrence wins.
				case 2: obj.Body = ProtoReader.AppendBytes(null, reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// The first four fields match StageClearRequestMessage one for one. Reading a
	/// StageClearRequestMessage's bytes as StageClearInfo simply skips its PlayLog at field 5.
	/// </summary>
	private static void Write(StageClearInfo obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.PlayType, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Stage, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Score, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Star, writer);
	}

	private static StageClearInfo Read(StageClearInfo obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StageClearInfo();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.PlayType = (PlayType)reader.ReadInt32(); break;
				case 2: obj.Stage = reader.ReadInt32(); break;
				case 3: obj.Score = reader.ReadInt32(); break;
				case 4: obj.Star = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Type is always written; SessionKey and Body are omitted when null. Body at field 3 is an
	/// opaque byte array.
	/// </summary>
	private static void Write(RequestPacket obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Type, writer);
		if (obj.SessionKey != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.SessionKey, writer);
		}
		if (obj.Body != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteBytes(obj.Body, writer);
		}
	}

	private static RequestPacket Read(RequestPacket obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RequestPacket();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Type = (MessageType)reader.ReadInt32(); break;
				case 2: obj.SessionKey = reader.ReadString(); break;
				// If field 3 repeats, Body is replaced by the later bytes, not extended.
				case 3: obj.Body = ProtoReader.AppendBytes(null, reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Type and Error are both enums and always written, so even an instance with a null Body
	/// carries them. Error is a RequestErrorType cast to int.
	/// </summary>
	private static void Write(ResultPacket obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Type, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Error, writer);
		if (obj.Body != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteBytes(obj.Body, writer);
		}
	}

	private static ResultPacket Read(ResultPacket obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ResultPacket();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Type = (MessageType)reader.ReadInt32(); break;
				// Any integer is accepted as a RequestErrorType, including values without a named
				// member.
				case 2: obj.Error = (RequestErrorType)reader.ReadInt32(); break;
				case 3: obj.Body = ProtoReader.AppendBytes(null, reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// The largest writer here: 41 fields in ascending order, mixing optional strings,
	/// always-written ints, bools and DateTimes, singular sub-items and repeated lists. Fields 1 to
	/// 15 use one-byte headers, and fields 16 onward need two-byte headers.
	/// </summary>
	private static void Write(UserLoginResultMessage obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
		if (obj.LifeInfo != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			// LifeInfo is nested through the Write overload for its declared type, as in
			// UserUpdateInfo, so the bytes are the same as that type's field 3.
			SubItemToken token = ProtoWriter.StartSubItem(obj.LifeInfo, writer);
			PrecompiledSerializer.Write(obj.LifeInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.ItemInfos != null)
		{
			foreach (ItemInfo item in obj.ItemInfos)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		// LastClearStage and Platform are always written, even when the list fields before them
		// are null.
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.LastClearStage, writer);
		ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Platform, writer);
		if (obj.SessionKey != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(obj.SessionKey, writer);
		}
		if (obj.CurrentCharacter != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
			ProtoWriter.WriteString(obj.CurrentCharacter, writer);
		}
		if (obj.CharacterInfos != null)
		{
			foreach (CharacterInfo item in obj.CharacterInfos)
			{
				ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Gold, writer);
		ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Cash, writer);
		ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
		// Seven DateTime fields (11, 17, 20, 22, 24, 27 and 28) are always written, so even an
		// otherwise empty instance produces seven sub-messages.
		BclHelpers.WriteDateTime(obj.LastDailyRewardClaimTime, writer);
		if (obj.CharacterCollectionInfo != null)
		{
			ProtoWriter.WriteFieldHeader(12, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.CharacterCollectionInfo, writer);
			PrecompiledSerializer.Write(obj.CharacterCollectionInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.StageClearInfos != null)
		{
			foreach (StageClearInfo item in obj.StageClearInfos)
			{
				ProtoWriter.WriteFieldHeader(13, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.FriendsCacheInfo != null)
		{
			ProtoWriter.WriteFieldHeader(14, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.FriendsCacheInfo, writer);
			PrecompiledSerializer.Write(obj.FriendsCacheInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.LifeSendInfo != null)
		{
			ProtoWriter.WriteFieldHeader(15, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.LifeSendInfo, writer);
			PrecompiledSerializer.Write(obj.LifeSendInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		// StarScore is a nested object here, serialized through the Write overload for its
		// declared type, unlike the int StarScore in UserInfo and FriendInfo.
		if (obj.StarScore != null)
		{
			// Field 16 is the first to need a two-byte header: (16 << 3) | 2 is 130, encoded as
			// the varint 82 01.
			ProtoWriter.WriteFieldHeader(16, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.StarScore, writer);
			PrecompiledSerializer.Write(obj.StarScore, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ProtoWriter.WriteFieldHeader(17, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.DailyRewardExpireTime, writer);
		if (obj.DailyRewardList != null)
		{
			foreach (RewardInfo item in obj.DailyRewardList)
			{
				ProtoWriter.WriteFieldHeader(18, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.DecoList != null)
		{
			foreach (DecoInfo item in obj.DecoList)
			{
				ProtoWriter.WriteFieldHeader(19, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(20, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.UnlimitedLife, writer);
		if (obj.MissionList != null)
		{
			foreach (MissionInfo item in obj.MissionList)
			{
				ProtoWriter.WriteFieldHeader(21, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(22, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.MissionExpireTime, writer);
		if (obj.AchievementList != null)
		{
			foreach (AchievementInfo item in obj.AchievementList)
			{
				ProtoWriter.WriteFieldHeader(23, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(24, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ShareLastCheck, writer);
		ProtoWriter.WriteFieldHeader(25, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.ShareCount, writer);
		if (obj.IAPCountInfo != null)
		{
			// The IAPCountInfo property is a collection here. Each element becomes its own
			// sub-item at field 26, unlike in IAPValidationResult, where the same name holds one
			// object.
			foreach (IAPCountInfo item in obj.IAPCountInfo)
			{
				ProtoWriter.WriteFieldHeader(26, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(27, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.JoinDate, writer);
		ProtoWriter.WriteFieldHeader(28, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ServerTime, writer);
		if (obj.AttendanceList != null)
		{
			foreach (AttendanceInfo item in obj.AttendanceList)
			{
				ProtoWriter.WriteFieldHeader(29, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.PlatformMessageSendList != null)
		{
			foreach (PlatformMessageSendInfo item in obj.PlatformMessageSendList)
			{
				ProtoWriter.WriteFieldHeader(30, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.PlatformInviteList != null)
		{
			foreach (PlatformInviteInfo item in obj.PlatformInviteList)
			{
				ProtoWriter.WriteFieldHeader(31, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		// PlatformInviteRewardReceived is an int written unconditionally at field 32.
		ProtoWriter.WriteFieldHeader(32, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.PlatformInviteRewardReceived, writer);
		if (obj.Nickname != null)
		{
			ProtoWriter.WriteFieldHeader(33, WireType.String, writer);
			ProtoWriter.WriteString(obj.Nickname, writer);
		}
		if (obj.ProfileImage != null)
		{
			ProtoWriter.WriteFieldHeader(34, WireType.String, writer);
			ProtoWriter.WriteString(obj.ProfileImage, writer);
		}
		ProtoWriter.WriteFieldHeader(35, WireType.Variant, writer);
		// Fields 35 to 38 (NicknameChnageCount, ProfilePrivate, CharacterSlot and
		// CharacterSlotAddCount) are all written unconditionally.
		ProtoWriter.WriteInt32(obj.NicknameChnageCount, writer);
		ProtoWriter.WriteFieldHeader(36, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.ProfilePrivate, writer);
		ProtoWriter.WriteFieldHeader(37, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.CharacterSlot, writer);
		ProtoWriter.WriteFieldHeader(38, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.CharacterSlotAddCount, writer);
		if (obj.ADRequestInfoList != null)
		{
			foreach (ADRequestInfo item in obj.ADRequestInfoList)
			{
				ProtoWriter.WriteFieldHeader(39, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.StageStarADList != null)
		{
			foreach (int item in obj.StageStarADList)
			{
				// StageStarADList ints are written unpacked; each element costs a two-byte header
				// plus its varint.
				ProtoWriter.WriteFieldHeader(40, WireType.Variant, writer);
				ProtoWriter.WriteInt32(item, writer);
			}
		}
		if (obj.ChapterRewardReceivedList != null)
		{
			foreach (int item in obj.ChapterRewardReceivedList)
			{
				// Worked header: (41 << 3) | 0 is 328, encoded as the varint C8 02. A
				// ChapterRewardReceivedList of [1, 2] therefore adds C8 02 01 C8 02 02.
				ProtoWriter.WriteFieldHeader(41, WireType.Variant, writer);
				ProtoWriter.WriteInt32(item, writer);
			}
		}
	}

	/// <summary>
	/// Only one optional nested field, so a result with a null RewardResult serializes to zero
	/// bytes and reads back as a fresh ADResult.
	/// </summary>
	private static void Write(ADResult obj, ProtoWriter writer)
	{
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static ADResult Read(ADResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ADResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One always-written int, so even CollectionID 0 produces 08 00.
	/// </summary>
	private static void Write(CharacterCollectionCompleteRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.CollectionID, writer);
	}

	private static CharacterCollectionCompleteRequest Read(CharacterCollectionCompleteRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterCollectionCompleteRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.CollectionID = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as ADResult: a single optional RewardResult sub-item at field 1.
	/// </summary>
	private static void Write(CharacterCollectionCompleteResult obj, ProtoWriter writer)
	{
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static CharacterCollectionCompleteResult Read(CharacterCollectionCompleteResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterCollectionCompleteResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// RoulletteList elements become RewardInfo sub-items at field 1, and each is decoded as a
	/// fresh instance. ExpireTime is always written at field 2.
	/// </summary>
	private static void Write(DailyRewardRefreshResult obj, ProtoWriter writer)
	{
		if (obj.RoulletteList != null)
		{
			foreach (RewardInfo item in obj.RoulletteList)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ExpireTime, writer);
	}

	private static DailyRewardRefreshResult Read(DailyRewardRefreshResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DailyRewardRefreshResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<RewardInfo> list = obj.RoulletteList ?? (obj.RoulletteList = new List<RewardInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						// A fresh RewardInfo per element keeps entries with equal contents as
						// separate list items in wire order.
						list.Add(PrecompiledSerializer.Read((RewardInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2: obj.ExpireTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One always-written AchievementID at field 1.
	/// </summary>
	private static void Write(AchievementRewardRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.AchievementID, writer);
	}

	private static AchievementRewardRequest Read(AchievementRewardRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new AchievementRewardRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.AchievementID = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Two optional sub-items, AchievementInfo at field 1 and RewardResult at field 2; either can
	/// be absent independently of the other.
	/// </summary>
	private static void Write(AchievementRewardResult obj, ProtoWriter writer)
	{
		if (obj.AchievementInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.AchievementInfo, writer);
			PrecompiledSerializer.Write(obj.AchievementInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static AchievementRewardResult Read(AchievementRewardResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new AchievementRewardResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.AchievementInfo = PrecompiledSerializer.Read(obj.AchievementInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One enum varint at field 1, always written.
	/// </summary>
	private static void Write(ADRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.ADType, writer);
	}

	private static ADRequest Read(ADRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ADRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ADType = (ADType)reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// AttendanceID and Day are always written. They match the first two fields of AttendanceInfo,
	/// which adds a DateTime at field 3.
	/// </summary>
	private static void Write(AttendanceRewardRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.AttendanceID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Day, writer);
	}

	private static AttendanceRewardRequest Read(AttendanceRewardRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new AttendanceRewardRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.AttendanceID = reader.ReadInt32(); break;
				case 2: obj.Day = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// AttendanceInfo at 1 and RewardResult at 2, each optional.
	/// </summary>
	private static void Write(AttendanceRewardResult obj, ProtoWriter writer)
	{
		if (obj.AttendanceInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.AttendanceInfo, writer);
			PrecompiledSerializer.Write(obj.AttendanceInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static AttendanceRewardResult Read(AttendanceRewardResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new AttendanceRewardResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.AttendanceInfo = PrecompiledSerializer.Read(obj.AttendanceInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// StockID and three bools, all always written. Each bool costs two bytes: a header plus 00 or
	/// 01.
	/// </summary>
	private static void Write(CharacterGachaBuyRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.StockID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.UseCoupon, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.IsTen, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.IsAD, writer);
	}

	private static CharacterGachaBuyRequest Read(CharacterGachaBuyRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterGachaBuyRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.StockID = reader.ReadInt32(); break;
				case 2: obj.UseCoupon = reader.ReadBoolean(); break;
				case 3: obj.IsTen = reader.ReadBoolean(); break;
				case 4: obj.IsAD = reader.ReadBoolean(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Two CharacterInfo lists separated only by field number (1 for CharacterInfos, 2 for
	/// PostCharacterInfos), plus an optional UserUpdate sub-item at 3.
	/// </summary>
	private static void Write(CharacterGachaBuyResult obj, ProtoWriter writer)
	{
		if (obj.CharacterInfos != null)
		{
			foreach (CharacterInfo item in obj.CharacterInfos)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.PostCharacterInfos != null)
		{
			foreach (CharacterInfo item in obj.PostCharacterInfos)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static CharacterGachaBuyResult Read(CharacterGachaBuyResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterGachaBuyResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<CharacterInfo> list = obj.CharacterInfos ?? (obj.CharacterInfos = new List<CharacterInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((CharacterInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2:
				{
					// Elements with field 2 go to PostCharacterInfos; moving an element from one
					// list to the other on the wire changes only its header byte.
					List<CharacterInfo> list = obj.PostCharacterInfos ?? (obj.PostCharacterInfos = new List<CharacterInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((CharacterInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 3:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// CharacterUID is optional and SlotIndex is always written.
	/// </summary>
	private static void Write(CharacterChangeRequest obj, ProtoWriter writer)
	{
		if (obj.CharacterUID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.CharacterUID, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.SlotIndex, writer);
	}

	private static CharacterChangeRequest Read(CharacterChangeRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterChangeRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.CharacterUID = reader.ReadString(); break;
				case 2: obj.SlotIndex = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// A CharacterInfos list at 1 and an optional CurrentCharacter string at 2.
	/// </summary>
	private static void Write(CharacterChangeResult obj, ProtoWriter writer)
	{
		if (obj.CharacterInfos != null)
		{
			foreach (CharacterInfo item in obj.CharacterInfos)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.CurrentCharacter != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.CurrentCharacter, writer);
		}
	}

	private static CharacterChangeResult Read(CharacterChangeResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterChangeResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<CharacterInfo> list = obj.CharacterInfos ?? (obj.CharacterInfos = new List<CharacterInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((CharacterInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2: obj.CurrentCharacter = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// BaseCharacterUID is optional. Each MaterialUIDs string gets its own field 2 header, in list
	/// order.
	/// </summary>
	private static void Write(CharacterCombineRequest obj, ProtoWriter writer)
	{
		if (obj.BaseCharacterUID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.BaseCharacterUID, writer);
		}
		if (obj.MaterialUIDs != null)
		{
			foreach (string item in obj.MaterialUIDs)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				ProtoWriter.WriteString(item, writer);
			}
		}
	}

	private static CharacterCombineRequest Read(CharacterCombineRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterCombineRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.BaseCharacterUID = reader.ReadString(); break;
				case 2:
				{
					// A merging read appends new material IDs after any already on the object.
					List<string> list = obj.MaterialUIDs ?? (obj.MaterialUIDs = new List<string>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// An optional CharacterInfo sub-item at 1, RemovedUIDs strings at 2, and an optional
	/// UserUpdate at 3.
	/// </summary>
	private static void Write(CharacterCombineResult obj, ProtoWriter writer)
	{
		if (obj.CharacterInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.CharacterInfo, writer);
			PrecompiledSerializer.Write(obj.CharacterInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.RemovedUIDs != null)
		{
			foreach (string item in obj.RemovedUIDs)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				ProtoWriter.WriteString(item, writer);
			}
		}
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static CharacterCombineResult Read(CharacterCombineResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterCombineResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.CharacterInfo = PrecompiledSerializer.Read(obj.CharacterInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					List<string> list = obj.RemovedUIDs ?? (obj.RemovedUIDs = new List<string>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 3:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// A single optional string, so a null CharacterUID yields an empty message.
	/// </summary>
	private static void Write(CharacterLevelUpRequest obj, ProtoWriter writer)
	{
		if (obj.CharacterUID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.CharacterUID, writer);
		}
	}

	private static CharacterLevelUpRequest Read(CharacterLevelUpRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterLevelUpRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.CharacterUID = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Two optional sub-items, CharacterInfo at 1 and UserUpdate at 2.
	/// </summary>
	private static void Write(CharacterLevelUpResult obj, ProtoWriter writer)
	{
		if (obj.CharacterInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.CharacterInfo, writer);
			PrecompiledSerializer.Write(obj.CharacterInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static CharacterLevelUpResult Read(CharacterLevelUpResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterLevelUpResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.CharacterInfo = PrecompiledSerializer.Read(obj.CharacterInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Has no fields, so it writes nothing and the message body is zero bytes.
	/// </summary>
	private static void Write(CharacterSlotAddRequest obj, ProtoWriter writer)
	{
	}

	/// <summary>
	/// With only a default case, every incoming field is skipped. The loop still consumes input to
	/// the end, so the reader is positioned correctly for whatever follows.
	/// </summary>
	private static CharacterSlotAddRequest Read(CharacterSlotAddRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterSlotAddRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// CharacterSlot and CharacterSlotAddCount are always written, then UserUpdate when present.
	/// The same names appear as fields 37 and 38 of UserLoginResultMessage, but they are numbered 1
	/// and 2 here.
	/// </summary>
	private static void Write(CharacterSlotAddResult obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.CharacterSlot, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.CharacterSlotAddCount, writer);
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static CharacterSlotAddResult Read(CharacterSlotAddResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterSlotAddResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.CharacterSlot = reader.ReadInt32(); break;
				case 2: obj.CharacterSlotAddCount = reader.ReadInt32(); break;
				case 3:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as CharacterLevelUpRequest: one optional CharacterUID string at field 1.
	/// </summary>
	private static void Write(CharacterSellRequest obj, ProtoWriter writer)
	{
		if (obj.CharacterUID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.CharacterUID, writer);
		}
	}

	private static CharacterSellRequest Read(CharacterSellRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterSellRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.CharacterUID = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One optional RewardResult at field 1, the same layout as ADResult.
	/// </summary>
	private static void Write(CharacterSellResult obj, ProtoWriter writer)
	{
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static CharacterSellResult Read(CharacterSellResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CharacterSellResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Key is optional, so a null Key yields zero bytes.
	/// </summary>
	private static void Write(CouponUseRequest obj, ProtoWriter writer)
	{
		if (obj.Key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.Key, writer);
		}
	}

	private static CouponUseRequest Read(CouponUseRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CouponUseRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Key = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One optional RewardResult sub-item at field 1.
	/// </summary>
	private static void Write(CouponUseResult obj, ProtoWriter writer)
	{
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static CouponUseResult Read(CouponUseResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new CouponUseResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Two always-written bools, IsFree and IsAD; a default instance is 08 00 10 00.
	/// </summary>
	private static void Write(DailyRewardClaimRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.IsFree, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.IsAD, writer);
	}

	private static DailyRewardClaimRequest Read(DailyRewardClaimRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DailyRewardClaimRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.IsFree = reader.ReadBoolean(); break;
				case 2: obj.IsAD = reader.ReadBoolean(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// RewardIndex is always at 1, then an optional Reward at 2 and RewardResult at 3,
	/// LastDailyRewardClaimTime always at 4, and an optional UserUpdate at 5.
	/// </summary>
	private static void Write(DailyRewardClaimResult obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.RewardIndex, writer);
		if (obj.Reward != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.Reward, writer);
			PrecompiledSerializer.Write(obj.Reward, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.LastDailyRewardClaimTime, writer);
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static DailyRewardClaimResult Read(DailyRewardClaimResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DailyRewardClaimResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.RewardIndex = reader.ReadInt32(); break;
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Reward and RewardResult are separate sub-items read through their own
					// overloads. Each merges into its existing instance if one is present.
					obj.Reward = PrecompiledSerializer.Read(obj.Reward, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 3:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 4: obj.LastDailyRewardClaimTime = BclHelpers.ReadDateTime(reader); break;
				case 5:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One always-written bool.
	/// </summary>
	private static void Write(DailyRewardRefreshRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.IsAD, writer);
	}

	private static DailyRewardRefreshRequest Read(DailyRewardRefreshRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DailyRewardRefreshRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.IsAD = reader.ReadBoolean(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One always-written DataID.
	/// </summary>
	private static void Write(DecoBuyRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.DataID, writer);
	}

	private static DecoBuyRequest Read(DecoBuyRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DecoBuyRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.DataID = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// DecoInfo at 1 and UserUpdate at 2, each optional.
	/// </summary>
	private static void Write(DecoBuyResult obj, ProtoWriter writer)
	{
		if (obj.DecoInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.DecoInfo, writer);
			PrecompiledSerializer.Write(obj.DecoInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static DecoBuyResult Read(DecoBuyResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DecoBuyResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.DecoInfo = PrecompiledSerializer.Read(obj.DecoInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same numbering and wire types as DecoInfo, so a DecoEquipRequest's bytes read as a DecoInfo
	/// and the reverse.
	/// </summary>
	private static void Write(DecoEquipRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.DataID, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.Equipped, writer);
	}

	private static DecoEquipRequest Read(DecoEquipRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DecoEquipRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.DataID = reader.ReadInt32(); break;
				case 2: obj.Equipped = reader.ReadBoolean(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// DecoList elements are written as sub-items at field 1; DecoInfoResult uses the identical
	/// layout.
	/// </summary>
	private static void Write(DecoEquipResult obj, ProtoWriter writer)
	{
		if (obj.DecoList != null)
		{
			foreach (DecoInfo item in obj.DecoList)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static DecoEquipResult Read(DecoEquipResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DecoEquipResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<DecoInfo> list = obj.DecoList ?? (obj.DecoList = new List<DecoInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((DecoInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// No fields, so nothing is written.
	/// </summary>
	private static void Write(DecoInfoRequest obj, ProtoWriter writer)
	{
	}

	/// <summary>
	/// Skips every field and returns either the caller's instance untouched or a new one.
	/// </summary>
	private static DecoInfoRequest Read(DecoInfoRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DecoInfoRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	private static void Write(DecoInfoResult obj, ProtoWriter writer)
	{
		if (obj.DecoList != null)
		{
			foreach (DecoInfo item in obj.DecoList)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static DecoInfoResult Read(DecoInfoResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new DecoInfoResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<DecoInfo> list = obj.DecoList ?? (obj.DecoList = new List<DecoInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((DecoInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// ProductID is optional; Platform is always written as an IAPPlatformType varint.
	/// </summary>
	private static void Write(IAPReadyRequest obj, ProtoWriter writer)
	{
		if (obj.ProductID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.ProductID, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Platform, writer);
	}

	private static IAPReadyRequest Read(IAPReadyRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new IAPReadyRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ProductID = reader.ReadString(); break;
				case 2: obj.Platform = (IAPPlatformType)reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One optional TransactionID string.
	/// </summary>
	private static void Write(IAPReadyResult obj, ProtoWriter writer)
	{
		if (obj.TransactionID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.TransactionID, writer);
		}
	}

	private static IAPReadyResult Read(IAPReadyResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new IAPReadyResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.TransactionID = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Four fields: TransactionID and ProductID optional, Platform always written, and Receipt
	/// optional at 4.
	/// </summary>
	private static void Write(IAPValidationRequest obj, ProtoWriter writer)
	{
		if (obj.TransactionID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.TransactionID, writer);
		}
		if (obj.ProductID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.ProductID, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Platform, writer);
		if (obj.Receipt != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(obj.Receipt, writer);
		}
	}

	private static IAPValidationRequest Read(IAPValidationRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new IAPValidationRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.TransactionID = reader.ReadString(); break;
				case 2: obj.ProductID = reader.ReadString(); break;
				case 3: obj.Platform = (IAPPlatformType)reader.ReadInt32(); break;
				case 4: obj.Receipt = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// IAPCountInfo is a single nested object here, not a list as in UserLoginResultMessage.
	/// </summary>
	private static void Write(IAPValidationResult obj, ProtoWriter writer)
	{
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.IAPCountInfo != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.IAPCountInfo, writer);
			PrecompiledSerializer.Write(obj.IAPCountInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static IAPValidationResult Read(IAPValidationResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new IAPValidationResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.IAPCountInfo = PrecompiledSerializer.Read(obj.IAPCountInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// No fields.
	/// </summary>
	private static void Write(MissionInfoRequest obj, ProtoWriter writer)
	{
	}

	private static MissionInfoRequest Read(MissionInfoRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new MissionInfoRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// MissionList sub-items at field 1 and MissionExpireTime always at 2. UserLoginResultMessage
	/// carries the same pair at fields 21 and 22.
	/// </summary>
	private static void Write(MissionInfoResult obj, ProtoWriter writer)
	{
		if (obj.MissionList != null)
		{
			foreach (MissionInfo item in obj.MissionList)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.MissionExpireTime, writer);
	}

	private static MissionInfoResult Read(MissionInfoResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new MissionInfoResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<MissionInfo> list = obj.MissionList ?? (obj.MissionList = new List<MissionInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((MissionInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2: obj.MissionExpireTime = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One always-written MissionID.
	/// </summary>
	private static void Write(MissionRewardRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.MissionID, writer);
	}

	private static MissionRewardRequest Read(MissionRewardRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new MissionRewardRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.MissionID = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// An optional MissionInfo at 1 and RewardResult at 2.
	/// </summary>
	private static void Write(MissionRewardResult obj, ProtoWriter writer)
	{
		if (obj.MissionInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.MissionInfo, writer);
			PrecompiledSerializer.Write(obj.MissionInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static MissionRewardResult Read(MissionRewardResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new MissionRewardResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.MissionInfo = PrecompiledSerializer.Read(obj.MissionInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One optional PlatformInfo sub-item. PlatformLoadAccountRequestMessage and
	/// PlatformChangeRequestMessage share this exact layout.
	/// </summary>
	private static void Write(PlatformJoinRequestMessage obj, ProtoWriter writer)
	{
		if (obj.PlatformInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.PlatformInfo, writer);
			PrecompiledSerializer.Write(obj.PlatformInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static PlatformJoinRequestMessage Read(PlatformJoinRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformJoinRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.PlatformInfo = PrecompiledSerializer.Read(obj.PlatformInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Platform is always written and RewardResult is optional.
	/// </summary>
	private static void Write(PlatformJoinResultMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Platform, writer);
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static PlatformJoinResultMessage Read(PlatformJoinResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformJoinResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Platform = (PlatformType)reader.ReadInt32(); break;
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PlatformUIDs strings, one field 1 header each. PlatformSendLifeRequestMessage and
	/// PlatformInviteRequestMessage use the identical layout.
	/// </summary>
	private static void Write(PlatformFriendInfoRequestMessage obj, ProtoWriter writer)
	{
		if (obj.PlatformUIDs != null)
		{
			foreach (string item in obj.PlatformUIDs)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(item, writer);
			}
		}
	}

	private static PlatformFriendInfoRequestMessage Read(PlatformFriendInfoRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformFriendInfoRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<string> list = obj.PlatformUIDs ?? (obj.PlatformUIDs = new List<string>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// FriendInfos sub-items at field 1, matching the first field of FriendsCacheInfo without its
	/// ExpireTime.
	/// </summary>
	private static void Write(PlatformFriendInfoResultMessage obj, ProtoWriter writer)
	{
		if (obj.FriendInfos != null)
		{
			foreach (FriendInfo item in obj.FriendInfos)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static PlatformFriendInfoResultMessage Read(PlatformFriendInfoResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformFriendInfoResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<FriendInfo> list = obj.FriendInfos ?? (obj.FriendInfos = new List<FriendInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((FriendInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as PlatformJoinRequestMessage.
	/// </summary>
	private static void Write(PlatformLoadAccountRequestMessage obj, ProtoWriter writer)
	{
		if (obj.PlatformInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.PlatformInfo, writer);
			PrecompiledSerializer.Write(obj.PlatformInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static PlatformLoadAccountRequestMessage Read(PlatformLoadAccountRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformLoadAccountRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.PlatformInfo = PrecompiledSerializer.Read(obj.PlatformInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// ID and Password, both optional strings, at fields 1 and 2. PlatformSignOutResultMessage,
	/// PlatformChangeResultMessage and UserJoinResultMessage use the same layout, and
	/// UserLoginRequestMessage starts with the same two fields.
	/// </summary>
	private static void Write(PlatformLoadAccountResultMessage obj, ProtoWriter writer)
	{
		if (obj.ID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.ID, writer);
		}
		if (obj.Password != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.Password, writer);
		}
	}

	private static PlatformLoadAccountResultMessage Read(PlatformLoadAccountResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformLoadAccountResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ID = reader.ReadString(); break;
				case 2: obj.Password = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// The Platform enum is always written at field 1.
	/// </summary>
	private static void Write(PlatformSignOutRequestMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.Platform, writer);
	}

	private static PlatformSignOutRequestMessage Read(PlatformSignOutRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformSignOutRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Platform = (PlatformType)reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as PlatformLoadAccountResultMessage.
	/// </summary>
	private static void Write(PlatformSignOutResultMessage obj, ProtoWriter writer)
	{
		if (obj.ID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.ID, writer);
		}
		if (obj.Password != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.Password, writer);
		}
	}

	private static PlatformSignOutResultMessage Read(PlatformSignOutResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformSignOutResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ID = reader.ReadString(); break;
				case 2: obj.Password = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as PlatformFriendInfoRequestMessage.
	/// </summary>
	private static void Write(PlatformSendLifeRequestMessage obj, ProtoWriter writer)
	{
		if (obj.PlatformUIDs != null)
		{
			foreach (string item in obj.PlatformUIDs)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(item, writer);
			}
		}
	}

	private static PlatformSendLifeRequestMessage Read(PlatformSendLifeRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformSendLifeRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<string> list = obj.PlatformUIDs ?? (obj.PlatformUIDs = new List<string>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// An optional LifeSendInfo at 1 and PlatformMessageSendList sub-items at 2.
	/// </summary>
	private static void Write(PlatformSendLifeResultMessage obj, ProtoWriter writer)
	{
		if (obj.LifeSendInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.LifeSendInfo, writer);
			PrecompiledSerializer.Write(obj.LifeSendInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.PlatformMessageSendList != null)
		{
			foreach (PlatformMessageSendInfo item in obj.PlatformMessageSendList)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static PlatformSendLifeResultMessage Read(PlatformSendLifeResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformSendLifeResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.LifeSendInfo = PrecompiledSerializer.Read(obj.LifeSendInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					List<PlatformMessageSendInfo> list = obj.PlatformMessageSendList ?? (obj.PlatformMessageSendList = new List<PlatformMessageSendInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((PlatformMessageSendInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as PlatformFriendInfoRequestMessage.
	/// </summary>
	private static void Write(PlatformInviteRequestMessage obj, ProtoWriter writer)
	{
		if (obj.PlatformUIDs != null)
		{
			foreach (string item in obj.PlatformUIDs)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(item, writer);
			}
		}
	}

	private static PlatformInviteRequestMessage Read(PlatformInviteRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformInviteRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<string> list = obj.PlatformUIDs ?? (obj.PlatformUIDs = new List<string>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PlatformInviteList sub-items at 1 and RewardResult at 2.
	/// </summary>
	private static void Write(PlatformInviteResultMessage obj, ProtoWriter writer)
	{
		if (obj.PlatformInviteList != null)
		{
			foreach (PlatformInviteInfo item in obj.PlatformInviteList)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static PlatformInviteResultMessage Read(PlatformInviteResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformInviteResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<PlatformInviteInfo> list = obj.PlatformInviteList ?? (obj.PlatformInviteList = new List<PlatformInviteInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((PlatformInviteInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as PlatformJoinRequestMessage.
	/// </summary>
	private static void Write(PlatformChangeRequestMessage obj, ProtoWriter writer)
	{
		if (obj.PlatformInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.PlatformInfo, writer);
			PrecompiledSerializer.Write(obj.PlatformInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static PlatformChangeRequestMessage Read(PlatformChangeRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformChangeRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.PlatformInfo = PrecompiledSerializer.Read(obj.PlatformInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as PlatformLoadAccountResultMessage.
	/// </summary>
	private static void Write(PlatformChangeResultMessage obj, ProtoWriter writer)
	{
		if (obj.ID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.ID, writer);
		}
		if (obj.Password != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.Password, writer);
		}
	}

	private static PlatformChangeResultMessage Read(PlatformChangeResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PlatformChangeResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ID = reader.ReadString(); break;
				case 2: obj.Password = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One always-written StockID; StoreStockBuyRequestMessage has the identical layout.
	/// </summary>
	private static void Write(ItemBuyRequestMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.StockID, writer);
	}

	private static ItemBuyRequestMessage Read(ItemBuyRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ItemBuyRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.StockID = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// An ItemInfos list at 1 and an optional UserUpdate at 2.
	/// </summary>
	private static void Write(ItemBuyResultMessage obj, ProtoWriter writer)
	{
		if (obj.ItemInfos != null)
		{
			foreach (ItemInfo item in obj.ItemInfos)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static ItemBuyResultMessage Read(ItemBuyResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ItemBuyResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<ItemInfo> list = obj.ItemInfos ?? (obj.ItemInfos = new List<ItemInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((ItemInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// No fields.
	/// </summary>
	private static void Write(PostDataRequestMessage obj, ProtoWriter writer)
	{
	}

	private static PostDataRequestMessage Read(PostDataRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PostDataRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PostInfos sub-items at field 1, each decoded into a new PostInfo.
	/// </summary>
	private static void Write(PostDataResultMessage obj, ProtoWriter writer)
	{
		if (obj.PostInfos != null)
		{
			foreach (PostInfo item in obj.PostInfos)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static PostDataResultMessage Read(PostDataResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PostDataResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<PostInfo> list = obj.PostInfos ?? (obj.PostInfos = new List<PostInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((PostInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PostUIDs strings at field 1.
	/// </summary>
	private static void Write(PostReceiveRequestMessage obj, ProtoWriter writer)
	{
		if (obj.PostUIDs != null)
		{
			foreach (string item in obj.PostUIDs)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(item, writer);
			}
		}
	}

	private static PostReceiveRequestMessage Read(PostReceiveRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PostReceiveRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<string> list = obj.PostUIDs ?? (obj.PostUIDs = new List<string>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// ReceivedUIDs strings at 1 and an optional RewardResult at 2.
	/// </summary>
	private static void Write(PostReceiveResultMessage obj, ProtoWriter writer)
	{
		if (obj.ReceivedUIDs != null)
		{
			foreach (string item in obj.ReceivedUIDs)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				ProtoWriter.WriteString(item, writer);
			}
		}
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static PostReceiveResultMessage Read(PostReceiveResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new PostReceiveResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<string> list = obj.ReceivedUIDs ?? (obj.ReceivedUIDs = new List<string>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PlayType and Stage are always written. StageContinueRequestMessage and
	/// RankingFriendsRequestMessage start with the same two fields.
	/// </summary>
	private static void Write(RankingGlobalRequestMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.PlayType, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Stage, writer);
	}

	private static RankingGlobalRequestMessage Read(RankingGlobalRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RankingGlobalRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.PlayType = (PlayType)reader.ReadInt32(); break;
				case 2: obj.Stage = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// A ScoreInfos list at 1, and MyRanking always at 2 even when the list is null.
	/// </summary>
	private static void Write(RankingGlobalResultMessage obj, ProtoWriter writer)
	{
		if (obj.ScoreInfos != null)
		{
			foreach (ScoreInfo item in obj.ScoreInfos)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.MyRanking, writer);
	}

	private static RankingGlobalResultMessage Read(RankingGlobalResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RankingGlobalResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<ScoreInfo> list = obj.ScoreInfos ?? (obj.ScoreInfos = new List<ScoreInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((ScoreInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 2: obj.MyRanking = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Adds UIDs strings at field 3 after the PlayType and Stage pair.
	/// </summary>
	private static void Write(RankingFriendsRequestMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.PlayType, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Stage, writer);
		if (obj.UIDs != null)
		{
			foreach (string item in obj.UIDs)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				ProtoWriter.WriteString(item, writer);
			}
		}
	}

	private static RankingFriendsRequestMessage Read(RankingFriendsRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RankingFriendsRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.PlayType = (PlayType)reader.ReadInt32(); break;
				case 2: obj.Stage = reader.ReadInt32(); break;
				case 3:
				{
					List<string> list = obj.UIDs ?? (obj.UIDs = new List<string>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadString());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same as field 1 of RankingGlobalResultMessage; bytes from that type read here with MyRanking
	/// skipped.
	/// </summary>
	private static void Write(RankingFriendsResultMessage obj, ProtoWriter writer)
	{
		if (obj.ScoreInfos != null)
		{
			foreach (ScoreInfo item in obj.ScoreInfos)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static RankingFriendsResultMessage Read(RankingFriendsResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RankingFriendsResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					List<ScoreInfo> list = obj.ScoreInfos ?? (obj.ScoreInfos = new List<ScoreInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((ScoreInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// No fields.
	/// </summary>
	private static void Write(RankingMapRequestMessage obj, ProtoWriter writer)
	{
	}

	private static RankingMapRequestMessage Read(RankingMapRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RankingMapRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// An optional SeasonInfo at 1, a RankingUserInfos list at 2, and an optional MyRankingInfo at
	/// 3.
	/// </summary>
	private static void Write(RankingMapResultMessage obj, ProtoWriter writer)
	{
		if (obj.SeasonInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.SeasonInfo, writer);
			PrecompiledSerializer.Write(obj.SeasonInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.RankingUserInfos != null)
		{
			foreach (RankingUserInfo item in obj.RankingUserInfos)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.MyRankingInfo != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.MyRankingInfo, writer);
			PrecompiledSerializer.Write(obj.MyRankingInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static RankingMapResultMessage Read(RankingMapResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new RankingMapResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.SeasonInfo = PrecompiledSerializer.Read(obj.SeasonInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					List<RankingUserInfo> list = obj.RankingUserInfos ?? (obj.RankingUserInfos = new List<RankingUserInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((RankingUserInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 3:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.MyRankingInfo = PrecompiledSerializer.Read(obj.MyRankingInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Stage and MessageType are always written.
	/// </summary>
	private static void Write(ShareRewardRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Stage, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.MessageType, writer);
	}

	private static ShareRewardRequest Read(ShareRewardRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ShareRewardRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Stage = reader.ReadInt32(); break;
				case 2: obj.MessageType = (PlatformMessageType)reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// An optional RewardResult at 1; ShareCount and ShareLastCheck are always written at 2 and 3.
	/// </summary>
	private static void Write(ShareRewardResult obj, ProtoWriter writer)
	{
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.ShareCount, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
		BclHelpers.WriteDateTime(obj.ShareLastCheck, writer);
	}

	private static ShareRewardResult Read(ShareRewardResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ShareRewardResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2: obj.ShareCount = reader.ReadInt32(); break;
				case 3: obj.ShareLastCheck = BclHelpers.ReadDateTime(reader); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PlayType, Stage, an ItemInfos list at 3, and IsADBooster always at 4. The first three fields
	/// match PlayInfo, whose field 4 is a DateTime instead of a bool.
	/// </summary>
	private static void Write(StageEnterRequestMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.PlayType, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Stage, writer);
		if (obj.ItemInfos != null)
		{
			foreach (ItemInfo item in obj.ItemInfos)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.IsADBooster, writer);
	}

	private static StageEnterRequestMessage Read(StageEnterRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StageEnterRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.PlayType = (PlayType)reader.ReadInt32(); break;
				case 2: obj.Stage = reader.ReadInt32(); break;
				case 3:
				{
					List<ItemInfo> list = obj.ItemInfos ?? (obj.ItemInfos = new List<ItemInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((ItemInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 4: obj.IsADBooster = reader.ReadBoolean(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PlayInfo and UserUpdate sub-items, each optional.
	/// </summary>
	private static void Write(StageEnterResultMessage obj, ProtoWriter writer)
	{
		if (obj.PlayInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.PlayInfo, writer);
			PrecompiledSerializer.Write(obj.PlayInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static StageEnterResultMessage Read(StageEnterResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StageEnterResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.PlayInfo = PrecompiledSerializer.Read(obj.PlayInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Four always-written varints, then an optional PlayLog sub-item.
	/// </summary>
	private static void Write(StageClearRequestMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.PlayType, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Stage, writer);
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Score, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Star, writer);
		if (obj.PlayLog != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.PlayLog, writer);
			PrecompiledSerializer.Write(obj.PlayLog, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static StageClearRequestMessage Read(StageClearRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StageClearRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.PlayType = (PlayType)reader.ReadInt32(); break;
				case 2: obj.Stage = reader.ReadInt32(); break;
				case 3: obj.Score = reader.ReadInt32(); break;
				case 4: obj.Star = reader.ReadInt32(); break;
				case 5:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.PlayLog = PrecompiledSerializer.Read(obj.PlayLog, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Seven fields: optional StageClearInfo and RewardResult sub-items, CharacterInfos and
	/// ScoreInfos lists, an optional UserUpdate, then MissionInfos and AchievementInfos lists.
	/// </summary>
	private static void Write(StageClearResultMessage obj, ProtoWriter writer)
	{
		if (obj.StageClearInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.StageClearInfo, writer);
			PrecompiledSerializer.Write(obj.StageClearInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.CharacterInfos != null)
		{
			foreach (CharacterInfo item in obj.CharacterInfos)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.ScoreInfos != null)
		{
			foreach (ScoreInfo item in obj.ScoreInfos)
			{
				ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.MissionInfos != null)
		{
			foreach (MissionInfo item in obj.MissionInfos)
			{
				ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		if (obj.AchievementInfos != null)
		{
			foreach (AchievementInfo item in obj.AchievementInfos)
			{
				ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(item, writer);
				PrecompiledSerializer.Write(item, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static StageClearResultMessage Read(StageClearResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StageClearResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.StageClearInfo = PrecompiledSerializer.Read(obj.StageClearInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 3:
				{
					List<CharacterInfo> list = obj.CharacterInfos ?? (obj.CharacterInfos = new List<CharacterInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((CharacterInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 4:
				{
					List<ScoreInfo> list = obj.ScoreInfos ?? (obj.ScoreInfos = new List<ScoreInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((ScoreInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 5:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 6:
				{
					List<MissionInfo> list = obj.MissionInfos ?? (obj.MissionInfos = new List<MissionInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((MissionInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				case 7:
				{
					List<AchievementInfo> list = obj.AchievementInfos ?? (obj.AchievementInfos = new List<AchievementInfo>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						list.Add(PrecompiledSerializer.Read((AchievementInfo)null, reader));
						ProtoReader.EndSubItem(token, reader);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// PlayType and Stage are always written.
	/// </summary>
	private static void Write(StageContinueRequestMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.PlayType, writer);
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Stage, writer);
	}

	private static StageContinueRequestMessage Read(StageContinueRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StageContinueRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.PlayType = (PlayType)reader.ReadInt32(); break;
				case 2: obj.Stage = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One optional UserUpdate sub-item.
	/// </summary>
	private static void Write(StageContinueResultMessage obj, ProtoWriter writer)
	{
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static StageContinueResultMessage Read(StageContinueResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StageContinueResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One always-written Chapter int.
	/// </summary>
	private static void Write(ChapterRewardRequest obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.Chapter, writer);
	}

	private static ChapterRewardRequest Read(ChapterRewardRequest obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ChapterRewardRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Chapter = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// An optional RewardResult at 1 and ChapterRewardReceivedList ints written unpacked at 2, one
	/// 0x10 header per element.
	/// </summary>
	private static void Write(ChapterRewardResult obj, ProtoWriter writer)
	{
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.ChapterRewardReceivedList != null)
		{
			foreach (int item in obj.ChapterRewardReceivedList)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
				ProtoWriter.WriteInt32(item, writer);
			}
		}
	}

	private static ChapterRewardResult Read(ChapterRewardResult obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new ChapterRewardResult();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					List<int> list = obj.ChapterRewardReceivedList ?? (obj.ChapterRewardReceivedList = new List<int>());
					int fieldNumber = reader.FieldNumber;
					do
					{
						list.Add(reader.ReadInt32());
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as ItemBuyRequestMessage.
	/// </summary>
	private static void Write(StoreStockBuyRequestMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.StockID, writer);
	}

	private static StoreStockBuyRequestMessage Read(StoreStockBuyRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StoreStockBuyRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.StockID = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// RewardResult and UserUpdate, each optional.
	/// </summary>
	private static void Write(StoreStockBuyResultMessage obj, ProtoWriter writer)
	{
		if (obj.RewardResult != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.RewardResult, writer);
			PrecompiledSerializer.Write(obj.RewardResult, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		if (obj.UserUpdate != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserUpdate, writer);
			PrecompiledSerializer.Write(obj.UserUpdate, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static StoreStockBuyResultMessage Read(StoreStockBuyResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new StoreStockBuyResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.RewardResult = PrecompiledSerializer.Read(obj.RewardResult, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				case 2:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserUpdate = PrecompiledSerializer.Read(obj.UserUpdate, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// DevicePlatform is always written; DeviceID is optional.
	/// </summary>
	private static void Write(UserJoinRequestMessage obj, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.DevicePlatform, writer);
		if (obj.DeviceID != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.DeviceID, writer);
		}
	}

	private static UserJoinRequestMessage Read(UserJoinRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserJoinRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.DevicePlatform = (DevicePlatformType)reader.ReadInt32(); break;
				case 2: obj.DeviceID = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Same layout as PlatformLoadAccountResultMessage.
	/// </summary>
	private static void Write(UserJoinResultMessage obj, ProtoWriter writer)
	{
		if (obj.ID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.ID, writer);
		}
		if (obj.Password != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.Password, writer);
		}
	}

	private static UserJoinResultMessage Read(UserJoinResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserJoinResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ID = reader.ReadString(); break;
				case 2: obj.Password = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// ID and Password are optional, DevicePlatform is always written, and Version is an optional
	/// string at 4.
	/// </summary>
	private static void Write(UserLoginRequestMessage obj, ProtoWriter writer)
	{
		if (obj.ID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.ID, writer);
		}
		if (obj.Password != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.Password, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteInt32((int)obj.DevicePlatform, writer);
		if (obj.Version != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(obj.Version, writer);
		}
	}

	private static UserLoginRequestMessage Read(UserLoginRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserLoginRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.ID = reader.ReadString(); break;
				case 2: obj.Password = reader.ReadString(); break;
				case 3: obj.DevicePlatform = (DevicePlatformType)reader.ReadInt32(); break;
				case 4: obj.Version = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One optional SessionKey string.
	/// </summary>
	private static void Write(UserReloginResultMessage obj, ProtoWriter writer)
	{
		if (obj.SessionKey != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.SessionKey, writer);
		}
	}

	private static UserReloginResultMessage Read(UserReloginResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserReloginResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.SessionKey = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// Nickname and ProfileImage are optional; ProfilePrivate is always written.
	/// </summary>
	private static void Write(UserSetProfileRequestMessage obj, ProtoWriter writer)
	{
		if (obj.Nickname != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.Nickname, writer);
		}
		if (obj.ProfileImage != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.ProfileImage, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.ProfilePrivate, writer);
	}

	private static UserSetProfileRequestMessage Read(UserSetProfileRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserSetProfileRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Nickname = reader.ReadString(); break;
				case 2: obj.ProfileImage = reader.ReadString(); break;
				case 3: obj.ProfilePrivate = reader.ReadBoolean(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// The first three fields match UserSetProfileRequestMessage; field 4 adds NicknameChnageCount.
	/// </summary>
	private static void Write(UserSetProfileResultMessage obj, ProtoWriter writer)
	{
		if (obj.Nickname != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.Nickname, writer);
		}
		if (obj.ProfileImage != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(obj.ProfileImage, writer);
		}
		ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
		ProtoWriter.WriteBoolean(obj.ProfilePrivate, writer);
		ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
		ProtoWriter.WriteInt32(obj.NicknameChnageCount, writer);
	}

	private static UserSetProfileResultMessage Read(UserSetProfileResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserSetProfileResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.Nickname = reader.ReadString(); break;
				case 2: obj.ProfileImage = reader.ReadString(); break;
				case 3: obj.ProfilePrivate = reader.ReadBoolean(); break;
				case 4: obj.NicknameChnageCount = reader.ReadInt32(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// One optional UID.
	/// </summary>
	private static void Write(UserInfoRequestMessage obj, ProtoWriter writer)
	{
		if (obj.UID != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(obj.UID, writer);
		}
	}

	private static UserInfoRequestMessage Read(UserInfoRequestMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserInfoRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: obj.UID = reader.ReadString(); break;
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}

	/// <summary>
	/// A single optional UserInfo sub-item.
	/// </summary>
	private static void Write(UserInfoResultMessage obj, ProtoWriter writer)
	{
		if (obj.UserInfo != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(obj.UserInfo, writer);
			PrecompiledSerializer.Write(obj.UserInfo, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	private static UserInfoResultMessage Read(UserInfoResultMessage obj, ProtoReader reader)
	{
		if (obj == null)
		{
			obj = new UserInfoResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1:
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					obj.UserInfo = PrecompiledSerializer.Read(obj.UserInfo, reader);
					ProtoReader.EndSubItem(token, reader);
					break;
				}
				default: reader.SkipField(); break;
			}
		}
		return obj;
	}
}
