/*
 * Chooses which special offer to present and preloads its popup. CheckShowSpecialOfferUI tries a
 * new-user offer first, falls back to a normal one, then loads the offer prefab and its background
 * texture before setting IsShowSpecialOffer. Each pick first rebuilds the shared
 * m_currentShowAbleOfferList from offers of one type that are inside their time window, past their
 * stored re-show time and accepted by CheckIAPCount. setPopupNewAvailableTime writes the per-user,
 * per-iapID PlayerPrefs timestamp that getEventPopupAvailableTime reads back.
 */
using BPCore.Logic;

using BPCore.Data;
using PelbeLor.Library;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SpecialOfferManager : TMonoSingleton<SpecialOfferManager>
{
	public bool IsShowSpecialOffer = false;
	public List<SpecialOfferData> m_currentShowAbleOfferList = new List<SpecialOfferData>();

	public const int kNewUserOfferLimitDay = 7;

	public SpecialOfferManager() { }
	public override void Destroy()
	{
	}

	public override void Initialize()
	{
	}

	public IEnumerator CheckShowSpecialOfferUI()
	{
		SpecialOfferData currentOfferData = GetCurrentShowOfferData(SpecialOfferData.OfferType.NewUser);
		if (currentOfferData == null)
		{
			currentOfferData = GetCurrentShowOfferData(SpecialOfferData.OfferType.Normal);
		}

		if (currentOfferData != null)
		{		
			// If the special offer UI is not found, preloading does nothing and the flag is still
			// set to true.
			yield return StartCoroutine(preLoadUIResource(currentOfferData));

			IsShowSpecialOffer = true;
		}
		else
		{
			IsShowSpecialOffer = false;
		}
	}

	IEnumerator preLoadUIResource(SpecialOfferData sData)
	{
		UISpecialOffer UI = (UISpecialOffer)UIManager.Instance.GetUI(UIType.kSpecialOffer);
		if (UI != null)
		{
			GameObject go = UnityEngine.Object.Instantiate(ResourceManager.Instance.Load<GameObject>(string.Format("Prefabs/UI/SpecialOffers/{0}", sData.resource)));
			UI.SetInfo(sData, go);
			UISpecialOfferPanel UIPanel = go.GetComponent<UISpecialOfferPanel>();
			string filePath = "";
			if (Application.platform == RuntimePlatform.Android)
			{
				filePath = "jar:file://" + Application.dataPath + "!/assets/BG/" + UIPanel.AssetBundleName;
			}
			else
			{
				filePath = "file://" + Path.Combine(Application.streamingAssetsPath, "BG/" + UIPanel.AssetBundleName);
			}
			WWW localFile = new WWW(filePath);
			yield return localFile;
			// The texture is looked up by the lower-cased bundle name, and Unload(false) then
			// releases the bundle while the texture already loaded stays usable by the panel.
			Texture txt = localFile.assetBundle.LoadAsset<Texture>(UIPanel.AssetBundleName.ToLower());
			UIPanel.SetInfo(sData, txt);
			localFile.assetBundle.Unload(false);
			localFile.Dispose();
			yield return null;
		}
	}
	
	private void UpdateCurrentShowAbleOfferList(SpecialOfferData.OfferType type)
	{
		m_currentShowAbleOfferList.Clear();

		foreach (var iter in LogicDataManager.Instance.SpecialOfferDataStorage.SpecialOfferDataDict)
		{
			if (iter.Value.type == (int)type &&
				TimeUtility.ServerBaseUtcNow >= iter.Value.start_time &&
				TimeUtility.ServerBaseUtcNow < iter.Value.end_time &&
				this.isSpecialOfferAvailabled(iter.Value) &&
				ClientDataManager.Instance.CheckIAPCount(iter.Value.iapID))
			{
				// Example: a user who joined at day 0 sees new-user offers until exactly day 7,
				// and they are skipped from then on.
				if (type == SpecialOfferData.OfferType.NewUser &&
					TimeUtility.ServerBaseUtcNow >= ClientDataManager.Instance.JoinDate.AddDays(kNewUserOfferLimitDay))
				{
					// 뉴유저는 가입 7일이 지나면 보여주지 않는다.
					continue;
				}

				m_currentShowAbleOfferList.Add(iter.Value);
			}
		}
	}
	
	// 상점 이외 팝업의 아이콘으로 뿌려줄 특가 상품.
	public SpecialOfferData GetCurrentShowOfferData(SpecialOfferData.OfferType type)
	{
		SpecialOfferData retVal = null;

		switch (type)
		{
			case SpecialOfferData.OfferType.Normal:
			{
				// open special offer chance
				if (RandomUtility.GenerateProbResult(LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.SpecialOfferChance, 100))
				{
					// The list is refreshed only after the chance roll succeeds; when the roll
					// fails, null is returned and the list keeps its previous content.
					UpdateCurrentShowAbleOfferList(type);

					if (m_currentShowAbleOfferList.Count > 0)
					{
						List<KeyValuePair<SpecialOfferData, int>> check = new List<KeyValuePair<SpecialOfferData, int>>(); // offer, prob
						for (int i = 0; i < m_currentShowAbleOfferList.Count; i++)
						{
							/// iapID가 14인 경우 라이프가 2개 초과일 경우 완전 패쓰!
							if (m_currentShowAbleOfferList[i].iapID == 14 && ClientDataManager.Instance.LifeInfo.Value > 2)
								continue;
							check.Add(new KeyValuePair<SpecialOfferData, int>(m_currentShowAbleOfferList[i], m_currentShowAbleOfferList[i].prob));
						}

						if (check.Count > 0)
						{
							retVal = RandomUtility.GenerateProbResult(check);
						}
					}
				}
			}
			break;

			case SpecialOfferData.OfferType.IngameOffer:
			{
				UpdateCurrentShowAbleOfferList(type);

				// order 값이 가장 높은 Offer를 안내하도록 한다.
				int latestCurrentDayDuration = 0;
				// Only an order above 0 can win, and on equal orders the first one met is kept.
				// For example, orders 3, 5, 5 select the first offer with 5, and with no positive
				// order the result is null.
				for (int i = 0;i < m_currentShowAbleOfferList.Count; i++)
				{
					if (m_currentShowAbleOfferList[i].order > latestCurrentDayDuration)
					{
						retVal = m_currentShowAbleOfferList[i];
						latestCurrentDayDuration = m_currentShowAbleOfferList[i].order;
					}
				}
			}
			break;

			case SpecialOfferData.OfferType.NewUser:
			{
				// 신규 유저(가입 1주일) 의 경우 유저당 1개의 오퍼를 제안한다.
				UpdateCurrentShowAbleOfferList(type);

				if (m_currentShowAbleOfferList.Count > 0)
				{
					retVal = m_currentShowAbleOfferList[0];
				}
			}
			break;
		}

		return retVal;	
	}

	public void setPopupNewAvailableTime(SpecialOfferData data, int hour)
	{
		DateTime restartTime = TimeUtility.ServerBaseUtcNow.AddHours(hour);

		string newKey = string.Format("specialOffer_{0}_{1}", data.iapID, ClientDataManager.Instance.UserUID);
		// Stores now plus hour as a Unix timestamp. With hour 24 the offer stays out of the list
		// for 24 hours, because availability needs the current time to be strictly later than the
		// stored time.
		PlayerPrefs.SetString(newKey, TimeUtility.GetUnixTimestamp(restartTime).ToString());
	}

	/// <summary>
	/// 특가상품 상세 팝업(UISpecialOfferPop)에서 X버튼을 누르지 않고 나갈 시
	/// 재안내 가능 시간 이후만 오퍼 제시
	/// </summary>
	private bool isSpecialOfferAvailabled(SpecialOfferData data)
	{
		return TimeUtility.ServerBaseUtcNow > this.getEventPopupAvailableTime(data);
	}

	/// <summary>
	/// 무시 했을 경우 X시간 경과 후 다시 팝업을 노출시키기 위해
	/// 몇 시간 후 알려 줄건지를 세팅
	/// </summary>
	private DateTime getEventPopupAvailableTime(SpecialOfferData data)
	{
		// 기기저장
		string key = string.Format("specialOffer_{0}_{1}", data.iapID, ClientDataManager.Instance.UserUID);
		string time = PlayerPrefs.GetString(key, string.Empty);

		long timestamp;
		if (!string.IsNullOrEmpty(time) &&
			long.TryParse(time, out timestamp))
		{
			return TimeUtility.GetTimeFromTimestamp(timestamp);
		}

		// With no stored value or a non-numeric one, two days ago is returned, so the offer counts
		// as available at once.
		return TimeUtility.ServerBaseUtcNow.AddDays(-2);
	}
}
