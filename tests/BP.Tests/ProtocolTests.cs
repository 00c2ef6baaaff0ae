/*
 * Checks that protocol messages encode and decode through the precompiled protobuf serializer.
 * Encode writes a message to a byte array. Decode reads one back, either into a new instance of
 * the given type or merged into an existing object. One test writes a wire stream by hand with
 * ProtoWriter to show how decoding merges nested records, appends repeated fields and skips
 * unknown field numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BPProtocol;
using ProtoBuf;
using Xunit;

namespace BP.Tests
{
	public class ProtocolTests
	{
		private static byte[] Encode(object message)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				new PrecompiledSerializer().Serialize(stream, message);
				return stream.ToArray();
			}
		}

		private static object Decode(byte[] bytes, object into, Type type)
		{
			using (MemoryStream stream = new MemoryStream(bytes))
			{
				// A non-null into object is filled in place and returned; with null, the
				// serializer creates an instance of the type.
				return new PrecompiledSerializer().Deserialize(stream, into, type);
			}
		}

		[Fact]
		public void ReloginRequestRoundTrips()
		{
			UserReloginRequestMessage sent = new UserReloginRequestMessage { ID = "guest-1", Password = "", LastSessionKey = "s-42" };

			UserReloginRequestMessage got = (UserReloginRequestMessage)Decode(Encode(sent), null, typeof(UserReloginRequestMessage));

			Assert.Equal("guest-1", got.ID);
			// An empty password comes back as an empty string, not null.
			Assert.Equal("", got.Password);
			Assert.Equal("s-42", got.LastSessionKey);
		}

		[Fact]
		public void LoginResultMergesNestedRecordAppendsListAndSkipsUnknownField()
		{
			byte[] bytes;
			using (MemoryStream stream = new MemoryStream())
			{
				using (ProtoWriter writer = ProtoWriter.Create(stream, new PrecompiledSerializer(), null))
				{
					ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
					ProtoWriter.WriteString("uid-7", writer);
					// LifeInfo carries only its Value, so LastRefreshTime must survive the merge.
					ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
					// StartSubItem after a String header writes the nested record with a length
					// prefix; EndSubItem closes it.
					SubItemToken life = ProtoWriter.StartSubItem(null, writer);
					ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
					ProtoWriter.WriteInt32(4, writer);
					ProtoWriter.EndSubItem(life, writer);
					for (int id = 2; id <= 3; id++)
					{
						// Field 3 is written twice, once per item, as a repeated field.
						ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
						SubItemToken item = ProtoWriter.StartSubItem(null, writer);
						ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
						ProtoWriter.WriteInt32(id, writer);
						ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
						ProtoWriter.WriteInt32(id * 10, writer);
						ProtoWriter.EndSubItem(item, writer);
					}
					// Field 99 is not a member of the message and must be skipped without losing
					// the gold value in field 9 after it.
					ProtoWriter.WriteFieldHeader(99, WireType.String, writer);
					ProtoWriter.WriteString("from a newer server", writer);
					ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
					ProtoWriter.WriteInt32(500, writer);
					// Close flushes the writer into the stream before its bytes are taken.
					writer.Close();
				}
				bytes = stream.ToArray();
			}
			DateTime refreshed = new DateTime(2020, 5, 1, 12, 0, 0);
			UserLoginResultMessage existing = new UserLoginResultMessage
			{
				LifeInfo = new RefreshableInfo { Value = 1, LastRefreshTime = refreshed },
				ItemInfos = new List<ItemInfo> { new ItemInfo { ItemID = 1, Count = 10 } },
			};

			UserLoginResultMessage got = (UserLoginResultMessage)Decode(bytes, existing, typeof(UserLoginResultMessage));

			// Decoding returns the very object passed in. Item 1 stays first and items 2 and 3 are
			// appended, each with a count of its id times 10.
			Assert.Same(existing, got);
			Assert.Equal("uid-7", got.UID);
			Assert.Equal(4, got.LifeInfo.Value);
			Assert.Equal(refreshed, got.LifeInfo.LastRefreshTime);
			Assert.Equal(new[] { 1, 2, 3 }, got.ItemInfos.ConvertAll(x => x.ItemID));
			Assert.Equal(30, got.ItemInfos[2].Count);
			Assert.Equal(500, got.Gold);
		}

		[Fact]
		public void LoginResultRoundTripsThroughItsWriter()
		{
			UserLoginResultMessage sent = new UserLoginResultMessage
			{
				UID = "uid-7",
				Platform = PlatformType.kGuest,
				ServerTime = new DateTime(2021, 3, 4, 5, 6, 7),
				StageClearInfos = new List<StageClearInfo> { new StageClearInfo { PlayType = PlayType.kEvent, Stage = 12, Score = 3400, Star = 2 } },
				StageStarADList = new List<int> { 3, 5 },
				StarScore = new VersionCacheInfo { Value = 31, Version = 2 },
			};

			UserLoginResultMessage got = (UserLoginResultMessage)Decode(Encode(sent), null, typeof(UserLoginResultMessage));

			Assert.Equal(PlatformType.kGuest, got.Platform);
			Assert.Equal(sent.ServerTime, got.ServerTime);
			Assert.Equal(PlayType.kEvent, got.StageClearInfos[0].PlayType);
			Assert.Equal(3400, got.StageClearInfos[0].Score);
			Assert.Equal(new List<int> { 3, 5 }, got.StageStarADList);
			Assert.Equal(31, got.StarScore.Value);
		}

		[Fact]
		public void PacketCarriesEncodedMessage()
		{
			StageEnterRequestMessage request = new StageEnterRequestMessage { PlayType = PlayType.kBonus, Stage = 7, ItemInfos = new List<ItemInfo> { new ItemInfo { ItemID = 6, Count = 1 } } };
			// The inner request is encoded on its own and carried as the packet's Body bytes, so
			// it is decoded in a second step.
			RequestPacket sent = new RequestPacket { Type = MessageType.kStageEnterRequest, SessionKey = "s-42", Body = Encode(request) };

			RequestPacket got = (RequestPacket)Decode(Encode(sent), null, typeof(RequestPacket));
			StageEnterRequestMessage inner = (StageEnterRequestMessage)Decode(got.Body, null, typeof(StageEnterRequestMessage));
			// A failure result carries only an error code; its Body decodes as null.
			ResultPacket failed = (ResultPacket)Decode(Encode(new ResultPacket { Type = MessageType.kStageEnterResult, Error = RequestErrorType.kStageEnterUserLifeNotEnough }), null, typeof(ResultPacket));

			Assert.Equal(MessageType.kStageEnterRequest, got.Type);
			Assert.Equal("s-42", got.SessionKey);
			Assert.Equal(PlayType.kBonus, inner.PlayType);
			Assert.Equal(7, inner.Stage);
			Assert.Equal(6, inner.ItemInfos[0].ItemID);
			Assert.Equal(RequestErrorType.kStageEnterUserLifeNotEnough, failed.Error);
			Assert.Null(failed.Body);
		}

		[Fact]
		public void UnknownTypeIsRefused()
		{
			// A type the serializer does not know raises InvalidOperationException, both when
			// encoding and when decoding.
			Assert.Throws<InvalidOperationException>(() => Encode(new ProtocolTests()));
			byte[] bytes = Encode(new UserReloginRequestMessage { ID = "guest-1" });
			Assert.Throws<InvalidOperationException>(() => Decode(bytes, null, typeof(ProtocolTests)));
		}
	}
}
