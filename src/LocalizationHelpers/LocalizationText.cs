/*
 * Keeps a UI Text label translated. When the component is enabled and on every LanguageManager
 * language change, it looks up its key in its category through LocalizationManager, optionally
 * swaps in a font for the language, and writes the result to the label. The code of the last
 * language applied is remembered so that repeated calls for the same language do nothing.
 */
#pragma warning disable 0649

using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

using System.Linq;

namespace LocalizationHelpers
{
    public class LocalizationText : MonoBehaviour
    {
        [SerializeField, Tooltip("There can be special options for custom languages")]
        private LocalizationData[] _localizationData;
        [SerializeField] private string _localizationKey;

        private LocalizationData _currentData;

        [SerializeField] private Text _label;

        [SerializeField, Tooltip("don't override text if key == localization result")]
        private bool _dontOverrideIfKeyIsResult;
        [SerializeField] private string _localizationCategory = "Default.";
        [SerializeField] private bool _ignoreEmptyValue = true;

        [SerializeField] private string currentLanguageCode = string.Empty;

        /// <summary>
        /// Reset runs when the component is added or reset in the editor, so the label and key are
        /// captured automatically.
        /// </summary>
        private void Reset()
        {
            Init();
        }

        [ContextMenu("Init")]
        private void Init()
        {
            _label = GetComponent<Text>();
            if (_label)
            {
                _localizationKey = _label.text;
            }
            // The category is set to "Game." here, which overrides the field's default of
            // "Default.".
            _localizationCategory = "Game.";
        }

        private void OnEnable()
        {
            SetLocalization();
            LanguageManager.Instance.OnChangeLanguage += OnLocalizationChangedHandler;
        }

        private void OnDisable()
        {
            // Unsubscribing happens only while a manager instance still exists, so no instance is
            // requested during teardown.
            if (LanguageManager.HasInstance)
            {
                LanguageManager.Instance.OnChangeLanguage -= OnLocalizationChangedHandler;
            }
        }
        [ContextMenu("Set Current Localization")]
        private void SetLocalization()
        {
            // currentLanguageCode is updated only at the very end, so any early return below
            // leaves it unchanged and the next call tries again.
            if (currentLanguageCode == LanguageManager.Instance.CurrentlyLoadedCulture.languageCode) { return; }

            SetData();

            string text = GALMEZA.Localization.LocalizationManager.GetValueWithinCategory(_localizationCategory, _localizationKey);

            // The lookup falls back to the key, so the text is empty here only when the key itself
            // is empty.
            if( _ignoreEmptyValue && string.IsNullOrEmpty(text) )
            {
                return;
            }

            // The font is applied before the key-equals-result check, so a language's font still
            // takes effect when the text is left untouched.
            if (_currentData != null && _currentData.LocalizationFont != null)
            {
                _label.font = _currentData.LocalizationFont;
            }

            if (_dontOverrideIfKeyIsResult && text == _localizationKey)
            {
                return;
            }

            _label.text = text;

            currentLanguageCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
        }

        private void SetData()
        {
            // With no data entries, _currentData keeps whatever it held before.
            if (_localizationData == null || _localizationData.Length == 0)
            {
                return;
            }

            var currentLangCode = LanguageManager.Instance.CurrentlyLoadedCulture.languageCode;
            // The match is a substring test: an entry with "zh" matches a loaded "zh-CN", the
            // first matching entry wins, and no match sets _currentData to null, which leaves the
            // font alone.
            _currentData = _localizationData.FirstOrDefault(data => currentLangCode.Contains(data.LanguageCode));
        }

        private void OnLocalizationChangedHandler(LanguageManager manager)
        {
            SetLocalization();
        }

        [System.Serializable]
        internal class LocalizationData
        {
            [Header("main")]
            public string LanguageCode;
            [Header("optional")]
            public Font LocalizationFont;
        }
    }
}
