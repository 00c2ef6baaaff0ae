/*
 * Runs the stage map screen, which shows chapters of kStageMaxValue stages each on a pool of three
 * StageMap panels under one pivot that is shifted horizontally by whole screen widths.
 * InitStageMap is the entry point: it builds the friend and stage reward icon dictionaries, works
 * out the chapter from the last cleared stage, and then picks one way to land the player's marker
 * (static, tweened from the previous stage, or the full next-chapter warp sequence). SetStageMap
 * resets the pool around a chapter, and TranslateEnd rotates it by one chapter. Icons are created
 * hidden and appear only when UpdateFirendIcons or UpdateStageRewardIcon places them at a stage
 * position. Initialize must run before GetMapIconSprite, because it fills the sprite lookup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BPProtocol;
using UnityEngine.UI;
using BPCore.Logic;
using Facebook.Unity;
using BPUnity;
using Cyan;
using BPClient.Logic;
using BPClient.UIController;
using Definitions;
using Spocky.Cutscenes;
using BPClient.Scene;
using BPClient.Logic.BuildData;
using BPServer.GMController;
using AppsFlyerSDK;
using PelbeLor.Managing;
using BPClient.Protocols;
using BPClient.Communication;
using PelbeLor.Library;
using PelbeLor.Ext.UI;
using PelbeLor.Ext;
using PelbeLor.Ext.Scene;
using DG.Tweening;

public class UIStageMap : UIBase
{
	#region PRIVATES

	[SerializeField]
	StageMap[]          m_stageMaps;
	[SerializeField]
	Transform           m_stageMapPivot;
	[SerializeField]
	Sprite[]            m_chapterBgSprites;

	[SerializeField]
	Transform             m_myIconTrasform;
	[SerializeField]
	GameObject[]          m_myIconAniGos;
	[SerializeField]
	UIMainInputEvents     m_uiMainInputEvent;
	[SerializeField]
	CanvasGroup           m_myIconCanvasGroup;

	/// <summary>
	/// PlayerPrefs key prefix; a chapter number is appended, and a stored value of 1 means that
	/// chapter's opening sequence has already played.
	/// </summary>
	const	string			m_kChapterOpenAniKey	= "m_kChapterOpenAniKey";

	/// <summary>
	/// Indexes into m_myIconAniGos; startNextChapterAnimation uses kWarp and kLanding, and the
	/// other paths switch on kNormal.
	/// </summary>
	enum MyIconEffect
	{
		kNormal             = 0,
		kWarp               = 1,
		kLanding            = 2
	}

	/// <summary>
	/// One-based chapter shown in the centre; SetStageMap sets it and TranslateEnd keeps it within
	/// 1..MapMaxIndex.
	/// </summary>
	int                 m_currentChapterIndex   = 1;
	/// <summary>
	/// Pool slot (0..2) that holds the visible chapter; SetStageMap resets it to 1, the centre
	/// slot.
	/// </summary>
	int					m_currentMapArrayIndex  = 1;
	int					m_startModValue;
	const int			m_kPoolSize				= 3;

	/// <summary>
	/// Stages per chapter, so the chapter is stage/15 + 1; for example, stage 31 falls in chapter
	/// 3.
	/// </summary>
	public const int	kStageMaxValue = 15;

	/// <summary>
	/// Holds this default until SetStageMap reads slot 0's rect width.
	/// </summary>
	float				m_screenWidth			= 750;
	#endregion

	#region FRIENDS_ICON
	/// <summary>
	/// Keyed by sprite name and filled in Initialize; two sprites with the same name would make Add
	/// throw.
	/// </summary>
	Dictionary<string,Sprite> m_mapIconDict;
	[SerializeField]
	Sprite[]            m_mapIcons;
	List<MapUserCharIcon>           m_mapUserIconList;
	MapUserCharIcon     m_currentOverlapMapIserIcon;
	/// <summary>
	/// Keyed by the stage the icon stands on; friends who land on the same stage share one icon.
	/// </summary>
	Dictionary<int,MapUserCharIcon> m_mapUserCharIconDict;
	/// <summary>
	/// Keyed by the stage after the reward stage, which is where the reward icon appears.
	/// </summary>
	Dictionary<int,MapStageRewardIcon> m_mapStageRewardIconDict;
	#endregion

	[SerializeField]
	RawImage          m_myProfileImage;
	public override void Dispose()
	{

	}

	public override UIType GetUIType()
	{
		return UIType.kStageMap;
	}

	public int CurrentChapterIndex
	{
		get{return m_currentChapterIndex;}
	}

	public float ScreenWidth{get{return m_screenWidth;}}

	public override void Initialize()
	{
		m_mapIconDict	= new Dictionary<string, Sprite>();
		for(int i=0; i<m_mapIcons.Length; ++i)
		{
			m_mapIconDict.Add(m_mapIcons[i].name, m_mapIcons[i]);
		}
	}

	public override void Open()
	{
		gameObject.SetActive(true);
		StartCoroutine(setNextFrameInputAble());
	}

	public override void Close()
	{
		gameObject.SetActive(false);
		m_uiMainInputEvent.gameObject.SetActive(false);
	}

	/// <summary>
	/// Waits one frame before turning the input overlay on and moving it to this UI's sibling
	/// index, so it is not active during the frame the map opens.
	/// </summary>
	IEnumerator setNextFrameInputAble()
	{
		yield return null;
		m_uiMainInputEvent.gameObject.SetActive(true);
		m_uiMainInputEvent.transform.SetSiblingIndex(transform.GetSiblingIndex());

	}
	public void InitStageMap()
	{
		for(int i=0; i<m_myIconAniGos.Length; ++i)
		{
			m_myIconAniGos[i].SetActive(false);
		}

		m_myProfileImage.texture =  SPASSNSManager.Instance.IsLogin ?  SPASSNSManager.Instance.MyPicture : SpriteManager.Instance.DefaultUserTexture;
		InitFriendIcons();
		initStageRewardIcons();

		// Chapter that follows the last cleared stage: 29 gives 2, and 30 gives 3. When the last
		// clear ends a chapter, this already points at the next chapter, which is why several
		// branches use tMapArray-1.
		int tMapArray = ClientDataManager.Instance.LastClearedStage/kStageMaxValue + 1;
		// -1 means no recent play to return to; setCurrentPlayingChapter ignores values of 0 or
		// below.
		int tCurrentStageArrayIndex = -1;

		if(SceneManager.Instance.PreScene == SceneType.kGame && ClientDataManager.Instance.CurrentPlayingStage != 0)
		{
			// A bonus play uses its stage number directly as the chapter index; a normal stage 16
			// gives chapter 2.
			tCurrentStageArrayIndex = StageManager.Instance.CurrentStageType == BPProtocol.PlayType.kBonus ? StageManager.Instance.CurrentStageNum:StageManager.Instance.CurrentStageNum/kStageMaxValue+1; 

			// Stage 15 gives 15/15+1 = 2, so it is stepped back to chapter 1, the chapter that
			// contains it.
			if( StageManager.Instance.CurrentStageNum!=0 && StageManager.Instance.CurrentStageNum%kStageMaxValue == 0
				&& StageManager.Instance.CurrentStageType == BPProtocol.PlayType.kNormal)
			{
				--tCurrentStageArrayIndex;
			}
		}

		// All stages are cleared, so the map stays on the final chapter and no new chapter is
		// opened.
		if(ClientDataManager.Instance.LastClearedStage == StageManager.Instance.TotalStages)
		{
			SetStageMap(tMapArray-1);
			m_myIconTrasform.position = m_stageMaps[1].GetStageIconPos(ClientDataManager.Instance.LastClearedStage-1);
			m_myIconAniGos[(int)MyIconEffect.kNormal].SetActive(true);
			if(!StageMapManager.Instance.IsFirstClearLoad())
			{
				setCurrentPlayingChapter(tCurrentStageArrayIndex);
				StageMapManager.Instance.StartStageMapAni();
			}
		}
		else
		{
			// The last cleared stage closes a chapter.
			if(ClientDataManager.Instance.LastClearedStage%kStageMaxValue == 0 && ClientDataManager.Instance.LastClearedStage!=0)
			{
				// 방금 챕터를 깼을 때
				// 이 챕터 연출은 저장하지 않아도 새로 해야할 수 있음
				// 현재 이전 stage map 위에 클리어 보상이 있다면 있는 위치로 들어가야함
				// 해당 스테이지가 챕터의 마지막 스테이지라면 다음 챕터부터 연출 해주면 됨 (전 맵에서 항상 연출) 
				if(StageMapManager.Instance.CheckChapterUnlock(tMapArray-1))
				{ // 새로운 챕터 오픈
					string tStr	= string.Format("{0}{1}", m_kChapterOpenAniKey, tMapArray);
					// First time: the map stays on the finished chapter and the warp sequence
					// carries the marker forward. The flag is saved before the sequence starts, so
					// the sequence is not repeated on the next entry.
					if(PlayerPrefs.GetInt(tStr,0) == 0)// 이 챕터가 이번에 처음 해제되었다
					{
						SetStageMap(tMapArray-1);
						m_myIconTrasform.position = m_stageMaps[1].GetStageIconPos(ClientDataManager.Instance.LastClearedStage-1);
						PlayerPrefs.SetInt(tStr, 1);
						PlayerPrefs.Save();
						StartCoroutine(startNextChapterAnimation());
					}
					else
					{
						// The opening was already shown, so the new chapter opens directly with
						// the marker on the last cleared stage.
						SetStageMap(tMapArray);
						m_myIconTrasform.position = m_stageMaps[1].GetStageIconPos(ClientDataManager.Instance.LastClearedStage);
						m_myIconAniGos[(int)MyIconEffect.kNormal].SetActive(true);
						setCurrentPlayingChapter(tCurrentStageArrayIndex);
						StageMapManager.Instance.StartStageMapAni();
					}
				}
				else
				{ // 챕터 보상만 추가
					// The next chapter is still locked, so the map stays on the finished chapter.
					SetStageMap(tMapArray-1);
					m_myIconTrasform.position = m_stageMaps[1].GetStageIconPos(ClientDataManager.Instance.LastClearedStage-1);
					m_myIconAniGos[(int)MyIconEffect.kNormal].SetActive(true);

					if(!StageMapManager.Instance.IsFirstClearLoad())
					{
						setCurrentPlayingChapter(tCurrentStageArrayIndex);
						StageMapManager.Instance.StartStageMapAni();	
					}
					else
					{ // 새로운 게이지의 마지막을 깬 최초 실행, 다음 게이지로 넘어감
						UIManager.Instance.Open(UIType.kUnlockNextChapter);
					}
				}
			}
			else
			{ // 방금 스테이지를 깬 것이 아닌 UIGameMap으로 돌아옴
				// The last clear is mid-chapter.
				SetStageMap(tMapArray);
				// 스테이지를 깨서 이동 한 경우. 무조건 스테이지 연출 해야함
				// 이 경우, myIcon은 이동 시키는 transition만 변경
				if(StageMapManager.Instance.IsFirstClearLoad())
				{
					// The marker starts one stage back; after a 1 s delay it tweens over 0.3 s to
					// the cleared stage, and touch stays disabled from before the delay.
					m_myIconTrasform.position = m_stageMaps[1].GetStageIconPos(ClientDataManager.Instance.LastClearedStage-1);
					// 보너스 스테이지를 깼을 경우 보너스 날리기
					if(StageMapManager.Instance.IsOpenBonusStageNow == true)
						m_stageMaps[1].DisableBonusStage();

					UIManager.Instance.TouchDisable();
					StartCoroutine(BPUtillity.SleepEndEvent(()=>
						{
							m_myIconTrasform.DOMove(
										m_stageMaps[1].GetStageIconPos(ClientDataManager.Instance.LastClearedStage), 0.3f).OnComplete(()=>
								{
									StageMapManager.Instance.MyIconMoveToEnd();



									m_myIconAniGos[(int)MyIconEffect.kNormal].SetActive(true);
									return;
								});
							return;
						},1f));
				}
				else  // 예외 맵에서 바로 촐력
				{
					m_myIconTrasform.position = m_stageMaps[1].GetStageIconPos(ClientDataManager.Instance.LastClearedStage);
					m_myIconAniGos[(int)MyIconEffect.kNormal].SetActive(true);

					setCurrentPlayingChapter(tCurrentStageArrayIndex);
					StageMapManager.Instance.StartStageMapAni();
				}
			}
		}


	}
	/// <summary>
	/// Switches to the chapter of the stage just played, but only when the index is positive and a
	/// stage was played. A play below the last cleared stage always switches; a play of that stage
	/// switches only when no first-clear load is pending.
	/// </summary>
	void setCurrentPlayingChapter(int unMaxStagePlayChapterNum)
	{
		if(unMaxStagePlayChapterNum > 0
			&& StageManager.Instance.CurrentStageNum != 0)
		{
			if(StageManager.Instance.CurrentStageNum != ClientDataManager.Instance.LastClearedStage) // 이전 플레이가 맥스 스테이지 보다 작았을 경우만
				SetStageMap(unMaxStagePlayChapterNum);
			else if(!StageMapManager.Instance.IsFirstClearLoad())											// 맥스 플레이 스테이지는 카트씬 연출 하지 않았을 경우
				SetStageMap(unMaxStagePlayChapterNum);
		}
	}

	/// <summary>
	/// Warp sequence: show all slots, warp the marker out, fade it, reveal the next chapter behind
	/// a cloud, land the marker on LastClearedStage, fade it back in, then re-enable touch. The
	/// waits are fixed timings for the effect objects.
	/// </summary>
	IEnumerator startNextChapterAnimation()
	{ // 새로운 챕터 연출
		UIManager.Instance.TouchDisable();
		yield return Yielders.WaitForSeconds(0.9f);

		// 이전 챕터에서 새로운 챕터로 넘어감
		for(int i=0; i<m_stageMaps.Length; ++i)
			m_stageMaps[i].gameObject.SetActive(true);

		m_myIconAniGos[(int)MyIconEffect.kWarp].SetActive(true);

		yield return Yielders.WaitForSeconds(0.95f);

		float tLimitTime= 0.2166f;
		float tTime		= 0f;

		while(tTime < tLimitTime)
		{
			tTime					+= Time.deltaTime;
			// Linear fade from 1 to 0; at 0.108 s of 0.2166 s the alpha is 0.5.
			m_myIconCanvasGroup.alpha	= 1f - (tTime / tLimitTime);

			yield return null;
		}
		// The last frame can overshoot the limit and give a negative alpha, so the value is pinned
		// to 0.
		m_myIconCanvasGroup.alpha	= 0f;

		yield return Yielders.WaitForSeconds(1.25f);

		m_myIconAniGos[(int)MyIconEffect.kWarp].SetActive(false);

		// With the slot index at 1 from SetStageMap, this is slot 2, the next chapter; the index
		// must be below 2 here to stay inside the three-slot pool.
		m_stageMaps[m_currentMapArrayIndex+1].SetActiveCloud(true);
		m_uiMainInputEvent.MoveNextChapter();
		yield return Yielders.WaitForSeconds(0.3f);

		m_stageMaps[m_currentMapArrayIndex].PlayOpenCloudAni();
		yield return Yielders.WaitForSeconds(2.7f);

		m_myIconTrasform.position = m_stageMaps[m_currentMapArrayIndex].GetStageIconPos(ClientDataManager.Instance.LastClearedStage);
		m_myIconAniGos[(int)MyIconEffect.kLanding].SetActive(true);

		yield return Yielders.WaitForSeconds(1.166f);

		// 복귀 할 때
		tLimitTime	= 0.2333f;
		tTime		= 0f;

		while(tTime <= tLimitTime)
		{
			tTime					+= Time.deltaTime;
			// Linear fade in, the reverse of the fade above.
			m_myIconCanvasGroup.alpha	= tTime / tLimitTime;

			yield return null;
		}
		// Pinned to exactly 1 after a possible overshoot on the last frame.
		m_myIconCanvasGroup.alpha = 1f;



		yield return Yielders.WaitForSeconds(1.5f);
		m_myIconAniGos[(int)MyIconEffect.kLanding].SetActive(false);
		m_myIconAniGos[(int)MyIconEffect.kNormal].SetActive(true);
		UIManager.Instance.TouchEnable();
		yield break;
	}

	/// <summary>
	/// Also resets the reward icon dictionary, so it has to run before initStageRewardIcons, as
	/// InitStageMap does.
	/// </summary>
	public void InitFriendIcons()
	{
		m_mapUserCharIconDict	= new Dictionary<int, MapUserCharIcon>();
		m_mapStageRewardIconDict= new Dictionary<int, MapStageRewardIcon>();

		List<FriendInfo> tInfoList	=  ClientDataManager.Instance.GetFriendsInfoList();

		if(tInfoList!=null)
		{
			for(int i=0; i<tInfoList.Count; ++i)
			{
				createMapUserIcon(tInfoList[i]);
			}
		}
	}
	/// <summary>
	/// Rejects stages beyond the total and the player's own last cleared stage, plus two
	/// end-of-game cases tied to the final stage.
	/// </summary>
	bool	checkOnMapIconEable(int stageNum)
	{ // iconinforpacket에서 대충 체크하고 여기서 최종 체크함

		if(stageNum > StageManager.Instance.TotalStages)
			return false;
		if(ClientDataManager.Instance.LastClearedStage == stageNum)
			return false;

		// 게임이 끝난 상태로 .. 반창코를 항상 붙이도록 해서 막아 뒀으나 결국은 off client data에 반영 됨..
		// 실시간 친구 스탯을 추가하면 없어질 문제
		if(ClientDataManager.Instance.LastClearedStage+1 == StageManager.Instance.TotalStages &&
			stageNum == StageManager.Instance.TotalStages)
			return false;
		if(ClientDataManager.Instance.LastClearedStage == StageManager.Instance.TotalStages &&
			stageNum == StageManager.Instance.TotalStages-1)
			return false;

		return true;
	}

	void createMapUserIcon(FriendInfo info)
	{
		if(!checkOnMapIconEable(info.LastClearStage)) return;
		MapUserCharIcon tIcon;

		// The icon stands on the next stage (a friend who cleared 20 shows on 21), capped at
		// TotalStages.
		int tIconKey = info.LastClearStage+1;
		if(info.LastClearStage>=StageManager.Instance.TotalStages)
		{
			tIconKey = StageManager.Instance.TotalStages;
		}

		// Only the first friend for a stage creates the icon object; later friends call
		// SetUsercharIcon on the same icon.
		if(!m_mapUserCharIconDict.TryGetValue(tIconKey, out tIcon))
		{
			GameObject tObj		= GameObject.Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/MapUserCharIcon"));
			tObj.transform.SetParent(m_stageMapPivot);
			tObj.transform.localScale = Vector3.one;
			tObj.SetActive(false);
			tIcon				= tObj.GetComponent<MapUserCharIcon>();
			m_mapUserCharIconDict.Add(tIconKey, tIcon);
		}
		FBUserInfos tUserInfo;
		Texture2D tUserImg			= null;
		SPASSNSManager.Instance.FriendsInfoDict.TryGetValue(info.PlatformUID, out tUserInfo);
		tUserImg = tUserInfo.texture;

		tIcon.SetUsercharIcon(info, tUserImg);
	}
	void	initStageRewardIcons()
	{
		// Clears any reward left from an earlier load before deciding again.
		StageMapManager.Instance.SetShowingStageReward(null);

		// 스테이지 챕터의 Icon을 연출 해줌
		foreach(KeyValuePair<int, StageRewardData> tKeyValuePair in LogicDataManager.Instance.StageRewardDataStorage.StageRewardDataDict)
		{
			// Every upcoming reward stage with a map icon gets one. The just-cleared stage gets
			// one only when first-clear data and a normal stage reward are both present.
			if(tKeyValuePair.Key > ClientDataManager.Instance.LastClearedStage
				&& !string.IsNullOrEmpty(tKeyValuePair.Value.mapIcon)
			)
			{
				createStageRewardIcon(tKeyValuePair.Key, tKeyValuePair.Value);
			}	
			else if(tKeyValuePair.Key == ClientDataManager.Instance.LastClearedStage
				&& !string.IsNullOrEmpty(tKeyValuePair.Value.mapIcon))
			{// 해당 스테이지를 방금 깼을 경우, first clear 정보를 받았다면 아이콘 연출 해줌
				if(StageMapManager.Instance.IsFirstClearLoad(false) == true)
				{
					RewardResultInfo tRewardInfo = StageMapManager.Instance.GetGiveNormalStageReward();
					if(tRewardInfo != null)
					{
						StageMapManager.Instance.SetShowingStageReward(tRewardInfo);
						createStageRewardIcon(tKeyValuePair.Key, tKeyValuePair.Value);
					}
				}
			}
		}
	}

	void	createStageRewardIcon(int clearStageNum, StageRewardData sData)
	{
		// The icon sits on the following stage, so the final stage gets none; an existing icon is
		// kept unchanged.
		if(clearStageNum+1 > StageManager.Instance.TotalStages) return;
		MapStageRewardIcon tIcon;


		if(!m_mapStageRewardIconDict.TryGetValue(clearStageNum+1, out tIcon))
		{
			GameObject tObj		= GameObject.Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/MapStageRewardIcon"));
			tObj.transform.SetParent(m_stageMapPivot);
			tObj.transform.localScale = Vector3.one;
			tObj.SetActive(false);
			tIcon				= tObj.GetComponent<MapStageRewardIcon>();
			tIcon.SetRewardIconImage(sData.mapIcon);
			m_mapStageRewardIconDict.Add(clearStageNum+1, tIcon);
		}
	}

	/// <summary>
	/// stageNum is the icon key (the friend's stage); if that stage has no icon, nothing happens.
	/// </summary>
	public void UpdateFirendIcons(int stageNum, Vector3 stageTransform)
	{
		MapUserCharIcon tIcon	= null;
		if(m_mapUserCharIconDict.TryGetValue(stageNum, out tIcon))
		{
			tIcon.transform.position = stageTransform;
			tIcon.gameObject.SetActive(true);
		}
	}

	public void UpdateStageRewardIcon(int stageNum, Vector3 stageTransform)
	{
		MapStageRewardIcon tIcon	= null;
		if(m_mapStageRewardIconDict.TryGetValue(stageNum, out tIcon))
		{
			tIcon.transform.position = stageTransform;
			tIcon.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Slots 0, 1 and 2 get chapters c-1, c and c+1, and only slot 1 is left active. The pivot x is
	/// -(c-1)*width, so chapter 3 at width 750 gives -1500.
	/// </summary>
	public void SetStageMap(int chapterIndex)
	{
		m_currentMapArrayIndex	= 1;
		m_currentChapterIndex	= chapterIndex;

		m_screenWidth			= m_stageMaps[0].GetComponent<RectTransform>().rect.width;

		for(int i=-1; i<2; ++i)
		{
			m_stageMaps[i+1].SetStageMap(m_currentChapterIndex + i);
			m_stageMaps[i+1].gameObject.SetActive(i==0);
		}

		m_startModValue		= (m_currentChapterIndex -1) % m_kPoolSize;
		m_stageMapPivot.localPosition	= new Vector3((-(m_currentChapterIndex -1) * m_screenWidth), 0f, 0f);

		checkCurrentMapInMyIcon();
	}

	/// <summary>
	/// isRight steps back one chapter; otherwise it steps forward, and a step outside
	/// 1..MapMaxIndex is ignored. The slot behind the new position is reloaded with the chapter
	/// beyond it. Forward from slot 1 with chapter c: slot 0 gets c+2 and the index becomes 2.
	/// </summary>
	public void TranslateEnd(bool isRight)
	{
		int tAddIndex	=  isRight ? -1 : 1;

		if(m_currentChapterIndex + tAddIndex < 1
			|| m_currentChapterIndex + tAddIndex > StageManager.Instance.MapMaxIndex)
			return;

		m_currentChapterIndex	+= tAddIndex;

		// Adds the pool size before the modulo, so index 0 stepping forward reads slot (3-1)%3 = 2
		// instead of a negative index.
		if(m_currentMapArrayIndex - tAddIndex < 0)
			m_currentMapArrayIndex += m_kPoolSize;
		
		m_stageMaps[(m_currentMapArrayIndex-tAddIndex) % m_kPoolSize].SetStageMap(m_currentChapterIndex+tAddIndex);


		// Same wrap for stepping back from slot 0: 0 becomes 3, then (3-1)%3 = 2.
		if(m_currentMapArrayIndex + tAddIndex < 0)
			m_currentMapArrayIndex += m_kPoolSize;
		m_currentMapArrayIndex = (m_currentMapArrayIndex + tAddIndex) % m_kPoolSize;

		checkCurrentMapInMyIcon();
	}

	public Sprite GetChapterBG(int chapterIndex)
	{
		StageMapData tStageData = LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack[chapterIndex];
		// BgType 2 maps to sprite 0, and inverse maps use the block six further on; inverse BgType
		// 4 gives 8.
		int tBgIndex = (!tStageData.IsInverse)
			?           tStageData.BgType - 2
				:           tStageData.BgType - 2 + 6;
		return m_chapterBgSprites[tBgIndex];
	}

	void checkCurrentMapInMyIcon()
	{
		UIMainState tUi	    = (UIMainState)UIManager.Instance.GetUI(UIType.kMainState);
		if(tUi != null)
		{
			// The find-me control is shown whenever the viewed chapter is not the highest unlocked
			// one.
			tUi.SetActiveFindMe(!(m_currentChapterIndex == ClientDataManager.Instance.MaxUnlockChapter));
		}		
	}

	/// Sets the current  map icon.
	public void SetCurrentOpenOverlapIcon(MapUserCharIcon icon)
	{
		m_currentOverlapMapIserIcon = icon;
	}
	/// Sets the friends disable icon with EventSystem RayCast (Override go UI Button Hit ratio
	/// Current touched PointerEvent
	public bool SetFriendsDisableIcon(UnityEngine.EventSystems.BaseEventData eData)
	{
		if(m_currentOverlapMapIserIcon != null)
		{
			List<UnityEngine.EventSystems.RaycastResult> tRayList	= new List<UnityEngine.EventSystems.RaycastResult> ();
			UnityEngine.EventSystems.EventSystem.current.RaycastAll((UnityEngine.EventSystems.PointerEventData)eData, tRayList);

			if(tRayList != null)
			{
				// RaycastResult is a struct, so Find returns a default with a null gameObject when
				// nothing matches, which the next check handles.
				UnityEngine.EventSystems.RaycastResult tData	= tRayList.Find(x=>null != x.gameObject.GetComponent<MapUserIconElement>());

				if(tData.gameObject != null)
				{
					tData.gameObject.GetComponent<Button>().OnPointerClick((UnityEngine.EventSystems.PointerEventData)eData);
				}
			}

			m_currentOverlapMapIserIcon.OnDisableIcons();
			m_currentOverlapMapIserIcon = null;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Leaves only the current slot visible.
	/// </summary>
	public void DisableSideMap()
	{
		for(int i=0; i<m_stageMaps.Length; ++i)
		{
			m_stageMaps[i].gameObject.SetActive(m_currentMapArrayIndex == i);
		}
	}
	public void EnableSieMap()
	{
		for(int i=0; i<m_stageMaps.Length; ++i)
		{
			m_stageMaps[i].gameObject.SetActive(true);
		}
	}

	public void	BonusStageOpen()
	{
		m_stageMaps[1].OpenBonusStage();

	}

	public Sprite GetMapIconSprite(string iconName)
	{
		Sprite tRet	= null;
		m_mapIconDict.TryGetValue(iconName, out tRet);

		return tRet;
	}

	/// <summary>
	/// The icon is removed after it plays, so the open animation and sound run once per reward.
	/// </summary>
	public void OpenStageRewardAni()
	{
		MapStageRewardIcon tIcon	= null;
		if(m_mapStageRewardIconDict.TryGetValue(ClientDataManager.Instance.LastClearedStage+1, out tIcon))
		{
			tIcon.PlayOpenAni();

			m_mapStageRewardIconDict.Remove(ClientDataManager.Instance.LastClearedStage+1);

			SoundManager.Instance.PlayFX(SoundType.UIGachaCapsuleGen, false);
		}
	}

	public bool isCurrentActiveMap()
	{// 현재 보여지는 맵이 활성화된 맵인지 체크
		// A slot under a cloud is a chapter not yet opened.
		return (!m_stageMaps[m_currentMapArrayIndex].IsCloudActive);
	}

	public override bool OnBackPressed()
	{ // 스테이지 맵 상태에서의 뒤로가기 버튼
		return true;
	}
}
