// Stand-in for SmartLocalization's LanguageManager: one manager component (found in the scenes, or
// made on a new GameObject kept across scene loads) holding the texts of the loaded language.
//
// Data, read through Resources.Load<TextAsset> (UTF-8 text files under Resources/Localization):
//   Localization/Cultures.txt          one culture code a line ("en-GB"); the first is the language
//                                      loaded when the manager starts.
//   Localization/Language.<code>.txt   one "key=value" a line: the key is everything before the
//                                      first '=', the value everything after it, nothing trimmed;
//                                      "\n" stands for a line break and "\\" for a backslash.
// In both files empty lines and lines starting with '#' are skipped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager : MonoBehaviour
    {
        const string CulturesPath = "Localization/Cultures";
        const string LanguagePath = "Localization/Language.";

        static LanguageManager s_Instance;

        readonly Dictionary<string, string> m_Texts = new Dictionary<string, string>(StringComparer.Ordinal);
        List<string> m_Cultures;
        SmartCultureInfo m_Culture;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        /// <summary>The live manager; one is made on a new GameObject when none exists.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<LanguageManager>();
                }
                if (s_Instance == null)
                {
                    s_Instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                }
                return s_Instance;
            }
        }

        public static bool HasInstance
        {
            get { return s_Instance != null; }
        }

        public SmartCultureInfo CurrentlyLoadedCulture
        {
            get
            {
                EnsureLoaded();
                return m_Culture;
            }
        }

        void Awake()
        {
            if (s_Instance == null)
            {
                s_Instance = this;
            }
            DontDestroyOnLoad(gameObject);
        }

        public bool IsCultureSupported(string languageCode)
        {
            return Cultures.Contains(languageCode);
        }

        /// <summary>Loads the language's texts and raises OnChangeLanguage; an unsupported code changes nothing.</summary>
        public void ChangeLanguage(string languageCode)
        {
            if (!IsCultureSupported(languageCode))
            {
                return;
            }
            Load(languageCode);
            if (OnChangeLanguage != null)
            {
                OnChangeLanguage(this);
            }
        }

        /// <summary>The text of the key in the loaded language; null for an unknown key.</summary>
        public string GetTextValue(string key)
        {
            EnsureLoaded();
            string value;
            return key != null && m_Texts.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>The keys that begin with category, as given ("Item." gives "Item.Axe").</summary>
        public List<string> GetKeysWithinCategory(string category)
        {
            EnsureLoaded();
            return m_Texts.Keys.Where(k => k.StartsWith(category ?? "", StringComparison.Ordinal)).ToList();
        }

        List<string> Cultures
        {
            get
            {
                if (m_Cultures == null)
                {
                    TextAsset list = Resources.Load<TextAsset>(CulturesPath);
                    m_Cultures = list == null
                        ? new List<string>()
                        : Lines(list.text).Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
                }
                return m_Cultures;
            }
        }

        void EnsureLoaded()
        {
            if (m_Culture == null && Cultures.Count > 0)
            {
                Load(Cultures[0]);
            }
        }

        void Load(string languageCode)
        {
            m_Texts.Clear();
            TextAsset file = Resources.Load<TextAsset>(LanguagePath + languageCode);
            if (file != null)
            {
                foreach (string line in Lines(file.text))
                {
                    int eq = line.IndexOf('=');
                    if (eq < 0)
                    {
                        continue;
                    }
                    m_Texts[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
                }
            }
            m_Culture = new SmartCultureInfo(languageCode);
        }

        // the lines of a data file, less empty and comment lines
        static IEnumerable<string> Lines(string text)
        {
            return text.Split('\n')
                .Select(l => l.EndsWith("\r") ? l.Substring(0, l.Length - 1) : l)
                .Where(l => l.Length > 0 && !l.StartsWith("#"));
        }

        static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0)
            {
                return s;
            }
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length && (s[i + 1] == 'n' || s[i + 1] == '\\'))
                {
                    sb.Append(s[i + 1] == 'n' ? '\n' : '\\');
                    i++;
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
