/*
 * Lets the player plant seeds at a spot and wait one in-game hour for a harvest. Use opens the
 * item transfer UI with this object as the receiver. CheckName accepts only "Seeds", and a moved
 * item calls InitializeFarm, which shows a world-space timer canvas and saves a deadline under
 * FARM_KEY plus the InstanceSave handler id. The presence of that key is the growing state, so it
 * survives reloads, and Start restores the timer. Each player update refreshes the countdown until
 * the deadline passes; then the attached DropBase becomes a pickable harvest, and OnStateEnter
 * deletes the key once the harvest is taken, opening the plot again.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.Pool;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.UI;
using GALMEZA.Game.Person;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Farm.UI;
using GALMEZA.Services.Analytics;

namespace GALMEZA.Game.Interact.Farm
{
    /// <summary>
    /// Plain data holder with an instance id, a grow deadline and a seed id.
    /// </summary>
    public class FarmSaveData
    {
        /// <summary>
        /// id of InstanceSave
        /// </summary>
        public int InstanceId;
        public DateTime GrowTime;

        public int SeedId;


        public bool IsGrowing
        {
            get
            {
                return true;
            }
        }
    }

    public class FarmInteractable : InteractableBase, IGameItemReciver
    {
        public DropBase _dropBase;
        public const string FARM_KEY = "FARMING_TIME";

        public string[] PossibleNames = new string[] { "Seeds" };

        public override IconPath IconName => IconPath.Plant;

        /// <summary>
        /// Turns false once UpdateProgress makes the DropBase pickable, and true again after the
        /// drop's Use clears IsPickupAble.
        /// </summary>
        public override bool IsActive
        {
            get
            {
                return gameObject.activeInHierarchy && !DropBase.IsPickupAble;
            }
        }
        public override float InteractTime => 0.25f;

        public override string MenuName => "Plant";

        public override void Use()
        {
            OpenInventory();   
        }

        public string DefautIconName()
        {
            return PossibleNames.FirstOrDefault();
        }
        /// <summary>
        /// Exact, case-sensitive match against PossibleNames, so with the default array only an
        /// item named "Seeds" passes.
        /// </summary>
        public bool CheckName(string itemName)
        {
            return PossibleNames.Contains(itemName);
        }

        public void ItemMoved()
        {
            InitializeFarm();
        }

        /// <summary>
        /// Takes items only while no deadline key is saved, so a growing plot cannot be seeded a
        /// second time.
        /// </summary>
        public bool IsReciverActive()
        {
            return !IsGrowing;
        }

        /// <summary>
        /// Starts a new growth cycle: shows the timer and subscribes to updates, then writes a
        /// deadline one hour ahead, which also makes IsGrowing true.
        /// </summary>
        [ContextMenu("InitializeFarm")]
        public void InitializeFarm()
        {
            Debug.Log("InitializeFarm");
            InitializePlant();
            SetTime();
        }

        /// <summary>
        /// Lazily finds or adds the DropBase that later becomes the harvest; because it adds one
        /// when missing, the getter never hands back null.
        /// </summary>
        public DropBase DropBase
        {
            get
            {
                if (_dropBase == null)
                {
                    _dropBase = GetComponent<DropBase>();
                }
                if (_dropBase == null)
                {
                    _dropBase = this.gameObject.AddComponent<DropBase>();

                }
                return _dropBase;
            }
        }

        public void OpenInventory()
        {

            // Activates the player canvas, the inventory menu and the transfer controller in a
            // chain, then gives this object to the transfer controller as its item receiver.
            var controller = GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>(true).SetActiveController<InventoryMenuUIController>(true).SetActiveController<ItemTransferUIController>(true);
            controller.Initialize(this);
        }


        public GameObject worldTimeCanvas;

        [SerializeField] private SimpleWorldCanvas _canvas;



        public void OnEnable()
        {
            Patterns.Base.SetLayer(gameObject, (int)Layers.PhysicLayers.Interactable);
            // Resubscribes only for a plot that is still counting down; removing the handler
            // before adding it keeps a single subscription when InitializePlant has already
            // subscribed.
            if (_canvas != null && IsGrowing && !DropBase.IsPickupAble)
            {
                PlayerStats.OnPlayerUpdate -= UpdateProgress;
                PlayerStats.OnPlayerUpdate += UpdateProgress;
            }
        }
        public void Start()
        {
            // Base setup runs first, then CheckSavedData restores the timer for a plot whose
            // deadline key was kept in the save.
            Initialize();
            CheckSavedData();
        }

        public override void OnStateEnter()
        {
            // Only the harvested state reaches Delete: the finished grow sets DontDestroyOnUse,
            // and DropBase.Use clears IsPickupAble once the loot is handed out. Deleting the key
            // clears IsGrowing, so the plot accepts seeds again.
            if (DropBase.DontDestroyOnUse)
            {
                if (!DropBase.IsPickupAble)
                {
                    AnalyticsService.SendEvent("Farm", "Pickuped", string.Empty);
                    Delete();
                }
            }
        }

        public void OnDisable()
        {
            PlayerStats.OnPlayerUpdate -= UpdateProgress;
        }

        public void SetTime()
        {
            // One in-game hour; UpdateProgress assumes this 3600-second span when it computes the
            // fill.
            GrowTime = TimeManager.CurrentDateTime.AddHours(1);
        }

        public void CheckSavedData()
        {
            if (InstanceSave && IsGrowing)
            {
                InitializePlant();
            }
        }

        public void InitializePlant()
        {
            // The timer canvas is spawned from the pool only once and parented to the plot; later
            // calls just reactivate it.
            if (_canvas == null)
            {
                var go = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(worldTimeCanvas, this.transform.position, Quaternion.identity);
                go.transform.SetParent(transform);
                _canvas = go.GetComponent<SimpleWorldCanvas>();
                _canvas.Init(Camera.main);
            }

            _canvas.gameObject.SetActive(true);
            PlayerStats.OnPlayerUpdate -= UpdateProgress;
            PlayerStats.OnPlayerUpdate += UpdateProgress;
        }

        public void UpdateProgress()
        {
            var diff = (GrowTime - TimeManager.CurrentDateTime);
            if (diff.TotalSeconds > 0)
            {
                // TimeSpan text such as 00:42:10.5000000 is cut at the first dot to 00:42:10;
                // spans here stay under a day, so that dot is the fraction separator.
                var text = diff.ToString().Split('.')[0];
                _canvas.SetText(text);
                // Fill runs from 0 at planting to 1 at the deadline: with 900 seconds left it is 1
                // - 900/3600 = 0.75.
                _canvas.SetFill((float)(1 - diff.TotalSeconds / 3600));
            }
            else
            {
                _canvas.SetText("Grown!");
                // Stops polling, then loads the drop table by the name-derived source (an empty
                // string makes SourceName fall back to the GameObject name) and moves the collider
                // to the Interactable layer. DontDestroyOnUse keeps the plot alive after the
                // harvest is taken.
                PlayerStats.OnPlayerUpdate -= UpdateProgress;
                DropBase.Initialize(string.Empty, true);
                DropBase.DontDestroyOnUse = true;
                DropBase.IsPickupAble = true;
            }
        }

        public DateTime _growTime;
        public DateTime GrowTime
        {
            get
            {
                // A default value means nothing is cached yet, so the deadline is read back from
                // the save. Writing and parsing both use the invariant culture, so the round trip
                // does not depend on the device locale.
                if (_growTime == default(DateTime))
                {
                    _growTime = DateTime.Parse(SaveController.GetKey<string>(FARM_KEY + _instanceSave.HandlerId, SaveController.GlobalSaveId), CultureInfo.InvariantCulture);
                }
                return _growTime;
            }
            set
            {
                _growTime = value;
                // Writes through to the save at once; this write is what makes IsGrowing true.
                SaveController.WriteKey(FARM_KEY + InstanceSave.HandlerId, value.ToString(CultureInfo.InvariantCulture), SaveController.GlobalSaveId);
            }
        }

        /// <summary>
        /// The growing state is not a field: it is whether the deadline key exists for this handler
        /// id in the global save.
        /// </summary>
        public bool IsGrowing => SaveController.HasKey(FARM_KEY + InstanceSave.HandlerId, SaveController.GlobalSaveId);

        /// <summary>
        /// Removing the key ends the growing state; _growTime stays cached, but the next SetTime
        /// overwrites it.
        /// </summary>
        private void Delete()
        {
            if (_canvas)
            {
                _canvas.gameObject.SetActive(false);
            }
            SaveController.DeleteKey(FARM_KEY + InstanceSave.HandlerId, SaveController.GlobalSaveId);
        }

        [SerializeField] private InstanceSave _instanceSave;
        /// <summary>
        /// Lazily finds or adds the InstanceSave whose HandlerId makes this plot's save key unique.
        /// </summary>
        public InstanceSave InstanceSave
        {
            get
            {
                if (_instanceSave == null)
                {
                    _instanceSave = GetComponent<InstanceSave>();
                }
                if (_instanceSave == null)
                {
                    _instanceSave = this.gameObject.AddComponent<InstanceSave>();
                }
                return _instanceSave;
            }
        }
    }
}
