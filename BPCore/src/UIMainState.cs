/*
 * Runs the main lobby screen: a slide-in side panel with five tabs (mail, world map, daily
 * missions, achievements, medal ranking), the left-hand shortcut buttons with their alarm badges,
 * and the central stage map. Initialize finds child objects by hierarchy path and builds the world
 * map items, user icons, mission, achievement and ranking lists. Open recomputes, on each call,
 * which attendance, event, ranking, cross and treasure-chest buttons appear. Every tab click goes
 * through triggerOnAni, which keeps m_currentToggleOnType as the record of the open panel and
 * plays the open or close animation. Mail comes in through SetMailDataList and is split into
 * friend and present lists, and each change to those lists passes through UpdateMailState so the
 * counters and the RefreshButtons badges stay in step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using TMPro;
using System;
using System.Collections;
using PelbeLor.Library;
using BPCore.Data.Set;
using BPCore.Logic;
using BPProtocol;
using System.Linq;

public class UIMainState : UIBase
{
	/// <summary>
	/// Animator on the SidePanel child. The trigger and state names below open and close the side
	/// panel, and its current state decides whether Back may close the panel.
	/// </summary>
	private Animator m_animator; // 애니메이션을 사용하고 있는 컴포넌트
	/// <summary>
	/// Set only when a tab is opened from the fully closed state; switching between open tabs does
	/// not fire it again.
	/// </summary>
	private const string m_appearTrigger = "AppearSide";
	/// <summary>
	/// State played to close the panel; triggerOnAni waits for it to end before hiding the panels
	/// and re-enabling touch.
	/// </summary>
	private const string m_disappearAniStr = "SidePanel_DisAppear";
	/// <summary>
	/// Idle state after the panel has opened. OnBackPressed closes the panel only while layer 0 is
	/// in this state.
	/// </summary>
	private const string m_sideIdleAniStr = "SidePanel_Appear_Idle";
	private static readonly int m_kWorldMapLoadingStart = Animator.StringToHash ("WorldMapLoadingStart");
	private static readonly int m_kWorldMapLoadingEnd = Animator.StringToHash ("WorldMapLoadingEnd");

	/// <summary>
	/// kInvaild means no side panel is open. triggerOnAni treats any other value as the tab
	/// currently shown.
	/// </summary>
	private enum ToggleType{ // 토글버튼 Enum 타입.
		kInvaild = 0, // 디폴트값.
		kMail, // 메일.
		kWorldMap, // 월드맵.
		kDailyMission, // 일일업적
		kAchievement, // 도전 업적
		kMedalRank, // 랭킹.
	}

	#region UI Objecct
	// 좌측 버튼 우측 메일 패널 등 사이드패널 버튼
	private Toggle m_mailToggle; // 메일 토글
	private Toggle m_worldMapToggle; // 월드맵 토글
	private Toggle m_achievementToggle; // 업적 토글
	private Toggle m_dailyMissionToggle; // 일일업적 토글
	private Toggle m_rankToggle; // 친구랭킹 토글
	private GameObject m_mailNewObj; // 메일의 N느낌 표기 (새로운 메일이 있는지 판단)
	private GameObject m_mailPanel; // 메일 패널
	private GameObject m_worldMapPanel; // 월드맵 패널
	private GameObject m_rankPanel; // 랭킹 패널
	private GameObject m_mailBottomPanelGo;

	// 월드맵 구성요소
	private ScrollRect m_universScrollRect; // 월드맵 스크롤뷰
	private UnityEngine.RectTransform m_UniversContentTrans; // 월드맵 스크롤 컨텐츠
	private List<UIWorldMapItem> m_UIWorldMapList; // 월드맵 아이템의 리스트입니다.
	private UnityEngine.RectTransform m_IconsPivot; // 유저 아이콘 그룹
	/// <summary>
	/// Set only in Initialize and triggerOnAni. Comparing it with a clicked tab decides between
	/// opening, switching and closing.
	/// </summary>
	private ToggleType m_currentToggleOnType; // 현재 가르키고 있는 토글타입.

	[SerializeField] private UIDailyMissionPanel m_uiDailyMissionPanel;
	[SerializeField] private UIAchievementPanel m_uiAchievementPanel;

	private UIMedalRankList m_uiMedalRankList;

	// 메일 관련
	private UIMailList m_uiMailList;
	private Button m_receiveAllPostButton;
	private GameObject m_findMeButtonGo;
	private UIMailList m_uiSystemMailList;

	[SerializeField] private GameObject m_newUserAttendanceGo;
	[SerializeField] private GameObject m_eventAttendanceGo;

	private const float m_kfixedDeletaX = 137f;
	/// <summary>
	/// getIconPosition never returns a y below this, so an icon at the start of the first map is
	/// still lifted by this many units.
	/// </summary>
	private const float m_kMinWorldMapIconY = 38.8f;
	#endregion UI Objecct

	private GameObject m_noMessagePanelGo;
	private UIMainSprites m_uiMainSprites;
	/// <summary>
	/// Friend and own icons on the world map. createUserIcon adds to it, and createSideUserIcons
	/// sorts it to set the drawing order.
	/// </summary>
	private List<Transform> m_uiWorldMapUserIconList;
	#region 메일 관련
	private GameObject m_mailFriendToggleGo;
	private GameObject m_mailPresnetToggleGo;

	private TextMeshProUGUI m_textNewFriend;
	private TextMeshProUGUI m_textNewPresent;
	/// <summary>
	/// Filled by SetMailDataList: posts of type kFriend go here, all other post types go into
	/// m_uiMailPresentDataList.
	/// </summary>
	private List<BPProtocol.PostInfo> m_uiMailFriendDataList = new List<BPProtocol.PostInfo> ();
	private List<BPProtocol.PostInfo> m_uiMailPresentDataList = new List<BPProtocol.PostInfo> ();

	/// <summary>
	/// Time of the last server mail fetch. It starts at MinValue, so the first opening of the mail
	/// tab always fetches.
	/// </summary>
	private DateTime m_resetMailDateTime = DateTime.MinValue;

	/// <summary>
	/// Selected mail tab: true for friend mail, false for presents. It picks the list that is
	/// shown, the list that receive-all claims and the list whose emptiness toggles the no-message
	/// panel.
	/// </summary>
	private bool m_isActiveFriendMail = true;

	#endregion 메일 관련

	#region 알림 표시
	/// <summary>
	/// FormerlySerializedAs lets Unity load values saved under the older field name, so existing
	/// scenes keep the badge object linked after the rename.
	/// </summary>
	[FormerlySerializedAs ("m_mailNotice")]
	[SerializeField] private GameObject m_mailAlarm;

	[FormerlySerializedAs ("m_missionNotice")]
	[SerializeField] private GameObject m_missionAlarm;

	[FormerlySerializedAs ("m_achievementNotice")]
	[SerializeField] private GameObject m_achievementAlarm;

	[FormerlySerializedAs ("m_dailyNotice")]
	[SerializeField] private GameObject m_dailyAlarm;

	[FormerlySerializedAs ("m_characterNotice")]
	[SerializeField] private GameObject m_characterAlarm;

	[FormerlySerializedAs ("m_unCompleteCollectionNotice")]
	[SerializeField] private GameObject m_characterDBAlarm; // 명부 아이콘

	[FormerlySerializedAs ("m_gachaNotice")]
	[SerializeField] private GameObject m_gachaAlarm;

	[SerializeField] private GameObject m_eventMapIcon; // 이벤트 맵 아이콘

	[SerializeField] private UnityEngine.UI.Image m_eventMapImageIcon; // 이벤트 맵 아이콘의 이미지.
	#endregion 알림 표시

	// 아이폰의 경우 하단 바 맞추기
	[SerializeField] private Transform m_bottomTransform;
	[SerializeField] private Transform m_settingButtonTrsnform;
	[SerializeField] private Transform m_LeftButtonsTransform;
	[SerializeField] private GameObject m_crossButton;

	// 출석부 버튼만 한번에 처리하기 높이 조정
	[SerializeField] private GameObject[] AttendanceButtons;

	private GameObject m_rankSceneButtonGo;

	[SerializeField] private UIStageMap m_uiStageMap; // 세계 탭에서 중앙부의 월드맵.

	[SerializeField] private TextMeshProUGUI m_textSidePanelTitle; // 사이드 패널의 타이틀

	[SerializeField] private GameObject m_rankSidePanelNoFriends; // 월드랭킹 랭킹정보가 없을때
	[SerializeField] private GameObject m_treasureChestGo;

	private int prevLife;
	private int prevMinute;
	private int prevSecond;
	private bool m_isMaxLife;
	private int currentMinute;
	private int currentSecond;
	private int tempbuttonsIndex = 13;

	public UIMainSprites UIMainSprites {
		get{ return m_uiMainSprites; }
	}
	/// <summary>
	/// Every lookup goes by hierarchy path. If an object is renamed or moved, Find returns null and
	/// the chained GetComponent or gameObject access throws. The serialized fields
	/// (m_LeftButtonsTransform, m_treasureChestGo, the mission and achievement panels,
	/// m_uiStageMap) must be assigned before this runs.
	/// </summary>
	public override void Initialize ()
	{
		// 애니메이터 겟겟겟
		m_animator = transform.Find ("SidePanel").GetComponent<Animator>();
		m_uiMainSprites = GetComponent<UIMainSprites> ();
		m_currentToggleOnType = ToggleType.kInvaild;

		// 메일 버튼 Toggle 컴포넌트 겟겟겟
		m_mailToggle = transform.Find ("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleMail").GetComponent<Toggle> ();
		// 월드맵 버튼 Toggle 컴포넌트 겟겟겟
		m_worldMapToggle = transform.Find ("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleWorldMap").GetComponent<Toggle> ();
		// 업적 버튼 Toggle 컴포넌트 겟겟겟
		m_achievementToggle = transform.Find ("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleAchievement").GetComponent<Toggle> ();
		// 미션 버튼 Toggle 컴포넌트 겟겟겟
		m_dailyMissionToggle = transform.Find ("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleMissionDaily").GetComponent<Toggle> ();
		// 랭킹 버튼 Toggle 컴포넌트 겟겟겟
		m_rankToggle = transform.Find ("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleRank").GetComponent<Toggle> ();
		// 메일 패널 겟겟겟
		m_mailPanel = transform.Find ("SidePanel/SidePanelObject/SidePanelPivot/BackPanel/MailPanel").gameObject;
		// 월드맵 패널 겟겟겟
		m_worldMapPanel = transform.Find ("SidePanel/SidePanelObject/SidePanelPivot/BackPanel/WorldMapPanel").gameObject;
		// 랭킹 패널 겟겟겟
		m_rankPanel = transform.Find ("SidePanel/SidePanelObject/SidePanelPivot/BackPanel/MedalRankPanel").gameObject;

		m_universScrollRect = m_worldMapPanel.transform.Find ("Scroll View").GetComponent<ScrollRect>(); // 세로의 월드맵
		m_UniversContentTrans = m_worldMapPanel.transform.Find ("Scroll View/Viewport/Content").GetComponent<RectTransform>(); // 월드맵 컨텐츠
		m_UIWorldMapList = new List<UIWorldMapItem> (); // 월드맵 리스트 초기화
		// The icon pivot is a child of the scroll content, so user icons scroll together with the
		// map items.
		m_IconsPivot = m_UniversContentTrans.Find ("IconsPivot").GetComponent<RectTransform>();
		m_uiMailList = m_mailPanel.GetComponent<UIMailList> ();
		m_receiveAllPostButton = m_mailPanel.transform.Find ("Bottom/Button").GetComponent<Button>();
		m_findMeButtonGo = transform.Find ("Bottom/MeButton").gameObject;
		m_noMessagePanelGo = m_mailPanel.transform.Find ("NoMessagePanel").gameObject;
		m_uiMedalRankList = m_rankPanel.transform.Find ("Scroll View").GetComponent<UIMedalRankList>(); // 랭킹 리스트 초기화
		m_mailFriendToggleGo = m_mailPanel.transform.Find ("BgGroup/friendButtons/OnButton").gameObject;
		m_mailPresnetToggleGo = m_mailPanel.transform.Find ("BgGroup/presentButtons/OnButton").gameObject;

		m_textNewFriend = m_mailPanel.transform.Find ("BgGroup/friendButtons/NewImage/Value").GetComponent<TextMeshProUGUI> ();
		m_textNewPresent = m_mailPanel.transform.Find ("BgGroup/presentButtons/NewImage/Value").GetComponent<TextMeshProUGUI> ();

		m_rankSceneButtonGo = m_LeftButtonsTransform.Find ("WeeklyRankButton").gameObject;
		m_mailBottomPanelGo = m_mailPanel.transform.Find ("Bottom").gameObject;

		// iPhoneX에서만 추가 패딩
		UIManager.Instance.CheckIphoneXTransform (m_bottomTransform);
		UIManager.Instance.CheckIphoneXTransform (m_settingButtonTrsnform, true);
		UIManager.Instance.CheckIphoneXTransform (m_LeftButtonsTransform, true);
		UIManager.Instance.CheckIphoneXTransform (m_treasureChestGo.transform, true);
		// 월드랭킹 인터페이스 설정
		m_rankSceneButtonGo.gameObject.SetActive (LogicDataManager.Instance.RankingMapDataStorage.GetSeasonData (BPCore.Data.TimeUtility.ServerBaseUtcNow) != null);

		// 출석부 데이터 업데이트
		AttendanceManager.Instance.UpdateAttendanceData ();
		m_rankSceneButtonGo.SetActive (false);
		// 세계 탭에서 보이는 스테이지 아이콘 생성
		createStageMapInfo (); // 스테이지 맵 인포 생성 (순서 : 맨 먼저 생성)

		// 업적 아이템 생성
		createMissionItems ();

		// 도전과제 생성
		createAchievementItems ();

		// 랭킹 리스트 생성
		createMedalRanks ();

		// 월드 (우측 탭 중앙부) 초기화
		m_uiStageMap.Initialize ();
	}

	public override void Dispose () {}

	/// <summary>
	/// Runs each time the screen is shown. Initialize builds the objects once, and this method
	/// re-evaluates the buttons that depend on progress, time and events. The currency bar and
	/// attendance buttons are set up before the screen becomes active.
	/// </summary>
	public override void Open () // 주요메서드. 
	{
		UICurrency uiCurrency = (UICurrency)UIManager.Instance.Open (UIType.kCurrency);
		if(uiCurrency != null)
		{
			uiCurrency.SetPanelInfo (UICurrency.alignType.kLeftTriple);
			uiCurrency.UpdateCurrency (true);
		}

		// 매번 오픈할때마다 이벤트 뱃지를 검사 후에 할당 및 버튼 출력
		initAttendanceButtons ();

		gameObject.SetActive (true);

		// A player who already has a clear record in event play always sees the event icon.
		// Otherwise the icon needs a current event map and LastClearedStage + 1 of at least 29.
		if (ClientDataManager.Instance.hasStageClearInfo (PlayType.kEvent)) {
			m_eventMapIcon.SetActive (true);
		} else {
			m_eventMapIcon.SetActive (EventStageManager.Instance.CurrentEventMapData != null && ClientDataManager.Instance.LastClearedStage + 1 >= 29 ); //이벤트 아이콘 갱신
		}
		// Same pattern for the weekly ranking button: a ranking clear record shows it. Otherwise
		// it needs a season active at server time and LastClearedStage + 1 of at least 44.
		if (ClientDataManager.Instance.hasStageClearInfo (PlayType.kRanking)) {
			m_rankSceneButtonGo.SetActive (true);
		} else {
			m_rankSceneButtonGo.SetActive (LogicDataManager.Instance.RankingMapDataStorage.GetSeasonData (BPCore.Data.TimeUtility.ServerBaseUtcNow) != null && ClientDataManager.Instance.LastClearedStage + 1 >= 44); //주간 랭킹 아이콘
		}

		// Started after the buttons above have been activated, so the layout pass it waits for
		// includes them.
		StartCoroutine (leftButtonLayoutDisable ());
		// 갱신
		RefreshButtons ();

		// 크로스 프로모션 턴오프 인자가 없거나 0일시 개별적으로 작동, 그 외에는 비활성화
		if (PlayerPrefs.GetInt(kCrossEventEnd, 0) == 0)
		{
			m_crossButton.SetActive (EventPopupManager.Instance.IsTypePopupAvailable (EventPopupType.kCross) && AttendanceManager.Instance.IsCrossAttendaceEventIconShow ());
		}
		else
		{
			m_crossButton.SetActive (false);
		}

		initTreasureChest ();
	}

	/// <summary>
	/// Waits one frame so the VerticalLayoutGroup can position the left buttons activated during
	/// Open, then disables it. Buttons shown or hidden later keep their positions and the column
	/// does not reflow.
	/// </summary>
	private IEnumerator leftButtonLayoutDisable() {
		yield return null;

		m_LeftButtonsTransform.GetComponent<VerticalLayoutGroup> ().enabled = false;
	}

	/// <summary>
	/// Closes any open tab with isSkipAnimation set. Coroutines stop when their GameObject is
	/// deactivated, so the animated close, whose end callback re-enables touch, could not finish
	/// here.
	/// </summary>
	public override void Close()
	{
		OnClickCancel(true);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// True only while animator layer 0 is in the side panel's idle state, which means the open
	/// animation has finished and no close is playing.
	/// </summary>
	private bool isCloseAbleSidePanel() {
		bool EngineObject = true;
		return EngineObject == m_animator.GetCurrentAnimatorStateInfo (0).IsName (m_sideIdleAniStr);
	}

	/// <summary>
	/// With a tab open, Back closes it only when the panel is idle, so presses during an animation
	/// do nothing. With nothing open it shows a quit confirmation: OK quits the application and
	/// cancel closes the popup. Always returns true.
	/// </summary>
	public override bool OnBackPressed()
	{
		if(m_currentToggleOnType != ToggleType.kInvaild)
		{
			if(isCloseAbleSidePanel()){
				OnClickCancel();
			}
		}
		else
		{
			UIMessagePopUp newUIMsgPopup = (UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp);
			if (newUIMsgPopup != null)
			{
				newUIMsgPopup.SetMassegePopUp (BPMessageType.kOk, LogicDataManager.Instance.StringBagStorage.GetString ("uipausepopup.quit"),
					LogicDataManager.Instance.StringBagStorage.GetString ("uipausepopup.message"), LogicDataManager.Instance.StringBagStorage.GetString ("uipausepopup.quit"), null, null, false,
					() => { Application.Quit (); },
					() => { UIManager.Instance.CloseLastPopUp (); }, xType : MessageXButtonType.kCancel);
			}
		}
		return true;
	}



	public override UIType GetUIType()
	{
		return (UIType.kMainState);
	}

	/// <summary>
	/// A null list leaves the current mail as it is. Otherwise both lists are rebuilt from scratch,
	/// so the argument must be the full post list. Example: two kFriend posts and one of another
	/// type give counters 2 and 1 through UpdateMailState.
	/// </summary>
	public void SetMailDataList(List<BPProtocol.PostInfo> postList)
	{
		if (postList != null)
		{
			m_uiMailFriendDataList.Clear ();
			m_uiMailPresentDataList.Clear ();
			for (int i = 0; i < postList.Count; i++) {
				if (postList [i].PostType == PostType.kFriend) {
					m_uiMailFriendDataList.Add (postList [i]);
				} else {
					m_uiMailPresentDataList.Add (postList [i]);
				}
			}
			UpdateMailState ();
		}
	}

	/// <summary>
	/// Skipped while MissionManager has no mission data, so calling it before missions load creates
	/// nothing.
	/// </summary>
	public void createMissionItems()
	{
		if (MissionManager.Instance.MissionItemDataList == null || MissionManager.Instance.MissionItemDataList.Count == 0)
			return;
		m_uiDailyMissionPanel.CreateMissionContent ();
	}

	public void createAchievementItems()
	{
		if (AchievementManager.Instance.AchievementItemDataList == null || AchievementManager.Instance.AchievementItemDataList.Count == 0)
			return;
		m_uiAchievementPanel.CreateAchievementContent ();
	}

	/// <summary>
	/// Passes the cleared id through (-1 by default), then recomputes the badges, since a claim can
	/// change what HasCompletedAchievement returns.
	/// </summary>
	public void UpdateAchievementItems(int clearAchievementID = -1)
	{
		if (AchievementManager.Instance.AchievementItemDataList == null || AchievementManager.Instance.AchievementItemDataList.Count == 0)
			return;

		m_uiAchievementPanel.UpdateAchievementItem (clearAchievementID);
		RefreshButtons();
	}

	/// <summary>
	/// Same as UpdateAchievementItems for the daily mission panel; the badge refresh also covers
	/// the mission alarm.
	/// </summary>
	public void UpdateMissionItems(int clearMissionID = -1)
	{
		if (MissionManager.Instance.MissionItemDataList == null || MissionManager.Instance.MissionItemDataList.Count == 0)
			return;

		m_uiDailyMissionPanel.UpdateMissionItem (clearMissionID);
		RefreshButtons();
	}

	/// <summary>
	/// Puts the player's own entry first, named by the localized "ui.me" string, then one entry per
	/// friend. The list is sorted only when a friend list exists, so without friends it holds just
	/// the player.
	/// </summary>
	public void createMedalRanks()
	{
		List<UIMedalRankData> medalDataList = new List<UIMedalRankData>();

		// 나
		medalDataList.Add(new UIMedalRankData(LogicDataManager.Instance.StringBagStorage.GetString("ui.me"), ClientDataManager.Instance.StarScore.Value, ClientDataManager.Instance.getMyTexture(),null));

		// 친구
		List<FriendInfo> friendList = ClientDataManager.Instance.GetFriendsInfoList();
		if (friendList != null)
		{
			for (int i = 0; i < friendList.Count; i++)
			{
				medalDataList.Add(new UIMedalRankData(ClientDataManager.Instance.GetFriendName(friendList[i],false), friendList[i].StarScore, ClientDataManager.Instance.GetFriendTexture(friendList[i],false), friendList[i]));
			}
			medalDataList.Sort(IsCompareMedalRank);
		}

		m_uiMedalRankList.SetScrollListData(medalDataList);
	}

	/// <summary>
	/// Higher StarScore sorts first. On equal scores the entry whose name equals the localized
	/// "ui.me" string comes first, and every other tie returns 1. A null entry or an empty name
	/// also returns -1. Example: 120 stars against 95 gives -1, so the 120-star entry is placed
	/// first.
	/// </summary>
	private int IsCompareMedalRank(UIMedalRankData dataA, UIMedalRankData dataB)
	{
		string myName = LogicDataManager.Instance.StringBagStorage.GetString("ui.me");
		if (dataA == null || dataB == null)
			return -1;
		if (String.IsNullOrEmpty(dataA.UserName) || String.IsNullOrEmpty(dataB.UserName))
			return -1;

		if (dataA.StarScore > dataB.StarScore)
			return -1;
		if (dataA.StarScore < dataB.StarScore)
			return 1;
		if (dataA.UserName.Equals(myName) && !dataB.UserName.Equals(myName))
			return -1;
		return 1;
	}

	/// <summary>
	/// Finds the stored post by UID in the list matching its type. Counters and badges are updated
	/// only if it was found, but the row is always removed from the visible mail list.
	/// </summary>
	public void DeleteMailItem(BPProtocol.PostInfo uData)
	{
		if (uData.PostType == PostType.kFriend) {
			BPProtocol.PostInfo temp = m_uiMailFriendDataList.Find (x => x.UID == uData.UID);
			if (temp != null) {
				m_uiMailFriendDataList.Remove (temp);
				UpdateMailState ();
			}
		} else {
			BPProtocol.PostInfo temp = m_uiMailPresentDataList.Find (x => x.UID == uData.UID);
			if (temp != null) {
				m_uiMailPresentDataList.Remove (temp);
				UpdateMailState ();
			}
		}
		m_uiMailList.DeleteMailItem(uData);
	}

	/// <summary>
	/// Claims every mail on the selected tab in one server request. The loop selects which posts go
	/// out and sets two flags that decide the popups shown afterwards.
	/// </summary>
	public void OnClickReceiveAllMailItem()
	{
		bool showInventoryFullError = false;
		bool showLifeFullError = false;
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);

		List<BPProtocol.PostInfo> mailList;
		mailList = m_isActiveFriendMail ? m_uiMailFriendDataList : m_uiMailPresentDataList;
		// Running life total. It grows with each life mail, so the overflow check covers the sum
		// of all life mails in order, not each mail alone.
		int currentLife = ClientDataManager.Instance.LifeInfo.Value;
		List<string> postUIDs = new List<string>();
		List<BPProtocol.PostInfo> recevieMailDataList = new List<BPProtocol.PostInfo>();
		int remainSlotCount = ClientDataManager.Instance.GetRemainSlotCount();
		for (int i = 0; i < mailList.Count; ++i)
		{
			if (mailList[i].Reward.RewardType == RewardType.kLife)
			{
				currentLife += mailList[i].Reward.Amount;

				// Example: life 3 with a maximum of 5 and three one-heart mails gives 4, 5 and
				// then 6. The third mail exceeds the maximum, so the life-full flag is set.
				if (currentLife > LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.MaxLife)
				{
					showLifeFullError = true;
					continue;
				}
			}
            else if (mailList[i].Reward.RewardType == RewardType.kCharacterGacha)
            {
                // Each character-gacha mail uses one free slot. Once the slots run out, the
                // remaining gacha mails are held back and the slot-lack flag is set, while other
                // mails are still claimed.
                if (remainSlotCount <= 0)
                {
                    showInventoryFullError = true;
                    continue;
                }
                else
                {
                    remainSlotCount--;
                }
            }

			// Posts with description type kEvent3 are never claimed here. They have already been
			// counted in the life total or slot count above.
			if (mailList [i].DescriptionType == StringType.kEvent3) {
				continue;
			}
			postUIDs.Add(mailList[i].UID);
			recevieMailDataList.Add(mailList[i]);
		}

		// Any life overflow stops the whole claim: the notice is shown and no request is sent,
		// even for mails that would fit.
		if (showLifeFullError)
        {
            UIMessagePopUp newUIMsgPopup = (UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp);
            if (newUIMsgPopup != null)
            {
                string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");	// "알림"
                string message = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.noheartleft.full");	// 받을 수 있는 최대 하트 수를 넘었습니다. 하트가 꽉찬 상태로 우편을 수령하면 사라집니다.
                string okMessage = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");			// 확인

                newUIMsgPopup.SetMassegePopUp(BPMessageType.kOk, title, message,
                    okMessage, "Cancel", "No",
                    false,
                    null,
                    null
                );
            }
            return;
        }

		// On success each sent mail is removed locally, which also updates counters and badges,
		// and then the rewards are applied. The "received" notice is left out when gacha mail was
		// held back, because the slot-lack notice replaces it.
		BPNetworkManager.Instance.SendPostReceive (postUIDs, (BPProtocol.RewardResultInfo rewards) => {
			for (int i = 0; i < recevieMailDataList.Count; ++i) DeleteMailItem(recevieMailDataList[i]);
			// Set rewards
			ClientDataManager.Instance.GiveReward (rewards);
			if (!showInventoryFullError)
			{
				UIMessagePopUp newUIMsgPopup = (UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp);
				if (newUIMsgPopup != null)
				{
					newUIMsgPopup.SetMassegePopUp (BPMessageType.kOk, LogicDataManager.Instance.StringBagStorage.GetString ("common.stage.bonus.notice"), LogicDataManager.Instance.StringBagStorage.GetString ("ui.mail.receive"),
						LogicDataManager.Instance.StringBagStorage.GetString ("common.ui.ok"), "Cancel", "No", false
					);
				}
			}
			RefreshButtons();
		}, (string resultMessage, string errorType) => {
			UIManager.Instance.OpenErrorMessage (resultMessage, errorType);
		});

		// This notice opens right after the request is sent, before the reply arrives.
		if (showInventoryFullError)
		{
			UIMessagePopUp newUIMsgPopup = (UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp);
			if (newUIMsgPopup != null)
			{
				string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");	// "알림"
				string message = LogicDataManager.Instance.StringBagStorage.GetString("character.ui.slot.lack");
				string okMessage = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");			// 확인

				newUIMsgPopup.SetMassegePopUp(BPMessageType.kOk, title, message,
					okMessage, "Cancel", "No",
					true,
					() =>
					{
					}
				);
			}
		}
	}

	/// <summary>
	/// 메일 버튼에 표시되는 뉴 이미지 표시 유무를 결정수
	/// </summary>
	public void UpdateMailState(bool isDelete = false)
	{
		// The no-message panel and the receive-all bar follow only the selected tab. Both counter
		// badges are always updated and hidden at zero. Example: 0 friend and 2 present mails on
		// the friend tab show the no-message panel and a present badge of 2.
		if (m_isActiveFriendMail) {
			m_noMessagePanelGo.gameObject.SetActive (m_uiMailFriendDataList.Count == 0);
			m_mailBottomPanelGo.gameObject.SetActive (m_uiMailFriendDataList.Count == 0 ? false : true);
		} else {
			m_noMessagePanelGo.gameObject.SetActive (m_uiMailPresentDataList.Count == 0);
			m_mailBottomPanelGo.gameObject.SetActive (m_uiMailPresentDataList.Count == 0 ? false : true);
		}
		m_textNewFriend.text = m_uiMailFriendDataList.Count.ToString();
		m_textNewPresent.text = m_uiMailPresentDataList.Count.ToString();

		m_textNewFriend.transform.parent.gameObject.SetActive(m_uiMailFriendDataList.Count == 0 ? false : true);
		m_textNewPresent.transform.parent.gameObject.SetActive(m_uiMailPresentDataList.Count == 0 ? false : true);

		RefreshButtons();
	}

	/// <summary>
	/// With isOpen, opening on an empty friend tab while presents exist switches to the present tab
	/// instead. OnClickSideMailToggleButton calls back here without isOpen, so the switch happens
	/// once and the list is then filled.
	/// </summary>
	private void updateMailItem(bool isOpen = false)
	{
		if (isOpen && m_isActiveFriendMail && m_uiMailFriendDataList.Count == 0 && m_uiMailPresentDataList.Count > 0) {
			OnClickSideMailToggleButton (false);
			return;
		}
		
		m_uiMailList.UpdateMailItem (m_isActiveFriendMail ? m_uiMailFriendDataList : m_uiMailPresentDataList,m_isActiveFriendMail);
	}


	/// <summary>
	/// Instantiates one world map item per MapMaxIndex under the scroll content, then numbers them
	/// in reverse. With three maps the first child gets 3, the next 2 and the last 1.
	/// </summary>
	private void createStageMapInfo()
	{
		for(int i=0; i<StageManager.Instance.MapMaxIndex; ++i)
		{
			GameObject gObject = UnityEngine.Object.Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/UI/UIWorldMapItem"));
			gObject.transform.SetParent(m_UniversContentTrans, false);
			UIWorldMapItem uItem = gObject.GetComponent<UIWorldMapItem>();
			m_UIWorldMapList.Add(uItem);
		}

		int totalP = m_UIWorldMapList.Count;
		foreach(UIWorldMapItem dataItem in m_UIWorldMapList)
		{
			dataItem.UpdateItemInfo(totalP);    
			--totalP;
		}

		createSideUserIcons();
		// The map items were added after the pivot. Moving the pivot to the last child draws the
		// user icons above all of them.
		m_IconsPivot.SetAsLastSibling();
	}

	/// <summary>
	/// Friend icons are placed only when a friend list exists and SPASSNSManager reports a login.
	/// Each friend's last cleared stage is clamped, then split into a map index and a stage within
	/// that map.
	/// </summary>
	private void createSideUserIcons()
	{
		m_uiWorldMapUserIconList = new List<Transform>();

		FBUserInfos userInfo;

		Texture2D tempTexture = null;
		//친구들 있을 때
		List<FriendInfo> friendsInfos = ClientDataManager.Instance.GetFriendsInfoList();
		if (friendsInfos != null && SPASSNSManager.Instance.IsLogin)
		{
			int currentStage;
			for (int i = 0; i < friendsInfos.Count; ++i)
			{
                {
                    SPASSNSManager.Instance.FriendsInfoDict.TryGetValue(friendsInfos[i].PlatformUID, out userInfo);
                    currentStage = getCurrentLastClearedStage(friendsInfos [i].LastClearStage);
                    createUserIcon(getIconPosition(currentStage / StageMapManager.kStageMaxValue, currentStage % StageMapManager.kStageMaxValue) , false, userInfo.texture);
                }
			}
		}
		// 내 아이콘 텍스처 설정
		if (SPASSNSManager.Instance.MyPicture == null)
		{
			tempTexture = SpriteManager.Instance.DefaultUserTexture;
		}
		else
		{
			tempTexture = SPASSNSManager.Instance.MyPicture;
		}

		// Sorting by y and moving each icon to the end in that order draws icons higher on the map
		// over lower ones. The player's icon is created after this, so it is last and drawn above
		// every friend icon.
		m_uiWorldMapUserIconList.Sort(
			(a, b) => {
				return a.localPosition.y.CompareTo(b.localPosition.y);
			}
		);

		for (int i = 0; i < m_uiWorldMapUserIconList.Count; ++i) {
			m_uiWorldMapUserIconList [i].SetAsLastSibling ();
		}

		int currentClearStage = getCurrentLastClearedStage (ClientDataManager.Instance.LastClearedStage);
		createUserIcon (getIconPosition (currentClearStage / StageMapManager.kStageMaxValue, currentClearStage % StageMapManager.kStageMaxValue), true, tempTexture);
	}

	/// <summary>
	/// Clamps to the range 0 to TotalStages - 1. With 500 stages, 600 becomes 499 and -1 becomes 0.
	/// </summary>
	private int getCurrentLastClearedStage (int lastClearedStage)
	{
		int currentStage = lastClearedStage;
		if (currentStage >= StageManager.Instance.TotalStages) { currentStage = StageManager.Instance.TotalStages - 1; }
		if (currentStage < 0) { currentStage = 0; }
		return currentStage;
	}

	/// <summary>
	/// Each map is 322 units tall, and the stage offset is its share of kStageMaxValue times 322.
	/// Example: map 2, stage 0 gives 644; map 0, stage 0 gives 0, which is raised to 38.8.
	/// </summary>
	private Vector2 getIconPosition(int mapIndex, int stagenum)
	{
        float y = Mathf.Max(UIMainState.m_kMinWorldMapIconY, mapIndex * 322f + ((float)stagenum / StageMapManager.kStageMaxValue) * 322f);
        return new Vector2(0f, y);
	}

	/// <summary>
	/// A null texture falls back to the default user texture. SetParent here keeps the world
	/// position, so localScale is reset to one before the anchored position is set.
	/// </summary>
	private void createUserIcon(Vector2 pos, bool isMyIcon = false, Texture2D texture = null)
	{
		if (texture == null) {
			texture = SpriteManager.Instance.DefaultUserTexture;
		}

		Vector2 _pos = pos;
		GameObject iconObject = UnityEngine.Object.Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/UI/UIWorldMapUserIcon"));
		iconObject.transform.SetParent(m_IconsPivot);
		iconObject.transform.localScale = Vector3.one;
		iconObject.transform.GetComponent<RectTransform> ().anchoredPosition = _pos;
		iconObject.GetComponent<UIWorldMapUserIcon> ().Initialize (isMyIcon, texture);
		m_uiWorldMapUserIconList.Add (iconObject.transform);
	}

	/// <summary>
	/// Each tab handler below routes its tab to triggerOnAni. Calling the handler of the tab that
	/// is already open closes the panel.
	/// </summary>
	public void OnChangeMail()
	{
		triggerOnAni(ToggleType.kMail);
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
	}

	public void OnChangeFriends()
	{
		triggerOnAni(ToggleType.kWorldMap);
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
	}

	public void OnChangeAchievement()
	{
		triggerOnAni(ToggleType.kAchievement);
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
	}

	public void OnChangeMedalRank()
	{
		triggerOnAni(ToggleType.kMedalRank);
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
	}

	public void OnChangeDailyMission()
	{
		triggerOnAni(ToggleType.kDailyMission);
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
	}

	/// <summary>
	/// Runs after the close animation or in place of it. The daily mission content is cleared only
	/// while its panel is still active, then the panel is hidden.
	/// </summary>
	private void disableAllPanel() {
		// 메일 패널 비활성화
		m_mailPanel.SetActive (false);
		// 월드맵 패널 비활성화
		m_worldMapPanel.SetActive (false);
		// 미션 패널 비활성화
		if (m_uiDailyMissionPanel.gameObject.activeSelf)
			m_uiDailyMissionPanel.RemoveAll ();
		m_uiDailyMissionPanel.gameObject.SetActive (false);
		// 업적 패널 비활성화
		m_uiAchievementPanel.gameObject.SetActive (false);
		// 랭킹 패널 비활성화
		m_rankPanel.SetActive (false);
	}

	/// <summary>
	/// Clicking the open tab closes the panel. Clicking from the closed state opens it with the
	/// appear trigger, and clicking another tab swaps content while the panel stays open. In every
	/// non-closing case all panels are hidden first and then only the chosen one is shown.
	/// </summary>
	private void triggerOnAni(ToggleType tType, bool isSkipAnimation = false) // 세부 메서드.
	{
		if(m_currentToggleOnType == tType)
		{
			SoundManager.Instance.PlayFX (SoundType.UISlideClosed);
			// 닫기 애니메이션 재생.
			if (!isSkipAnimation) {
				m_animator.Play(m_disappearAniStr);

				// Touch stays disabled for the whole close animation and is restored in the end
				// callback, together with hiding the panels.
				UIManager.Instance.TouchDisable();
				StartCoroutine(BPUtillity.ActionEndAnimation(m_animator, m_disappearAniStr, ()=>{
					disableAllPanel();
					UIManager.Instance.TouchEnable();
				}));
			} else {
				disableAllPanel();
			}

			// Cleared at once, before the animation ends, so the next tab click treats the panel
			// as closed and fires the appear trigger.
			m_currentToggleOnType = ToggleType.kInvaild;


		}
		else
		{
			if(m_currentToggleOnType == ToggleType.kInvaild)
			{
				SoundManager.Instance.PlayFX (SoundType.UISlideOpened);
				m_animator.SetTrigger(m_appearTrigger);
				m_currentToggleOnType = tType;
			}
			else
			{
				m_currentToggleOnType = tType;

			}

			// 나머지 패널 비활성화
			// 메일 패널 비활성화
			m_mailPanel.SetActive(false);
			// 월드맵 패널 비활성화
			m_worldMapPanel.SetActive(false);
			// 미션 패널 비활성화
			if (m_uiDailyMissionPanel.gameObject.activeSelf) m_uiDailyMissionPanel.RemoveAll ();
			m_uiDailyMissionPanel.gameObject.SetActive(false);
			// 랭킹 패널 비활성화
			m_rankPanel.SetActive(false);
			// 업적 패널 비활성화
			m_uiAchievementPanel.gameObject.SetActive(false);

			// 선택된 패널 활성화
			switch (tType) {
			case ToggleType.kMail:
				m_textSidePanelTitle.text = LogicDataManager.Instance.StringBagStorage.GetString ("main.ui.sidepanel.mailbox"); // '메일함'
				m_mailPanel.SetActive (true);
				// 1분후에 메일 새로고침
				if (BPCore.Data.TimeUtility.ServerBaseUtcNow > m_resetMailDateTime.AddMinutes (1)) {
					RefreshMailFromServer (() => {
						updateMailItem (true);
					});
				} else {
					UpdateMailState ();
					updateMailItem (true);
				}

				break;
			case ToggleType.kWorldMap:
				m_textSidePanelTitle.text = LogicDataManager.Instance.StringBagStorage.GetString ("main.ui.sidepanel.kittyworld"); // '고양이 월드'
				m_worldMapPanel.SetActive (true);

				// The scroll stays at the bottom below stage 30 and at the top within the last 30
				// stages. Between those, the position is interpolated. Example: 200 stages and
				// MaxPlayAbleStage 100 give (100 - 30) / (200 - 60) = 0.5.
				int limitPlayableStage = 30;

				if (ClientDataManager.Instance.MaxPlayAbleStage < limitPlayableStage) {
					m_universScrollRect.verticalNormalizedPosition = 0f;						//30스테이지 이하 플레이 할땐 스크롤뷰 최하단
				} else if (ClientDataManager.Instance.MaxPlayAbleStage > StageManager.Instance.TotalStages - limitPlayableStage) {
					m_universScrollRect.verticalNormalizedPosition = 1f;						//마지막 30스테이지 구간일 땐 스크롤뷰 최상단
				} else {
					m_universScrollRect.verticalNormalizedPosition = ((float)ClientDataManager.Instance.MaxPlayAbleStage - (float)limitPlayableStage) /
						((float)(StageManager.Instance.TotalStages - limitPlayableStage * 2));	//그 이외엔 유저의 스테이지 진행도에 따른 세로 스크롤 위치 설정
				}
				break;
			case ToggleType.kDailyMission:
				m_textSidePanelTitle.text = LogicDataManager.Instance.StringBagStorage.GetString ("main.ui.sidepanel.mission");	// '일일업적'
				openDailyMissionPanel();
				break;
			case ToggleType.kMedalRank:
				m_textSidePanelTitle.text = LogicDataManager.Instance.StringBagStorage.GetString ("main.ui.sidepanel.ranking");	// '랭킹'
				openRankPanel();
				break;
			case ToggleType.kAchievement:
				m_textSidePanelTitle.text = LogicDataManager.Instance.StringBagStorage.GetString ("main.ui.sidepanel.achievement");	// '도전과제'
				openAchievementPanel();
				break;
			}
		}
	}

	/// <summary>
	/// 서버에서 메일을 갱신.
	/// </summary>
	/// <param name="successAction">Success action.</param>
	public void RefreshMailFromServer(Action successAction = null) {
		// Stamped before the request, so the one-minute throttle counts from when the fetch
		// started. The loading overlay stays up until the reply calls back.
		m_resetMailDateTime = BPCore.Data.TimeUtility.ServerBaseUtcNow;
		UIManager.Instance.OnLoadingActive (true);
		BPNetworkManager.Instance.GetPostData (() => {
			UIManager.Instance.OnLoadingActive (false);
			UpdateMailState();
			if(successAction != null){
				successAction();
			}
		});
	}

	/// <summary>
	/// Does nothing when no tab is open. Otherwise it closes the current tab by passing its own
	/// type to triggerOnAni and switches all five toggles off, so none shows as selected.
	/// </summary>
	public void OnClickCancel(bool isSkipAnimation = false)
	{
		if(m_currentToggleOnType != ToggleType.kInvaild)
		{
			triggerOnAni(m_currentToggleOnType, isSkipAnimation);
			m_worldMapToggle.isOn = false;
			m_mailToggle.isOn = false;
			m_achievementToggle.isOn = false;
			m_rankToggle.isOn = false;
			m_dailyMissionToggle.isOn = false;
		}
	}


	/// <summary>
	/// The toggle's on state is passed inverted to SetBGM; the effects toggle below works the same
	/// way with SetFX.
	/// </summary>
	public void OnChangeBgm(bool isOn)
	{
		SoundManager.Instance.SetBGM (! isOn);
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
	}

	public void OnChangeFx(bool isOn)
	{
		SoundManager.Instance.SetFX (! isOn);
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
	}

	/// <summary>
	/// Clears the stored user data, then loads the logo scene asynchronously.
	/// </summary>
	public void OnClickReset()
	{
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
		UserManager.Instance.ResetUserData();
		Application.LoadLevelAsync("LogoScene");
	}

	/// <summary>
	/// Once server time passes MissionExpireTime, new missions are requested, and the panel is
	/// built and shown only in the success callback. Otherwise the existing missions are rebuilt
	/// and shown at once.
	/// </summary>
	private void openDailyMissionPanel ()
	{
		DateTime nowUTCDateTime = BPCore.Data.TimeUtility.ServerBaseUtcNow;
		if (nowUTCDateTime > ClientDataManager.Instance.MissionExpireTime) {
			BPNetworkManager.Instance.TryGetNewDailyMission (() => {
				m_uiDailyMissionPanel.CreateMissionContent ();
				m_uiDailyMissionPanel.gameObject.SetActive (true);
			});
		} else {
			m_uiDailyMissionPanel.CreateMissionContent ();
			RefreshButtons ();
			m_uiDailyMissionPanel.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// The panel is activated before its items are updated, then UpdateAchievementItems refreshes
	/// the badges.
	/// </summary>
	private void openAchievementPanel ()
	{
		m_uiAchievementPanel.gameObject.SetActive (true);
		UpdateAchievementItems ();
	}

	private void openRankPanel() {
		m_rankPanel.SetActive (true);
	}



	/// <summary>
	/// Recomputes every left-side alarm badge from current data and is called after mail, mission
	/// and achievement changes. isTurnOff is always true, so each isTurnOff == X test is just X.
	/// Example: the daily alarm shows when the daily reward is free or its ad can be requested.
	/// </summary>
	public void RefreshButtons() {
		bool isTurnOff = true;

		// 편지함
		if (m_uiMailFriendDataList.Count == 0 && m_uiMailPresentDataList.Count == 0) {
			m_mailAlarm.SetActive (false);
		} else {
			m_mailAlarm.SetActive (true);
		}
		// 미션
		if (HasCompletedMission ())
			m_missionAlarm.SetActive (true);
		else
			m_missionAlarm.SetActive (false);
		// 점수
		if (HasCompletedAchievement ())
			m_achievementAlarm.SetActive (true);
		else
			m_achievementAlarm.SetActive (false);
		// 무료 보상
		m_dailyAlarm.SetActive (ClientDataManager.Instance.IsDailyRewardFree() || isTurnOff == ClientDataManager.Instance.CanRequestAD (ADType.kDailyReward));
		// 뽑기 쿠폰
		m_gachaAlarm.SetActive (ClientDataManager.Instance.HasFreeGachaCoupon () || isTurnOff == ClientDataManager.Instance.CanRequestAD (ADType.kGachaTicketAd));
		// 새로 얻은 캐릭터
		m_characterAlarm.SetActive(ClientDataManager.Instance.NewGachaCharacterList.Count == 0 ? false : true);
		// 보상을 받지 않은 명부
		m_characterDBAlarm.SetActive (isTurnOff == ClientDataManager.Instance.HasCompleteButNoRewardCollection());
	}

	/// <summary>
	/// True when any mission that is not yet claimed has reached its maximum progress, or the
	/// all-clear mission has. A missing or empty list returns false before the all-clear mission is
	/// checked.
	/// </summary>
	public bool HasCompletedMission() {
		if (MissionManager.Instance.MissionItemDataList == null || MissionManager.Instance.MissionItemDataList.Count == 0)
			return false;
		
		foreach (var item in MissionManager.Instance.MissionItemDataList) {
			if (item.IsAlreadyCleared)
				continue;
			if (item.CurrentMissionProgress >= item.MaxMissionProgress)
				return true;
		}
		
		if (!MissionManager.Instance.AllClearMission.IsAlreadyCleared && MissionManager.Instance.AllClearMission.CurrentMissionProgress >= MissionManager.Instance.AllClearMission.MaxMissionProgress) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// True as soon as any achievement that is not yet claimed has reached its maximum progress; a
	/// missing or empty list gives false.
	/// </summary>
	public bool HasCompletedAchievement() {
		if (AchievementManager.Instance.AchievementItemDataList == null || AchievementManager.Instance.AchievementItemDataList.Count == 0)
			return false;
		
		foreach (var item in AchievementManager.Instance.AchievementItemDataList) {
			if (item.IsAlreadyCleared)
				continue;
			if (item.CurrentProgress >= item.MaxProgress)
				return true;
		}
		return false;
	}

	public void OnClickGacha()
	{
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
		UIManager.Instance.Open (UIType.kGachaPopup);
	}

	public void OnClickCharacterGacha()
	{
		UIManager.Instance.ShowToastMessage ("개발 중입니다.");
	}

	public void OnClickCharacterDB()
	{
		UIManager.Instance.Open (UIType.kCharacterDB);
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
	}

	public void OnClickDailyReward()
	{
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
		// Gets the existing daily reward UI with GetUI instead of opening it, then starts its
		// roulette.
		UIDailyReward dailyReward = (UIDailyReward)UIManager.Instance.GetUI (UIType.kDailyReward);
		dailyReward.InitRoulette ();
	}

	public void OnClickRequestHeart()
	{
		UIManager.Instance.ShowToastMessage ("개발 중입니다.");
	}

	public void OnClickSendHeart()
	{
		UIManager.Instance.ShowToastMessage ("개발 중입니다.");
	}

	public void OnClickFacebookButton()
	{
		UIManager.Instance.ShowToastMessage ("개발 중입니다.");
	}

	public void OnClickShop() {
		SoundManager.Instance.PlayFX (SoundType.UIButtonTouched);
		// Opens the shop on its cash tab.
		var shopPopup = (UIShopPopup)UIManager.Instance.Open(UIType.kShopPopup);
		shopPopup.OpenOrderToggle (CurrencyType.kCash);
	}

	public void OnClickMe() {
		// Scrolls the central stage map to the highest unlocked chapter.
		m_uiStageMap.SetStageMap (ClientDataManager.Instance.MaxUnlockChapter);
	}

	/// <summary>
	/// Chooses the developer page by the running platform: iPhone gets one address and every other
	/// platform the second.
	/// </summary>
	public void OnClickMore() {
		string url = Application.platform == RuntimePlatform.IPhonePlayer
			? "https://apps.example/developer/ios"
			: "https://apps.example/developer/android";
		Application.OpenURL (url);
	}

	/// <summary>
	/// SetActive is called only when the state actually changes.
	/// </summary>
	public void SetActiveFindMe(bool isActive) {
		if (m_findMeButtonGo.activeSelf != isActive) {
			m_findMeButtonGo.SetActive (isActive);
		}
	}

	public void OnClickSetting()
	{
		SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
		UIManager.Instance.Open(UIType.kSetting);
	}

	public void OnClickCharacterScene()
	{
		SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
		UIManager.Instance.Open (UIType.kCharacterSelect);
	}

	public void WorldMapMove(int chapter) {
		m_uiStageMap.SetStageMap (chapter);
	}

	/// <summary>
	/// A repeat click on the selected tab only plays the sound. Otherwise it switches the selected
	/// list, swaps the two "on" images and refreshes the shown list and counters.
	/// </summary>
	public void OnClickSideMailToggleButton(bool isFriend)
	{
		SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
		if (m_isActiveFriendMail == isFriend) {
			return;
		}
		m_isActiveFriendMail = isFriend;
		m_mailFriendToggleGo.gameObject.SetActive (isFriend);
		m_mailPresnetToggleGo.gameObject.SetActive (!isFriend);
		updateMailItem ();
		UpdateMailState ();
	}

	public void OnClickCrossButton()
	{
		// Shows only the first cross-promotion popup in the list; an empty list does nothing.
		List<EventPopupData> crossDataList = EventPopupManager.Instance.GetTypePopupList (EventPopupType.kCross);
		if (crossDataList.Count > 0)
		{
			EventPopupManager.Instance.ShowTypePopup (crossDataList [0]);
		}
	}

	// 이벤트 스테이지 씬으로 이동
	public void OnClickEventStageScene()
	{
		// 이벤트 스테이지 데이터 갱신 ( 이벤트 스테이지 진행시 오픈 할때마다 갱신 )
		EventStageManager.Instance.UpdateCurrentEventStageNewData ();
		// The icon is re-evaluated after the data refresh. When there is no event map it is hidden
		// and the scene does not change.
		m_eventMapIcon.SetActive (EventStageManager.Instance.CurrentEventMapData != null);
		if (EventStageManager.Instance.CurrentEventMapData != null)
		{
			ClientDataManager.Instance.IsMaxEventStageCleared = false;
			SceneManager.Instance.ChangeScene(SceneType.kEventStage);
		}
	}

	public void OnClickWeeklyRank()
	{
        // With no season active at server time, the button is hidden instead. With a season, the
        // scene changes only after the ranking data has loaded.
        var season = LogicDataManager.Instance.RankingMapDataStorage.GetSeasonData(BPCore.Data.TimeUtility.ServerBaseUtcNow);
        if (season != null)
        {
            SoundManager.Instance.PlayFX(SoundType.UIButtonTouched);
            BPNetworkManager.Instance.GetRankingMapData(() => {
                SceneManager.Instance.ChangeScene(SceneType.kWeelkyRank);
            });
        }
        else
        {
            m_rankSceneButtonGo.gameObject.SetActive(false);
        }
	}

	public void OnClickEventMapButton()
	{
	}

	public void OnClickInviteEventButton()
	{
	}

	// 출석부
	/// <summary>
	/// 출석부 버튼 터치시 이벤트리스너
	/// </summary>
	public void OnClickAttendance(int index) {
		// The button index is cast directly to AttendanceType, so each button's index must match
		// its enum value. No data means no popup.
		AttendanceData dummyAttendance = AttendanceManager.Instance.GetTypeAttendanceData ((AttendanceType)index);
		if (dummyAttendance != null)
		{
			AttendanceManager.Instance.ShowAttendancePopup (dummyAttendance);
		}
	}

	// 출석부 버튼 활성화
	private void initAttendanceButtons () {
		// All buttons are hidden first, so on each Open only the types in the current attendance
		// list show again.
		AttendanceManager.Instance.UpdateAttendanceData ();
		for (int i = 0; i < AttendanceButtons.Length; ++i) {
			AttendanceButtons [i].SetActive (false);
		}

		for (int i = 0; i < AttendanceManager.Instance.CurrentAttendanceList.Count; ++i) {
			var type = AttendanceManager.Instance.CurrentAttendanceList [i].type;
			switch (type) {
				case AttendanceType.kNewUser: {
					AttendanceButtons [0].SetActive (true);
					break;
				}
				case AttendanceType.kNormal: {
					AttendanceButtons [1].SetActive (true);
					break;
				}
				case AttendanceType.kEvent: {
					AttendanceButtons [2].SetActive (true);
					break;
				}
				default:
					break;
			}
		}
	}

	/// <summary>
	/// The chest needs a treasure-box ad that can still be requested. It is then enabled by
	/// IsTreasureBoxEnabled, or once adTreasureChestInappDays have passed since JoinDate with no
	/// in-app purchases at all. Finally a cooldown since the last watched ad must have passed.
	/// </summary>
	private void initTreasureChest()
	{
		if (!ClientDataManager.Instance.CanRequestAD(ADType.kTreasureBoxAd))
		{
			m_treasureChestGo.SetActive(false);
			return;
		}
		bool canTreasureAd = ClientDataManager.Instance.IsTreasureBoxEnabled();
		if (!canTreasureAd)
		{
			// 설치 이후 일정 기간 경과
			if (ClientDataManager.Instance.JoinDate.AddDays(ClientDataManager.Instance.adTreasureChestInappDays) < BPCore.Data.TimeUtility.ServerBaseUtcNow)
			{
				// 설치 이후 인앱 구입하기 전
				if (ClientDataManager.Instance.IAPCountInfos.TrueForAll(x => { return x.Count == 0; }))
				{
					canTreasureAd = true;
				}
			}
		}
		if (canTreasureAd)
		{
			string key = AdTreasureBoxKey;
			var dummy = DateTime.MinValue;
			long dummyTicks = 0;
			// A missing key yields MinValue ticks, and a string that fails to parse leaves 0; both
			// count as never watched. Example: LifeRefreshMinute 30 and a watch 20 minutes ago
			// keep the chest hidden, while 31 minutes ago shows it.
			Int64.TryParse(PlayerPrefs.GetString(key, dummy.Ticks.ToString()), out dummyTicks);
			canTreasureAd = new DateTime(dummyTicks).AddMinutes(LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.LifeRefreshMinute) < BPCore.Data.TimeUtility.ServerBaseUtcNow;
		}
		m_treasureChestGo.SetActive(canTreasureAd);
	}

	private const string AdTreasureBoxKey = "AdTreasureBoxKey";
	/// <summary>
	/// After the rewarded video finishes, the server is asked to grant the reward. On success the
	/// request is recorded, the reward is applied, the chest is hidden, and the server time is
	/// saved as the cooldown start that initTreasureChest reads.
	/// </summary>
	public void OnClickADTreasureBox()
	{
		ADManager.Instance.ShowRewardBasedVideoAd("TreasureBox",
			() => {
				BPNetworkManager.Instance.SendRequestAD(ADType.kTreasureBoxAd, (requestResult) =>{
					ClientDataManager.Instance.AddAdRequestInfo (ADType.kTreasureBoxAd);
					ClientDataManager.Instance.GiveReward(requestResult.RewardResult);
					m_treasureChestGo.SetActive(false);
					PlayerPrefs.SetString(AdTreasureBoxKey, BPCore.Data.TimeUtility.ServerBaseUtcNow.Ticks.ToString());
					PlayerPrefs.Save();
				}, (errorType) =>{
					UIManager.Instance.OpenErrorMessage(errorType.ToString(), errorType.ToString());
				});
			}
			);
	}

    /// <summary>
    /// PlayerPrefs key read by Open: a missing key or 0 lets the cross button follow event
    /// availability, and any other value hides it.
    /// </summary>
    public const string kCrossEventEnd = "CorssEventEnd";
}
