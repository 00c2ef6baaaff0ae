/*
 * These xUnit tests check how the game's data layer reads its plist tables. Some tests build a
 * LogicDataManager over the shipped BPCore/Resources folder and check values from the real tables,
 * and the per-language string tables. Others feed one storage a small table written inline with
 * the string helpers below. All of them go through EngineHost's static state (its resources path
 * and a reset), so each test sets that state itself before reading anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using BPClient.Logic;
using BPCore.Data;
using BPCore.Logic;
using PelbeLor.Library;
using UnityEngine;
using Xunit;

namespace BP.Tests
{
	/// <summary>
	/// xUnit runs the tests of one collection one at a time, which keeps these tests from changing
	/// the static EngineHost path while another test of the collection reads it.
	/// </summary>
	[Collection("Engine")]
	public class DataTests
	{
		private static readonly string s_repoRoot = findRepoRoot();

		/// <summary>
		/// Walks up from the test binary's folder until a folder holding BPCore/Resources is found.
		/// If none exists, GetDirectoryName of the drive root gives null and Path.Combine throws,
		/// so the class fails to initialise.
		/// </summary>
		private static string findRepoRoot()
		{
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "BPCore", "Resources")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			return dir;
		}

		private static void useShippedResources()
		{
			EngineHost.ResourcesPath = Path.Combine(s_repoRoot, "BPCore", "Resources");
		}

		/// <summary>
		/// The reset comes before the path is set, so a path left by an earlier test is replaced.
		/// The localization singleton is created before the data manager, and LoadGameData relies
		/// on the manager having read its start-up tables as it is created.
		/// </summary>
		private static LogicDataManager createManager()
		{
			EngineHost.Reset();
			useShippedResources();
			TMonoSingleton<LocalizationManager>.Create();
			return TMonoSingleton<LogicDataManager>.Create();
		}

		/// <summary>
		/// The helpers below give only key/value pairs, and this wraps them in a plist root dict.
		/// For example, str("a", "x") yields
		/// &lt;key&gt;a&lt;/key&gt;&lt;string&gt;x&lt;/string&gt;. Values are pasted in as raw
		/// text, so they must not contain XML markup characters.
		/// </summary>
		private static PList parse(string dictBody)
		{
			return new PList(XmlReader.Create(new StringReader("<plist version=\"1.0\"><dict>" + dictBody + "</dict></plist>")));
		}

		private static string entry(string key, string value)
		{
			return "<key>" + key + "</key>" + value;
		}

		private static string str(string key, string value)
		{
			return entry(key, "<string>" + value + "</string>");
		}

		private static string num(string key, int value)
		{
			return entry(key, "<integer>" + value + "</integer>");
		}

		private static string dict(string key, string body)
		{
			return entry(key, "<dict>" + body + "</dict>");
		}

		/// <summary>
		/// This test has two phases: the scene, string and localization tables exist right after
		/// creation, and every other table appears only after LoadLogicData.
		/// </summary>
		[Fact]
		public void LoadGameData()
		{
			LogicDataManager data = createManager();

			// Read from Resources when the manager is created, before any bundle is downloaded.
			Assert.Equal(new[] { SceneType.kLogo, SceneType.kLogin, SceneType.kMain, SceneType.kGame, SceneType.kEventStage, SceneType.kWeelkyRank },
				data.SceneDataStorage.SceneDataDict.Keys);
			Assert.Equal(new[] { "LoginSceneInitialize" }, data.SceneDataStorage.SceneDataDict[SceneType.kLogin].initializeMethods);
			Assert.Equal("OK", data.StringBagStorage.GetString("common.ui.ok"));

			data.LoadLogicData();

			Assert.Equal(3, data.ADPolicyDataStorage.GetADPolicyData(3).count);
			Assert.Equal(2, data.AchievementDataStorage.NextAchievementDict[1]);
			Assert.Equal(7, data.AttendanceDataStorage.AttendanceDataDict[1].maxDay);
			Assert.Equal(5, data.BonusStageDataStorage.BonusStageDataDict[1].rewardDatas[3].RewardAmount);
			Assert.Equal(30, data.ChapterDataStorage.GetChapterData(1).unlock_star);
			Assert.Equal(new[] { 1001, 1002, 1003 }, data.CharacterCollectionDataStorage.CharacterCollectionDataDict[1].characterList);
			CharacterData marina = data.CharacterDataStorage.GetCharacterData(1001);
			Assert.Equal("Marina", data.StringBagStorage.GetString(marina.name));
			Assert.Equal(200, data.CharacterLevelDataStorage.GetCharacterLevelData(2).exp);
			Assert.Equal(1003, data.EventMapStageNewDataStorage.EventMapStageNewDataDict[1].lastStage);
			Assert.Equal(1, data.GachaStockDataStorage.GetGachaDataFromPool(101, new DateTime(2030, 1, 1)).gachaID);
			Assert.Equal(5, data.GameConstantsDataStorage.GameConstantsData.MaxLife);
			Assert.Equal(20, data.GradeDataStorage.GetGradeData(2).maxLevel);
			// This checks that every grade's level cap has a row in the character level table.
			Assert.All(data.GradeDataStorage.GradeDataDict.Values, grade => Assert.NotNull(data.CharacterLevelDataStorage.GetCharacterLevelData(grade.maxLevel)));
			Assert.Equal(IAPBuyType.kDaily, data.IAPDataStorage.IAPDataDict[3].buy_type);
			Assert.Equal(5, data.ItemInfoDataStorage.ItemInfoDataPack[1].UnlockStageNum);
			Assert.Equal(3, data.MissionDataStorage.GetMissionData(1).goalCount);
			Assert.Equal(1, data.RankingMapDataStorage.GetSeasonID(new DateTime(2030, 1, 1)));
			Assert.Equal(1000, data.RankingRewardDataStorage.RankingRewardDataDict[1].rewardDataDict[10].RewardAmount);
			// The skill is looked up through a character's data, not by a skill id.
			Assert.Equal(InvokeType.start, data.SkillDataStorage.GetSkillData(data.CharacterDataStorage.GetCharacterData(1004)).invokeType);
			Assert.IsType<AddMove>(data.SkillDataStorage.GetSkill(4));
			Assert.Equal(SpecialOfferData.OfferType.NewUser, (SpecialOfferData.OfferType)data.SpecialOfferDataStorage.SpecialOfferDataDict[1].type);
			Assert.Equal(3, data.StageMapDataStorage.StageMapDataPack.Count);
			Assert.Equal("stage_reward_gold", data.StageRewardDataStorage.StageRewardDataDict[5].mapIcon);
			Assert.Equal(99, data.StoreStockDataStorage.StoreStockDataDict[4].reward.RewardAmount);
			Assert.Equal(0.5f, data.TutorialDataStorage.TutorialDataPack[1].DisableTouchTime);
		}

		// The keys that the code names as literals, then those it builds from a literal and a value.
		private static readonly IEnumerable<string> s_codeKeys = (
			"character.name.1001 character.name.1002 character.name.1003 character.name.1004 character.name.1005 "
			+ "character.name.1006 character.ui.gacha.slot.lack character.ui.leader.change character.ui.level.max "
			+ "character.ui.sell.desc character.ui.slot.expand character.ui.slot.lack common.facebook.askheart "
			+ "common.facebook.beatlevel common.facebook.rankinup common.facebook.sendheart common.game.title "
			+ "common.notice.achievementcomplete common.notice.missioncomplete common.stage.bonus.notice common.stage.clear "
			+ "common.stage.level.normal common.ui.close common.ui.gacha.title common.ui.noheartleft.full "
			+ "common.ui.noheartleft.refilltime common.ui.ok common.ui.scorebonus common.ui.scorebonus.attribute.sum "
			+ "common.ui.scorebonus.sum error.message.adnotready error.message.maintanance.info error.message.network1 "
			+ "error.message.update error.message.update.02 error.message.update.button game.ui.addmovepopup.moveplustfive "
			+ "game.ui.beatlevel.description game.ui.result.cleartitle main.ui.attendance.common.duration "
			+ "main.ui.attendance.new main.ui.attendance.new.desc main.ui.attendance.new.duration main.ui.attendance.title "
			+ "main.ui.attendance.title.day main.ui.buyitem.stockcountformat main.ui.buyitem.title main.ui.chapter "
			+ "main.ui.dailyreward.getreward main.ui.dailyreward.resultmessage main.ui.friendinfo main.ui.rating "
			+ "main.ui.rating.content main.ui.rating.rate main.ui.sidepanel.achievement main.ui.sidepanel.kittyworld "
			+ "main.ui.sidepanel.mailbox main.ui.sidepanel.mailbox.weeklyranking.reward.contents main.ui.sidepanel.mission "
			+ "main.ui.sidepanel.ranking main.ui.terms.alert main.ui.userinfo message.notice.level.max "
			+ "message_clipboardcopied ranking.ui.description.end ranking.ui.description.nickname.limit.01 "
			+ "ranking.ui.description.rank ranking.ui.description.time.remain ranking.ui.description.weekly.character "
			+ "ranking.ui.error.nickname.impossible reward.cash reward.gold reward.life ui.characterbonus.none ui.mail.copy "
			+ "ui.mail.expired ui.mail.receive ui.me ui.skill.none ui.unlockalert.description.1 ui.unlockchapter.toast "
			+ "uimessage.purchase.success uimessage.purchase.title1 uipausepopup.message uipausepopup.quit").Split(' ')
			.Concat(new[] { "bonus", "event", "ranking" }.Select(type => "common.stage.level." + type))
			.Concat(Enumerable.Range(2, 6).Select(type => "common.ui.attribute." + type))
			.Concat(Enumerable.Range(1, 12).Select(item => "reward.item." + item));

		// The fields that the loaders read as string keys, by table.
		private static readonly Dictionary<string, string[]> s_tableKeyFields = new Dictionary<string, string[]>
		{
			{ "AchievementTable", new[] { "name", "desc" } }, { "Attendance", new[] { "name" } }, { "Character", new[] { "name", "description" } },
			{ "CharacterCollection", new[] { "title" } }, { "GachaStock", new[] { "description" } }, { "IAP", new[] { "title" } },
			{ "ItemInfoData", new[] { "DescriptionID" } }, { "MissionTable", new[] { "name", "desc" } },
			{ "SkillData", new[] { "description", "skillParamString" } }, { "StoreStock", new[] { "name", "description" } },
			{ "TutorialData", new[] { "DescriptionID" } },
		};

		/// <summary>
		/// The key set is the literal code keys plus every non-empty value of the listed fields in
		/// each LogicData table; each row's value is itself a PList indexed by field name.
		/// Placeholders are recorded in the language the manager starts in. Then every later
		/// language must have each key and the same placeholders.
		/// </summary>
		[Fact]
		public void EveryLanguageHoldsEveryKeyWithItsPlaceholders()
		{
			StringBagStorage strings = createManager().StringBagStorage;
			var keys = new HashSet<string>(s_codeKeys);
			foreach (var table in s_tableKeyFields)
			{
				foreach (KeyValuePair<string, object> row in new PList(XmlReader.Create(Path.Combine(EngineHost.ResourcesPath, "LogicData", table.Key + ".xml"))))
					keys.UnionWith(table.Value.Select(field => (string)((PList)row.Value)[field]).Where(key => key != string.Empty));
			}

			// This reduces a text to its single-digit tokens, sorted and joined, so only the count
			// and the set of tokens matter, not their order. For example, "Stage {1} of {0}" gives
			// "{0}{1}", and "{0} {0}" gives "{0}{0}", which differs from "{0}". A two-digit token
			// such as {10} is not matched.
			Func<string, string> placeholders = text => string.Concat(Regex.Matches(text, @"\{\d\}").Select(m => m.Value).OrderBy(p => p));
			var english = keys.ToDictionary(key => key, key => placeholders(strings.GetString(key)));
			var closeTexts = new HashSet<string>();
			// GetValues lists the members in the order of their underlying values, and Skip(1)
			// leaves out the first one, whose placeholders were just recorded.
			foreach (SupportLanguage language in Enum.GetValues(typeof(SupportLanguage)).Cast<SupportLanguage>().Skip(1))
			{
				strings.ChangeLanguage(language);
				Assert.Equal(language, strings.CurrentLanguage);
				// GetString returns this fixed text for a key it lacks, as
				// StringBagExpandsMarkupAndReportsMissingKeys shows.
				Assert.All(keys, key => Assert.NotEqual("String Bag Key Not Found", strings.GetString(key)));
				Assert.All(keys, key => Assert.Equal(english[key], placeholders(strings.GetString(key))));
				// The count below passes only if the languages after the first give ten different
				// "close" texts, which would fail if a language fell back to another's table.
				closeTexts.Add(strings.GetString("common.ui.close"));
			}
			// Each language reads its own table.
			Assert.Equal(10, closeTexts.Count);
		}

		[Fact]
		public void StoreStockSellsEveryBuyPopupRewardSingleAndInFives()
		{
			LogicDataManager data = createManager();
			data.LoadLogicData();

			// UIBuyItemPopUp shows a single and a 5-pack for lives and items 1 to 8.
			var rewards = Enumerable.Range(1, 8).Select(id => ((int)BPProtocol.RewardType.kItem, id)).Append(((int)BPProtocol.RewardType.kLife, 1));
			foreach (var (type, id) in rewards)
			{
				foreach (int amount in new[] { 1, 5 })
				{
					Assert.Contains(data.StoreStockDataStorage.StoreStockDataDict.Values, x => x.reward.RewardType == type && x.reward.RewardId == id && x.amount == amount);
				}
			}
		}

		[Fact]
		public void GetChapterIDGroupsFifteenStages()
		{
			useShippedResources();
			// Stages 1 to 15 make chapter 1, so stage 16 is the first of chapter 2.
			Assert.Equal(2, new ChapterDataStorage(LogicDataManager.m_kLocalDataPath, true).GetChapterID(16));
		}

		private static string gacha(int id, int gachaType, string start, string expire, string period, string duration)
		{
			// The five probabilities of 0.2 add up to 1.
			string probs = string.Concat(Enumerable.Range(1, 5).Select(i => entry("prob" + i, "<real>0.2</real>")));
			return dict(id.ToString(), num("gachaID", id) + num("gachaType", gachaType) + str("description", "") + num("priceType", 1)
				+ num("priceValue", 300) + num("priceValueTen", 2700) + num("bonusRandomTable", 0) + num("couponID", 0)
				+ str("startDate", start) + str("expireDate", expire) + str("period", period) + str("duration", duration)
				+ str("colorBg", "") + str("imageBg", "") + str("imageMain", "") + probs);
		}

		/// <summary>
		/// The first argument of GetGachaDataFromPool is the gachaType, and the helper gives each
		/// row a gachaID equal to its id, which the asserts read back as stockId. Stock 2 opens
		/// daily at midnight from 2024-01-01 for two hours, as its period is one day and its
		/// duration two hours. At 2024-01-04 01:00 it is one hour into that day's window.
		/// </summary>
		[Fact]
		public void GachaStockOpensInsideItsWindows()
		{
			useShippedResources();
			var storage = new GachaStockDataStorage(LogicDataManager.m_kLocalDataPath, true);
			storage.Load(parse(gacha(1, 101, "0", "0", "0", "0")
				+ gacha(2, 200, "2024-01-01 00:00:00", "2024-01-31 00:00:00", "1.00:00:00", "02:00:00")
				+ gacha(3, 300, "2024-03-01 00:00:00", "2024-03-31 00:00:00", "0", "1.00:00:00")));

			// "0" everywhere: always open.
			Assert.Equal(1, storage.GetGachaDataFromPool(101, new DateTime(1999, 1, 1)).stockId);
			// Daily two-hour window from the start time, inside start and expiry.
			Assert.Equal(2, storage.GetGachaDataFromPool(200, new DateTime(2024, 1, 4, 1, 0, 0)).stockId);
			// At 03:00 the day's window closed at 02:00.
			Assert.Null(storage.GetGachaDataFromPool(200, new DateTime(2024, 1, 4, 3, 0, 0)));
			// This time is before the start date.
			Assert.Null(storage.GetGachaDataFromPool(200, new DateTime(2023, 12, 31, 1, 0, 0)));
			// This time is after the 2024-01-31 expiry.
			Assert.Null(storage.GetGachaDataFromPool(200, new DateTime(2024, 2, 1, 1, 0, 0)));
			// Period "0": one window at the start.
			Assert.Equal(3, storage.GetGachaDataFromPool(300, new DateTime(2024, 3, 1, 12, 0, 0)).stockId);
			// With period "0" the only window is one day long from 2024-03-01 00:00, so 2024-03-05
			// is outside it.
			Assert.Null(storage.GetGachaDataFromPool(300, new DateTime(2024, 3, 5)));
			// No stock has gachaType 999.
			Assert.Null(storage.GetGachaDataFromPool(999, new DateTime(2024, 1, 4, 1, 0, 0)));
			// The event lookup skips always-open stock.
			Assert.Equal(2, storage.GetEventGachaDataFromPool(new DateTime(2024, 1, 4, 1, 0, 0)).stockId);
			// At this time stock 2 is closed, and stock 1, though open, is always-open stock, so
			// nothing is returned.
			Assert.Null(storage.GetEventGachaDataFromPool(new DateTime(2024, 1, 4, 3, 0, 0)));
		}

		private static string iap(int id, int buyType, string start, string end)
		{
			// Each row carries a price for each of the ten regions, with the same text for all.
			string prices = string.Concat(new[] { "kr", "en", "jp", "cn", "tw", "de", "br", "fr", "es", "ru" }.Select(p => str("price_" + p, "$0.99")));
			return dict(id.ToString(), str("title", "") + str("google", "g" + id) + str("apple", "a" + id) + num("base_price", 99) + prices
				+ num("rewardType", 2) + num("rewardID", 0) + num("amount", 10) + num("buyType", buyType) + num("buyCount", 1)
				+ str("startTime", start) + str("endTime", end));
		}

		[Fact]
		public void IAPEmptyTimesLeaveTheSaleWindowOpen()
		{
			useShippedResources();
			var storage = new IAPDataStorage(LogicDataManager.m_kLocalDataPath, true);
			// Row 1 has empty times and buy type 0; row 2 has a one-week window and buy type 2.
			storage.Load(parse(iap(1, 0, "", "") + iap(2, 2, "2024-05-01 10:00:00", "2024-05-08 10:00:00")));

			Assert.Equal(DateTime.MinValue, storage.IAPDataDict[1].start_time);
			Assert.Equal(DateTime.MaxValue, storage.IAPDataDict[1].end_time);
			Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), storage.IAPDataDict[2].start_time);
			Assert.Equal(new DateTime(2024, 5, 8, 10, 0, 0), storage.IAPDataDict[2].end_time);
			// Buy type 2 reads as kWeekly.
			Assert.Equal(IAPBuyType.kWeekly, storage.IAPDataDict[2].buy_type);
		}

		private static string attendance(int id, int type, string time, int repeat, string rewards)
		{
			// One time string fills all four date fields, so a row is either all "0" or all one
			// date.
			return dict(id.ToString(), num("type", type) + num("preAttendance", 0) + str("joinStartTime", time) + str("joinEndTime", time)
				+ str("startTime", time) + str("endTime", time) + str("name", "") + num("repeat", repeat) + dict("AttendanceReward", rewards));
		}

		[Fact]
		public void AttendanceCalendarsReadSentinelsRepeatAndLastDay()
		{
			useShippedResources();
			var storage = new AttendanceDataStorage(LogicDataManager.m_kLocalDataPath, true);
			string day = num("rewardType", 1) + num("rewardID", 0) + num("rewardValue", 100);
			// The day keys are 1, 7 and 2 and are out of order. Row 1 has type 1 and repeat 1; row
			// 2 has type 2, repeat 2 and no reward days.
			storage.Load(parse(attendance(1, 1, "0", 1, dict("1", day) + dict("7", day) + dict("2", day))
				+ attendance(2, 2, "2024-06-01 00:00:00", 2, "")));

			AttendanceData newUser = storage.AttendanceDataDict[1];
			Assert.Equal(AttendanceType.kNewUser, newUser.type);
			Assert.Equal(DateTime.MinValue, newUser.joinStartTime);
			// An end of "0" is MinValue too, so such a calendar never shows.
			Assert.Equal(DateTime.MinValue, newUser.endTime);
			Assert.True(newUser.repeat);
			// maxDay is the highest day key (7), not the number of days (3).
			Assert.Equal(7, newUser.maxDay);
			Assert.Equal(3, newUser.dayData.Count);

			AttendanceData normal = storage.AttendanceDataDict[2];
			Assert.Equal(new DateTime(2024, 6, 1), normal.startTime);
			// Only repeat 1 reads as true; 2 reads as false.
			Assert.False(normal.repeat);
			// With no reward days, maxDay stays 0.
			Assert.Equal(0, normal.maxDay);
		}

		[Fact]
		public void StringBagExpandsMarkupAndReportsMissingKeys()
		{
			StringBagStorage strings = createManager().StringBagStorage;
			// Load replaces the table read at creation, which is why "common.ui.ok", "OK" in
			// LoadGameData, is missing below. In the C# literal "\\n" is a backslash followed by
			// n, which GetString turns into a newline. The #lc, #rc and #cc marks wrap the text
			// between #rc and #cc in a colour tag with the hex after #lc.
			strings.Load(parse(str("a", "Line1\\nLine2") + str("b", "#lcoff0000#rcoRed#cc text") + str("c", "Stage {0}")));

			Assert.Equal("Line1\nLine2", strings.GetString("a"));
			Assert.Equal("<color=#ff0000>Red</color> text", strings.GetString("b"));
			Assert.Equal("Stage 7", strings.GetString("c", "7"));
			Assert.Equal("String Bag Key Not Found", strings.GetString("common.ui.ok"));
		}

		[Fact]
		public void ParseVersionPadsOneDigitParts()
		{
			// The parts after the first take two digits each: 1, 10 and 03 join as 11003. In the
			// same way 1.0.3 is 10003, which the network config tests rely on.
			Assert.Equal(11003, BPCore.Version.ParseVersion("1.10.3"));
		}

		private static string status(int state, string notice)
		{
			// The state number maps to ServerStateType, with 2 giving kMaintenance and 3 giving
			// kClose, as the status test reads back.
			return dict("status", str("notice", notice) + num("state", state) + num("minDataVersion", 0) + str("minClientVersion", "1.0.0")
				+ num("japanLive", 0) + num("adTreasureChestInappDays", 3) + str("adTreasureChestDisableRegion", "") + num("adInterstitialEnable", 1));
		}

		/// <summary>
		/// An empty statusEntry leaves the server entry with no status dict at all.
		/// </summary>
		private static string server(string version, string request, string statusEntry)
		{
			return dict(version, statusEntry + str("request", request) + str("storeURL", "") + str("assetBundle", "")
				+ str("assetBundle_china", "") + str("eventPopUp", ""));
		}

		[Fact]
		public void NetworkConfigPicksTheNewestConfigNotAfterTheClient()
		{
			// As numbers the versions are 10000, 10003 and 10100. Each lookup takes the highest
			// one not above the client's version.
			NetworkConfigData config = NetworkConfigData.LoadFromPlist(parse(dict("server",
				server("1.0.0", "A", "") + server("1.0.3", "B", "") + server("1.1.0", "C", ""))));

			// 10002 falls between 10000 and 10003, so 1.0.0 applies.
			Assert.Equal("A", config.GetConfig(10002).request);
			Assert.Equal("B", config.GetConfig(10003).request);
			// 10099 is still below 10100.
			Assert.Equal("B", config.GetConfig(10099).request);
			Assert.Equal("C", config.GetConfig(20000).request);
			// 9999 is below every config, so no config is found.
			Assert.Null(config.GetConfig(9999));
		}

		[Fact]
		public void NetworkConfigStateAndNoticePreferTheTopStatus()
		{
			// The state and notice come from the top-level status when there is one. An empty top
			// notice falls back to the server entry's notice.
			NetworkConfigData withTop = NetworkConfigData.LoadFromPlist(parse(status(2, "Back soon")
				+ dict("server", server("1.0.0", "A", status(1, "Hello")))));
			NetworkConfigData emptyTopNotice = NetworkConfigData.LoadFromPlist(parse(status(1, "")
				+ dict("server", server("1.0.0", "A", status(1, "Hello")))));
			NetworkConfigData serverOnly = NetworkConfigData.LoadFromPlist(parse(dict("server", server("1.0.0", "A", status(3, "")))));
			// With no status anywhere, the state is kInvalid and the notice is empty.
			NetworkConfigData noStatus = NetworkConfigData.LoadFromPlist(parse(dict("server", server("1.0.0", "A", ""))));

			Assert.Equal(ServerStateType.kMaintenance, withTop.GetServerState(10003));
			Assert.Equal("Back soon", withTop.GetSystemNotice(10003));
			Assert.Equal("Hello", emptyTopNotice.GetSystemNotice(10003));
			Assert.Equal(ServerStateType.kClose, serverOnly.GetServerState(10003));
			Assert.Equal(string.Empty, serverOnly.GetSystemNotice(10003));
			Assert.Equal(ServerStateType.kInvalid, noStatus.GetServerState(10003));
			Assert.Equal(string.Empty, noStatus.GetSystemNotice(10003));
		}

		[Fact]
		public void ChapterTableFailsOnAMissingKey()
		{
			useShippedResources();
			var storage = new ChapterDataStorage(LogicDataManager.m_kLocalDataPath, true);
			// This row lacks a field the loader reads, and the test checks that Load then throws
			// KeyNotFoundException rather than using a default.
			string row = num("unlock_star", 30) + num("exp_first", 1) + num("gold_first", 1) + num("exp_second", 1)
				+ num("rewardType", 2) + num("rewardID", 0) + num("amount", 5);

			Assert.Throws<KeyNotFoundException>(() => storage.Load(parse(dict("1", row))));
		}
	}
}
