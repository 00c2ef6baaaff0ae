/*
 * Builds the settings popup, the message popup and the main scene's screens by hand, wiring their
 * private fields by reflection as the scene would, and drives them through UIManager. The
 * constructor resets the engine, finds the resources folder and creates the managers, with the
 * account set to account-7 and the main scene current. Dispose resets the engine again. child
 * finds or creates each object along a slash-separated path, so screens and their children sit
 * where the code looks them up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BPClient.Logic;
using PelbeLor.Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace BP.Tests
{
	[Collection("Engine")]
	public class ScreenTests : IDisposable
	{
		/// <summary>
		/// Path under the popup to the language rows; each row is named after its SupportLanguage
		/// value.
		/// </summary>
		private const string kContentPath = "LanguagePanel/Panel/Scroll View/Viewport/Content/";

		public ScreenTests()
		{
			EngineHost.Reset();
			string dir = AppContext.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "BPCore", "Resources")))
				dir = Path.GetDirectoryName(dir);
			EngineHost.ResourcesPath = Path.Combine(dir, "BPCore", "Resources");

			TMonoSingleton<LocalizationManager>.Create();
			TMonoSingleton<LogicDataManager>.Create().LoadLogicData();
			// This account ID is what the copy test expects in the clipboard.
			TMonoSingleton<UserManager>.Create().SetAccount("account-7", "auth-7");
			TMonoSingleton<UpdateManager>.Create();
			TMonoSingleton<SystemManager>.Create();
			TMonoSingleton<SceneManager>.Create().SetCurrentScene(SceneType.kMain);
			TMonoSingleton<SoundManager>.Create();
			TMonoSingleton<UIManager>.Create();
		}

		public void Dispose()
		{
			EngineHost.Reset();
		}

		private static void wire(object target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		/// <summary>
		/// Each segment is found under the current parent or created, then parented without keeping
		/// its world position. For example, "CanvasPopUp/UISettingPopup" yields CanvasPopUp under
		/// the root and the popup under it, and a second call reuses both.
		/// </summary>
		private static GameObject child(Transform parent, string path)
		{
			foreach (string name in path.Split('/'))
			{
				Transform next = parent.Find(name) ?? new GameObject(name).transform;
				next.SetParent(parent, false);
				parent = next;
			}
			return parent.gameObject;
		}

		/// <summary>
		/// The settings popup as the scene holds it: the language list (English, Korean and the Japanese row that the
		/// server may hide) and the account panel, closed.
		/// </summary>
		private static UISettingPopup buildSettingPopup(GameObject go)
		{
			// Reuses a UISettingPopup already on the object, as in the InitUI test, where it is
			// added by type name.
			UISettingPopup popup = go.GetComponent<UISettingPopup>() ?? go.AddComponent<UISettingPopup>();
			GameObject languages = child(go.transform, "LanguagePanel");
			languages.AddComponent<ToggleGroup>();
			var panel = languages.AddComponent<LanguagePanel>();
			foreach (SupportLanguage language in new[] { SupportLanguage.kEnglish, SupportLanguage.kKorean, SupportLanguage.kJapanese })
			{
				var row = child(go.transform, kContentPath + language).AddComponent<LanguageContent>();
				row.m_language = language;
				wire(row, "m_checkImage", row.gameObject.AddComponent<Toggle>());
			}
			// The Japanese row is also wired as m_japanLanguage, the row the panel may hide.
			wire(panel, "m_japanLanguage", go.transform.Find(kContentPath + SupportLanguage.kJapanese).gameObject);

			GameObject account = child(go.transform, "AccountInfoPanel");
			// Closed, as the scene holds it.
			account.SetActive(false);
			var accountPanel = account.AddComponent<AccountInfoPanel>();
			wire(accountPanel, "m_accountIDText", child(account.transform, "AccountID").AddComponent<TextMeshProUGUI>());
			wire(accountPanel, "m_authCodeText", child(account.transform, "AuthCode").AddComponent<TextMeshProUGUI>());

			wire(popup, "m_languagePanel", panel);
			wire(popup, "m_accountInfoPanel", accountPanel);
			return popup;
		}

		private static UISettingPopup openSettings()
		{
			GameObject go = child(new GameObject("UI Root").transform, "CanvasPopUp/UISettingPopup");
			// Inactive until UIManager opens it, so Open is what shows it.
			go.SetActive(false);
			TMonoSingleton<UIManager>.Instance.AddUI(buildSettingPopup(go), UIType.kSetting);
			return (UISettingPopup)TMonoSingleton<UIManager>.Instance.Open(UIType.kSetting);
		}

		private static void choose(UISettingPopup popup, SupportLanguage language)
		{
			// The row's toggle is wired to ToggleLanguage in the scene.
			var row = popup.transform.Find(kContentPath + language).GetComponent<LanguageContent>();
			// Turning the toggle on here does not reach ToggleLanguage, so it is called directly
			// with the row.
			row.SetToggle(true);
			popup.GetComponentInChildren<LanguagePanel>().ToggleLanguage(row);
		}

		[Fact]
		public void Settings_InitUIBindsTheMainSceneScreensAndOpensThePopup()
		{
			GameObject root = new GameObject("UI Root");
			child(root.transform, "Canvas").AddComponent<CanvasScaler>();
			Dictionary<UIType, string> uiList = LogicDataManager.Instance.SceneDataStorage.SceneDataDict[SceneType.kMain].uiList;
			foreach (KeyValuePair<UIType, string> pair in uiList)
			{
				GameObject screen = child(root.transform, pair.Value);
				screen.SetActive(false);
				// Each screen's component type is found in UIManager's assembly by the last path
				// segment, which child gave the object as its name.
				screen.AddComponent(typeof(UIManager).Assembly.GetType(screen.name));
			}
			UISettingPopup popup = buildSettingPopup(root.transform.Find(uiList[UIType.kSetting]).gameObject);

			// The other screens' Initialize needs their editor-made children, which this root lacks: InitUI stops
			// at the first of them, logged, once every screen is bound.
			UIManager.Instance.StartCoroutine(UIManager.Instance.InitUI());

			// GetComponent uses the path's second segment, which matches the type name only for
			// two-part paths like Canvas/Name.
			Assert.All(uiList, pair => Assert.Same(root.transform.Find(pair.Value).GetComponent(pair.Value.Split('/')[1]), UIManager.Instance.GetUI(pair.Key)));
			Assert.Same(popup, UIManager.Instance.Open(UIType.kSetting));
			Assert.True(popup.gameObject.activeSelf);
		}

		[Fact]
		public void Settings_KoreanIsAppliedOnlyWhenConfirmed()
		{
			StringBagStorage strings = LogicDataManager.Instance.StringBagStorage;
			UISettingPopup popup = openSettings();
			choose(popup, SupportLanguage.kKorean);
			// Cancel keeps English and its strings.
			popup.OnClickCancel();

			Assert.Equal(SupportLanguage.kEnglish, strings.CurrentLanguage);
			Assert.Equal("Close", strings.GetString("common.ui.close"));

			UIManager.Instance.Open(UIType.kSetting);
			// Reopened, the popup shows English chosen again, not the cancelled Korean.
			Assert.True(popup.transform.Find(kContentPath + SupportLanguage.kEnglish).GetComponent<LanguageContent>().IsOn());
			choose(popup, SupportLanguage.kKorean);
			// Confirm applies Korean, switches the strings and closes the popup.
			popup.OnClickConfirm();

			Assert.Equal(SupportLanguage.kKorean, strings.CurrentLanguage);
			Assert.Equal("닫기", strings.GetString("common.ui.close"));
			Assert.False(popup.gameObject.activeSelf);
		}

		[Fact]
		public void Settings_AccountPanelCopiesTheAccountID()
		{
			UISettingPopup popup = openSettings();
			popup.OnClickAccountInfo();
			// A frame lets the opened account panel run before the copy.
			EngineHost.Frame();

			popup.GetComponentInChildren<AccountInfoPanel>().CopyAccountID();

			Assert.Equal("account-7", GUIUtility.systemCopyBuffer);
		}

		[Fact]
		public void MessagePopUp_AnXButtonCallbackThatShowsANewMessageLeavesItOpenToInput()
		{
			// The message popup and the touch blocker as the scene holds them.
			GameObject go = child(new GameObject("UI Root").transform, "CanvasPopUp/UIMessagePopUp");
			// The touch blocker is a sibling of the popup under CanvasPopUp.
			wire(UIManager.Instance, "m_touchDisabledBack", child(go.transform.parent, "AlphaTouchDisabled"));
			UIMessagePopUp popup = go.AddComponent<UIMessagePopUp>();
			wire(popup, "m_animator", go.AddComponent<Animator>());
			foreach (string name in new[] { "m_buttonOk", "m_buttonCancel", "m_buttonNo", "m_xButtonGo", "m_disabledBack" })
				wire(popup, name, child(go.transform, name));
			foreach (string name in new[] { "m_textOk", "m_textCancel", "m_textNo", "m_title", "m_message" })
				wire(popup, name, child(go.transform, name).AddComponent<TextMeshProUGUI>());
			UIManager.Instance.AddUI(popup, UIType.kMessagePopUp);

			bool secondOk = false;
			UIManager.Instance.Open(UIType.kMessagePopUp);
			popup.SetMassegePopUp(message: "first", actionXButton: () =>
			{
				UIManager.Instance.Open(UIType.kMessagePopUp);
				popup.SetMassegePopUp(message: "second", actionOk: () => secondOk = true);
			});
			// The X callback reopens the popup with a second message, and Ok must then run that
			// message's action, so closing the first must not undo the reopen.
			popup.OnclickXbutton();
			popup.OnClickOk();

			Assert.True(secondOk);
		}
	}
}
