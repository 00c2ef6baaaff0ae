/*
 * Exercises the game's data managers against the logic data found under BPCore/Resources, with a
 * fresh engine and player for each test. Each test creates the singletons it needs on top of the
 * managers set up in the constructor. It then changes the player's fields and asserts what the
 * manager chooses or computes. Stage data and event popups come from generated files and XML, and
 * UI fields are filled through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BP.Tests
{
	[Collection("Engine")]
	public class ManagerTests : IDisposable
	{
		public ManagerTests()
		{
			EngineHost.Reset();
			string dir = AppContext.BaseDirectory;
			// Walks up from the build output until it finds a folder holding BPCore/Resources, so
			// the tests run from any output depth.
			while (!Directory.Exists(Path.Combine(dir, "BPCore", "Resources")))
				dir = Path.GetDirectoryName(dir);
			EngineHost.ResourcesPath = Path.Combine(dir, "BPCore", "Resources");

			TMonoSingleton<LocalizationManager>.Create();
			// The tests read tables such as the attendance calendars from the logic data loaded
			// here.
			TMonoSingleton<LogicDataManager>.Create().LoadLogicData();
			TMonoSingleton<ClientDataManager>.Create().UserUID = "user1";
		}

		public void Dispose()
		{
			EngineHost.Reset();
		}

		private static ClientDataManager Player
		{
			get { return ClientDataManager.Instance; }
		}

		/// <summary>
		/// Runs the action with the "stagedata" bundle patched in, holding a stage data file with the given stage numbers.
		/// </summary>
		private static void withStageData(string fileName, int[] stageNumbers, Action action)
		{
			var records = new List<ProtoBufClientData.StageSpec>();
			foreach (int number in stageNumbers)
				records.Add(new ProtoBufClientData.StageSpec { Number = number });
			// A unique temporary folder per call keeps runs apart; the file is the
			// protobuf-encoded list of StageSpec records, with a .bytes extension.
			string dir = Path.Combine(Path.GetTempPath(), "bp-stages-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			using (FileStream file = File.Create(Path.Combine(dir, fileName + ".bytes")))
				ProtoBuf.Serializer.Serialize(file, records);

			try
			{
				BundlePatch.RunLocal(dir);
				action();
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		private static void wire(object target, string field, object value)
		{
			// Sets a public or non-public instance field by name; a name that does not exist makes
			// GetField return null and the call throw.
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}

		[Fact]
		public void Achievement_ProgressIsKeptAndAClaimMarksItCleared()
		{
			TMonoSingleton<NoticeManager>.Create();
			AchievementManager achievements = TMonoSingleton<AchievementManager>.Create();

			// Id 99 creates no entry, so only achievement 1 is listed.
			achievements.CreateAchievement(1, 4, false);
			achievements.CreateAchievement(99, 4, false);
			Assert.Single(achievements.AchievementItemDataList);

			UIAchievementItemData item = achievements.AchievementItemDataDict[1];
			Assert.Equal(10, item.MaxProgress);
			Assert.False(item.UpdateProgress(4, false));

			achievements.UpdateProgress(1, 10, false);
			Assert.Equal(10, item.CurrentProgress);
			// Reaching the maximum of 10 leaves the achievement uncleared until it is claimed.
			Assert.False(item.IsAlreadyCleared);

			achievements.ClearAchievement(1);
			Assert.True(item.IsAlreadyCleared);
			// Once the achievement is cleared, further progress reports false, even with the
			// second argument true.
			Assert.False(item.UpdateProgress(12, true));
		}

		[Fact]
		public void Mission_AllClearMissionStaysOutOfTheListAndCompletionIsReportedOnce()
		{
			TMonoSingleton<NoticeManager>.Create();
			MissionManager missions = TMonoSingleton<MissionManager>.Create();

			// Mission 1 becomes the all-clear mission, which stays out of MissionItemDataList and
			// has a maximum progress of 3.
			missions.CreateMission(1, 0, false);
			missions.CreateMission(2, 1, false);
			Assert.Single(missions.MissionItemDataList);
			Assert.Equal(3, missions.AllClearMission.MaxMissionProgress);

			UIMissionItemData item = missions.MissionItemDataDict[2];
			// The first update that reaches 3 reports true; moving on to 4 reports false, so
			// completion is reported once.
			Assert.True(item.UpdateProgress(3, false));
			Assert.False(item.UpdateProgress(4, false));

			missions.ClearMission(2);
			Assert.True(item.IsAlreadyCleared);
			Assert.Equal(4, item.CurrentMissionProgress);
		}

		[Fact]
		public void Attendance_ADayCanBeClaimedOnlyAfterTheDailyReset()
		{
			AttendanceManager attendance = TMonoSingleton<AttendanceManager>.Create();
			var calendars = LogicDataManager.Instance.AttendanceDataStorage.AttendanceDataDict;
			Player.JoinDate = TimeUtility.ServerBaseUtcNow.AddDays(-1);

			// The second calendar follows the first and shows only once the first reached day 7.
			attendance.UpdateAttendanceData();
			Assert.Equal(new[] { calendars[1] }, attendance.CurrentAttendanceList);
			Assert.True(attendance.isGetRewardAble(calendars[1]));

			// A claim stamped now blocks another claim; moving the stamp two days back makes the
			// day claimable again.
			Player.AttendanceList.Add(new AttendanceInfo { AttendanceID = 1, Day = 1, RewardLastcheck = TimeUtility.ServerBaseUtcNow });
			Assert.False(attendance.isGetRewardAble(calendars[1]));

			Player.AttendanceList[0].RewardLastcheck = TimeUtility.ServerBaseUtcNow.AddDays(-2);
			Assert.True(attendance.isGetRewardAble(calendars[1]));

			// Day 7 ends a calendar that does not repeat; the repeating one starts over.
			Player.AttendanceList[0].Day = AttendanceManager.kMaxAttendanceDay;
			Player.AttendanceList.Add(new AttendanceInfo { AttendanceID = 2, Day = 7, RewardLastcheck = TimeUtility.ServerBaseUtcNow.AddDays(-2) });
			Assert.False(attendance.isGetRewardAble(calendars[1]));
			Assert.True(attendance.isGetRewardAble(calendars[2]));
		}

		[Fact]
		public void SpecialOffer_NewUserOfferIsChosenInTheFirstWeekUntilItIsSnoozed()
		{
			SpecialOfferManager offers = TMonoSingleton<SpecialOfferManager>.Create();
			Player.JoinDate = TimeUtility.ServerBaseUtcNow.AddDays(-1);

			// One day after joining, the new-user type returns the new-user offer; the in-game
			// type is chosen separately.
			SpecialOfferData newUserOffer = offers.GetCurrentShowOfferData(SpecialOfferData.OfferType.NewUser);
			Assert.Equal("UISpecialOffer_NewUser", newUserOffer.resource);
			Assert.Equal("UISpecialOffer_Ingame", offers.GetCurrentShowOfferData(SpecialOfferData.OfferType.IngameOffer).resource);

			// A 24 hour snooze hides the offer; PlayerPrefs is cleared below so that the last
			// check depends on the join date.
			offers.setPopupNewAvailableTime(newUserOffer, 24);
			Assert.Null(offers.GetCurrentShowOfferData(SpecialOfferData.OfferType.NewUser));

			PlayerPrefs.DeleteAll();
			// A join date exactly kNewUserOfferLimitDay days back already falls outside the offer
			// window.
			Player.JoinDate = TimeUtility.ServerBaseUtcNow.AddDays(-SpecialOfferManager.kNewUserOfferLimitDay);
			Assert.Null(offers.GetCurrentShowOfferData(SpecialOfferData.OfferType.NewUser));
		}

		[Fact]
		public void EventPopup_OnlyPopupsOfTheTypeInTheirWindowAndReachedLevelAreChosen()
		{
			EventPopupManager popups = TMonoSingleton<EventPopupManager>.Create();
			// Popup 1 has type 2, level 0 and an open window; popup 2 has type 2 and level 30;
			// popup 3 has type 2 but its end time has passed; popup 4 has type 1.
			string plist = "<plist version=\"1.0\"><dict>"
				+ popupXml(1, 2, 0, "2020-01-01 00:00:00", "2099-12-31 00:00:00")
				+ popupXml(2, 2, 30, "2020-01-01 00:00:00", "2099-12-31 00:00:00")
				+ popupXml(3, 2, 0, "2020-01-01 00:00:00", "2021-01-01 00:00:00")
				+ popupXml(4, 1, 0, "2020-01-01 00:00:00", "2099-12-31 00:00:00")
				+ "</dict></plist>";
			popups.EventPopupDataWebStorage = new EventPopupDataWebStorage(new PList(XmlReader.Create(new StringReader(plist))));
			Player.LastClearedStage = 5;

			// At LastClearedStage 5 only popup 1 qualifies: popup 2's level is too high, popup 3's
			// window is over and popup 4 has another type. No popup has type 3.
			List<EventPopupData> chosen = popups.GetTypePopupList(EventPopupType.kCross);
			Assert.Single(chosen);
			Assert.Equal("popup1", chosen[0].resource_en);
			Assert.False(popups.IsTypePopupAvailable(3));

			Player.LastClearedStage = 29;
			// At LastClearedStage 29, popup 2's level of 30 counts as reached too.
			Assert.Equal(2, popups.GetTypePopupList(EventPopupType.kCross).Count);
		}

		private static string popupXml(int key, int type, int level, string start, string end)
		{
			// Builds one plist dict entry keyed by the popup number, which also serves as its
			// priority and as the suffix of resource_en; the unused string fields stay empty.
			return string.Format("<key>{0}</key><dict><key>type</key><integer>{1}</integer><key>path</key><string/><key>path2</key><string/>"
				+ "<key>resource_en</key><string>popup{0}</string><key>resource_kr</key><string/><key>resource_jp</key><string/>"
				+ "<key>priority</key><integer>{0}</integer><key>shortcut</key><integer>0</integer><key>version</key><integer>0</integer>"
				+ "<key>level</key><integer>{2}</integer><key>url</key><string/><key>start_time</key><string>{3}</string><key>end_time</key><string>{4}</string></dict>",
				key, type, level, start, end);
		}

		[Fact]
		public void BonusStage_ChapterBonusStageLoadsAndOpensAfterItsNinthStage()
		{
			// With the stage editor present the manager loads nothing by itself.
			TMonoSingleton<StageEditorManager>.Create();
			BonusStageManager bonusStages = TMonoSingleton<BonusStageManager>.Create();
			// The stage file holds specs for stages 1 and 2 only, and it is loaded while the
			// bundle patch is active.
			withStageData("BonusStageData", new[] { 1, 2 }, () => bonusStages.LoadData(AssetBundleDownLoader.Instance.GetAsset<TextAsset>("stagedata", "BonusStageData")));

			Assert.Equal(2, bonusStages.GetStageSpec(2).Number);
			Assert.Null(bonusStages.GetStageSpec(3));

			BonusStageIcon icon = new GameObject("BonusStageIcon").AddComponent<BonusStageIcon>();
			// The icon's private references are filled with bare GameObjects and a real Button,
			// whose interactable flag the test reads.
			wire(icon, "m_starRateStars", new[] { new GameObject("Star1"), new GameObject("Star2"), new GameObject("Star3") });
			foreach (string field in new[] { "m_starRateBack", "m_bonusStageTextIcon", "m_enableIcon", "m_disableIcon", "m_effectOpenAniGo" })
				wire(icon, field, new GameObject(field));
			Button button = new GameObject("Button").AddComponent<Button>();
			wire(icon, "m_button", button);

			Player.LastClearedStage = 23;
			icon.UpdateStageInfo(2);
			// At LastClearedStage 23 the button for bonus stage 2 stays disabled; at 24, with a
			// recorded bonus clear, it is enabled.
			Assert.False(button.interactable);

			Player.LastClearedStage = 24;
			Player.StageClearInfos.Add(new StageClearInfo { PlayType = PlayType.kBonus, Stage = 2, Star = 2 });
			icon.UpdateStageInfo(2);
			Assert.True(button.interactable);
			// Passing false for both optional flags disables the button again.
			icon.UpdateStageInfo(2, false, false);
			Assert.False(button.interactable);
		}

		[Fact]
		public void StageMap_ChapterUnlocksWhenItsStagesAreClearedAndCountsItsStars()
		{
			StageMapManager stageMap = TMonoSingleton<StageMapManager>.Create();

			Player.LastClearedStage = 29;
			// Chapter 1 is open at 29 cleared stages but chapter 2 needs 30; chapter 4 stays
			// locked at 30.
			Assert.True(stageMap.CheckChapterUnlock(1));
			Assert.False(stageMap.CheckChapterUnlock(2));
			Player.LastClearedStage = 30;
			Assert.True(stageMap.CheckChapterUnlock(2));
			Assert.False(stageMap.CheckChapterUnlock(4));

			Player.StageClearInfos.Add(new StageClearInfo { PlayType = PlayType.kNormal, Stage = 1, Star = 3 });
			Player.StageClearInfos.Add(new StageClearInfo { PlayType = PlayType.kNormal, Stage = 15, Star = 2 });
			Player.StageClearInfos.Add(new StageClearInfo { PlayType = PlayType.kNormal, Stage = 16, Star = 1 });
			Player.StageClearInfos.Add(new StageClearInfo { PlayType = PlayType.kBonus, Stage = 1, Star = 3 });
			// Chapter 1 totals the stars of normal stages 1 and 15 (3 + 2 = 5). Stage 16 counts
			// toward chapter 2, and the bonus-stage record adds to neither chapter.
			Assert.Equal(5, Player.GetChapterTotalStar(1));
			Assert.Equal(1, Player.GetChapterTotalStar(2));

			stageMap.SetFirstClearLoad(true, true);
			Assert.True(stageMap.IsOpenBonusStageNow);
			// IsFirstClearLoad returns true once and then false, so reading it uses up the flag.
			Assert.True(stageMap.IsFirstClearLoad());
			Assert.False(stageMap.IsFirstClearLoad());
		}

		[Fact]
		public void Sound_MusicAndEffectsSettingsAreKeptInPlayerPrefs()
		{
			// This is set before the manager is created so that it reads the stored FX setting;
			// BGM has no stored value and comes up on.
			PlayerPrefs.SetInt("SoundFXOn", 0);
			SoundManager sound = TMonoSingleton<SoundManager>.Create();
			Assert.True(sound.IsBGMOn());
			Assert.False(sound.IsFXOn());

			sound.SetBGM(false);
			sound.SetFX(true);
			Assert.Equal(0, PlayerPrefs.GetInt("SoundBGMOn", 1));
			Assert.Equal(1, PlayerPrefs.GetInt("SoundFXOn", 0));
			Assert.False(sound.IsBGMOn());
			Assert.True(sound.IsFXOn());

			sound.PlayBGM(SoundType.BGMMap);
			sound.PlayFX(SoundType.UIButtonTouched);
		}
	}
}
