/*
 * Coordinates saving and loading for the current save slot. Two BinSaveToFile stores, a generic
 * key store and a location store of placed build objects, sit in static fields whose file names
 * end with GlobalSaveId. Both are created lazily and are replaced whenever that id changes or
 * DropCache runs. When the player starts, an autosave coroutine begins and, unless the game is
 * new, LoadAll raises OnLoad, rebuilds the location and raises OnLoadFinished. SaveAll writes the
 * location first and then raises OnSave and OnSaveFinished, so subscribers store their data after
 * the buildings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GALMEZA.Game.Build;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.SaveLoadModule
{
    public class SaveController : SingletonMonoBehaviour<SaveController>
    {
        

        #region Fields
        public const string keysFileName = "SaveSlot";
        public const string resoursesPath = "BuildPrimitives/";
        public const string locationFileName = "Location";
        private static BinSaveToFile _locationKeys;

        /// <summary>
        /// A const is static and Unity does not serialize it, so SAVE_RATE is a fixed autosave
        /// interval in seconds and cannot be edited in the Inspector.
        /// </summary>
        [SerializeField] public const float SAVE_RATE = 120;

        /// <summary>
        /// Becomes true only after the first autosave, so pausing the application before then does
        /// not trigger a save.
        /// </summary>
        [SerializeField] public bool IsSessionSaved;
        #endregion Fields

        #region Properties
        public static BinSaveToFile LocationKeys
        {
            get
            {
                if (_locationKeys == null)
                {
                    _locationKeys = new BinSaveToFile(LoadPath + locationFileName + GlobalSaveId);
                }

                return _locationKeys;
            }
            private set => _locationKeys = value;
        }
        #endregion Properties

        #region Events

        public static event Action<int> OnSave;

        public static event Action OnSaveFinished;

        public static event Action<int> OnLoad;

        public static event Action OnLoadFinished;

        #endregion Events

        #region LifeCycle

        private void OnEnable()
        {
            PlayerStats.OnPlayerStart += OnPlayerStart;
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= OnPlayerStart;
        }

        private void OnApplicationPause(bool state)
        {
            if (state)
            {
                if (IsSessionSaved)
                {
                    SaveAll(GlobalSaveId);
                }
            }
        }

        /// <summary>
        /// IsNewGame is read to decide on loading before it is cleared, so only the first start of
        /// a new game skips LoadAll.
        /// </summary>
        private void OnPlayerStart()
        {
            StartCoroutine(SaveEnumerator(SAVE_RATE));
            if (!GlobalGameManager.IsNewGame)
            {
                LoadAll();
            }
            GlobalGameManager.IsNewGame = false;
        }

        private IEnumerator SaveEnumerator(float waitTime)
        {
            // Waits one frame and then a full interval before the first save, so no save happens
            // right at start.
            yield return null;
            while (true)
            {
                yield return new WaitForSeconds(waitTime);
                SaveAll(GlobalSaveId);
                IsSessionSaved = true;
            }
        }

        #endregion LifeCycle

        #region Location

        /// <summary>
        /// Load all player buildings.
        /// </summary>
        public void LoadAll()
        {
            Debug.LogWarning("[SaveController] LoadAll");
            if (OnLoad != null)
            {
                OnLoad(GlobalSaveId);
            }
            LoadLocation();
            if (OnLoadFinished != null)
            {
                OnLoadFinished();
            }
        }



        public static event Action levelLoaded;

        public void SaveAll(int saveID)
        {
            // With isDestroyOnSave set, the saved objects have already been despawned by the time
            // OnSave subscribers run.
            SaveLocation(saveID);
            if (OnSave != null)
            {
                OnSave(saveID);
            }

            if (OnSaveFinished != null)
            {
                OnSaveFinished();
            }
        }

        #endregion Location

        #region Keys

        public const string BACKUP_POSTFIX = "_Backup";
        private static BinSaveToFile _savedKeys;

        public static BinSaveToFile SavedKeys
        {
            get
            {
                if (_savedKeys == null)
                {
                    _savedKeys = new BinSaveToFile(LoadPath + keysFileName + GlobalSaveId);
                }

                return _savedKeys;
            }
            private set => _savedKeys = value;
        }

        /// <summary>
        /// Each entry overwrites any existing value, and the key file is rewritten once after the
        /// loop. The file written is always the one chosen by GlobalSaveId.
        /// </summary>
        public static void WriteKey<T>(Dictionary<string, T> dictionary, int saveID)
        {
            foreach (KeyValuePair<string, T> key in dictionary)
            {
                SavedKeys.SetKey(key.Key, key.Value);
            }

            SavedKeys.WriteAll();
        }

        public static void WriteKey(Dictionary<string, float> allKeysToWrite, int saveID)
        {
            foreach (KeyValuePair<string, float> keyValuePair in allKeysToWrite)
            {
                SavedKeys.SetKey(keyValuePair.Key, keyValuePair.Value);
            }

            SavedKeys.WriteAll();
        }

        public static void WriteKey<T>(string key, T value, int saveID)
        {
            SavedKeys.SetKey(key, value);
            SavedKeys.WriteAll();
        }

        public static T GetKey<T>(string key, int saveID) where T : IComparable, IConvertible
        {
            object getKey = SavedKeys.GetKey(key);
            if (getKey != null)
            {
                // Convert.ChangeType turns the stored object into T, for example a stored string
                // read back as a string or a number converted to another numeric type. A missing
                // key yields default(T), which is null for string.
                return (T)Convert.ChangeType(getKey, typeof(T));
            }

            return default;
        }

        /// <summary>
        /// Just delete key..
        /// </summary>
        /// <param name="key"></param>
        /// <param name="saveID"></param>
        public static void DeleteKey(string key, int saveID)
        {
            // Removes the key only from the in-memory table. The file keeps it until the next
            // WriteAll on SavedKeys, for example from any WriteKey call.
            SavedKeys.DeleteKey(key);
        }

        /// <summary>
        /// Return true if the saved keys contain key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="saveID"></param>
        /// <returns></returns>
        public static bool HasKey(string key, int saveID)
        {
            return SavedKeys.HasKey(key);
        }

        #endregion Keys

        #region FilesUtils
        public static string LoadPath => Application.persistentDataPath + "/";
        public void DeleteAllKeys(int saveID)
        {
            BinSaveToFile.DeleteFile(LoadPath + keysFileName + saveID);
        }

        public static bool IsAnySaveExist()
        {
            bool value = false;
            // Only slots 0 to 3 are checked, so a file for any other id, such as the default
            // GlobalSaveId, is not counted.
            for (int i = 0; i < 4; i++)
            {
                value |= IsSaveExist(i);
            }
            return value;
        }

        /// <summary>
        /// Check if save exist for the defined slot;
        /// </summary>
        /// <param name="slotID"></param>
        /// <returns></returns>
        public static bool IsSaveExist(int slotID)
        {
            return File.Exists(LoadPath + keysFileName + slotID);
        }

        public static void DeleteSave()
        {
            for (int i = 0; i < 4; i++)
            {
                DeleteSave(i);
            }
        }

        public static void DeleteSave(int slotID)
        {
            if (IsSaveExist(slotID))
            {
                File.Delete(LoadPath + keysFileName + slotID);
            }
        }
        #endregion FilesUtils

        /// <summary>
        /// Nulling the backing fields makes the next access of SavedKeys or LocationKeys build a
        /// fresh store for the current GlobalSaveId and reload it from disk.
        /// </summary>
        public static void DropCache()
        {
            SavedKeys=null;
            LocationKeys=null;
        }

        #region GlobalSaveId

        private static int _globalSaveId = 99;

        public static event Action<int> OnSaveIdChange;

        /// <summary>
        /// Save id used for separate save files;
        /// </summary>
        public static int GlobalSaveId
        {
            get
            {
                return _globalSaveId;
            }
            set
            {
                // The field is set before the stores are rebuilt so that their paths use the new
                // id. Listeners are notified last, after the switch.
                _globalSaveId = value;
                SavedKeys = new BinSaveToFile(LoadPath + keysFileName + GlobalSaveId);
                LocationKeys = new BinSaveToFile(LoadPath + locationFileName + GlobalSaveId);
                Debug.Log("Global SaveGameFiles Id " + value);
                OnSaveIdChange?.Invoke(value);
            }
        }

        #endregion GlobalSaveId


        /// <summary>
        /// When true, SaveLocation despawns every registered object after serializing the active
        /// ones.
        /// </summary>
        public bool isDestroyOnSave = true;

        public Dictionary<int, GameObject> objects = new Dictionary<int, GameObject>();

        public string[] tirs = new string[] { "Cane", "Wooden", "Stone" };


        /// <summary>
        /// Registers a placed object under an id, first removing any earlier entry for the same
        /// GameObject. If the id is taken, the instance id is tried, then that value plus one; if
        /// that is taken too, the object is not added. Example: with ids 5 and 7 taken and an
        /// instance id of 7, AddObject(go, 5) tries 5, then 7, then adds go under 8.
        /// </summary>
        public void AddObject(GameObject go, int instanceId)
        {
            foreach (var obj in objects)
            {
                if (obj.Value == go)
                {
                    objects.Remove(obj.Key);
                    break;
                }
            }
            if (objects.ContainsKey(instanceId))
            {
                instanceId = go.gameObject.GetInstanceID();
            }
            if (objects.ContainsKey(instanceId))
            {
                instanceId++;
            }

            if (!objects.ContainsKey(instanceId))
            {
                objects.Add(instanceId, go);
            }
        }

        public bool HasObject(GameObject go)
        {
            return objects.ContainsValue(go);
        }

        public void SaveLocation(int saveID)
        {
            var hashtable = new Hashtable();
            foreach (var o in objects)
            {
                if (o.Value != null && o.Value.gameObject.activeSelf)
                {
                    // Each active object is stored under its dictionary id, with its name cut at
                    // the first '(', so a suffix such as "(Clone)" is dropped and the name can be
                    // looked up again on load.
                    hashtable.Add(o.Key, new SerialObject(o.Value.gameObject, o.Value.name.Split('(')[0], null));
                }
            }

            if (isDestroyOnSave)
            {
                foreach (var o in objects)
                {
                    SmartPool.Instance.Despawn(o.Value.gameObject);
                }
            }

            // An empty table is not written, so the previous location file stays on disk
            // unchanged.
            if (hashtable.Count > 0)
            {
                LocationKeys.WriteAll(hashtable);
            }

            Debug.Log(hashtable.Count + "[SaveController] -> SaveLocation Path : " + LoadPath + locationFileName + saveID);
        }

        public void LoadLocation()
        {
            objects.Clear();
            // Load returns null when no location file exists and an empty table for a near-empty
            // file. Only the null case logs and stops; the empty case simply spawns nothing.
            var table = LocationKeys.Load() as Hashtable;
            if (table == null)
            {
                Debug.Log("[SaveController] -> Existing hash not found;");
                return;
            }

            foreach (object key in table.Keys)
            {
                SerialObject serialObj = (SerialObject)table[key];

                // The prefab path is resoursesPath plus the database path for the saved name, and
                // the saved position, rotation and trimmed name are reapplied to the spawned
                // object.
                var currentGameObject = SmartPool.Instance.Spawn(resoursesPath + DataBaseManager.GetResourcesPath(serialObj.ObjectName));
                currentGameObject.transform.position = serialObj.Position;
                currentGameObject.transform.rotation = serialObj.Rotation;
                currentGameObject.name = serialObj.ObjectName;
                BuildObject component = currentGameObject.GetComponent<BuildObject>();

                if (component == null)
                {
                    continue;
                }

                InstanceSave instanceSave =  component.InstanceSave;
                if (instanceSave != null)
                {
                    // The saved key becomes the handler id before Place, so keys built from it,
                    // such as RespawnModule's Scene plus id, match the values written in earlier
                    // sessions.
                    instanceSave.HandlerId = (int)key;
                }
                component.Place(instanceSave, true);
                
            }
        }
    }
}
