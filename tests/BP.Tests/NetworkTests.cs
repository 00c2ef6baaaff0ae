/*
 * Drives each client request through BPNetworkManager against a GameServer on a free loopback
 * port, then checks the client's ClientDataManager state against the server's account. The
 * constructor resets the engine, finds the resources folder, starts the server and creates the
 * managers; Dispose stops the server and removes the temporary status folder. Tests that need a
 * session call login first. run waits on a callback-driven call by pumping EngineHost until its
 * done action fires. serverUser lets a test set the server's balances or progress before the
 * request that reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using BPCore.Logic;
using BPGameServer;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

namespace BP.Tests
{
	/// <summary>
	/// Each job that reaches the game server, through the BPNetworkManager method the game calls,
	/// against the server stand-in on loopback.
	/// </summary>
	[Collection("Engine")]
	public class NetworkTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own server, started in the constructor and stopped in
		/// Dispose.
		/// </summary>
		private readonly GameServer m_server = new GameServer();
		/// <summary>
		/// A unique temporary folder per test, so the status files loadStatus edits never meet
		/// another test's; Dispose deletes it when present.
		/// </summary>
		private readonly string m_statusPath = Path.Combine(Path.GetTempPath(), "bp-status-" + Guid.NewGuid().ToString("N"));

		public NetworkTests()
		{
			EngineHost.Reset();
			string dir = AppContext.BaseDirectory;
			// Walks up from the test binary's folder until a parent holds BPCore/Resources, the
			// folder the patch test later compares bundle contents against.
			while (!Directory.Exists(Path.Combine(dir, "BPCore", "Resources")))
				dir = Path.GetDirectoryName(dir);
			EngineHost.ResourcesPath = Path.Combine(dir, "BPCore", "Resources");

			// Port 0 lets the OS pick a free port; the listener is stopped at once so the server
			// can bind that same port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			m_server.Start(port);
			// The status file's addresses end in .example (see the ServerStatus test); the
			// variable pairs that pattern with m_server's loopback port.
			Environment.SetEnvironmentVariable("BP_HOST_MAP", "*.example=127.0.0.1:" + port);

			NetworkConfig.SetRequestUrl(false);
			ApplicationMain.Platform = DevicePlatformType.kAndroid;
			ApplicationMain.ClientVersion = "1.0.3";
			// LogicDataManager loads its tables here, before the patch exists; the patch test
			// loads them again once the logicdata bundle is in place.
			TMonoSingleton<LocalizationManager>.Create();
			TMonoSingleton<LogicDataManager>.Create().LoadLogicData();
			TMonoSingleton<UserManager>.Create();
			TMonoSingleton<SystemManager>.Create();
			TMonoSingleton<UIManager>.Create();
			TMonoSingleton<MissionManager>.Create();
			TMonoSingleton<AchievementManager>.Create();
			TMonoSingleton<BPNetworkManager>.Create();
		}

		public void Dispose()
		{
			m_server.Stop();
			EngineHost.Reset();
			if (Directory.Exists(m_statusPath))
				Directory.Delete(m_statusPath, true);
		}

		private static ClientDataManager data
		{
			get { return ClientDataManager.Instance; }
		}

		private static BPNetworkManager network
		{
			get { return BPNetworkManager.Instance; }
		}

		/// <summary>
		/// The server's copy of the logged-in user; tests write its Cash, Gold or progress lists
		/// before a request so the server's answer carries those values.
		/// </summary>
		private UserLoginResultMessage serverUser
		{
			get { return m_server.Account.User; }
		}

		/// <summary>
		/// initNetwork logs in, or joins first when the server does not know the account, and the
		/// engine is pumped until IsLoggedIn; the assertion fails the test if RunUntil gives up.
		/// </summary>
		private void login()
		{
			network.initNetwork();
			Assert.True(EngineHost.RunUntil(() => network.IsLoggedIn));
		}

		/// <summary>
		/// Runs a call to completion; the call gets the action that marks it done.
		/// </summary>
		private static void run(Action<Action> call)
		{
			// The flag is captured by the lambda handed to call, so call must invoke it on success
			// or RunUntil returns false and the test fails.
			bool done = false;
			call(() => done = true);
			Assert.True(EngineHost.RunUntil(() => done));
		}

		/// <summary>
		/// Error callback for calls that must succeed: any error fails the test with the request
		/// name and the error text.
		/// </summary>
		private static Action<string, string> failTest
		{
			get { return (request, error) => Assert.Fail(request + " " + error); }
		}

		/// <summary>
		/// Sets private instance fields by name, filling in the references the scene would hold; a
		/// misspelt name makes GetField return null and SetValue throw.
		/// </summary>
		private static void wire(object target, params (string field, object value)[] fields)
		{
			foreach (var (field, value) in fields)
				target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		/// <summary>
		/// Cash 100 covers the draw from stock 2. The client then holds the leader plus the drawn
		/// character, so a count of 2 marks the answer as applied, and the first new gacha entry is
		/// the drawn one.
		/// </summary>
		private Character drawCharacter()
		{
			serverUser.Cash = 100;
			network.TryGachaCharacter(new GachaStockData { stockId = 2 }, false);
			Assert.True(EngineHost.RunUntil(() => data.m_characters.Count == 2));
			return data.GetCharacter(data.NewGachaCharacterList[0]);
		}

		[Fact]
		public void JoinThenRelogin_AnAccountTheServerDoesNotKnowJoinsAgainAndAnExpiredSessionIsRenewed()
		{
			// The server does not know this account, so login joins and the client takes the new
			// server ID, starting gold and leader.
			UserManager.Instance.SetAccount("gone", "password");
			// The 1.6 s sleep below outlasts this 1.5 s session, so GetPostData meets an expired
			// session and the session key must change.
			m_server.Account.SessionLifetime = TimeSpan.FromSeconds(1.5);
			login();
			Assert.Equal(m_server.Account.ID, UserManager.Instance.UserProperty.userID);
			Assert.Equal(serverUser.UID, data.UserUID);
			Assert.Equal(1000, data.Gold);
			Assert.Equal(1001, data.GetLeaderCharacter().m_id);

			string firstSession = serverUser.SessionKey;
			Thread.Sleep(1600);
			run(done => network.GetPostData(done));
			Assert.NotEqual(firstSession, serverUser.SessionKey);
		}

		/// <summary>
		/// Copies the built status file into this test's folder, optionally replacing one piece of
		/// text, points the server at it and loads it. The wait also ends when CanPlay turns false,
		/// so a status that forbids play ends it too. A load error fails the test, and
		/// DisplayAlertPopup is emptied so no popup is shown.
		/// </summary>
		private ServerStatus loadStatus(string from = null, string to = null)
		{
			Directory.CreateDirectory(m_statusPath);
			string file = Path.Combine(AppContext.BaseDirectory, "status", ServerStatus.kFileNameAOS);
			File.WriteAllText(Path.Combine(m_statusPath, ServerStatus.kFileNameAOS), null == from ? File.ReadAllText(file) : File.ReadAllText(file).Replace(from, to));
			m_server.StatusPath = m_statusPath;

			ServerStatus status = new ServerStatus { DisplayAlertPopup = popup => { } };
			network.StartCoroutine(status.Load(() => Assert.Fail("status failed")));
			Assert.True(EngineHost.RunUntil(() => status.loaded || !status.CanPlay()));
			return status;
		}

		[Fact]
		public void ServerStatus_LiveGivesTheServerAddressesMaintenanceStopsPlayAnOlderClientMustUpdate()
		{
			Assert.True(loadStatus().CanPlay());
			Assert.Equal("http://api.gameserver.example/api", NetworkConfig.RequestUrl);
			Assert.Equal("http://status.gameserver.example/status/eventpopupdata_aos.xml", NetworkConfig.EventPopUp);
			Assert.True(data.adInterstitialEnable);

			// Changing state from 1 to 2 is the maintenance case of the test's name: CanPlay turns
			// false.
			Assert.False(loadStatus("<key>state</key>\n\t\t\t\t<integer>1</integer>", "<key>state</key>\n\t\t\t\t<integer>2</integer>").CanPlay());

			// Raising the listed version from 1.0.0 to 1.1.0 puts the client's 1.0.3 below it: the
			// status still loads, but play is refused.
			ServerStatus status = loadStatus("<string>1.0.0</string>\n\t\t\t\t<key>japanLive", "<string>1.1.0</string>\n\t\t\t\t<key>japanLive");
			Assert.True(status.loaded);
			Assert.False(status.CanPlay());

			// The status block stands at the top level alone.
			string xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "status", ServerStatus.kFileNameAOS));
			// Cuts the status block, from its key up to the request key, and inserts it before the
			// top-level server key. The insert index comes from the unedited text, which holds
			// only while the server key precedes the block. Passing the whole xml as from replaces
			// the file's entire text.
			int start = xml.IndexOf("\t\t\t<key>status</key>"), end = xml.IndexOf("\t\t\t<key>request</key>");
			status = loadStatus(xml, xml.Remove(start, end - start).Insert(xml.IndexOf("\t<key>server</key>"), xml.Substring(start, end - start)));
			Assert.True(status.loaded);
			Assert.True(status.CanPlay());
		}

		[Fact]
		public void Patch_TheManifestsBundlesDownloadAndTheStagesAndTablesLoadFromThem()
		{
			// The status load sets the server addresses that BundlePatch.Run downloads from.
			loadStatus();
			BundlePatch.Run();

			AssetBundleDownLoader downloader = AssetBundleDownLoader.Instance;
			Assert.True(AssetBundleDownLoader.UseAssetBundle);
			// The stage file comes back byte for byte from the stagedata bundle and is absent from
			// bgdata, so assets are looked up per bundle.
			Assert.Equal(File.ReadAllBytes(Path.Combine(EngineHost.ResourcesPath, "BonusStageData.bytes")), downloader.GetAsset<TextAsset>("stagedata", "BonusStageData").bytes);
			Assert.Null(downloader.GetAsset<TextAsset>("bgdata", "BonusStageData"));
			Assert.Equal(new[] { 1, 2 }, TMonoSingleton<BonusStageManager>.Create().BonusStageSpecs.ConvertAll(x => x.Number));

			// The tables now come from the "logicdata" bundle.
			LogicDataManager.Instance.LoadLogicData();
			Assert.Equal(5, LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.MaxLife);

			// The downloaded bundles are cached, so the next check finds no new version.
			bool? newVersion = null;
			// CheckNewVersion reports through its callback; newVersion stays null until then,
			// which is what the wait checks.
			downloader.StartCoroutine(downloader.CheckNewVersion(x => newVersion = x));
			Assert.True(EngineHost.RunUntil(() => newVersion.HasValue));
			Assert.False(newVersion.Value);

			// On iOS the manifest and the bundles come from the iOS folder.
			EngineHost.Platform = RuntimePlatform.IPhonePlayer;
			// The platform is put back in finally, so a failing run leaves no iOS setting behind.
			try
			{
				BundlePatch.Run();
			}
			finally
			{
				EngineHost.Platform = RuntimePlatform.Android;
			}
			Assert.True(AssetBundleDownLoader.UseAssetBundle);
		}

		[Fact]
		public void Patch_AnUnreachableBundleAddressFallsBackToTheSecond_TwoEndThePatchWithoutBundles()
		{
			// Only the first bundle address is made unreachable, yet stage data still arrives, so
			// the patch tried the second.
			loadStatus("cdn.gameserver.example", "cdn.gameserver.invalid");
			BundlePatch.Run();
			Assert.NotNull(AssetBundleDownLoader.Instance.GetAsset<TextAsset>("stagedata", "StageData"));

			// This replacement covers both addresses; the patch ends without bundles and
			// UseAssetBundle stays false.
			loadStatus("gameserver.example/AssetBundle", "gameserver.invalid/AssetBundle");
			BundlePatch.Run();
			Assert.False(AssetBundleDownLoader.UseAssetBundle);
		}

		[Fact]
		public void RandomBoosterAd_IsCountedAndRefusedPastItsDailyLimit()
		{
			login();
			// Life starts at 5 (see LockedStage), and each of the three ad-boosted entries takes
			// one, leaving 2. The fourth is refused with kADRequestOverflow and takes no life.
			for (int i = 0; i < 3; ++i)
				run(done => network.SendStageEnter(1, PlayType.kNormal, null, done, failTest, true));
			run(done => network.SendStageEnter(1, PlayType.kNormal, null, () => Assert.Fail("entered"), (request, error) =>
			{
				Assert.Equal("kADRequestOverflow", error);
				done();
			}, true));
			Assert.Equal(2, data.LifeInfo.Value);
		}

		[Fact]
		public void StageClear_ThePlayLogMovesMissionsAndAchievementsAndTheirCompletionIsNoticed()
		{
			login();
			NoticeManager notices = TMonoSingleton<NoticeManager>.Create();
			// StopShow keeps the queued notices from being shown, so the queue can be counted
			// afterwards.
			notices.StopShow();
			// Count 19 leaves achievement 3 one short, so the clear's play log moves it to 20;
			// BrokenBlocks 100 becomes mission 3's progress.
			serverUser.AchievementList.Find(x => 3 == x.AchievementID).Count = 19;
			run(done => network.SendStageEnter(1, PlayType.kNormal, null, done, failTest, false));
			run(done => network.SendStageClear(PlayType.kNormal, 1, 1000, 1, new PlayLogInfo { BrokenBlocks = 100 }, result => done(), failTest));

			Assert.Equal(1, MissionManager.Instance.MissionItemDataDict[2].CurrentMissionProgress);
			Assert.Equal(100, MissionManager.Instance.MissionItemDataDict[3].CurrentMissionProgress);
			Assert.Equal(1, AchievementManager.Instance.AchievementItemDataDict[1].CurrentProgress);
			Assert.Equal(20, AchievementManager.Instance.AchievementItemDataDict[3].CurrentProgress);
			// The notice queue is private and read by reflection; two queued entries are the
			// completions the test expects noticed.
			Assert.Equal(2, ((ICollection)typeof(NoticeManager).GetField("m_noticeQueue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(notices)).Count);
		}

		[Fact]
		public void ClearRetryThenMap_LeaveTheClientsGoldEqualToTheServers()
		{
			// The clear's gold lands on the server at once (1000 to 1500). The client applies it
			// only through GiveRewardAfterSceneChange, after the next entry, and both must then
			// agree.
			login();
			run(done => network.SendStageEnter(1, PlayType.kNormal, null, done, failTest, false));
			run(done => network.SendStageClear(PlayType.kNormal, 1, 1000, 1, new PlayLogInfo(), result => done(), failTest));
			run(done => network.SendStageEnter(1, PlayType.kNormal, null, done, failTest, false));
			data.GiveRewardAfterSceneChange();
			Assert.Equal(1500, serverUser.Gold);
			Assert.Equal(serverUser.Gold, data.Gold);
		}

		[Fact]
		public void StageEnterAndContinue_TakeTheLifeBoosterAndContinuePrice()
		{
			login();
			// Entry takes a life (5 to 4) and the booster item 1 from the list;
			// CurrentPlayingStage records stage 1.
			run(done => network.SendStageEnter(1, PlayType.kNormal, new List<ItemInfo> { new ItemInfo { ItemID = 1, Count = 1 } }, done, failTest, false));
			Assert.Equal(4, data.LifeInfo.Value);
			Assert.Equal(2, data.GetItemCount((IngameItemType)1));
			Assert.Equal(1, data.CurrentPlayingStage);

			// The continue price here is 9: cash 100 becomes 91.
			serverUser.Cash = 100;
			run(done => network.SendStageContinue(PlayType.kNormal, 1, done));
			Assert.Equal(91, data.Cash);
		}

		[Fact]
		public void LockedStage_ErrorReachesTheCallersErrorCallback()
		{
			// Stage 5 is not unlocked. The server's error reaches the caller's callback with the
			// request and error names, and no life is taken.
			login();
			run(done => network.SendStageEnter(5, PlayType.kNormal, null, () => Assert.Fail("entered"), (request, error) =>
			{
				Assert.Equal("kStageEnterRequest", request);
				Assert.Equal("kStageEnterStageNotUnlocked", error);
				done();
			}, false));
			Assert.Equal(5, data.LifeInfo.Value);
		}

		[Fact]
		public void CharacterGacha_AddsTheDrawnCharacterAndTakesThePrice()
		{
			login();
			// The draw from 100 cash leaves 70, so one draw costs 30.
			Character drawn = drawCharacter();
			Assert.Equal(1, drawn.m_level);
			Assert.True(data.IsNewGachaCharacter(drawn.m_uid));
			Assert.Equal(70, data.Cash);

			// One more from the character gacha popup's result draws one again, at the single price.
			TMonoSingleton<SoundManager>.Create();
			var popup = new GameObject("UICharacterGachaPopup").AddComponent<UICharacterGachaPopup>();
			// The result panel and current gacha data (pool 303 at the server's time) are wired as
			// the scene would set them. One more draw takes another 30, leaving 40, and adds a
			// third character.
			wire(popup, ("m_reusltPanel", new GameObject("ResultPanel")), ("m_currentGachaData", LogicDataManager.Instance.GachaStockDataStorage.GetGachaDataFromPool(303, BPCore.Data.TimeUtility.ServerBaseUtcNow)));
			popup.OnClickOneMoreGacha();
			Assert.True(EngineHost.RunUntil(() => data.m_characters.Count == 3));
			Assert.Equal(40, data.Cash);
		}

		[Fact]
		public void Mail_ListThenReceiveOne()
		{
			login();
			run(done => network.GetPostData(done));
			// The receive callback hands over the reward; giving it raises gold from 1000 to 1500.
			run(done => network.SendPostReceive(new List<string> { "post1" }, reward => { data.GiveReward(reward); done(); }, failTest));
			Assert.Equal(1500, data.Gold);
		}

		[Fact]
		public void DailyReward_RefreshThenFreeClaim()
		{
			login();
			// The roulette list the client gets matches the server's daily reward list in length.
			run(done => network.RefreshDailyReward(result => { Assert.Equal(serverUser.DailyRewardList.Count, result.RoulletteList.Count); done(); }, failTest));

			Assert.True(data.IsDailyRewardFree());
			run(done => network.GetDailyReward(true, (prize, reward) => { Assert.NotNull(prize); done(); }, failTest, false));
			Assert.False(data.IsDailyRewardFree());
		}

		[Fact]
		public void Attendance_ClaimsTheFirstDay()
		{
			login();
			AttendanceInfo attendance = new AttendanceInfo { AttendanceID = 1 };
			// Day 1 of attendance 1 pays 100 gold: 1000 becomes 1100.
			run(done => network.SendAttendanceGetRewardMessage(attendance, done, () => Assert.Fail("attendance failed")));
			Assert.Equal(1, attendance.Day);
			Assert.Equal(1100, data.Gold);
		}

		[Fact]
		public void AchievementRewardAndNewDailyMission()
		{
			login();
			// Count 10 makes achievement 1 claimable. TryGetAchievementReward takes no callback,
			// so the wait watches gold reach 1100.
			serverUser.AchievementList.Find(x => 1 == x.AchievementID).Count = 10;
			network.TryGetAchievementReward(1);
			Assert.True(EngineHost.RunUntil(() => 1100 == data.Gold));

			// MinValue makes the mission set expired, so TryGetNewDailyMission fetches a new one
			// with a future expiry.
			data.MissionExpireTime = DateTime.MinValue;
			run(done => network.TryGetNewDailyMission(done));
			Assert.True(data.MissionExpireTime > DateTime.UtcNow);
			Assert.NotEmpty(MissionManager.Instance.MissionItemDataList);
		}

		[Fact]
		public void MissionReward_ACompleteMissionPaysOnceAndASecondClaimIsRefused()
		{
			login();
			// Count 3 completes mission 2, which pays 100 gold and is marked cleared.
			serverUser.MissionList.Find(x => 2 == x.MissionID).Count = 3;
			network.TryGetMissionReward(2);
			Assert.True(EngineHost.RunUntil(() => 1100 == data.Gold));
			Assert.True(MissionManager.Instance.MissionItemDataDict[2].IsAlreadyCleared);

			// A second claim must change neither side's gold, so RunUntil with a short limit must
			// end without its condition.
			network.TryGetMissionReward(2);
			Assert.False(EngineHost.RunUntil(() => 1100 != serverUser.Gold || 1100 != data.Gold, 1));
		}

		[Fact]
		public void CharacterLevelUp_RaisesTheLevelForGold()
		{
			login();
			// Level 2 costs 20000 here: server gold 25000 leaves 5000, and the client takes the
			// server's balance.
			serverUser.Gold = 25000;
			Character leader = data.GetLeaderCharacter();
			run(done => network.SendCharacterLevelUpByGold(leader, done));
			Assert.Equal(2, leader.m_level);
			Assert.Equal(5000, data.Gold);
		}

		[Fact]
		public void CharacterSell_RemovesItForItsPrice()
		{
			login();
			Character drawn = drawCharacter();
			// Selling the drawn character pays 50: 1000 becomes 1050.
			run(done => network.SendSellCharacter(drawn.m_uid, done));
			Assert.Null(data.GetCharacter(drawn.m_uid));
			Assert.Equal(1050, data.Gold);
		}

		[Fact]
		public void CharacterEquip_PutsItInTheSlot()
		{
			login();
			Character drawn = drawCharacter();
			run(done => network.SendEquipCharacter(drawn, 2, done));
			Assert.Equal(drawn, data.GetCharacterIn(2));
		}

		[Fact]
		public void CharacterCombine_EvolvesTheLeaderWithAMaterial()
		{
			login();
			Character drawn = drawCharacter();
			// The drawn character is used up as material, leaving only the leader, now id 2001;
			// the combine costs 100 gold.
			run(done => network.Combine(data.GetLeaderCharacter(), new List<string> { drawn.m_uid }, done));
			Assert.Single(data.m_characters);
			Assert.Equal(2001, data.GetLeaderCharacter().m_id);
			Assert.Equal(900, data.Gold);
		}

		[Fact]
		public void SlotExtend_AddsSlotsForCash()
		{
			login();
			// One extension costs 10 cash (100 to 90) and brings the slots to 15 in all.
			serverUser.Cash = 100;
			run(done => network.SendSlotExtend(done));
			Assert.Equal(15, data.CharacterSlot);
			Assert.Equal(1, data.CharacterSlotAddCount);
			Assert.Equal(90, data.Cash);
		}

		[Fact]
		public void StoreStockBuy_GivesTheStockRewardAndLeavesTheServersBalances()
		{
			login();
			serverUser.Cash = 100;
			// The success callback takes the 10 cash on the client itself. The stock adds a life
			// (5 to 6), and client cash then equals the server's 90.
			run(done => network.TryStoreStockBuy(1, () => { data.DecreaseCurrency(CurrencyType.kCash, 10); done(); }, failTest));
			Assert.Equal(6, data.LifeInfo.Value);
			Assert.Equal(90, data.Cash);
			Assert.Equal(serverUser.Cash, data.Cash);
		}

		[Fact]
		public void ChapterReward_OnceTheChapterHasItsStars()
		{
			login();
			// Three stars on normal stages 1 to 10 fill chapter 1's stars; its reward leaves 15
			// cash.
			for (int stage = 1; stage <= 10; ++stage)
				serverUser.StageClearInfos.Add(new StageClearInfo { PlayType = PlayType.kNormal, Stage = stage, Star = 3 });
			run(done => network.GetChapterRewardMessage(1, reward => done()));
			Assert.True(data.GetChapterReward(1));
			Assert.Equal(15, data.Cash);
		}

		[Fact]
		public void StageScoreList_ThePlayerAloneStandsAtTheStartOfTheRankList()
		{
			login();
			TMonoSingleton<SpriteManager>.Create();
			TMonoSingleton<SPASSNSManager>.Create();
			// The rank panel as the scene holds it, with one row of the rank user prefab.
			var row = new GameObject("UIRankUser").AddComponent<UIRankUser>();
			wire(row, ("m_userImage", row.gameObject.AddComponent<UnityEngine.UI.RawImage>()), ("m_textUserName", row.gameObject.AddComponent<UnityEngine.UI.Text>()),
				("m_textUserRank", new GameObject("Rank").AddComponent<TMPro.TextMeshProUGUI>()), ("m_textUserScore", new GameObject("Score").AddComponent<TMPro.TextMeshProUGUI>()),
				("m_rankingMedalSprites", new Sprite[4]), ("m_rankMedalImage", new GameObject("Medal").AddComponent<UnityEngine.UI.Image>()), ("m_profileRound", new GameObject("Round").AddComponent<UnityEngine.UI.Image>()));
			// The row starts inactive and the scroll at its far end (1). The row turning active
			// and the scroll returning to 0 a frame later show the list was filled and shown from
			// its start.
			row.gameObject.SetActive(false);
			var rank = new GameObject("UIRank").AddComponent<UIRank>();
			var scroll = new GameObject("RankScrollRect").AddComponent<UnityEngine.UI.ScrollRect>();
			scroll.horizontalNormalizedPosition = 1f;
			wire(rank, ("m_currentRankList", new List<UIRankUser> { row }), ("m_rankScrollRect", scroll), ("m_loadingImage", new GameObject("ImgLoading")));
			UIManager.Instance.AddUI(rank, UIType.kRank);

			data.SetStageScoreList(1);
			Assert.True(EngineHost.RunUntil(() => row.gameObject.activeSelf));
			EngineHost.Frame();
			Assert.Equal(0f, scroll.horizontalNormalizedPosition);
		}

		[Fact]
		public void RankingMap_GivesTheSeasonRanking()
		{
			login();
			// Season 1, with the player as the first ranked user.
			run(done => network.GetRankingMapData(done));
			Assert.Equal(1, data.RankingMapResult.SeasonInfo.Season);
			Assert.Equal(data.UserUID, data.RankingMapResult.RankingUserInfos[0].UID);
		}

		[Fact]
		public void Share_CountsAndPaysGold()
		{
			login();
			// One story share counts once and pays 100 gold.
			run(done => network.SendShareMessage(1, PlatformMessageType.kStory, done));
			Assert.Equal(1, data.ShareCount);
			Assert.Equal(1100, data.Gold);
		}

		[Fact]
		public void LifeSend_RecordsTheFriend()
		{
			login();
			run(done => network.SendPlatformLife(new List<string> { "friend1" }, done));
			Assert.Equal("friend1", data.LifeSendInfo.LifeSendFriendInfos[0].UID);
		}

		[Fact]
		public void StageAds_PayTheLastClearAgainAndCountItsStageAsThreeStars()
		{
			login();
			run(done => network.SendStageEnter(1, PlayType.kNormal, null, done, failTest, false));
			run(done => network.SendStageClear(PlayType.kNormal, 1, 1000, 1, new PlayLogInfo(), result => done(), failTest));
			// Gold before the ad, so the x2 reward must raise the server's gold by exactly the
			// gold it reports.
			int gold = serverUser.Gold;
			run(done => network.SendRequestAD(ADType.kStageRewardX2, result => { Assert.True(result.RewardResult.Gold > 0); Assert.Equal(gold + result.RewardResult.Gold, serverUser.Gold); done(); }, error => Assert.Fail(error.ToString())));

			run(done => network.SendRequestAD(ADType.kStageStar, result => done(), error => Assert.Fail(error.ToString())));
			// The caller adds the stage to StageStarADList itself. With it, stage 1 counts as
			// three stars for the stage, the chapter and the server's star score.
			data.StageStarADList.Add(1);
			Assert.Equal(3, data.GetStarTier(PlayType.kNormal, 1));
			Assert.Equal(3, data.GetChapterTotalStar(1));
			Assert.Equal(3, serverUser.StarScore.Value);
		}

		[Fact]
		public void AdRequest_GivesTheAdReward()
		{
			login();
			// The caller gives the ad's reward; the treasure box ad pays 100 gold.
			run(done => network.SendRequestAD(ADType.kTreasureBoxAd, result => { data.GiveReward(result.RewardResult); done(); }, error => Assert.Fail(error.ToString())));
			Assert.Equal(1100, data.Gold);
		}
	}
}
