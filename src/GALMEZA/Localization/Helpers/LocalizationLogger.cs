/*
 * Keeps lists of translation keys that LocalizationManager reports as missing or empty, one list
 * for each kind, and mirrors each list in an XML file under Application.persistentDataPath. On
 * awake both lists are reloaded from their files. While the component is enabled it listens to the
 * manager's two static events. Each new language and key pair is appended to its list, and the
 * whole list is then rewritten to its file, so each file holds one entry per pair with the scene
 * in which that pair was first reported.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using GALMEZA.Portable.Singletons;
using static GALMEZA.Patterns.Base;

namespace GALMEZA.Localization.Helpers
{
    public class LocalizationLogger : SingletonMonoBehaviour<LocalizationLogger>
    {
        /// <summary>
        /// Both names begin with a slash because they are appended directly to
        /// Application.persistentDataPath with no separator.
        /// </summary>
        private const string MISSED_FILE_NAME = "/missedLocalizationKeys.txt";
        private const string EMPTY_FILE_NAME = "/emptyLocalizationKeys.txt";

        [HideInInspector]
        public List<LocalizationLogUnit> _missedKeys = new List<LocalizationLogUnit>();
        [HideInInspector]
        public List<LocalizationLogUnit> _emptyKeys = new List<LocalizationLogUnit>();

        #region Implementation

        protected override void OnAwake()
        {
            base.OnAwake();

            LoadFile(_emptyKeys, EMPTY_FILE_NAME);
            LoadFile(_missedKeys, MISSED_FILE_NAME);
        }


        private void LoadFile(List<LocalizationLogUnit> keysList, string fileName)
        {
            // A file that is absent, unreadable as a list or empty leaves the list as it was, so
            // stored entries are replaced only by a non-empty file.
            if (File.Exists(Application.persistentDataPath + fileName))
            {
                List<LocalizationLogUnit> keys = XmlSerial.ReadXml<List<LocalizationLogUnit>>(Application.persistentDataPath + fileName);
                if (keys != null && keys.Count > 0)
                {
                    keysList.Clear();
                    keysList.AddRange(keys);
                }
            }
        }

        #endregion

        #region Mono Behaviour Callbacks

        private void OnEnable()
        {
            LocalizationManager.OnGetKeyFailed += OnGetKeyFailedHandler;
            LocalizationManager.OnGetKeyEmpty += OnGetKeyEmptyHandler;
        }


        /// <summary>
        /// The events are static and outlive this component, so handlers must be removed here or
        /// they would keep firing on a disabled or destroyed logger.
        /// </summary>
        private void OnDisable()
        {
            LocalizationManager.OnGetKeyFailed -= OnGetKeyFailedHandler;
            LocalizationManager.OnGetKeyEmpty -= OnGetKeyEmptyHandler;
        }

        #endregion

        #region Callbacks

        private void OnGetKeyFailedHandler(string languageCode, string key, string sceneName)
        {
            WriteLog(_missedKeys, MISSED_FILE_NAME, languageCode, key, sceneName);
        }


        private void OnGetKeyEmptyHandler(string languageCode, string key, string sceneName)
        {
            WriteLog(_emptyKeys, EMPTY_FILE_NAME, languageCode, key, sceneName);
        }
        #endregion

        #region Private Methods


        private void WriteLog(List<LocalizationLogUnit> keysList, string fileName, string languageCode, string key, string sceneName)
        {
            // The duplicate check matches language and key but not scene, so the same key reported
            // again from another scene is ignored and the first scene name is kept.
            LocalizationLogUnit logUnit = keysList.Find(log => log.LanguageKey == key && log.LanguageCode == languageCode);
            if (logUnit == null)
            {
                LocalizationLogUnit newLog = new LocalizationLogUnit();
                newLog.LanguageCode = languageCode;
                newLog.LanguageKey = key;
                newLog.SceneName = sceneName;

                AddUnit(keysList, fileName, newLog);
            }
        }


        /// <summary>
        /// Every addition rewrites the full list to disk, so the write cost grows with the number
        /// of logged keys.
        /// </summary>
        private void AddUnit(List<LocalizationLogUnit> keysList, string fileName, LocalizationLogUnit unit)
        {
            keysList.Add(unit);
            Debug.Log("LocalizationLogger Write to: " + Application.persistentDataPath + fileName);
            XmlSerial.WriteXml<List<LocalizationLogUnit>>(Application.persistentDataPath + fileName, keysList, false);
        }


        #endregion
    }


    /// <summary>
    /// One logged record; the public fields are what the XML file stores and reads back.
    /// </summary>
    [Serializable]
    public class LocalizationLogUnit
    {
        public string LanguageCode;
        public string LanguageKey;
        public string SceneName;
    }
}
