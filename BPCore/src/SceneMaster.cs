/*
 * Holds the per-scene setup methods that a transition overlay calls by name through SendMessage on
 * the SceneMaster object. Each method receives a callback and must call it with true and a
 * progress value before the overlay moves on to the next method. The login setup waits for server
 * status, downloads asset bundles, creates the game's singleton managers and starts login. The
 * stage, game, event-stage and rank setups set frame rate, orientation and music, then open their
 * UIs. Several of them report done before their delayed or background work finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;
using BPClient;
using BPProtocol;

public class SceneMaster : MonoBehaviour
{
	private System.Action<bool, float> RequestDungeonDatataskDone;
	/// <summary>
	/// Set by the version-check callback and never reset, so once it is true, later downloadBundle
	/// runs in this instance skip the wait.
	/// </summary>
	private bool m_assetBundleVersionChecked = false;

	#region scene initialize
	public void LoginSceneInitialize(System.Action<bool, float> taskDone)
	{
		StartCoroutine(InitializeLoginScene());

		// Done is reported as soon as the login coroutine starts, so the transition finishes while
		// the server check, download and manager setup are still running; that coroutine hides the
		// loading indicator itself at its end.
		taskDone(true, 1.0f);
	}

	private IEnumerator InitializeLoginScene()
	{
		TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);

		TMonoSingleton<BPNetworkManager>.Create();
		yield return StartCoroutine(CheckServerStatus());

		// Shown again because displayPopup hides the loading indicator whenever a server status
		// popup appears during the wait.
		TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);

		yield return StartCoroutine(downloadBundle());

		TMonoSingleton<SPASSNSManager>.Create();
		// Logic data loads after the bundle download and before generateIAPManager, whose product
		// list reads IAPDataStorage.
		TMonoSingleton<LogicDataManager>.Instance.LoadLogicData();
		TMonoSingleton<StageManager>.Create();
		TMonoSingleton<BonusStageManager>.Create();
		TMonoSingleton<EventStageManager>.Create();
		TMonoSingleton<ScreenManager>.Create();
		TMonoSingleton<ScreenManager>.Instance.setCheckOrientation(true);
		TMonoSingleton<SpriteManager>.Create();
		TMonoSingleton<SpriteManager>.Instance.SetSprites();
		TMonoSingleton<TileSpriteManager>.Create();
		TMonoSingleton<GameCenterManager>.Create();
		TMonoSingleton<ScoreCalculator>.Create();
		TMonoSingleton<EffectManager>.Create();
		TMonoSingleton<GameManager>.Create();
		TMonoSingleton<TileAnimatorManager>.Create();
		TMonoSingleton<LoginManager>.Create();
		TMonoSingleton<EventPopupManager>.Create();
		yield return StartCoroutine(TMonoSingleton<EventPopupManager>.Instance.LoadEventPopupData());

		// Existing mission and achievement managers are reset instead of recreated, so a return to
		// the login scene starts them over.
		if (TMonoSingleton<MissionManager>.Instance == null)
			TMonoSingleton<MissionManager>.Create();
		else
			TMonoSingleton<MissionManager>.Instance.ResetAll();

		if (TMonoSingleton<AchievementManager>.Instance == null)
			TMonoSingleton<AchievementManager>.Create();
		else
			TMonoSingleton<AchievementManager>.Instance.ResetAll();

		TMonoSingleton<TutorialMananger>.Create();
		TMonoSingleton<NoticeManager>.Create();
		TMonoSingleton<SoundManager>.Create();

		TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMTitle, false);

		generateIAPManager();

		// The login flags are cleared before the network is initialised. LoginCheck is started but
		// not awaited, so the remaining managers are created and the indicator is hidden while it
		// runs.
		TMonoSingleton<BPNetworkManager>.Instance.IsLoggedIn = false;
		TMonoSingleton<BPNetworkManager>.Instance.IsNoneServer = false;

		NetworkConfig.SetRequestUrl(true);
		TMonoSingleton<BPNetworkManager>.Instance.initNetwork();

		StartCoroutine(TMonoSingleton<LoginManager>.Instance.LoginCheck());

		TMonoSingleton<BPNotificationManager>.Create();
		TMonoSingleton<AttendanceManager>.Create();

		TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
	}

	private IEnumerator CheckServerStatus()
	{
		ServerStatus serverStatus = new ServerStatus();

		serverStatus.DisplayAlertPopup = displayPopup;
		loadSererStatus(serverStatus);

		// There are two waits: first until the status load has finished, then until play is
		// allowed and no popup is open, so an open alert holds back the rest of the login setup.
		while (!serverStatus.loaded)
		{
			yield return null;
		}

		while (!serverStatus.CanPlay() || TMonoSingleton<UIManager>.Instance.IsPopupOpened())
		{
			yield return null;
		}

		yield return null;
	}

	private void loadSererStatus(ServerStatus serverStatus)
	{
		// Whenever Load runs its callback, another Load starts on the same ServerStatus, and this
		// repeats for as long as Load keeps calling back.
		StartCoroutine(serverStatus.Load(() =>
		{
			loadSererStatus(serverStatus);
		}));
	}

	private IEnumerator downloadBundle()
	{
		AssetBundleDownLoader downloader = TMonoSingleton<AssetBundleDownLoader>.Create();
		downloader.ClearLoadedBundles();

		// The Server option uses the two configured download paths; any other option points both
		// URLs at the local bundle path.
		if (EditorSettingScript.BundleOption == EditorSettingScript.AssetBundle.Server)
		{
			downloader.SetURL(NetworkConfig.AssetBundleDownloadPath, NetworkConfig.AssetBundleDownloadSecondPath);
		}
		else
		{
			downloader.SetURL(downloader.GetLocalAssetBundlePath(), downloader.GetLocalAssetBundlePath());
		}

		yield return StartCoroutine(downloader.CheckNewVersion((bool r) =>
		{
			m_assetBundleVersionChecked = true;
		}));

		// Waits on the flag set by the CheckNewVersion callback, whatever result it carries.
		while (!m_assetBundleVersionChecked)
		{
			yield return null;
		}

		// The download runs only when bundles are in use; its progress callback is empty, so no
		// download progress is shown.
		if (AssetBundleDownLoader.UseAssetBundle)
		{
			yield return StartCoroutine(downloader.Download((AssetBundleDownLoadProgressInfo i) =>
			{
			}));
		}

		yield return null;
	}

	private void displayPopup(ServerStatus.BPMessagePopupData data)
	{
		TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);

		UIMessagePopUp popup = TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp) as UIMessagePopUp;
		// The title is always the notice string from the string bag, and cancelButtonString fills
		// two label arguments.
		popup.SetMassegePopUp(data.messageType, TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice"), data.message, data.okayButtonString, data.cancelButtonString, data.cancelButtonString, false, data.okayButtonAction, data.cancelButtonAction, null, MessageXButtonType.kCancel, false, null);
	}

	private void generateIAPManager()
	{
		TMonoSingleton<IAPManager>.Create();
		TMonoSingleton<IAPManager>.Instance.SetProducts(getPurchasingDataList());
	}

	private List<IAPManager.PurchasingData> getPurchasingDataList()
	{
		List<IAPManager.PurchasingData> purchasingDataList = new List<IAPManager.PurchasingData>();

		Dictionary<int, BPCore.Logic.IAPData> iapDataDict = TMonoSingleton<LogicDataManager>.Instance.IAPDataStorage.IAPDataDict;
		foreach (var pair in iapDataDict)
		{
			// PurchasingData is a struct, so each Add stores its own copy of temp; every entry
			// uses the google id and the Consumable type, and an empty dictionary yields an empty
			// list.
			IAPManager.PurchasingData temp;

			temp.productId = pair.Value.google;
			temp.type = UnityEngine.Purchasing.ProductType.Consumable;

			purchasingDataList.Add(temp);
		}

		return purchasingDataList;
	}


	public void StageSceneInitialize(System.Action<bool, float> taskDone)
	{
		// GetPostData gets an empty completion, so nothing here waits for its reply.
		TMonoSingleton<BPNetworkManager>.Instance.GetPostData(() => { });
		ClientDataManager.Instance.UpdateLifeSendInfo();
		TMonoSingleton<EventStageManager>.Instance.UpdateCurrentEventStageNewData();

		TMonoSingleton<QualityManager>.Instance.ApplyFramerate(Quality.Default);

		// The stage map manager is created once and re-initialised on later visits.
		if (TMonoSingleton<StageMapManager>.Instance == null)
			TMonoSingleton<StageMapManager>.Create();
		else
			TMonoSingleton<StageMapManager>.Instance.Initialize();

		ClientDataManager.Instance.UpdateUnlockChapter();
		TMonoSingleton<SpecialOfferManager>.Create();
		TMonoSingleton<WeeklyRankManager>.Create();

		TMonoSingleton<ScreenManager>.Instance.setCheckOrientation(true);

		//StageMapManager 생성하고, ChapterData 생성까지 마친 후, UI Open
		UIMainState uiMainState = (UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState);
		// Hidden here and reopened in waitForLoadStageMapRoutine only after the special offer
		// check has finished.
		uiMainState.gameObject.SetActive(false);
		TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);

		TMonoSingleton<TutorialMananger>.Instance.InitTutorialCamera();
		ClientDataManager.Instance.GiveRewardAfterSceneChange();
		// taskDone is called from the coroutine, so the overlay stays up until the offer check,
		// the map setup and the music change are done.
		StartCoroutine(waitForLoadStageMapRoutine(taskDone));
	}

	private IEnumerator waitForLoadStageMapRoutine(System.Action<bool, float> taskDone)
	{
		yield return StartCoroutine(TMonoSingleton<SpecialOfferManager>.Instance.CheckShowSpecialOfferUI());

		TMonoSingleton<UIManager>.Instance.Open(UIType.kMainState);	//상점이 떠있을 경우 상점 밑으로 들어가서 확인이 불가능하였음.
		((UIStageMap)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kStageMap)).InitStageMap();

		TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMMap);
		TMonoSingleton<SoundManager>.Instance.ChangeBGMVolume(SoundVolumeStandard.Normal);
		taskDone(true, 1.0f);
	}

	public void GameSceneInitialize(System.Action<bool, float> taskDone)
	{
		// The game scene uses the High frame rate setting, while the stage scene uses Default.
		TMonoSingleton<QualityManager>.Instance.ApplyFramerate(Quality.High);

		TMonoSingleton<ScreenManager>.Instance.setCheckOrientation(true);

		TMonoSingleton<ResourceManager>.Create();
		TMonoSingleton<SystemManager>.Create();
		TMonoSingleton<UpdateManager>.Create();
		TMonoSingleton<SceneManager>.Create();
		TMonoSingleton<StageManager>.Create();
		TMonoSingleton<UIManager>.Create();
		TMonoSingleton<LogicDataManager>.Create();
		TMonoSingleton<TutorialMananger>.Instance.InitTutorialCamera();
		TMonoSingleton<GameManager>.Instance.LoadStartStage();

		// Normal stages take their music from the chapter's map BgType: values 2 to 7 pick the
		// matching in-game track and any other value starts none, a chapter without map data falls
		// back to type 2, and non-normal play types get the bonus track.
		if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kNormal)
		{
			int chapterId = TMonoSingleton<LogicDataManager>.Instance.ChapterDataStorage.GetChapterID(TMonoSingleton<StageManager>.Instance.CurrentStageNum);
			if (TMonoSingleton<LogicDataManager>.Instance.StageMapDataStorage.StageMapDataPack.TryGetValue(chapterId, out BPClient.Logic.StageMapData stageMapData))
			{
				switch (stageMapData.BgType)
				{
					case 2:
						TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMIngameType2, false);
						break;
					case 3:
						TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMIngameType3, false);
						break;
					case 4:
						TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMIngameType4, false);
						break;
					case 5:
						TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMIngameType5, false);
						break;
					case 6:
						TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMIngameType6, false);
						break;
					case 7:
						TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMIngameType7, false);
						break;
					default:
						break;
				}
			}
			else
				TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMIngameType2);
		}
		else
			TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMIngameBonus);

		TMonoSingleton<SoundManager>.Instance.ChangeBGMVolume(SoundVolumeStandard.Normal);

		UIGame uiGame = (UIGame)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kGame);
		TMonoSingleton<UIManager>.Instance.Open(UIType.kGame);

		UIResultPopUp uiResult = (UIResultPopUp)(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kPopUpResult));
		UIStagePopUp uistagePopup = (UIStagePopUp)(TMonoSingleton<UIManager>.Instance.GetUI(UIType.kStagePopup));

		// The result and stage popups are switched on now and switched off by the callback handed
		// to SleepEndEvent with 0.1f; the start goal popup is given 1f.
		uiResult.gameObject.SetActive(true);
		uistagePopup.gameObject.SetActive(true);

		StartCoroutine(BPUtillity.SleepEndEvent(() =>
		{
			uiResult.gameObject.SetActive(false);
			uistagePopup.gameObject.SetActive(false);
		}, 0.1f));

		ClientDataManager.Instance.IsRankingUp = false;

		StartCoroutine(BPUtillity.SleepEndEvent(() =>
		{
			TMonoSingleton<UIManager>.Instance.Open(UIType.kStartGoalPopUp);
		}, 1f));

		TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
		// Done is reported at once, before the delayed popup callbacks.
		taskDone(true, 1.0f);
	}

	public void EventStageSceneInitialize(System.Action<bool, float> taskDone)
	{
		TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMMap);
		TMonoSingleton<SoundManager>.Instance.ChangeBGMVolume(SoundVolumeStandard.Normal);

		TMonoSingleton<ScreenManager>.Instance.setCheckOrientation(true);
		TMonoSingleton<TutorialMananger>.Instance.InitTutorialCamera();
		TMonoSingleton<UIManager>.Instance.Open(UIType.kEventStage);

		taskDone(true, 1.0f);
	}

	public void RankSceneInitialize(System.Action<bool, float> taskDone)
	{
		TMonoSingleton<SoundManager>.Instance.PlayBGM(SoundType.BGMMap);
		TMonoSingleton<SoundManager>.Instance.ChangeBGMVolume(SoundVolumeStandard.Normal);

		TMonoSingleton<ScreenManager>.Instance.setCheckOrientation(true);
		TMonoSingleton<TutorialMananger>.Instance.InitTutorialCamera();

		// The weekly rank and currency UIs open through a callback given 0.05f, after taskDone has
		// already been called.
		StartCoroutine(BPUtillity.SleepEndEvent(() =>
		{
			TMonoSingleton<UIManager>.Instance.Open(UIType.kWeeklyRank);
			TMonoSingleton<UIManager>.Instance.Open(UIType.kCurrency);
		}, 0.05f));

		taskDone(true, 1.0f);
	}
	#endregion
}
