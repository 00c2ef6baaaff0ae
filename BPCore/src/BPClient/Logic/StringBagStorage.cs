/*
 * Keeps the string table for one language at a time and returns entries by key. The constructor
 * maps each supported language to its file name, picks a starting language from the saved
 * preference or the device, and calls ChangeLanguage. ChangeLanguage loads that language's file,
 * saves the choice in PlayerPrefs and asks LocalizationManager for the matching font. Load(PList)
 * stores the entries under the hash of their key, and GetString turns inline markers into
 * rich-text color tags and newlines.
 */
using UnityEngine;
using System.Collections.Generic;

using PelbeLor.Library;

using BPCore.Logic;
using BPCore.Data;
using BPProtocol;

namespace BPClient.Logic
{
	public class StringBagStorage : LogicDataStorageBase
    {
		// Plist File Name
		private Dictionary<SupportLanguage, string> m_plistFileName;

		// Save String Bag
		private Dictionary<int, string> m_stringBag; 

		// Save Base Bag
		private Dictionary<int, string> m_baseBag; 

		//Base Language
		private readonly SupportLanguage m_baseLanguage = SupportLanguage.kEnglish;

        /// <summary>
        /// Read only in the constructor, so it must be set before the storage is created to have
        /// any effect.
        /// </summary>
        public static bool IsJapanLanguageEnabled = false;

		//Current Language
		private SupportLanguage m_currentLanguage;
		public SupportLanguage CurrentLanguage
		{
			get
			{
				return m_currentLanguage;
			}
		}
		// Language Save String
		public const string m_kLanguageString = "StringBagLanguage";

        private string m_path;

		public StringBagStorage(string path, bool useLocalData = false)
        {
            setDataType(useLocalData);
            m_path = path;

			m_plistFileName = new Dictionary<SupportLanguage, string>();
			m_plistFileName.Add(SupportLanguage.kEnglish, "StringBag_en");
			m_plistFileName.Add(SupportLanguage.kKorean, "StringBag_kr");
			m_plistFileName.Add(SupportLanguage.kJapanese, "StringBag_jp");
			m_plistFileName.Add(SupportLanguage.kChineseSC, "StringBag_cn");
			m_plistFileName.Add(SupportLanguage.kChineseTC, "StringBag_tw");
			m_plistFileName.Add(SupportLanguage.kSpanish, "StringBag_es");
			m_plistFileName.Add(SupportLanguage.kBrazilPortuguese, "StringBag_br");
			m_plistFileName.Add(SupportLanguage.kFrench, "StringBag_fr");
			m_plistFileName.Add(SupportLanguage.kGerman, "StringBag_de");
            m_plistFileName.Add(SupportLanguage.kRussian, "StringBag_ru");
			
            SupportLanguage dLanguage = m_baseLanguage;

            //////////////////////////////////////////////////////////////////////////////////////////////////
            //					          DLanguageType | SystemLanguage									//
            //		   English, Korean, Japanese, SChinese, TChinese, Spanish, Portuguese, French, German	//	
            //  SystemLanguage: English, Korean, Japanese, Chinese, ChineseSimplified, ChineseTraditional	//
            //////////////////////////////////////////////////////////////////////////////////////////////////
            if (PlayerPrefs.HasKey(m_kLanguageString))
            {
                dLanguage = (SupportLanguage)PlayerPrefs.GetInt(m_kLanguageString);
                // A saved language is switched to Japanese on a Japanese device only once: the
                // AutoJapaneseSetting flag goes from 0 to 1. After that a user who picks English
                // keeps English, because the flag is no longer 0.
                if (Application.systemLanguage == SystemLanguage.Japanese && (dLanguage != SupportLanguage.kJapanese))
                {
                    if (IsJapanLanguageEnabled == true)
                    {
                        int languageChanged = PlayerPrefs.GetInt("AutoJapaneseSetting", 0);
                        if (languageChanged == 0)
                        {
                            dLanguage = SupportLanguage.kJapanese;
                            PlayerPrefs.SetInt("AutoJapaneseSetting", 1);
                        }
                    }

                }
            }
			else
			{
				//플렛폼에 따라 디폴트 언어 변경해줘야됨.
				if(ApplicationMain.Platform == DevicePlatformType.kChinaAndroid)
				{
					// On this platform the first-run default is simplified Chinese, whatever the
					// system language is.
					dLanguage = SupportLanguage.kChineseSC;
				}
				else
				{			
					switch (Application.systemLanguage)
					{
						case SystemLanguage.English:
							dLanguage = SupportLanguage.kEnglish; break;
						case SystemLanguage.Korean:
							dLanguage = SupportLanguage.kKorean; break;
						case SystemLanguage.Chinese:
						case SystemLanguage.ChineseSimplified:
							dLanguage = SupportLanguage.kChineseSC; break;
						case SystemLanguage.ChineseTraditional:
							dLanguage = SupportLanguage.kChineseTC; break;
						case SystemLanguage.Japanese:
							dLanguage = SupportLanguage.kJapanese; break;
						// Any other system language, Spanish, French, German and Russian included,
						// starts in English even though those bags exist.
						default:
							dLanguage = SupportLanguage.kEnglish; break;
					}
				}
			}

			ChangeLanguage(dLanguage);

		}

		/// <summary>
		/// Rebuilds the table on every call, so strings from the previous language are dropped.
		/// Entries are keyed by the string's GetHashCode. Two keys with equal hashes make Add
		/// throw, and a non-string value makes the cast throw.
		/// </summary>
		public override void Load(PList plist)
		{
			m_stringBag = new Dictionary<int, string>();
			
			
			foreach (KeyValuePair<string, object> keyvalue in plist)
			{
				m_stringBag.Add(keyvalue.Key.GetHashCode(), (string)keyvalue.Value);
			}
		}

		/// <summary>
		/// Looks up by the same hash that Load used. A missing key returns a fixed placeholder
		/// text, never null.
		/// </summary>
		public string GetString(string key)
		{			
			int hashKey = key.GetHashCode();
			
			if(!m_stringBag.ContainsKey(hashKey))
			{
				return "String Bag Key Not Found";
			}
			
			// Turns a literal backslash-n into a newline and expands the color markers. For
			// example "#lcoff0000#rcoHi#cc" becomes "<color=#ff0000>Hi</color>".
			string value = m_stringBag[hashKey].Replace("\\n", "\n").Replace("#cc", "</color>").Replace("#lco","<color=#").Replace("#rco",">");

			return value;
		}

		/// <summary>
		/// item fills the {0} slot. The not-found placeholder has no slot, so item is dropped in
		/// that case. A stray brace in the stored text makes string.Format throw.
		/// </summary>
		public string GetString(string key, string item)
		{
			string tempString =  GetString(key);
			
			return string.Format(tempString, item);
		}

		//Change Language
		public void ChangeLanguage(SupportLanguage language)
		{
			//Change current language
			m_currentLanguage = language;

			//Load
			if (m_plistFileName.ContainsKey(language))
            {
                // Local-data mode prefixes the file name with the path given to the constructor.
                if (m_useLocalData)
                {
                    Load(m_path + m_plistFileName[language]);
                }
                else 
                {
				    Load(m_plistFileName[language]);
                }
            }
            else 
			{
                // For a language with no file the English bag is loaded. m_currentLanguage and the
                // saved preference still keep the requested language.
                if (m_useLocalData)
                {
                    Load(m_path + m_plistFileName[m_baseLanguage]);
                }
                else
                {
                    Load(m_plistFileName[m_baseLanguage]);
                }
            }

			//Change Player pref
			PlayerPrefs.SetInt(m_kLanguageString, (int)language);

			//Change Font
			PelbeLor.Library.TMonoSingleton<LocalizationManager>.Instance.LoadFontAsset((SupportLanguage)language);
		}


		/// <summary>
		/// Goes through the StringBagStorage held by LogicDataManager rather than this instance. A
		/// type not listed returns an empty string.
		/// </summary>
		public string GetDefalutCharacterName(CharacterType cType)
		{
			switch(cType)
			{
				case CharacterType.Dark    : return LogicDataManager.Instance.StringBagStorage.GetString("character.name.1002");
				case CharacterType.Wind    : return LogicDataManager.Instance.StringBagStorage.GetString("character.name.1003");
				case CharacterType.Light   : return LogicDataManager.Instance.StringBagStorage.GetString("character.name.1006");
				case CharacterType.Fire    : return LogicDataManager.Instance.StringBagStorage.GetString("character.name.1005");
				case CharacterType.Ground  : return LogicDataManager.Instance.StringBagStorage.GetString("character.name.1004");
				case CharacterType.Water   : return LogicDataManager.Instance.StringBagStorage.GetString("character.name.1001");
				default : return string.Empty;
			}
		}
	}
}
