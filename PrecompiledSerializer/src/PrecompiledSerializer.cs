/*
 * Hand-written protobuf-net routines that map numbered wire fields to message members, as part of
 * a partial TypeModel. The login-result reader loops over field headers, creates its object only
 * when needed, and sends each field number to a typed read. For nested messages and lists it calls
 * the matching Read overload inside a StartSubItem/EndSubItem pair. The relogin request has a
 * Write that emits three optional string fields and a Read that maps the same numbers back. Each
 * reader registers any instance it creates with ProtoReader.NoteObject and skips field numbers it
 * does not know.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using BPProtocol;



public sealed partial class PrecompiledSerializer : ProtoBuf.Meta.TypeModel
{ 
	/// <summary>
	/// Merges wire data into obj when the caller passes one, or builds a new message otherwise, and
	/// returns the filled instance. Nested messages and list elements are read by other Read
	/// overloads of this class, so this method can be re-entered recursively through the same
	/// reader.
	/// </summary>
	private static BPProtocol.UserLoginResultMessage Read(BPProtocol.UserLoginResultMessage obj, ProtoReader reader)
	{
		// Declared outside the loop and starts as the enum's zero value; it holds the last
		// accepted value of field 5 until the next valid one replaces it.
		BPProtocol.PlatformType platform = default(BPProtocol.PlatformType);
		int field;

		// ReadFieldHeader returns 0 at the end of the message or the current sub-item, which is
		// what ends this loop. Inside a sub-item, the reader stops at the length set by
		// StartSubItem.
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// Creation is deferred to the first field so that an instance passed in by the caller
			// is filled in place instead of being replaced.
			if (obj == null)
			{
				obj = new BPProtocol.UserLoginResultMessage();
				ProtoReader.NoteObject(obj, reader);
			}

			switch (field)
			{
				case 1:
				{
					string value = reader.ReadString();
					// Only non-null strings are assigned, so an existing UID is kept when the
					// reader yields null.
					if (value != null)
					{
						obj.UID = value;
					}
					break;
				}

				case 2:
				{
					// The current value is passed in, so a second occurrence of field 2 merges
					// into the existing RefreshableInfo instead of replacing it. This matches
					// protobuf's merge rule for embedded messages.
					BPProtocol.RefreshableInfo current = obj.LifeInfo;
					// The token must be handed to EndSubItem after the nested read. Between the
					// two calls the reader is limited to the nested message's length, so the
					// nested Read cannot consume the parent's fields.
					SubItemToken token = ProtoReader.StartSubItem(reader);
					BPProtocol.RefreshableInfo value = PrecompiledSerializer.Read(current, reader);
					ProtoReader.EndSubItem(token, reader);
					if (value != null)
					{
						obj.LifeInfo = value;
					}
					break;
				}

				case 3:
				{
					// An existing list is appended to rather than cleared. A new list is created
					// only when the member is null, and it is assigned back only in that case (the
					// original != list check).
					List<BPProtocol.ItemInfo> list = obj.ItemInfos;
					List<BPProtocol.ItemInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.ItemInfo>();
					}
					// TryReadFieldHeader consumes the next header only if it carries this same
					// number, so a run of consecutive entries is read in one pass. For wire order
					// 3,3,4,3, the first visit adds two items, field 4 is handled, and a second
					// visit adds one more item to the same list.
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						// Null is passed so that each element comes back as a fresh instance
						// rather than being merged into a previous one.
						BPProtocol.ItemInfo item = PrecompiledSerializer.Read((BPProtocol.ItemInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.ItemInfos = list;
					}
					break;
				}

				case 4:
					// Plain int32 fields overwrite the member directly; a repeated occurrence
					// simply keeps the last value.
					obj.LastClearStage = reader.ReadInt32();
					break;

				case 5:
				{
					int value = reader.ReadInt32();
					// Only values 0 to 3 are accepted as PlatformType. A value such as 5 goes to
					// ThrowEnumException instead of being cast.
					if (value >= 0 && value <= 3)
					{
						platform = (BPProtocol.PlatformType)value;
					}
					else
					{
						reader.ThrowEnumException(typeof(BPProtocol.PlatformType), value);
					}
					obj.Platform = platform;
					break;
				}

				case 6:
				{
					string value = reader.ReadString();
					if (value != null)
					{
						obj.SessionKey = value;
					}
					break;
				}

				case 7:
				{
					string value = reader.ReadString();
					if (value != null)
					{
						obj.CurrentCharacter = value;
					}
					break;
				}

				case 8:
				{
					List<BPProtocol.CharacterInfo> list = obj.CharacterInfos;
					List<BPProtocol.CharacterInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.CharacterInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.CharacterInfo item = PrecompiledSerializer.Read((BPProtocol.CharacterInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.CharacterInfos = list;
					}
					break;
				}

				case 9:
					obj.Gold = reader.ReadInt32();
					break;

				case 10:
					obj.Cash = reader.ReadInt32();
					break;

				case 11:
					// BclHelpers.ReadDateTime reads protobuf-net's encoded DateTime form, so the
					// writer of this field must use the matching BclHelpers encoding.
					obj.LastDailyRewardClaimTime = BclHelpers.ReadDateTime(reader);
					break;

				case 12:
				{
					// Same merge-into-current pattern as field 2, applied to the collection info.
					BPProtocol.CharacterCollectionInfo current = obj.CharacterCollectionInfo;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					BPProtocol.CharacterCollectionInfo value = PrecompiledSerializer.Read(current, reader);
					ProtoReader.EndSubItem(token, reader);
					if (value != null)
					{
						obj.CharacterCollectionInfo = value;
					}
					break;
				}

				case 13:
				{
					List<BPProtocol.StageClearInfo> list = obj.StageClearInfos;
					List<BPProtocol.StageClearInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.StageClearInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.StageClearInfo item = PrecompiledSerializer.Read((BPProtocol.StageClearInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.StageClearInfos = list;
					}
					break;
				}

				case 14:
				{
					// Same merge-into-current pattern, so repeated occurrences of field 14
					// accumulate into one FriendsCacheInfo.
					BPProtocol.FriendsCacheInfo current = obj.FriendsCacheInfo;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					BPProtocol.FriendsCacheInfo value = PrecompiledSerializer.Read(current, reader);
					ProtoReader.EndSubItem(token, reader);
					if (value != null)
					{
						obj.FriendsCacheInfo = value;
					}
					break;
				}

				case 15:
				{
					BPProtocol.LifeSendInfo current = obj.LifeSendInfo;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					BPProtocol.LifeSendInfo value = PrecompiledSerializer.Read(current, reader);
					ProtoReader.EndSubItem(token, reader);
					if (value != null)
					{
						obj.LifeSendInfo = value;
					}
					break;
				}

				case 16:
				{
					// Field 16 is read as a VersionCacheInfo message and stored in StarScore,
					// following the same merge pattern as the other embedded messages.
					BPProtocol.VersionCacheInfo current = obj.StarScore;
					SubItemToken token = ProtoReader.StartSubItem(reader);
					BPProtocol.VersionCacheInfo value = PrecompiledSerializer.Read(current, reader);
					ProtoReader.EndSubItem(token, reader);
					if (value != null)
					{
						obj.StarScore = value;
					}
					break;
				}

				case 17:
					obj.DailyRewardExpireTime = BclHelpers.ReadDateTime(reader);
					break;

				case 18:
				{
					// The list fields from here down all use the same append-and-run pattern as
					// field 3, differing only in element type and target member.
					List<BPProtocol.RewardInfo> list = obj.DailyRewardList;
					List<BPProtocol.RewardInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.RewardInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.RewardInfo item = PrecompiledSerializer.Read((BPProtocol.RewardInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.DailyRewardList = list;
					}
					break;
				}

				case 19:
				{
					List<BPProtocol.DecoInfo> list = obj.DecoList;
					List<BPProtocol.DecoInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.DecoInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.DecoInfo item = PrecompiledSerializer.Read((BPProtocol.DecoInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.DecoList = list;
					}
					break;
				}

				case 20:
					obj.UnlimitedLife = BclHelpers.ReadDateTime(reader);
					break;

				case 21:
				{
					List<BPProtocol.MissionInfo> list = obj.MissionList;
					List<BPProtocol.MissionInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.MissionInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.MissionInfo item = PrecompiledSerializer.Read((BPProtocol.MissionInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.MissionList = list;
					}
					break;
				}

				case 22:
					obj.MissionExpireTime = BclHelpers.ReadDateTime(reader);
					break;

				case 23:
				{
					List<BPProtocol.AchievementInfo> list = obj.AchievementList;
					List<BPProtocol.AchievementInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.AchievementInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.AchievementInfo item = PrecompiledSerializer.Read((BPProtocol.AchievementInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.AchievementList = list;
					}
					break;
				}

				case 24:
					obj.ShareLastCheck = BclHelpers.ReadDateTime(reader);
					break;

				case 25:
					obj.ShareCount = reader.ReadInt32();
					break;

				case 26:
				{
					List<BPProtocol.IAPCountInfo> list = obj.IAPCountInfo;
					List<BPProtocol.IAPCountInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.IAPCountInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.IAPCountInfo item = PrecompiledSerializer.Read((BPProtocol.IAPCountInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.IAPCountInfo = list;
					}
					break;
				}

				case 27:
					obj.JoinDate = BclHelpers.ReadDateTime(reader);
					break;

				case 28:
					obj.ServerTime = BclHelpers.ReadDateTime(reader);
					break;

				case 29:
				{
					List<BPProtocol.AttendanceInfo> list = obj.AttendanceList;
					List<BPProtocol.AttendanceInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.AttendanceInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.AttendanceInfo item = PrecompiledSerializer.Read((BPProtocol.AttendanceInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.AttendanceList = list;
					}
					break;
				}

				case 30:
				{
					List<BPProtocol.PlatformMessageSendInfo> list = obj.PlatformMessageSendList;
					List<BPProtocol.PlatformMessageSendInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.PlatformMessageSendInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.PlatformMessageSendInfo item = PrecompiledSerializer.Read((BPProtocol.PlatformMessageSendInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.PlatformMessageSendList = list;
					}
					break;
				}

				case 31:
				{
					List<BPProtocol.PlatformInviteInfo> list = obj.PlatformInviteList;
					List<BPProtocol.PlatformInviteInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.PlatformInviteInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.PlatformInviteInfo item = PrecompiledSerializer.Read((BPProtocol.PlatformInviteInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.PlatformInviteList = list;
					}
					break;
				}

				case 32:
					obj.PlatformInviteRewardReceived = reader.ReadInt32();
					break;

				case 33:
				{
					string value = reader.ReadString();
					if (value != null)
					{
						obj.Nickname = value;
					}
					break;
				}

				case 34:
				{
					string value = reader.ReadString();
					if (value != null)
					{
						obj.ProfileImage = value;
					}
					break;
				}

				case 35:
					obj.NicknameChnageCount = reader.ReadInt32();
					break;

				case 36:
					// ReadBoolean decodes a varint field; any nonzero value yields true.
					obj.ProfilePrivate = reader.ReadBoolean();
					break;

				case 37:
					obj.CharacterSlot = reader.ReadInt32();
					break;

				case 38:
					obj.CharacterSlotAddCount = reader.ReadInt32();
					break;

				case 39:
				{
					List<BPProtocol.ADRequestInfo> list = obj.ADRequestInfoList;
					List<BPProtocol.ADRequestInfo> original = list;
					if (list == null)
					{
						list = new List<BPProtocol.ADRequestInfo>();
					}
					int fieldNumber = reader.FieldNumber;
					do
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						BPProtocol.ADRequestInfo item = PrecompiledSerializer.Read((BPProtocol.ADRequestInfo)null, reader);
						ProtoReader.EndSubItem(token, reader);
						list.Add(item);
					}
					while (reader.TryReadFieldHeader(fieldNumber));
					if (original != list)
					{
						obj.ADRequestInfoList = list;
					}
					break;
				}

				case 40:
				{
					// Integer lists accept both protobuf encodings, so the sender may write them
					// packed or unpacked.
					List<int> list = obj.StageStarADList;
					List<int> original = list;
					if (list == null)
					{
						list = new List<int>();
					}
					// When the wire type is not length-delimited, each int arrives with its own
					// header and is read as a run of repeated fields. For example, three headers
					// of field 40 carrying 1, 2, 3 append 1, 2, 3.
					if (reader.WireType != WireType.String)
					{
						int fieldNumber = reader.FieldNumber;
						do
						{
							list.Add(reader.ReadInt32());
						}
						while (reader.TryReadFieldHeader(fieldNumber));
					}
					else
					{
						// Packed form: a single length-delimited block of varints, read until
						// HasSubValue reports that the block is exhausted. The same 1, 2, 3 sent
						// packed produces the same list.
						SubItemToken token = ProtoReader.StartSubItem(reader);
						while (ProtoReader.HasSubValue(WireType.Variant, reader))
						{
							list.Add(reader.ReadInt32());
						}
						ProtoReader.EndSubItem(token, reader);
					}
					if (original != list)
					{
						obj.StageStarADList = list;
					}
					break;
				}

				case 41:
				{
					// Same dual packed/unpacked handling as field 40, appending to any existing
					// list.
					List<int> list = obj.ChapterRewardReceivedList;
					List<int> original = list;
					if (list == null)
					{
						list = new List<int>();
					}
					if (reader.WireType != WireType.String)
					{
						int fieldNumber = reader.FieldNumber;
						do
						{
							list.Add(reader.ReadInt32());
						}
						while (reader.TryReadFieldHeader(fieldNumber));
					}
					else
					{
						SubItemToken token = ProtoReader.StartSubItem(reader);
						while (ProtoReader.HasSubValue(WireType.Variant, reader))
						{
							list.Add(reader.ReadInt32());
						}
						ProtoReader.EndSubItem(token, reader);
					}
					if (original != list)
					{
						obj.ChapterRewardReceivedList = list;
					}
					break;
				}

				// Unknown field numbers are skipped rather than rejected, so messages carrying
				// extra fields still read.
				default:
					reader.SkipField();
					break;
			}
		}

		// An empty payload never enters the loop; this still returns a default-constructed
		// message, so callers never get null back.
		if (obj == null)
		{
			obj = new BPProtocol.UserLoginResultMessage();
			ProtoReader.NoteObject(obj, reader);
		}

		return obj;
	}
	 
	/// <summary>
	/// Emits fields 1, 2 and 3 in that order, writing each string only when it is non-null. A null
	/// member is left off the wire, and the matching Read then leaves it unset.
	/// </summary>
	private static void Write(BPProtocol.UserReloginRequestMessage obj, ProtoWriter writer)
	{
		// An exact type match is required, so a derived instance is rejected here instead of being
		// written without its extra members.
		if (obj.GetType() != typeof(BPProtocol.UserReloginRequestMessage))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(BPProtocol.UserReloginRequestMessage), obj.GetType());
		}

		string iD = obj.ID;

		if (iD != null)
		{
			// Each string is written as a field header with the length-delimited wire type,
			// followed by the value.
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(iD, writer);
		}

		string password = obj.Password;

		if (password != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(password, writer);
		}

		string lastSessionKey = obj.LastSessionKey;

		if (lastSessionKey != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(lastSessionKey, writer);
		}
	}

	/// <summary>
	/// Counterpart of the Write above: field 1 maps to ID, 2 to Password and 3 to LastSessionKey,
	/// with the same lazy creation and null-string handling as the login-result reader.
	/// </summary>
	private static BPProtocol.UserReloginRequestMessage Read(BPProtocol.UserReloginRequestMessage obj, ProtoReader reader)
	{
		int field;

		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// One local is reused by every string case, since each case assigns it before reading
			// it.
			string value;

			if (obj == null)
			{
				obj = new BPProtocol.UserReloginRequestMessage();
				ProtoReader.NoteObject(obj, reader);
			}

			switch (field)
			{
				case 1:
					value = reader.ReadString();

					if (value != null)
					{
						obj.ID = value;
					}
					break;
				
				case 2:
					value = reader.ReadString();

					if (value != null)
					{
						obj.Password = value;
					}
					break;
				
				case 3:
					value = reader.ReadString();

					if (value != null)
					{
						obj.LastSessionKey = value;
					}
					break;

				// Field numbers other than 1 to 3 are skipped, so extra fields from a sender do
				// not break the read.
				default:
					reader.SkipField();
					break;
			}
		}

		// Ensures an empty relogin payload still yields an instance rather than null.
		if (obj == null)
		{
			obj = new BPProtocol.UserReloginRequestMessage();
			ProtoReader.NoteObject(obj, reader);
		}

		return obj;
	}
}
