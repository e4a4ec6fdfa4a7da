/*
 * Keeps a map from cloud snapshot names to local file paths for the active save slot and the game
 * database. After every save it uploads each file that exists. Once Google Play connects, it
 * requests any file that is missing or empty. The map is rebuilt whenever the save id changes, so
 * uploads and restores always use the current slot. Restored bytes are written under
 * persistentDataPath with the snapshot title as the file name, and then the save and database
 * caches are dropped.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using GALMEZA.Services.PlayServices;
using UnityEngine;

namespace GALMEZA.Services.Cloud
{
    public class CloudGameSavesLoader : AutoSingletonMonoBehaviour<CloudGameSavesLoader>
    {
        /// <summary>
        /// Keys are the snapshot names used for upload and download; values are the local paths
        /// that are read on save and checked on load.
        /// </summary>
        public Dictionary<string, string> saveFiles;

        /// <summary>
        /// The int parameter is ignored and only lets the method fit the OnSaveIdChange event; the
        /// id comes from SaveController.GlobalSaveId, so id 2 gives keys SaveSlot2 and Location2
        /// plus the database name.
        /// </summary>
        void Initialize(int i = 0)
        {
            Debug.Log("[CloudGameSavesLoader] -> Initialize");
            saveFiles = new Dictionary<string, string>()
            {
                { "SaveSlot" + SaveController.GlobalSaveId, SaveController.LoadPath + "SaveSlot" + SaveController.GlobalSaveId },
                { "Location" + SaveController.GlobalSaveId, SaveController.LoadPath + "Location" + SaveController.GlobalSaveId },
                { DataBaseManager.gameDataBaseName, String.Format("{0}/{1}", Application.persistentDataPath, DataBaseManager.gameDataBaseName) }
            };
        }

        public void OnEnable()
        {
            // The map is built before subscribing, so it is ready when the first save or connect
            // event arrives.
            Initialize();

            SaveController.OnSaveIdChange += Initialize;
            GoogleServicesManager.OnConnect += ListenGooglePlayServiciesConnect;
            SaveController.OnSaveFinished += ListenSave;
        }

        public void OnDisable()
        {
            SaveController.OnSaveIdChange -= Initialize;
            GoogleServicesManager.OnConnect -= ListenGooglePlayServiciesConnect;
            SaveController.OnSaveFinished -= ListenSave;
        }

        void ListenSave()
        {
            // The database connection is closed while its file is read for upload and is reopened
            // afterwards.
            DataBaseManager.GameDataBase.CloseConnection();
            SaveGameFiles();
            DataBaseManager.GameDataBase.CreateConnection();
        }

        void ListenGooglePlayServiciesConnect(bool result)
        {
            if (result == false)
            {
                Debug.Log("[CloudGameSavesLoader] ListenGooglePlayServiciesConnect " + result);
                return;
            }

            if (CloudServicesManager.Instance)
            {
                CloudServicesManager.Instance.LoadAvalibleData();
            }

            Load();
        }

        public void SaveGameFiles()
        {
            Wallet.Save();

            foreach (var file in saveFiles)
            {
                // Missing files are skipped, so only files that exist locally are uploaded.
                if (File.Exists(file.Value))
                {
                    Debug.Log("[CloudGameSavesLoader] -> SaveGameFiles " + file.Key);
                    CloudServicesManager.Instance.SaveData(file.Key, File.ReadAllBytes(file.Value));
                }
            }
        }

        public void Load()
        {
            Debug.Log("[CloudGameSavesLoader] -> ################# Load");

            foreach (var file in saveFiles)
            {
                Debug.Log("[CloudGameSavesLoader] -> Path: " + file.Value);
                Debug.Log("[CloudGameSavesLoader] -> Exists " + File.Exists(file.Value));

                bool state = File.Exists(file.Value);

                if (state)
                {
                    var fi = new FileInfo(file.Value);
                    // An empty file counts as missing, so a zero-length slot or database is
                    // fetched from the cloud just like an absent one.
                    state = fi.Length != 0;
                    Debug.Log("[CloudGameSavesLoader] -> Length " + fi.Length);
                }

                if (state == false)
                {
                    CloudServicesManager.Instance.LoadData(file.Key, WriteData);
                }
            }

            Wallet.Load();
        }

        private void WriteData(GP_Snapshot Snapshot)
        {
            // The snapshot title becomes the file name directly under persistentDataPath.
            File.WriteAllBytes(Application.persistentDataPath + "/" + Snapshot.meta.Title, Snapshot.bytes);
            SaveController.DropCache();
            DataBaseManager.DropGamaDataCache();
            Debug.Log("[CloudGameSavesLoader] Fetching data complete. " + Snapshot.meta.Title);
        }
    }
}
