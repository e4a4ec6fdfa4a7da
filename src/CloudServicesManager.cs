/*
 * Wraps Google Play saved games: values are turned into bytes and written as named snapshots, and
 * loads are requested by name with an optional callback that waits in waitForLoad. The callback
 * runs when a loaded or conflict-resolved snapshot with that title arrives. Plugin events are
 * hooked in OnEnable and routed to ProcessCloudSave, which runs the callback and then drops it.
 * IsActive mirrors whether any callback is still pending and reports each change through
 * OnStateChanged. Nothing is saved or loaded while the Google Play connection is down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Portable;
using SA.Common.Pattern;
using UnityEngine;
using GALMEZA.Portable.Singletons;
using SA.Common;
using SA.Common.Pattern;

 
    public class CloudServicesManager : AutoSingletonMonoBehaviour<CloudServicesManager>
    {
        /// <summary>
        /// Static, so listeners are shared by every instance; it is raised on every IsActive
        /// assignment, even when the value does not change.
        /// </summary>
        public static Action<bool> OnStateChanged;

        public override bool DontDestroy
        {
            get { return true; }
        }

        public bool IsInitialized
        {
            get { return Singleton<GooglePlayConnection>.Instance.IsConnected; }
        }

        private bool _isActive;

        /// <summary>
        /// Pending load callbacks keyed by snapshot title, with at most one callback per key.
        /// </summary>
        public Dictionary<string, Action<GP_Snapshot>> waitForLoad = new Dictionary<string, Action<GP_Snapshot>>();

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                if (OnStateChanged != null)
                {
                    OnStateChanged(_isActive);
                }
            }
        }

        public void SaveData(string saveKey, string data)
        {
            Debug.Log($"[CloudSaver] -> {saveKey} {data}");
            // Bytes come from the platform default encoding, so the reader must decode them with
            // the same encoding.
            SaveData(saveKey, System.Text.Encoding.Default.GetBytes(data));
        }

        public void SaveData(string saveKey, int data)
        {
            Debug.Log($"[CloudSaver] -> {saveKey} {data}");
            // Stored as the 4 bytes from BitConverter in the machine's byte order; for example, 1
            // becomes 01 00 00 00 on a little-endian device.
            SaveData(saveKey, BitConverter.GetBytes(data));
        }

        public void SaveData(string saveKey, byte[] data)
        {
            // When disconnected, the save is dropped silently and nothing is queued for later.
            if (!IsInitialized)
            {
                return;
            }

            Debug.Log("[CloudServicesManager] -> SaveData " + saveKey);
 
            SA_StatusBar.text = "New  Game SaveGameFiles Requested, Creating new save..";
 
            // The description records the save time as month/day/year with a 24-hour clock.
            string descriptionString = $"Modified: {TimeManager.CurrentDateTime.ToString("MM/dd/yyyy H:mm:ss")}";

            // A 1x1 texture is passed as the snapshot image and destroyed as soon as the request
            // has been handed over.
            Texture2D screenShot = new Texture2D(1, 1);

            Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(saveKey, descriptionString, screenShot, data, 0);

            UnityEngine.Object.Destroy(screenShot);
        }

        void ActionGameSaveResult(GP_SpanshotLoadResult result)
        {
            Debug.Log($"[CloudServicesManager] -> Key : {result.Snapshot.meta.Title} | Save Result: {result.Message}");
        }

        private void OnEnable()
        {
            // The plugin events are static; unsubscribing in OnDisable stops them from calling
            // into a disabled or destroyed manager.
            GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
            GooglePlaySavedGamesManager.ActionGameSaveLoaded += KeyLoaded;
            GooglePlaySavedGamesManager.ActionConflict += ResolveConflicts;
            GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += AvailableKeysLoaded;
        }

        private void OnDisable()
        {
            GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
            GooglePlaySavedGamesManager.ActionGameSaveLoaded -= KeyLoaded;
            GooglePlaySavedGamesManager.ActionConflict -= ResolveConflicts;
            GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= AvailableKeysLoaded;
        }

        private void ResolveConflicts(GP_SnapshotConflict obj)
        {
            // Keeps whichever version has the later last-modified timestamp; on a tie,
            // obj.Snapshot is kept.
            GP_Snapshot serverSnapshot = obj.ConflictingSnapshot.meta.LastModifiedTimestamp >
                                         obj.Snapshot.meta.LastModifiedTimestamp
                ? obj.ConflictingSnapshot
                : obj.Snapshot;
            
            Debug.Log($"[CloudServicesManager] -> Resolve Conflict : {serverSnapshot.meta.Title}{serverSnapshot.meta.Description}");
            
            obj.Resolve(serverSnapshot);
            
            // The kept snapshot also goes to any pending load callback for its title.
            ProcessCloudSave(serverSnapshot);
        }

        public void ClearCallbacks()
        {
            waitForLoad.Clear();
            // The dictionary is now empty, so this always sets IsActive to false and raises
            // OnStateChanged(false).
            IsActive = waitForLoad.Count > 0;
        }

        public void LoadData(string key, Action<GP_Snapshot> callback = null)
        {
            if (!IsInitialized)
            {
                Debug.LogWarning($"[CloudServicesManager] -> Disconnected! Cant Load Key: {key}");
                return;
            }
            
            Debug.Log("[CloudServicesManager] -> Loading Saved Games... " + key);


            // A second request for a key that is already waiting keeps the first callback and
            // ignores the new one, but the load is still requested.
            if (callback != null && !waitForLoad.ContainsKey(key))
            {
                waitForLoad.Add(key, callback);
                IsActive = waitForLoad.Count > 0;
            }

            Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(key);
        }

        private void KeyLoaded(GP_SpanshotLoadResult result)
        {
            Debug.Log("[CloudServicesManager] -> Key " + result.Snapshot.meta.Title + (result.isSuccess ? " " : " Not ") + "Loaded");
            // Forwarded whether or not the load succeeded, so callbacks must judge the snapshot
            // themselves.
            ProcessCloudSave(result.Snapshot);
        }

        private void ProcessCloudSave(GP_Snapshot Snapshot)
        {
            var key = Snapshot.meta.Title;
            if (waitForLoad.ContainsKey(key))
            {
                // The callback runs before its entry is removed and IsActive is recomputed.
                waitForLoad[key].Invoke(Snapshot);
                waitForLoad.Remove(key);
                IsActive = waitForLoad.Count > 0;
            }
            else
            {
                Debug.LogWarning("[CloudServicesManager] -> Action Not Found: " + key);
            }
        }

        public bool HasData(string saveKey)
        {
            // With an empty cache the answer is false and a fetch starts; the answer only reflects
            // the cloud after AvailableKeysLoaded has run.
            if (Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count == 0)
            {
                LoadAvalibleData();
                return false;
            }

            return Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Any(x => x.Title == saveKey);
        }

        public void LoadAvalibleData()
        {
            if (!IsInitialized)
            {
                return;
            }

            Debug.Log("[CloudServicesManager] -> LoadAvailableSavedGames... ");
            // Fetches only while the cache is empty, so a filled list is never refreshed from
            // here.
            if (Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves.Count == 0)
            {
                Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
            }
        }

        private void AvailableKeysLoaded(GooglePlayResult res)
        {
            if (res.IsSucceeded)
            {
                // Keys are collected first because removing entries from waitForLoad while
                // enumerating it would throw.
                var forRemove = new List<string>();
                foreach (var key in waitForLoad)
                {
                    if (!HasData(key.Key))
                    {
                        forRemove.Add(key.Key);
                    }
                }

                foreach (var key in forRemove)
                {
                    Debug.Log("[CloudServicesManager] Key Not Avaible: " + key);
                    waitForLoad.Remove(key);
                    IsActive = waitForLoad.Count > 0;
                }
            }
            else
            {
                // On failure, pending callbacks are kept and the user sees a dialog.
                AndroidMessage.Create("Warning!", "Cant reach the server.");
            }
        }

        /// <summary>
        /// Editor context-menu toggle for exercising OnStateChanged listeners.
        /// </summary>
        [ContextMenu("SwapActive")]
        private void SwapActive()
        {
            IsActive = !IsActive;
        }
    }
