/*
 * Runs the gacha popup. Opening it fills four gacha panels from the pools that are valid at the
 * server's current time. GachaSuccessResult then starts one of two coroutines: a single reveal, or
 * a sequence of reveals that pauses after each character until a button handler clears
 * isWaitForInput. Each reveal turns on a start effect chosen by gacha type and grade and waits for
 * it to finish. It then fills the shared result panel with the character's type icon, stars,
 * prefab, name, bonus and skill. The coroutines and the handlers share m_charcterGo,
 * m_currentGachaData and the skip fields, and the multi-result path ends by handing the full ID
 * list to the multi-result panel.
 */
using BPCore.Data;
using BPCore.Logic;
using BPProtocol;
using PelbeLor.Library;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIGachaPopup : UIPopupBase
{
	/// <summary>
	/// Seconds a reveal waits after turning on the normal or premium start effect before it fills
	/// the result panel.
	/// </summary>
	private const float GachaEffectTime = 4.23f;

	/// <summary>
	/// Longer wait used when the S start effect is shown, which happens for grade 5 or higher
	/// outside gacha type 101.
	/// </summary>
	private const float GachaSEffectTime = 7.22f;

	[SerializeField]
	private UIGachaPanel m_premiumPanel;

	[SerializeField]
	private UIGachaPanel m_normalPanel;

	[SerializeField]
	private UIGachaPanel m_weeklyPanel;

	[SerializeField]
	private UIGachaPanel m_eventPanel;

	[SerializeField]
	private ScrollRect m_scrollView;

	[SerializeField]
	private GameObject m_resultPanel;

	/// <summary>
	/// One animator per star. The reveals index the first cData.grade entries directly, so the list
	/// must hold at least as many entries as the highest grade revealed.
	/// </summary>
	[SerializeField]
	private List<Animator> m_resultGradeStars;

	/// <summary>
	/// Star backgrounds. The single reveal shows the first maxGrade of them, where maxGrade is the
	/// grade at the end of the character's next_grade chain.
	/// </summary>
	[SerializeField]
	private List<GameObject> m_resultGradeStarBacks;

	[SerializeField]
	private ContentSizeFitter m_gradeFitter;

	[SerializeField]
	private ContentSizeFitter m_starBackFitter;

	[SerializeField]
	private GameObject m_premiumSEffect;

	[SerializeField]
	private GameObject m_premiumEffect;

	[SerializeField]
	private GameObject m_normalEffect;

	[SerializeField]
	private Image m_typeImage;

	[SerializeField]
	private Image m_skillImage;

	[SerializeField]
	private Image m_skillImageBack;

	[SerializeField]
	private Image m_imageMoreCurrency;

	[SerializeField]
	private TextMeshProUGUI m_textCharacterName;

	[SerializeField]
	private TextMeshProUGUI m_textSkillValue;

	[SerializeField]
	private TextMeshProUGUI m_textBonusValue;

	[SerializeField]
	private GameObject m_newImageGo;

	[SerializeField]
	private Button m_oneMoreButton;

	[SerializeField]
	private TextMeshProUGUI m_textOneMoreCurrencyValue;

	[SerializeField]
	private Image m_imageTenMoreCurrency;

	[SerializeField]
	private TextMeshProUGUI m_textTenMoreCurrencyValue;

	[SerializeField]
	private Button m_couponOneMoreButton;

	[SerializeField]
	private Image m_couponOneMoreButtonCoupon;

	[SerializeField]
	private TextMeshProUGUI m_couponOneMoreButtonCount;

	[SerializeField]
	private Transform m_characterPivot;

	/// <summary>
	/// Character prefab instance under m_characterPivot. It is destroyed and replaced by each
	/// reveal, and destroyed by the OK and cancel handlers.
	/// </summary>
	private GameObject m_charcterGo;

	/// <summary>
	/// Gacha of the latest reveal. The one-more handlers read its price and send it back in the
	/// next request, so it must be set before those buttons are used.
	/// </summary>
	private GachaStockData m_currentGachaData;

	private UICurrency m_uiCurrency;

	[SerializeField]
	private GameObject m_gachaStartNormalPrefab;

	/// <summary>
	/// Created from its prefab on first use, parented under this popup and reused by later reveals;
	/// the same applies to the other two start-effect instances.
	/// </summary>
	private GameObject m_gachaStartNormalGameObject;

	[SerializeField]
	private GameObject m_gachaStartPremiumPrefab;

	private GameObject m_gachaStartPremiumGameObject;

	[SerializeField]
	private GameObject m_gachaStartSPrefab;

	private GameObject m_gachaStartSGameObject;

	[SerializeField]
	private GameObject m_buttonMoveCharacterScene;

	[SerializeField]
	private UIGachaMultiResultPanel m_multiResultPanel;

	[SerializeField]
	private GameObject m_skipButton;

	[SerializeField]
	private GameObject m_probPanel;

	[SerializeField]
	private TextMeshProUGUI m_textGrade5Prob;

	[SerializeField]
	private TextMeshProUGUI m_textGrade4Prob;

	[SerializeField]
	private TextMeshProUGUI m_textGrade3Prob;

	[SerializeField]
	private TextMeshProUGUI m_textGrade2Prob;

	[SerializeField]
	private TextMeshProUGUI m_textGrade1Prob;

	/// <summary>
	/// Set when a result contains CharacterInfo entries; Close then asks the main state UI to
	/// refresh mail from the server.
	/// </summary>
	private bool m_needRefreshMail;

	/// <summary>
	/// Grade at which the S effect is chosen; the comparisons in this class use the value 5
	/// directly.
	/// </summary>
	public const int SEffectLevel = 5;

	[SerializeField]
	private Transform m_skipTransform;

	/// <summary>
	/// Set at the start of each multi reveal and cleared by the OK, cancel and skip handlers; the
	/// multi coroutine polls it every frame to pause between characters.
	/// </summary>
	private bool isWaitForInput;

	/// <summary>
	/// Copies of the multi-result inputs, kept so that OnClickSkip can build the summary and notify
	/// the character screen after the coroutine is stopped.
	/// </summary>
	private List<Character> m_gachaResultCharacterListForSkipEvent;

	private List<CharacterInfo> m_gachaResultCharacterListInPostForSkipEvent;

	private List<int> m_gachaResultCharacterIDForSkipEvent;

	/// <summary>
	/// Handle used only by OnClickSkip. The single-result coroutine is started without being
	/// stored.
	/// </summary>
	private Coroutine m_gachaMultiCoroutine;

	public override void Dispose()
	{
	}

	public override void Initialize()
	{
		// Passes the skip button's transform to the UI manager's iPhone X layout check once, at
		// initialization.
		TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_skipTransform, true);
	}

	public override void Open()
	{
		// Resets the popup to its list state before the panels are refreshed and base.Open runs:
		// the probability, skip, result and multi-result views are all hidden.
		m_probPanel.SetActive(false);
		m_needRefreshMail = false;
		m_skipButton.SetActive(false);
		m_resultPanel.SetActive(false);
		m_multiResultPanel.gameObject.SetActive(false);
		// A ScrollRect normalizedPosition of (0, 1) is its top-left, so the list always opens
		// scrolled to the top.
		m_scrollView.normalizedPosition = new Vector2(0f, 1f);
		setGahcaPanels();
		base.Open();
		// The currency UI switches to double alignment and is placed after this popup's transform;
		// Close restores its setting.
		m_uiCurrency = (UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency);
		m_uiCurrency.SetPanelInfo(UICurrency.alignType.kDouble);
		m_uiCurrency.SetLastSibling(base.transform);
		// Touch is enabled on every open, whatever state an earlier reveal left it in.
		TMonoSingleton<UIManager>.Instance.TouchEnable();
	}

	private int GetWeeklyGachaType()
	{
		// The weekly type is 300 plus the season's bonusCharacter. For example, bonus 7 gives 307,
		// which the reveal coroutines treat as the 301–399 branch. A bonus of 0 gives 300, which
		// falls outside that branch, and having no season returns 0 to the pool lookup.
		RankingMapData seasonData = TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow);
		if (seasonData != null)
		{
			return 300 + seasonData.bonusCharacter;
		}
		return 0;
	}

	private void setGahcaPanels()
	{
		// Type 101 is looked up as the normal pool and 102 as the premium pool, both at server
		// time, the same time source used for the weekly season.
		GachaStockData normalGachaData = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetGachaDataFromPool(101, TimeUtility.ServerBaseUtcNow);
		GachaStockData premiumGachaData = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetGachaDataFromPool(102, TimeUtility.ServerBaseUtcNow);
		GachaStockData weeklyGachaData = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetGachaDataFromPool(GetWeeklyGachaType(), TimeUtility.ServerBaseUtcNow);
		GachaStockData eventGachaData = TMonoSingleton<LogicDataManager>.Instance.GachaStockDataStorage.GetEventGachaDataFromPool(TimeUtility.ServerBaseUtcNow);
		// The event panel needs both an active event pool and at least stage 11 cleared; otherwise
		// it is hidden and given no data.
		if (eventGachaData == null || ClientDataManager.Instance.LastClearedStage < 11)
		{
			m_eventPanel.gameObject.SetActive(false);
		}
		else
		{
			m_eventPanel.gameObject.SetActive(true);
			m_eventPanel.SetGachaInfo(eventGachaData, this);
		}
		m_normalPanel.SetGachaInfo(normalGachaData, this);
		m_premiumPanel.SetGachaInfo(premiumGachaData, this);
		m_weeklyPanel.SetGachaInfo(weeklyGachaData, this);
		// During the gacha tutorial at max playable stage 11 in the main scene, the weekly panel
		// is hidden after it has already been given its data.
		if (ClientDataManager.Instance.MaxPlayAbleStage == 11 && TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kMain && TMonoSingleton<TutorialMananger>.Instance.IsShowGachaTutorial)
		{
			m_weeklyPanel.gameObject.SetActive(false);
		}
		// Hidden here as well as in Open, so every panel refresh ends with the multi-result
		// summary closed.
		m_multiResultPanel.gameObject.SetActive(false);
	}

	public override void Close()
	{
		// The currency UI goes back to its previous setting when the character select screen is
		// open, which also refreshes its collection; otherwise it goes back to the base setting.
		base.Close();
		IUI iUI = TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
		if (iUI != null && iUI.IsActive())
		{
			((UICharacter)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect)).UpdateCollectCharacter();
			((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).ReturnPreSetting();
		}
		else
		{
			((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).ReturnBaseSetting();
		}
		// Uses the same tutorial condition as setGahcaPanels, plus CheckTutorial confirming the
		// close-popup step. The flag is cleared first, so the next close does not show the
		// tutorial again.
		if (ClientDataManager.Instance.MaxPlayAbleStage == 11 && TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kMain && TMonoSingleton<TutorialMananger>.Instance.IsShowGachaTutorial && TMonoSingleton<TutorialMananger>.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kCloseGachaPopup))
		{
			TMonoSingleton<TutorialMananger>.Instance.IsShowGachaTutorial = false;
			TMonoSingleton<TutorialMananger>.Instance.ShowTutorial(false);
		}
		// The popup is deactivated and ClosePopUp runs before the mail refresh and the rating
		// popup check.
		base.gameObject.SetActive(value: false);
		ClosePopUp(null);
		if (m_needRefreshMail)
		{
			UIMainState uIMainState = (UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState);
			if (uIMainState != null)
			{
				uIMainState.RefreshMailFromServer();
			}
		}
		TMonoSingleton<UIManager>.Instance.CheckRatingPopup();
	}

	public override UIType GetUIType()
	{
		return UIType.kGachaPopup;
	}

	public void GachaSuccessResult(GachaStockData gData, List<Character> resultCharacters, List<CharacterInfo> resultCharacterInfos, bool isNewCharacter)
	{
		// Any CharacterInfo result marks mail for refresh at close time.
		if (resultCharacterInfos.Count != 0)
		{
			m_needRefreshMail = true;
		}
		// The two lists are counted together. A total of exactly one plays the single reveal; any
		// other total plays the multi reveal, whose handle is stored for OnClickSkip.
		int resultCount = resultCharacters.Count + resultCharacterInfos.Count;
		if (resultCount == 1)
		{
			StartCoroutine(GachaSuccessResultCoroutine(gData, resultCharacters, resultCharacterInfos, isNewCharacter));
		}
		else
		{
			m_gachaMultiCoroutine = StartCoroutine(GachaSuccessMultiResultCoroutine(gData, resultCharacters, resultCharacterInfos));
		}
		UIMainState uIMainState = (UIMainState)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kMainState);
		// The main state buttons are refreshed only when the result is flagged as a new character.
		if (uIMainState != null && isNewCharacter)
		{
			uIMainState.RefreshButtons();
		}
		// Button states update at once, while the reveal is still playing.
		m_normalPanel.SetButtonState();
		m_premiumPanel.SetButtonState();
		m_eventPanel.SetButtonState();
	}

	private IEnumerator GachaSuccessResultCoroutine(GachaStockData gData, List<Character> characters, List<CharacterInfo> resultCharacterInfos, bool isNewCharacter)
	{
		m_currentGachaData = gData;
		// The ID comes from the first Character, else the first CharacterInfo, else stays 0. An ID
		// missing from the character table ends the coroutine before touch is disabled or any
		// effect starts.
		int characterID = 0;
		if (characters.Count != 0)
		{
			characterID = characters[0].m_id;
		}
		else if (resultCharacterInfos.Count != 0)
		{
			characterID = resultCharacterInfos[0].DataID;
		}
		if (!TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue(characterID, out var cData))
		{
			yield break;
		}
		float waitTime = GachaEffectTime;
		TMonoSingleton<UIManager>.Instance.TouchDisable();
		// Type 101 always uses the normal effect and the NormalCoupon one-more button. Types
		// 301–399 pick the S or premium effect by grade and leave the one-more buttons unchanged.
		// Any other type picks by grade and sets the button from gData.couponID. For example, type
		// 102 at grade 5 shows the S effect and waits 7.22 seconds.
		if (gData.gachaType == 101)
		{
			if (m_gachaStartNormalGameObject == null)
			{
				m_gachaStartNormalGameObject = Object.Instantiate(m_gachaStartNormalPrefab);
				m_gachaStartNormalGameObject.transform.SetParent(base.transform, worldPositionStays: false);
			}
			m_gachaStartNormalGameObject.SetActive(value: true);
			SetOneMoreButton(IngameItemType.NormalCoupon);
		}
		else if (gData.gachaType > 300 && gData.gachaType < 400)
		{
			if (cData.grade >= 5)
			{
				if (m_gachaStartSGameObject == null)
				{
					m_gachaStartSGameObject = Object.Instantiate(m_gachaStartSPrefab);
					m_gachaStartSGameObject.transform.SetParent(base.transform, worldPositionStays: false);
				}
				m_gachaStartSGameObject.SetActive(value: true);
				waitTime = GachaSEffectTime;
			}
			else
			{
				if (m_gachaStartPremiumGameObject == null)
				{
					m_gachaStartPremiumGameObject = Object.Instantiate(m_gachaStartPremiumPrefab);
					m_gachaStartPremiumGameObject.transform.SetParent(base.transform, worldPositionStays: false);
				}
				m_gachaStartPremiumGameObject.SetActive(value: true);
			}
		}
		else
		{
			if (cData.grade >= 5)
			{
				if (m_gachaStartSGameObject == null)
				{
					m_gachaStartSGameObject = Object.Instantiate(m_gachaStartSPrefab);
					m_gachaStartSGameObject.transform.SetParent(base.transform, worldPositionStays: false);
				}
				m_gachaStartSGameObject.SetActive(value: true);
				waitTime = GachaSEffectTime;
			}
			else
			{
				if (m_gachaStartPremiumGameObject == null)
				{
					m_gachaStartPremiumGameObject = Object.Instantiate(m_gachaStartPremiumPrefab);
					m_gachaStartPremiumGameObject.transform.SetParent(base.transform, worldPositionStays: false);
				}
				m_gachaStartPremiumGameObject.SetActive(value: true);
			}
			SetOneMoreButton((IngameItemType)gData.couponID);
		}
		((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).UpdateCurrency(isInit: true);
		yield return Yielders.WaitForSeconds(waitTime);
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIGachaEggDisappearCharacterPop);
		((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).SetLastSibling(base.transform);
		m_typeImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetCharacterTypeIconSprite((CharacterType)cData.type);
		CharacterData currentData = cData;
		// Follows next_grade links to the last form. For example, a grade 3 character whose next
		// form is grade 4, with next_grade 0, gives maxGrade 4: four star backs are shown while
		// only three stars light.
		int maxGrade = currentData.grade;
		while (currentData.next_grade != 0)
		{
			currentData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(currentData.next_grade);
			maxGrade = currentData.grade;
		}
		for (int i = 0; i < m_resultGradeStarBacks.Count; i++)
		{
			m_resultGradeStarBacks[i].gameObject.SetActive(i < maxGrade);
		}
		for (int j = 0; j < m_resultGradeStars.Count; j++)
		{
			m_resultGradeStars[j].gameObject.SetActive(value: false);
		}
		// Both fitters are laid out and rebuilt now, so the star rows are sized before the result
		// panel becomes visible rather than on a later layout pass.
		m_starBackFitter.SetLayoutVertical();
		m_starBackFitter.SetLayoutHorizontal();
		LayoutRebuilder.ForceRebuildLayoutImmediate(m_starBackFitter.transform as RectTransform);
		m_gradeFitter.SetLayoutVertical();
		m_gradeFitter.SetLayoutHorizontal();
		LayoutRebuilder.ForceRebuildLayoutImmediate(m_gradeFitter.transform as RectTransform);
		// The previous reveal's prefab is destroyed before the new one is created, so only one
		// character sits under the pivot.
		if (m_charcterGo != null)
		{
			Object.Destroy(m_charcterGo);
		}
		m_charcterGo = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(cData.ID);
		m_charcterGo.transform.SetParent(m_characterPivot, worldPositionStays: false);
		DragonGameObject dragonGameObject = m_charcterGo.GetComponent<DragonGameObject>();
		// Sorting order 0 on the "OverCharacterUI" layer is applied to the character's
		// DragonGameObject.
		dragonGameObject.SetSortingLayerOrder(0, "OverCharacterUI");
		m_textCharacterName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(cData.name);
		// The format string receives leader_bonus as {0} and block_bonus as {1}.
		m_textBonusValue.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.scorebonus.sum"), cData.leader_bonus, cData.block_bonus);
		// The one-more button shows the single-draw price in the gacha's currency.
		m_imageMoreCurrency.sprite = TMonoSingleton<SpriteManager>.Instance.GetCurrency((CurrencyType)gData.priceType);
		m_imageMoreCurrency.SetNativeSize();
		m_textOneMoreCurrencyValue.text = gData.priceValue.ToString();
		SkillData skillData = TMonoSingleton<LogicDataManager>.Instance.SkillDataStorage.GetSkillData(cData);
		// With no skill data, the icon uses an empty name, the background uses InvokeType.none,
		// and the text shows the uppercased "ui.skill.none" string.
		if (skillData != null)
		{
			m_skillImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(skillData.skillIcon);
			m_skillImageBack.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(skillData.invokeType);
			m_textSkillValue.text = CharacterData.GetCharacterDescription(skillData);
		}
		else
		{
			m_skillImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(string.Empty);
			m_skillImageBack.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(InvokeType.none);
			m_textSkillValue.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.skill.none").ToUpper();
		}
		// The button is shown only when a direct Character exists and the character select UI
		// exists but is inactive. The second SetActive call decides the final state: visible only
		// while the gacha tutorial is not showing.
		m_buttonMoveCharacterScene.SetActive(value: false);
		UICharacter uICharacter = (UICharacter)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
		if (characters.Count != 0 && uICharacter != null && !uICharacter.IsActive())
		{
			m_buttonMoveCharacterScene.SetActive(value: true);
			m_buttonMoveCharacterScene.SetActive(!TMonoSingleton<TutorialMananger>.Instance.IsShowGachaTutorial);
		}
		m_newImageGo.SetActive(isNewCharacter);
		m_resultPanel.SetActive(value: true);
		TurnOnEffect((CharacterGachaType)gData.gachaType, cData.grade);
		// When the character select screen is already open, it receives the new character directly
		// instead of offering the move button.
		if (uICharacter != null && uICharacter.IsActive() && characters.Count != 0)
		{
			uICharacter.OnGachaSuccess(characters[0]);
		}
		// Star timing is 0.8 s, then 0.15 s per star, then 0.4 s before idle. For example, grade 4
		// gives 0.8 + 0.6 + 0.4 = 1.8 s after the panel appears.
		yield return Yielders.WaitForSeconds(0.8f);
		for (int k = 0; k < cData.grade; k++)
		{
			m_resultGradeStars[k].gameObject.SetActive(value: true);
			yield return Yielders.WaitForSeconds(0.15f);
		}
		yield return Yielders.WaitForSeconds(0.4f);
		for (int l = 0; l < cData.grade; l++)
		{
			m_resultGradeStars[l].Play(AnimatorHash.Idle);
		}
		// Grade 4 or higher raises the rating popup chance by 100.
		if (cData.grade >= 4)
		{
			TMonoSingleton<UIManager>.Instance.RaiseRatingPopupChance(100);
		}
		// Touch is re-enabled before the optional notice, so the notice can be dismissed.
		TMonoSingleton<UIManager>.Instance.TouchEnable();
		// The notice appears only when the result includes CharacterInfo entries. It is an OK-only
		// message popup with an empty callback.
		if (resultCharacterInfos.Count <= 0)
		{
			yield break;
		}
		UIMessagePopUp uIMessagePopUp = (UIMessagePopUp)TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp, 0);
		if (!(uIMessagePopUp != null))
		{
			yield break;
		}
		string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
		string message = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("character.ui.gacha.slot.lack");
		string text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.ok");
		uIMessagePopUp.SetMassegePopUp(BPMessageType.kOk, title, message, text, "Cancel", "No", true, () => { }, null, null, MessageXButtonType.kOk, false, null);
	}

	private IEnumerator GachaSuccessMultiResultCoroutine(GachaStockData gData, List<Character> gachaResultCharacterList, List<CharacterInfo> gachaResultCharacterListInPost)
	{
		// The currency UI stays hidden for the whole sequence and is shown again by the summary
		// step or by OnClickSkip.
		m_uiCurrency.gameObject.SetActive(value: false);
		m_gachaResultCharacterListForSkipEvent = gachaResultCharacterList;
		m_gachaResultCharacterListInPostForSkipEvent = gachaResultCharacterListInPost;
		m_skipButton.SetActive(value: true);
		m_currentGachaData = gData;
		m_imageTenMoreCurrency.sprite = TMonoSingleton<SpriteManager>.Instance.GetCurrency((CurrencyType)gData.priceType);
		m_imageTenMoreCurrency.SetNativeSize();
		// The repeat button for a multi draw shows priceValueTen in the gacha's currency.
		m_textTenMoreCurrencyValue.text = gData.priceValueTen.ToString();
		List<int> gachaResultID = new List<int>();
		int highestGradeIndex = 0;
		int highestGrade = 0;
		Dictionary<int, CharacterData> resultCharacterDict = new Dictionary<int, CharacterData>();
		// Builds the reveal order with direct Characters first and CharacterInfos after, a table
		// of distinct character data, and the index of the first entry with the strictly highest
		// grade.
		for (int i = 0; i < gachaResultCharacterList.Count; i++)
		{
			CharacterData characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(gachaResultCharacterList[i].m_id);
			if (!resultCharacterDict.ContainsKey(characterData.ID))
			{
				resultCharacterDict.Add(characterData.ID, characterData);
			}
			gachaResultID.Add(gachaResultCharacterList[i].m_id);
			if (highestGrade < characterData.grade)
			{
				highestGrade = characterData.grade;
				highestGradeIndex = gachaResultID.Count - 1;
			}
		}
		for (int j = 0; j < gachaResultCharacterListInPost.Count; j++)
		{
			CharacterData postCharacterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(gachaResultCharacterListInPost[j].DataID);
			if (!resultCharacterDict.ContainsKey(postCharacterData.ID))
			{
				resultCharacterDict.Add(postCharacterData.ID, postCharacterData);
			}
			gachaResultID.Add(gachaResultCharacterListInPost[j].DataID);
			if (highestGrade < postCharacterData.grade)
			{
				highestGrade = postCharacterData.grade;
				highestGradeIndex = gachaResultID.Count - 1;
			}
		}
		// Swaps the highest-grade entry with the last one so that it is revealed last. For
		// example, grades [A3, B5, C4, D5] give index 1, because a later equal grade does not
		// replace it, and the order becomes [A, D, C, B].
		int highestCharacterID = gachaResultID[highestGradeIndex];
		int lastCharacterID = gachaResultID[gachaResultID.Count - 1];
		gachaResultID[highestGradeIndex] = lastCharacterID;
		gachaResultID[gachaResultID.Count - 1] = highestCharacterID;
		// Stored after the swap, so skipping shows the summary in the same order as the full
		// sequence.
		m_gachaResultCharacterIDForSkipEvent = gachaResultID;
		for (int count = 0; count < gachaResultID.Count; count++)
		{
			// Set before each character. Any handler that clears it during the reveal only takes
			// effect when the wait loop below checks it.
			isWaitForInput = true;
			int currentCharacterDataID = gachaResultID[count];
			// An ID without a table entry ends the whole sequence at that point.
			if (!resultCharacterDict.TryGetValue(currentCharacterDataID, out var cData))
			{
				yield break;
			}
			float waitTime = GachaEffectTime;
			TMonoSingleton<UIManager>.Instance.TouchDisable();
			// Uses the same effect choice as the single reveal, but passes isTen to hide both
			// one-more buttons; the 301–399 branch leaves them unchanged.
			if (gData.gachaType == 101)
			{
				if (m_gachaStartNormalGameObject == null)
				{
					m_gachaStartNormalGameObject = Object.Instantiate(m_gachaStartNormalPrefab);
					m_gachaStartNormalGameObject.transform.SetParent(base.transform, worldPositionStays: false);
				}
				m_gachaStartNormalGameObject.SetActive(value: true);
				SetOneMoreButton(IngameItemType.NormalCoupon, isTen: true);
			}
			else if (gData.gachaType > 300 && gData.gachaType < 400)
			{
				if (cData.grade >= 5)
				{
					if (m_gachaStartSGameObject == null)
					{
						m_gachaStartSGameObject = Object.Instantiate(m_gachaStartSPrefab);
						m_gachaStartSGameObject.transform.SetParent(base.transform, worldPositionStays: false);
					}
					m_gachaStartSGameObject.SetActive(value: true);
					waitTime = GachaSEffectTime;
				}
				else
				{
					if (m_gachaStartPremiumGameObject == null)
					{
						m_gachaStartPremiumGameObject = Object.Instantiate(m_gachaStartPremiumPrefab);
						m_gachaStartPremiumGameObject.transform.SetParent(base.transform, worldPositionStays: false);
					}
					m_gachaStartPremiumGameObject.SetActive(value: true);
				}
			}
			else
			{
				if (cData.grade >= 5)
				{
					if (m_gachaStartSGameObject == null)
					{
						m_gachaStartSGameObject = Object.Instantiate(m_gachaStartSPrefab);
						m_gachaStartSGameObject.transform.SetParent(base.transform, worldPositionStays: false);
					}
					m_gachaStartSGameObject.SetActive(value: true);
					waitTime = GachaSEffectTime;
				}
				else
				{
					if (m_gachaStartPremiumGameObject == null)
					{
						m_gachaStartPremiumGameObject = Object.Instantiate(m_gachaStartPremiumPrefab);
						m_gachaStartPremiumGameObject.transform.SetParent(base.transform, worldPositionStays: false);
					}
					m_gachaStartPremiumGameObject.SetActive(value: true);
				}
				SetOneMoreButton((IngameItemType)gData.couponID, isTen: true);
			}
			((UICurrency)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCurrency)).UpdateCurrency(isInit: true);
			// Moves the skip button to the end of its parent's children so it is drawn after its
			// siblings.
			m_skipButton.GetComponent<RectTransform>().SetAsLastSibling();
			yield return Yielders.WaitForSeconds(waitTime);
			m_typeImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetCharacterTypeIconSprite((CharacterType)cData.type);
			for (int k = 0; k < m_resultGradeStars.Count; k++)
			{
				m_resultGradeStars[k].gameObject.SetActive(value: false);
			}
			if (m_charcterGo != null)
			{
				Object.Destroy(m_charcterGo);
			}
			m_charcterGo = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(cData.ID);
			m_charcterGo.transform.SetParent(m_characterPivot, worldPositionStays: false);
			DragonGameObject dragonGameObject = m_charcterGo.GetComponent<DragonGameObject>();
			dragonGameObject.SetSortingLayerOrder(0, "OverCharacterUI");
			m_textCharacterName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(cData.name);
			m_textBonusValue.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.scorebonus.sum"), cData.leader_bonus, cData.block_bonus);
			SkillData skillData = TMonoSingleton<LogicDataManager>.Instance.SkillDataStorage.GetSkillData(cData);
			if (skillData != null)
			{
				m_skillImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(skillData.skillIcon);
				m_skillImageBack.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(skillData.invokeType);
				m_textSkillValue.text = CharacterData.GetCharacterDescription(skillData);
			}
			else
			{
				m_skillImage.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillSprite(string.Empty);
				m_skillImageBack.sprite = TMonoSingleton<SpriteManager>.Instance.GetSkillBGSprite(InvokeType.none);
				m_textSkillValue.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.skill.none").ToUpper();
			}
			m_buttonMoveCharacterScene.SetActive(value: false);
			// The NEW tag is turned on when the client data does not record the character as
			// gained; this loop never turns it off.
			if (!ClientDataManager.Instance.IsCharacterAlreadyGained(cData.ID))
			{
				m_newImageGo.SetActive(value: true);
			}
			m_resultPanel.SetActive(value: true);
			TurnOnEffect((CharacterGachaType)gData.gachaType, cData.grade);
			// Uses the same star timing as the single reveal: 0.8 s, 0.15 s per star, then 0.4 s.
			yield return Yielders.WaitForSeconds(0.8f);
			for (int l = 0; l < cData.grade; l++)
			{
				m_resultGradeStars[l].gameObject.SetActive(value: true);
				yield return Yielders.WaitForSeconds(0.15f);
			}
			yield return Yielders.WaitForSeconds(0.4f);
			for (int m = 0; m < cData.grade; m++)
			{
				m_resultGradeStars[m].Play(AnimatorHash.Idle);
			}
			if (cData.grade >= 4)
			{
				TMonoSingleton<UIManager>.Instance.RaiseRatingPopupChance(100);
			}
			TMonoSingleton<UIManager>.Instance.TouchEnable();
			// Waits frame by frame until OnClickOkResult, OnClickCancelResult or OnClickSkip
			// clears the flag; the first two also hide the result panel.
			while (isWaitForInput)
			{
				yield return null;
			}
		}
		// The summary receives the reordered ID list, the count of direct Characters, and whether
		// any result arrived as a CharacterInfo.
		m_multiResultPanel.Initialize(gachaResultID, gachaResultCharacterList.Count, gachaResultCharacterListInPost.Count > 0);
		m_multiResultPanel.gameObject.SetActive(value: true);
		m_skipButton.SetActive(value: false);
		m_uiCurrency.gameObject.SetActive(value: true);
		UICharacter uiCharacter = (UICharacter)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
		if (uiCharacter == null || !uiCharacter.IsActive())
		{
			yield break;
		}
		// Only direct Characters are passed to an open character select screen, after all reveals
		// have finished.
		for (int n = 0; n < gachaResultCharacterList.Count; n++)
		{
			uiCharacter.OnGachaSuccess(gachaResultCharacterList[n]);
		}
	}

	private void SetOneMoreButton(IngameItemType couponType, bool isTen = false)
	{
		// A multi draw hides both repeat buttons.
		if (isTen)
		{
			m_oneMoreButton.gameObject.SetActive(value: false);
			m_couponOneMoreButton.gameObject.SetActive(value: false);
			return;
		}
		int itemCount = ClientDataManager.Instance.GetItemCount(couponType);
		// With no coupons the currency button is shown. Otherwise the coupon button shows the
		// count, with the premium sprite for PremiumCoupon and the normal sprite for any other
		// type, fitted to 70.
		if (itemCount == 0)
		{
			m_oneMoreButton.gameObject.SetActive(value: true);
			m_couponOneMoreButton.gameObject.SetActive(value: false);
			return;
		}
		m_oneMoreButton.gameObject.SetActive(value: false);
		m_couponOneMoreButton.gameObject.SetActive(value: true);
		m_couponOneMoreButtonCount.text = itemCount.ToString();
		if (couponType == IngameItemType.PremiumCoupon)
		{
			m_couponOneMoreButtonCoupon.sprite = TMonoSingleton<SpriteManager>.Instance.GachaPremiumCoupon;
		}
		else
		{
			m_couponOneMoreButtonCoupon.sprite = TMonoSingleton<SpriteManager>.Instance.GachaNormalCoupon;
		}
		BPUtillity.SetImageNativeFixedSize(m_couponOneMoreButtonCoupon, 70f);
	}

	public void OnClickOkResult()
	{
		// Releases the multi-result wait, destroys the character and hides the result panel,
		// leaving the summary as it is.
		isWaitForInput = false;
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		Object.Destroy(m_charcterGo);
		m_resultPanel.SetActive(value: false);
	}

	public void OnClickCancelResult()
	{
		// Like OnClickOkResult, but it also hides the summary. The back key, the one-more handlers
		// and OnClickSkip all go through here.
		isWaitForInput = false;
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		Object.Destroy(m_charcterGo);
		m_resultPanel.SetActive(value: false);
		m_multiResultPanel.gameObject.SetActive(value: false);
	}

	public override bool OnBackPressed()
	{
		// Checked in priority order: while touch is disabled, back is swallowed. Otherwise the
		// probability panel closes first, then the summary or the single result, and only then
		// does base handling close the popup.
		if (TMonoSingleton<UIManager>.Instance.IsTouchDisabled())
		{
			return true;
		}
		if (m_probPanel.activeSelf)
		{
			CloseProbPanel();
			return true;
		}
		if (m_multiResultPanel.gameObject.activeSelf)
		{
			OnClickCancelResult();
			return true;
		}
		if (m_resultPanel.activeSelf)
		{
			OnClickCancelResult();
			return true;
		}
		return base.OnBackPressed();
	}

	public void OnClickOneMoreGacha(bool isTen)
	{
		// Checks the ten-draw or single price against m_currentGachaData. If affordable, it clears
		// the result views and requests the same gacha again; otherwise it opens the shop on that
		// currency's tab.
		if (ClientDataManager.Instance.CheckBuyAbleCurrency((CurrencyType)m_currentGachaData.priceType, isTen ? m_currentGachaData.priceValueTen : m_currentGachaData.priceValue))
		{
			OnClickCancelResult();
			TMonoSingleton<BPNetworkManager>.Instance.TryGachaCharacter(m_currentGachaData, false, isTen);
		}
		else
		{
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
			((UIShopPopup)TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup)).OpenOrderToggle((CurrencyType)m_currentGachaData.priceType);
		}
	}

	public void OnClickCouponOneMoreGacha()
	{
		// No currency check is done here; the request is sent with the coupon flag set and always
		// as a single draw.
		OnClickCancelResult();
		TMonoSingleton<BPNetworkManager>.Instance.TryGachaCharacter(m_currentGachaData, true);
	}

	public void TurnOnEffect(CharacterGachaType gachaType, int grade)
	{
		// Exactly one of the three effects stays active: type 101 always uses the normal effect,
		// grade 5 or higher uses the S effect, and anything else uses the premium effect.
		if ((int)gachaType == 101)
		{
			m_normalEffect.SetActive(value: true);
			m_premiumEffect.SetActive(value: false);
			m_premiumSEffect.SetActive(value: false);
		}
		else if (grade >= 5)
		{
			m_normalEffect.SetActive(value: false);
			m_premiumEffect.SetActive(value: false);
			m_premiumSEffect.SetActive(value: true);
		}
		else
		{
			m_normalEffect.SetActive(value: false);
			m_premiumEffect.SetActive(value: true);
			m_premiumSEffect.SetActive(value: false);
		}
	}

	public void OnClickChangeCharacterScene()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		// The popup closes first, so Close restores the currency UI before the character select UI
		// opens.
		Close();
		TMonoSingleton<UIManager>.Instance.Open(UIType.kCharacterSelect);
	}

	public void OnClickSkip()
	{
		isWaitForInput = false;
		// Requires that the multi coroutine has started, since it set the handle and showed the
		// skip button. Stopping it mid-wait would otherwise leave touch disabled and a start
		// effect active, which the lines below undo.
		StopCoroutine(m_gachaMultiCoroutine);
		if (m_gachaStartNormalGameObject != null && m_gachaStartNormalGameObject.activeSelf)
		{
			m_gachaStartNormalGameObject.SetActive(value: false);
		}
		if (m_gachaStartPremiumGameObject != null && m_gachaStartPremiumGameObject.activeSelf)
		{
			m_gachaStartPremiumGameObject.SetActive(value: false);
		}
		if (m_gachaStartSGameObject != null && m_gachaStartSGameObject.activeSelf)
		{
			m_gachaStartSGameObject.SetActive(value: false);
		}
		UICharacter uICharacter = (UICharacter)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kCharacterSelect);
		if (uICharacter != null && uICharacter.IsActive())
		{
			for (int i = 0; i < m_gachaResultCharacterListForSkipEvent.Count; i++)
			{
				uICharacter.OnGachaSuccess(m_gachaResultCharacterListForSkipEvent[i]);
			}
		}
		m_skipButton.SetActive(value: false);
		// Runs before the summary is shown because OnClickCancelResult hides m_multiResultPanel.
		OnClickCancelResult();
		m_multiResultPanel.Initialize(m_gachaResultCharacterIDForSkipEvent, m_gachaResultCharacterListForSkipEvent.Count, m_gachaResultCharacterListInPostForSkipEvent.Count > 0);
		m_multiResultPanel.gameObject.SetActive(value: true);
		m_uiCurrency.gameObject.SetActive(value: true);
		// Touch is re-enabled because the stopped coroutine may have ended between its
		// TouchDisable and TouchEnable calls.
		TMonoSingleton<UIManager>.Instance.TouchEnable();
	}

	public void OpenProbPanel(float prob1, float prob2, float prob3, float prob4, float prob5)
	{
		// Values are formatted with two decimals and a percent sign, so 1.5 shows as "1.50%". No
		// scaling is applied.
		m_probPanel.SetActive(value: true);
		m_textGrade1Prob.text = $"{prob1:F2}%";
		m_textGrade2Prob.text = $"{prob2:F2}%";
		m_textGrade3Prob.text = $"{prob3:F2}%";
		m_textGrade4Prob.text = $"{prob4:F2}%";
		m_textGrade5Prob.text = $"{prob5:F2}%";
	}

	public void CloseProbPanel()
	{
		m_probPanel.SetActive(value: false);
	}
}
