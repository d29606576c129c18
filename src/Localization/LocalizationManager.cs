/*
 * Holds the active language's text table and the stored language choice. Start, ReloadLanguageData
 * and ChangeLaguage all go through LoadLanguageSetting, which reads the stored index, lets
 * CheckDeviceSetting derive one from the device language when none is stored, and returns that
 * LanguageSetting name. LoadLocalizedText then loads the Resources JSON asset of that name into a
 * dictionary, raises OnLanguageSettingChangeEvent and marks the manager ready. Unknown keys
 * resolve to a fixed message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    public class LocalizationManager : TSingleton<LocalizationManager>
    {
        public const string PREFS_LANGUAGE_SETTING = "langSettings";

        public string[] languageName = new string[] {"English", "Bahasa Indonesia", "Português", "日本語", "中文", "Español", "Русский", "한국어", "Italiano", "Deutsch", "Français", "Tiếng Việt", "Thai", "Turkish"};

        public OnLanguageChangeDelegate OnLanguageSettingChangeEvent;

        /// <summary>
        /// Rebuilt from scratch on each load, so keys missing from the new file disappear rather
        /// than keeping the old text. It is null before the first load.
        /// </summary>
        private Dictionary<string, string> localizedText;
        /// <summary>
        /// Set true after the first load, even when no file name was given, and never reset. Other
        /// components poll it before reading text.
        /// </summary>
        private bool isReady = false;
        private string missingTextString = "Localized text not found";

        private void Start()
        {
            DontDestroyOnLoad(gameObject);

            var lang = LoadLanguageSetting();

            LoadLocalizedText(lang);

            Debug.Log("---------------------------- LOCALIZATION ----------------------------");
        }

        private void CheckDeviceSetting()
        {
            // -1 means no index is stored yet, so only a first run adopts the device language and
            // a saved choice is never overridden.
            if(GetLanguage() == -1)
            {
                var langSetting = LanguageSetting.English;

                switch(Application.systemLanguage)
                {
                    case SystemLanguage.English:
                        langSetting = LanguageSetting.English;
                        break;
                    case SystemLanguage.Indonesian:
                        langSetting = LanguageSetting.Indonesian;
                        break;
                    case SystemLanguage.Portuguese:
                        langSetting = LanguageSetting.Portuguese;
                        break;
                    case SystemLanguage.Japanese:
                        langSetting = LanguageSetting.Japanese;
                        break;
                    case SystemLanguage.Chinese:
                        langSetting = LanguageSetting.Chinese;
                        break;
                    case SystemLanguage.Spanish:
                        langSetting = LanguageSetting.Spanish;
                        break;
                    case SystemLanguage.Russian:
                        langSetting = LanguageSetting.Russian;
                        break;
                    case SystemLanguage.Korean:
                        langSetting = LanguageSetting.Korean;
                        break;
                    case SystemLanguage.Italian:
                        langSetting = LanguageSetting.Italian;
                        break;
                    case SystemLanguage.German:
                        langSetting = LanguageSetting.German;
                        break;
                    case SystemLanguage.French:
                        langSetting = LanguageSetting.French;
                        break;
                    case SystemLanguage.Vietnamese:
                        langSetting = LanguageSetting.Vietnamese;
                        break;
                    case SystemLanguage.Thai:
                        langSetting = LanguageSetting.Thai;
                        break;
                    case SystemLanguage.Turkish:
                        langSetting = LanguageSetting.Turkish;
                        break;
                    // Any SystemLanguage not listed above falls back to English.
                    default:
                        langSetting = LanguageSetting.English;
						break;
                }

                Debug.Log((int)langSetting);

				// Saving here lets the second GetLanguage call in LoadLanguageSetting return this
				// index instead of -1.
				SetLanguage((int)langSetting);

                LanguageChange.CurrentLanguageText = langSetting.ToString();

                if(LanguageChange.Instance != null)
                {
                    LanguageChange.Instance.SetCurrentLanguageText();
                }
            }
        }

        public string GetLocalizedValue(LocalizationKey key)
        {
            return GetLocalizedValue(key.ToString());
        }

        /// <summary>
        /// The text is used as a composite format string, with {0} and {1} taking the replace
        /// values. string.Format throws FormatException if the text names an index beyond those
        /// supplied. The fallback message has no placeholders, so it passes through unchanged.
        /// </summary>
        public string GetLocalizedValue(LocalizationKey key, params object[] replaceValues)
        {
            return string.Format(GetLocalizedValue(key), replaceValues);
        }

        /// <summary>
        /// Logs an error and returns missingTextString when the table is not loaded yet or lacks
        /// the key, so a missing key yields that message rather than null.
        /// </summary>
        public string GetLocalizedValue(string key)
        {
            string result = missingTextString;
            if (localizedText != null && localizedText.ContainsKey(key))
            {
                result = localizedText[key];
            }
            else
            {
                Debug.LogError("Can not find localized text with key: " + key);
            }
            return result;
        }

        public string GetLocalizedValue(string key, params object[] replaceValues)
        {
            return string.Format(GetLocalizedValue(key), replaceValues);
        }

        public void ReloadLanguageData()
        {
            var lang = LoadLanguageSetting();

            LoadLocalizedText(lang);
        }

        /// <summary>
        /// The reload's LoadLanguageSetting republishes the newly stored name to LanguageChange,
        /// and LoadLocalizedText raises the change event, so open LocalizedText components refresh.
        /// </summary>
        public void ChangeLaguage(int lang)
        {
            LanguageChange.CurrentLanguageText = ((LanguageSetting)GetLanguage()).ToString();

            if(LanguageChange.Instance != null)
            {
                LanguageChange.Instance.SetCurrentLanguageText();
            }
            
            SetLanguage(lang);
            
            ReloadLanguageData();
        }

        /// <summary>
        /// Reads the index again after CheckDeviceSetting so that a default just saved is the one
        /// returned. The enum member name, such as "Japanese", is also the JSON resource name.
        /// </summary>
        public string LoadLanguageSetting()
        {
            LanguageChange.CurrentLanguageText = ((LanguageSetting)GetLanguage()).ToString();

            if(LanguageChange.Instance != null)
            {
                LanguageChange.Instance.SetCurrentLanguageText();
            }

            CheckDeviceSetting();

            return ((LanguageSetting)GetLanguage()).ToString();
        }

        public bool GetIsReady()
        {
            return isReady;
        }

        /// <summary>
        /// Expects a Resources TextAsset named jsonFileName that holds LocalizationData items, and
        /// when a key repeats the first item wins. The change event fires only after the whole
        /// table is built, and not when the name is empty.
        /// </summary>
        private void LoadLocalizedText(string jsonFileName)
        {
            localizedText = new Dictionary<string, string>();

            if(!string.IsNullOrEmpty(jsonFileName))
			{
				LocalizationData localizationData = JsonUtility.FromJson<LocalizationData>(Resources.Load<TextAsset>(jsonFileName).text);

				for(int i = 0; i < localizationData.items.Length; i++)
				{
					if(!localizedText.ContainsKey(localizationData.items[i].key.ToString()))
					{
						localizedText.Add(localizationData.items[i].key.ToString(), localizationData.items[i].value);
					}
				}

                if(OnLanguageSettingChangeEvent != null)
                {
                    OnLanguageSettingChangeEvent();
                }
			}
            else
            {
                Debug.LogError("Can not find file!" + jsonFileName);
            }

			isReady = true;
        }

        public void SetLanguage(int index)
        {
            MGEncryptedData.SetInt("Language", index, true, true);
        }

        public int GetLanguage()
        {
            return MGEncryptedData.GetInt("Language", -1, true);
        }
    }
}
