/*
 * Wraps SmartLocalization's LanguageManager with static lookups that fall back to the requested
 * key, and keeps the chosen language in PlayerPrefs under "Language". Start first switches to
 * en-GB when that culture is supported, then applies the stored code through SetLocale. SetLocale
 * writes the preference, changes the loaded language only when it differs, and raises
 * OnLocalizationChanged. The category getters each add a fixed prefix such as "Item." to an
 * English key before lookup. Callers therefore always get some text back, either the translation
 * or the key they passed in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GALMEZA.Portable.Singletons;
using SmartLocalization;

namespace GALMEZA.Localization
{
    public class LocalizationManager : SingletonMonoBehaviour<LocalizationManager>
    {
        private const string LOCALIZATION_KEY = "Language";
        private const string DEFAULT_LOCALIZATION = "en-GB";

        public static event OnFailedGetKeyDelegate OnGetKeyFailed;
        public static event OnFailedGetKeyDelegate OnGetKeyEmpty;

        public static event Action<string> OnLocalizationChanged;

        /// <summary>
        /// Matching is an exact string comparison with the stored preference, so the stored code
        /// must equal one of these entries letter for letter.
        /// </summary>
        private static readonly List<string> _hieroglyphLanguages = new List<string> { "zh-CN", "ja-JP", "th-TH","ko" };

        public static string CurrentLocale
        {
            // This returns an empty string when no language has been stored, unlike
            // GetCultureCode, which falls back to en-GB.
            get { return PlayerPrefs.GetString(LOCALIZATION_KEY); }
        }

        public static string GetCultureCode()
        {
            return PlayerPrefs.GetString(LOCALIZATION_KEY, DEFAULT_LOCALIZATION);
        }

        #region Unity Mono Behaviour Callbacks

        public override void Awake()
        {
            DontDestroy = true;

            base.Awake();
        }

        void Start()
        {
            // When the stored code is also en-GB, SetLocale finds it already loaded and does not
            // change language a second time.
            if (LanguageManager.Instance.IsCultureSupported(DEFAULT_LOCALIZATION))
            {
                LanguageManager.Instance.ChangeLanguage(DEFAULT_LOCALIZATION);
            }

            SetLocale(GetCultureCode());
        }

        #endregion

        #region Public Setters

        public static string GetTutorialLane(string engName)
        {
            return GetValueWithinCategory("Tutorial.", engName);
        }

        public static string GetItemName(string engName)
        {
            return GetValueWithinCategory("Item.", engName);
        }

        public static string GetTip(string engName)
        {
            return GetValueWithinCategory("Tips.", engName);
        }

        public static string GetTabName(string engName)
        {
            return GetValueWithinCategory("Tab.", engName);
        }

        public static string GetFishingName(string engName)
        {
            return GetValueWithinCategory("Fishing.", engName);
        }

        public static string GetDescriptionLane(string engName)
        {
            return GetValueWithinCategory("Description.", engName);
        }

        public static string GetGameLane(string engName)
        {
            return GetValueWithinCategory("Game.", engName);
        }

        public static string GetDialogueLane(string engName)
        {
            return GetValueWithinCategory("Dialog.", engName);
        }

        /// <summary>
        /// A null or empty translation and a missing LanguageManager both yield fullKey itself, so
        /// the result is never empty unless fullKey is.
        /// </summary>
        public static string GetValue(string fullKey)
        {
            if (!LanguageManager.HasInstance)
            {
                return fullKey;
            }
            string returnTxt = LanguageManager.Instance.GetTextValue(fullKey);
            returnTxt = string.IsNullOrEmpty(returnTxt) ? fullKey : returnTxt;
            return returnTxt;
        }

        /// <summary>
        /// For example, category "Item." and key "Sword" look for "Item.Sword" among that
        /// category's keys; if it is found with non-empty text, the translation is returned,
        /// otherwise "Sword" is returned.
        /// </summary>
        public static string GetValueWithinCategory(string category, string key)
        {
            if (!LanguageManager.HasInstance)
            {
                return key;
            }
            List<string> categoryKeys = LanguageManager.Instance.GetKeysWithinCategory(category);
            if (categoryKeys.Exists(x => x == category + key))
            {
                // Find repeats the same match as Exists, so it returns the full key string that
                // was just confirmed.
                string returnTxt = LanguageManager.Instance.GetTextValue(categoryKeys.Find(x => x == category + key));
                if (string.IsNullOrEmpty(returnTxt))
                    OnGetKeyEmpty?.Invoke(GetCultureCode(), category + key, SceneManager.GetActiveScene().name);
                returnTxt = string.IsNullOrEmpty(returnTxt) ? key : returnTxt;
                return returnTxt;
            }
            OnGetKeyFailed?.Invoke(GetCultureCode(), category + key, SceneManager.GetActiveScene().name);
            return key;
        }
        #endregion

        public void SetLocale(string locale)
        {
            // The preference is saved before the comparison, so it is stored even when no language
            // change is needed.
            PlayerPrefs.SetString(LOCALIZATION_KEY, locale);

            string currentLocale = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;

            if (locale != currentLocale)
            {
                LanguageManager.Instance.ChangeLanguage(locale);
            }

            // The event fires whether or not the language actually changed, so listeners refresh
            // on every call.
            if (OnLocalizationChanged != null)
            {
                OnLocalizationChanged(locale);
            }
        }

        public static bool IsHieroglyphLanguageActive()
        {
            return (_hieroglyphLanguages.Contains(CurrentLocale));
        }

        public static string GetQuestNotification(string update)
        {
            return string.Empty;
        }
    }
}
