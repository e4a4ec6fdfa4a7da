/*
 * Acts as a loot source: a list of inventory records, each with a drop chance, handed to the
 * player when the object is used. Initialize fills that list and the pickup time from the balance
 * database by a source name taken from the GameObject name. Start does this on its own when
 * InitOnStart is set, and then loads respawn state. Use rolls the drops, adds them to the
 * inventory, spills any overflow into a temporary sack and turns pickup off. Unless
 * DontDestroyOnUse is set, Despawn then saves respawn state and returns the object to the pool,
 * after a dissolve effect when one is present.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Pool;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Plugins.Splunk;
using GALMEZA.Game.Tips;
using UnityEngine;

namespace GALMEZA.Game.Interact
{
    [System.Serializable]
    public class DropBase : InteractableBase
    {
        private Collider _collider;
        [Space(10), Header("Balance")]
        public bool InitOnStart;
        [Space(15)]
        public bool IsPickupAble;
        /// <summary>
        /// Keeps the object alive after Use and only disables pickup; FarmInteractable and
        /// XMassInteractable set it for their harvests.
        /// </summary>
        public bool DontDestroyOnUse;

        /// <summary>
        /// Each entry pairs a record with a chance from 0 to 1 that GetDrop checks.
        /// </summary>
        public PairInvenyoryRecordRate[] items = new PairInvenyoryRecordRate[0];
        /// <summary>
        /// Interaction duration; Initialize overwrites it from the balance InteractTime, and the
        /// context-menu builders set it to 3.
        /// </summary>
        public float PickupTime = 1;

        public DissolveEffector _dissolver;
        [SerializeField] private RespawnModule _respawnModule;

        public override bool IsActive
        {
            get
            {
                return IsPickupAble;
            }
            set
            {
                this.IsPickupAble = value;
            }
        }

        public override float InteractTime
        {
            get
            {
                return PickupTime;
            }
        }

        public override IconPath IconName
        {
            get
            {
                return IconPath.TakeIcon;
            }
        }


        public override string MenuName => "Gather Loot";

        /// <summary>
        /// The first collider on this object or its children, cached; Initialize moves that
        /// collider's GameObject to the Interactable layer.
        /// </summary>
        public Collider Collider
        {
            get
            {
                if (_collider == null)
                {
                    _collider = GetComponentInChildren<Collider>();
                }
                return _collider;
            }
        }

        public void Despawn()
        {
            // Respawn state is saved under the global save id before the object leaves. A missing
            // or uninitialized module is logged and reported to Splunk, but the despawn still goes
            // ahead.
            if (RespawnModule && RespawnModule.IsInited)
            {
                RespawnModule.Save(SaveController.GlobalSaveId);
            }
            else
            {
                Debug.LogWarning("[DropBase] No respawn module " + gameObject.name + " " + gameObject.scene.name);
                SingletonMonoBehaviour<SplunkController>.Instance.SendException("[DropBase] No respawn module " + gameObject.name + " " + gameObject.scene.name, string.Empty);
            }
            UnHightlight();
            // With a dissolver, the pool despawn waits for the effect's callback; without one it
            // happens at once.
            if (Dissolver)
            {
                Dissolver.StartDisolve(() => AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(gameObject));
            }
            else
            {
                AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(gameObject);
            }
        }

        public DissolveEffector Dissolver
        {
            get
            {
                if (_dissolver == null)
                {
                    _dissolver = GetComponent<DissolveEffector>();
                }
                return _dissolver;
            }
        }


        [SerializeField] RespawnModule RespawnModule
        {
            get
            {
                if (_respawnModule == null)
                {
                    _respawnModule = GetComponent<RespawnModule>();
                }
                return _respawnModule;
            }
        }

        private void Start()
        {
            if (InitOnStart)
            {
                // Passes the name-derived SourceName explicitly and makes the collider
                // interactable.
                Initialize(SourceName, true);
            }
            if (RespawnModule)
            {
                RespawnModule.Load(SaveController.GlobalSaveId);
            }
        }

        public override void Use()
        {
            GetDrop(transform.position);
            // Clears IsPickupAble through the IsActive setter, so the object cannot be used twice
            // even when it is kept alive.
            IsActive = false;
            if (!DontDestroyOnUse)
            {
                Despawn();
            }
        }

        /// <summary>
        /// Callback for giving loot to player inventory
        /// </summary> 
        public void GetDrop(Vector3 pos)
        {
            var addItems = new List<InventoryRecord>();

            foreach (var item in items)
            {
                // Random.value lies in 0..1 inclusive, so an entry is kept when the roll is at
                // most its rate: rate 1 always drops, and rate 0.25 drops about one time in four.
                var value = Random.value;
                if (value > item.rate)
                {
                    continue;  
                }
                    

                // Entries sharing an Id merge into one record. The first is copied so the source
                // entry's Count never changes, and later ones add to that copy; two passing
                // entries for Id 5 with counts 2 and 3 give one record of count 5.
                InventoryRecord itemEqualsRecord = addItems.FirstOrDefault(x => x.Id == item.record.Id);

                if (itemEqualsRecord == null)
                {
                    addItems.Add(item.record.Copy());
                }
                else
                {
                    itemEqualsRecord.Count += item.record.Count;
                }
            }

            // The returned list holds whatever did not fit in the inventory.
            List<InventoryRecord> rest = InventoryManager.Instance.AddInventoryRecords(addItems);

            if (rest != null && rest.Count != 0)
            {
                AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip("Inventory is full!", 3);
                // Overflow goes into a Sack prefab, loaded from Resources through the database
                // path and spawned at IconPosition.
                GameObject obj = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(Resources.Load("Items/" + DataBaseManager.GetResourcesPath("Sack")) as GameObject, IconPosition, transform.rotation);
                DropBase component = obj.GetComponent<DropBase>();
                if (component)
                {
                    // Leftovers become guaranteed drops in the sack, with rate 1.
                    component.items = rest.Select(x => new PairInvenyoryRecordRate() { rate = 1, record = x }).ToArray();
                }
                component.IsPickupAble = true;
                // InitOnStart false stops the sack's Start from replacing these items with
                // database drops; the pool despawn is scheduled 60 seconds ahead.
                component.InitOnStart = false;
                AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(obj, 60f);
            }

            // A position of Vector3.zero means no effect; otherwise the effect uses the id of the
            // first merged record.
            if (pos != Vector3.zero)
            {
                if (addItems.Count > 0 )
                {
                    PickupEffect(addItems[0].Id, pos);
                }
            }
        }



        protected void PickupEffect(int id, Vector3 pos)
        {
        }

        private string _sourceName = string.Empty;
        public string SourceName
        {
            get
            {
                // Taken from the GameObject name, cut at the first space and then at the first
                // '(': "Berry Bush (1)" gives "Berry" and "Rock(Clone)" gives "Rock". An empty
                // value counts as unset and is derived again.
                if (string.IsNullOrEmpty(_sourceName))
                {
                    _sourceName = name.Split(' ')[0].Split('(')[0];
                }
                return _sourceName;
            }
        }

        public void Initialize(string sourceName = null, bool interactable = false, SourceBalance balance = null, SourceDrop[] sourceDrops = null)
        {
            // A null or empty name clears any earlier one, so SourceName falls back to the
            // GameObject name; every lookup below matches on SourceName.
            _sourceName = sourceName;
            if (interactable)
            {
                Collider.gameObject.layer = (int)Layers.PhysicLayers.Interactable;
            }

            // An explicit balance or drop list skips the database. A missing balance record leaves
            // PickupTime unchanged.
            if (balance == null)
            {
                balance = DataBaseManager.BalanceDataBase.GetRecord<SourceBalance, SourceBalance>(x => x.SourceName == SourceName);
            }
            if (balance != null)
            {
                PickupTime = balance.InteractTime;
            }

            if (sourceDrops == null)
            {
                sourceDrops = DataBaseManager.BalanceDataBase.GetRecords<SourceDrop, SourceDrop>(x => x.SourceName == SourceName);
            }
            // When no drop list is found, the current items stay and only a warning is logged.
            if (sourceDrops != null)
            {
                items = SourceDrop.ToInventoryRecord(sourceDrops);
            }
            else
            {
                Debug.LogWarning("[DropBase] Drop Not Found " + SourceName);
            }
        }

        /// <summary>
        /// Stores the given array itself, not a copy.
        /// </summary>
        public void Initialize(PairInvenyoryRecordRate[] records)
        {
            items = records;
        }

        /// <summary>
        /// Editor context-menu action that runs Initialize with defaults: the name-derived source
        /// and no layer change.
        /// </summary>
        [ContextMenu("[Init] SourceFromGoName")]
        public void SourceFromName()
        {
            Initialize();
        }

        [ContextMenu("WeaponFromName")]
        public void WeaponFromName()
        {
            // Builds a single guaranteed weapon drop named after this GameObject, with durability
            // from the weapon record; if the id has no weapon record, items stay as they were.
            var id = DataBaseManager.ToId(SourceName);
            var weapon = DataBaseManager.BalanceDataBase.GetUltimateRecord<Weapon, UltimateData>(id, x => x.Id == id);
            if (weapon == null)
            {
                Debug.Log(name + " source not found.");
                return;
            }
            var record = new InventoryRecord()
            {
                Count = 1,
                Durability = weapon.Durability,
                Id = id,
                Name = this.name
            };

            // Also makes the object pickable, with a 3-second pickup time.
            items = new []{new PairInvenyoryRecordRate() { rate = 1, record = record }};
            if (items.Length > 0)
            {
                IsPickupAble = true;
                PickupTime = 3f;
            }
        }

        [ContextMenu("ObjectFromName")]
        public void ObjectFromName()
        {
            // The same single guaranteed drop, but with no database lookup and durability 0.
            var id = DataBaseManager.ToId(SourceName);

            var record = new InventoryRecord()
            {
                Count = 1,
                Durability = 0,
                Id = id,
                Name = name
            };

            items = new[] { new PairInvenyoryRecordRate() { rate = 1, record = record } };
            if (items.Length > 0)
            {
                IsPickupAble = true;
                PickupTime = 3f;
            }
        }



    }
}
