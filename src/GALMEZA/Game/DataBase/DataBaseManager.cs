/*
 * Gives static access to two lazily built UltimateDataService instances: a balance database and a
 * per-save game database whose file name starts with SaveController.GlobalSaveId. Both are cached
 * in static fields, and setting a field to null makes the next property access build it again; a
 * save-id change resets only the game database. On every SaveController.OnSave event, the
 * component writes the inventory, chest, crafting, AI and shop tables to the game database. Static
 * helpers map item ids to names through balance records and read the type and tier from the id's
 * decimal digits.
 */
using System.IO;
using System.Linq;
using GALMEZA.Game.AI;
using GALMEZA.Game.Craft;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Shop;
using GALMEZA.Patterns;
using UnityEngine;

namespace GALMEZA.Game.DataBase
{
    public class DataBaseManager : Singleton<DataBaseManager>
    {
        public static string[] tirs = new[] { "Cane", "Wooden", "Stone" };
        public static string[] quality = new[] { "Makeshift", "Skilful" };

        private static UltimateDataService _balanceDataBase = null;
        public static UltimateDataService BalanceDataBase
        {
            get
            {
                // The service is built on the first access and reused until DropDataService or
                // DropDataServiceCache clears it.
                if (_balanceDataBase == null)
                {
                    if (File.Exists(Application.persistentDataPath))
                    {
                        Debug.LogWarning("[DataBaseManager] -> Connection loaded balance. ");
                        // When File.Exists reports true for the persistent data path, the service
                        // gets that folder plus a separator along with BalanceName; otherwise it
                        // gets BalanceName alone.
                        _balanceDataBase = new UltimateDataService(Application.persistentDataPath + Path.DirectorySeparatorChar, BalanceName);
                    }
                    else
                    {
                        _balanceDataBase = new UltimateDataService(BalanceName);
                    }
                }

                return _balanceDataBase;
            }
        }

        const string _DB_POSTFIX = "Ultimate";
        public const string DB_POSTFIX = _DB_POSTFIX;
        const string _DB_EXT = ".db";
        public const string DB_EXT = _DB_EXT;

        public const string GAME_DB_KEY = _GAME_DB_NAME;
        const string _GAME_DB_NAME = "Game";

        const string _ANDROID_KEY = "Android";
        public const string ANDROID_KEY = _ANDROID_KEY;
        /// <summary>
        /// This resolves to "BalanceUltimate.db". Constants may refer to ones declared later in the
        /// class.
        /// </summary>
        const string BalanceName = CONFIG_DB_KEY + DB_POSTFIX + DB_EXT;
        const string _CONFIG_DB_KEY = "Balance";
        public const string CONFIG_DB_KEY = _CONFIG_DB_KEY;

        const string _DATABASE_SYNC_KEY = "DATABASE_SYNC";
        public const string DATABASE_SYNC_KEY = _DATABASE_SYNC_KEY;

        public DataBaseManager()
        {

        }

        /// <summary>
        /// If GlobalSaveId is 3, the name is "3AndroidGameUltimate.db", so each save id has its own
        /// file.
        /// </summary>
        public static string gameDataBaseName => SaveController.GlobalSaveId + "AndroidGameUltimate.db";

        /// <summary>
        /// The cache is tied to the save id that was current when it was built. OnChangeId resets
        /// it, so the next access opens the new save's file.
        /// </summary>
        static UltimateDataService _gameDataBase = null;
        /// <summary>
        /// Game.db Data Base
        /// from SaveId
        /// </summary>
        public static UltimateDataService GameDataBase => _gameDataBase ?? (_gameDataBase = new UltimateDataService(gameDataBaseName));

        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Only whether the PlayerPrefs key exists matters. The stored string is always empty.
        /// </summary>
        public bool IsSynced
        {
            get => PlayerPrefs.HasKey(DATABASE_SYNC_KEY);
            set
            {
                if (value)
                    PlayerPrefs.SetString(DATABASE_SYNC_KEY, string.Empty);
                else
                    PlayerPrefs.DeleteKey(DATABASE_SYNC_KEY);
            }
        }

        [ContextMenu("DropDataService")]
        public void DropDataService()
        {
            _balanceDataBase = null;
            _gameDataBase = null;
        }
        public static void DropDataServiceCache()
        {
            _balanceDataBase = null;
            _gameDataBase = null;
        }
        /// <summary>
        /// This clears only the game database, so the balance service stays cached.
        /// </summary>
        public static void DropGamaDataCache()
        {
            _gameDataBase = null;
        }

        [ContextMenu("Write")]
        public void Write()
        {
            GameDataBase.Write(GameDataBase.GetCachedTableOrCreate<InventoryRecord>());
            GameDataBase.Write(GameDataBase.GetCachedTableOrCreate<ChestRecord>());

            GameDataBase.Write(GameDataBase.GetCachedTableOrCreate<CraftingData>());

            // The AI table is fetched before the column check, and that fetched instance is what
            // gets written after any FormatTable call.
            var aiSaveData = GameDataBase.GetCachedTableOrCreate<SmartAISaveData>();


            // If the "RespawnTime" column is missing, the table is formatted before the write.
            if (!GameDataBase.IsColumnExist<SmartAISaveData>("RespawnTime"))
            {
                GameDataBase.FormatTable<SmartAISaveData>();
            }
            GameDataBase.Write(aiSaveData);

            if (!GameDataBase.IsColumnExist<ShopHistoryData>("TransactionTimeString"))
            {
                GameDataBase.FormatTable<ShopHistoryData>();
            }
            GameDataBase.Write(GameDataBase.GetCachedTableOrCreate<ShopHistoryData>());
        }

        public void OnEnable()
        {
            // Removing the handlers before adding them keeps them from being registered twice when
            // the object is enabled more than once.
            SaveController.OnSave -= OnSaveHandler;
            SaveController.OnSaveIdChange -= OnChangeId;
            SaveController.OnSave += OnSaveHandler;
            SaveController.OnSaveIdChange += OnChangeId;
        }

        void OnSaveHandler(int saveID)
        {
            Write();
        }

        void OnLoadHandler(int loadID)
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            SaveController.OnSave -= OnSaveHandler;
            SaveController.OnSaveIdChange -= OnChangeId;
        }
        void OnChangeId (int i)
        {
            _gameDataBase = null;
        }

        public static string ToName(int id)
        {
            // The match needs both the Id and a PropertyName of "Name". If no record matches, an
            // error is logged and null is returned.
            var ultimateData = BalanceDataBase.GetRecord<UltimateData>(data => data.Id == id
                                                                        && data.PropertyName == "Name");
            if (ultimateData == null)
            {
                Debug.LogError("[DataBaseManager] " + id + " Name Not found");
                return null;
            }

            return ultimateData.Value;
        }
        public static int ToId(string name)
        {
            if (string.IsNullOrEmpty(name))
                return -1;


            // Only the text before the first space is kept, so "Axe (desc)" becomes "Axe".
            name = name.Split(' ')[0]; // for desc

            // The first record whose Value equals the name is used, whatever its PropertyName.
            var ultimateData = BalanceDataBase.GetRecord<UltimateData>(data => data.Value == name);
            if (ultimateData == null)
            {
                Debug.LogWarning("[DataBaseManager] Cant Find Name : \"" + name + "\"");
                return -1;
            }
            return ultimateData.Id;
        }

        public static ItemTypes ToItemType(int id)
        {
            // The millions part minus 10 gives the type. For id 12034567, 12034567 / 1000000 = 12,
            // and 12 - 10 = 2. Ids below 10000000 give a negative value.
            return (ItemTypes)(id / 1000000 - 10);
        }

        public static int ToType(int id)
        {
            // A negative result is logged as an error but is still returned.
            var r = id / 1000000 - 10;
            if (r < 0)
            {
                Debug.LogError("WRONG ID " + id);
            }

            return r;
        }

        public static ItemTypes ToItemType(string name)
        {
            return ToItemType(ToId(name));
        }

        public static int ToItemTypeId(int id)
        {
            return id / 1000000 - 10;
        }

        public static int ToItemTir(int id)
        {
            // The ten-thousands digit gives the tier. For 12034567, % 100000 gives 34567, and /
            // 10000 gives 3.
            var r = Mathf.RoundToInt(id % 100000) / 10000;

            if (r < 0)
            {
                Debug.LogError("WRONG ID " + id);
            }

            return r;
        }

        public static Sprite ToSprite(string name)
        {
            return SpriteManager.Instance.ToSprite(name);
        }

        public static Sprite ToSprite(int id)
        {
            return ToSprite(ToName(id));
        }

        public static string GetResourcesPath(string objectName)
        {
            string clearName = null;
            string type = null;

            // The first tirs entry found anywhere in the name sets the folder prefix. The result
            // is that prefix plus the full objectName, so "StoneAxe" becomes "Stone/StoneAxe".
            // With no match, the null prefix concatenates as empty and the name comes back
            // unchanged.
            foreach (var tir in tirs)
            {
                if (objectName.Contains(tir))
                {
                    type = tir + "/";
                    clearName = objectName.Substring(tir.Length);
                    break;
                }
            }

            if (string.IsNullOrEmpty(clearName))
            {
                clearName = objectName;
            }

            return type + objectName;
        }

        public static string ClearName(string objectName)
        {
            if (string.IsNullOrEmpty(objectName))
            {
                return objectName;
            }

            // When the name contains a quality word, that word's length in characters is cut from
            // the start of the name. "SkilfulBow" becomes "Bow". Only the first matching word is
            // applied.
            foreach (var tir in quality)
            {
                if (objectName.Contains(tir))
                {
                    objectName = objectName.Substring(tir.Length);
                    break;
                }
            }

            return objectName;
        }
    }
}
