/*
 * Collects helper event types into a list that holds each type at most once. Events come from game
 * events subscribed while the component is enabled, from ReportEvent calls, and from stat checks
 * in UpdateLoop. Other code polls IsRecieved, and can RemoveEvent or Clean so an event can be
 * recorded again. Handlers turn game data into event types through hard-coded item ids, craft
 * category numbers and weapon attack types. Unity does not call UpdateLoop by itself, so stat
 * events arrive only when some owner calls it.
 */
using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.Craft;
using GALMEZA.Game.Craft.UI;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Enums;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Game.HelperSystem.Utils;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.UI;
using System.Collections.Generic;
using UnityEngine;


namespace GALMEZA.Game.HelperSystem
{

    public class HelperEventListener : MonoBehaviour
    {

        /// <summary>
        /// Item ids matched in OnItemPlacedHandler to tell which bed or workstation was placed.
        /// </summary>
        private const int ID_BED = 34;
        private const int ID_WORK_TABLE = 96;
        private const int ID_COOKING_FIRE = 97;
        private const int ID_STONE_CUTTER = 98;
        private const int ID_SMITHY = 99;

        /// <summary>
        /// Weapon ids checked in OnEquipHandler. Both bow ids report the same event.
        /// </summary>
        private const int ID_BOW0 = 2;
        private const int ID_BOW1 = 107;
        private const int ID_FISHING_ROD = 86;
        private const int ID_BUCKET = 28;


        /// <summary>
        /// Category numbers switched on in OnCraftCategoryCreated. CATEGORY_ALL has no case there,
        /// so it reports nothing.
        /// </summary>
        private const int CATEGORY_ALL = 0;
        private const int CATEGORY_ARMOR = 2;
        private const int CATEGORY_WEAPONS = 3;
        private const int CATEGORY_CONSUMABLES = 4;
        private const int CATEGORY_CONSTRUCTIONS = 5;

        private const string TAG_WATER = "Water";

        /// <summary>
        /// Threshold compared with each stat's Percents value, inclusive. For example, 0.2 or 0.15
        /// counts as low and 0.25 does not.
        /// </summary>
        private const float STATS_LOW_PERCENT = 0.2f;

        /// <summary>
        /// Each type is stored once, in the order it was first recorded.
        /// </summary>
        private List<HelperEventType> _recievedEvents = new List<HelperEventType>();

        /// <summary>
        /// Placeable item ids treated as walls and roofs by OnItemSelectedToPlaceHandler.
        /// </summary>
        private readonly List<int> ID_WALLS = new List<int>() { 40, 85, 94 };
        private readonly List<int> ID_ROOFS = new List<int>() { 42, 75, 81, 122, 123 };
        /// <summary>
        /// Attack types that also count as melee for any equipped weapon, on top of any id-based
        /// event.
        /// </summary>
        private readonly List<AttackType> ID_MELEE_WEAPONS = new List<AttackType>() { AttackType.Melee, AttackType.Spear };


        private HelperDetectionData<EnvironmentObject> _resourceCache = new HelperDetectionData<EnvironmentObject>();

        /// <summary>
        /// Every subscription here has a matching removal in OnDisable. A handler left attached to
        /// these static events would keep firing after this component is disabled.
        /// </summary>
        public void OnEnable()
        {
            PlayerControllsUIController.OnSetCrouch += OnCrouchRecieved;
            PlayerControllsUIController.OnSetRun += OnRunRecieved;

            GlobalMapUIController.OnMapOpen += OnMapOpened;

            CraftCheckUIController.OnCraftInfoSet += OnCraftInfoSetHandler;
            CraftManager.OnCraftFinished += CraftFinished;

            PlayerEquipManager.OnWeaponEquiped += OnEquipHandler;
            PlayerLevelManager.OnLevelUp += OnLevelUpHandler;


        }


        public void OnDisable()
        {
            PlayerControllsUIController.OnSetCrouch -= OnCrouchRecieved;
            PlayerControllsUIController.OnSetRun -= OnRunRecieved;

            GlobalMapUIController.OnMapOpen -= OnMapOpened;

            CraftCheckUIController.OnCraftInfoSet -= OnCraftInfoSetHandler;
            CraftManager.OnCraftFinished -= CraftFinished;

            PlayerEquipManager.OnWeaponEquiped -= OnEquipHandler;
            PlayerLevelManager.OnLevelUp -= OnLevelUpHandler;
        }




        public void ReportEvent(HelperEventType eventType)
        {
            AddEvent(eventType);
        }


        void AddEvent(HelperEventType recievedEvent)
        {
            // The Contains check stops conditions that hold every call, such as low hunger, from
            // growing the list.
            if (!_recievedEvents.Contains(recievedEvent))
            {
                _recievedEvents.Add(recievedEvent);
            }
        }

        public bool IsRecieved(HelperEventType eventType)
        {
            return _recievedEvents.Contains(eventType);
        }


        /// <summary>
        /// Removing the entry lets the same event be recorded again. List.Remove drops only the
        /// first match, which is the only one because AddEvent never stores duplicates.
        /// </summary>
        public void RemoveEvent(HelperEventType eventType)
        {
            _recievedEvents.Remove(eventType);
        }

        [ContextMenu("Clean")]
        public void Clean()
        {
            _recievedEvents.Clear();
        }

        public void UpdateLoop()
        {
            CheckStats();
        }

        private void CheckStats()
        {
            // With no PlayerStats instance, no stat events are checked.
            if (PlayerStats.Instance != null)
            {
                if (IsLowFood()) AddEvent(HelperEventType.StatsLowFood);

                if (PlayerStats.Instance.IsCriticalHealth()) AddEvent(HelperEventType.StatsLowHealth);

                if (IsLowWarm()) AddEvent(HelperEventType.StatsLowWarm);

                if (IsLowWater()) AddEvent(HelperEventType.StatsLowWater);
            }
        }

        private bool IsLowWater()
        {
            return PlayerStats.Instance.Thirst.Percents <= STATS_LOW_PERCENT;

        }

        private bool IsLowFood()
        {
            return PlayerStats.Instance.Hunger.Percents <= STATS_LOW_PERCENT;
        }

        private bool IsLowWarm()
        {
            // Warmth is judged from the Energy stat.
            return PlayerStats.Instance.Energy.Percents <= STATS_LOW_PERCENT;
        }


        /// <summary>
        /// The bool is ignored, so both switching crouch on and switching it off report Crouch.
        /// </summary>
        private void OnCrouchRecieved(bool obj)
        {
            AddEvent(HelperEventType.Crouch);
        }


        private void OnRunRecieved(bool obj)
        {
            AddEvent(HelperEventType.Run);
        }

        private void OnMapOpened()
        {
            AddEvent(HelperEventType.OpenMap);
        }


        private void OnItemPlacedHandler(int id)
        {
            switch (id)
            {
                case ID_BED: AddEvent(HelperEventType.BedPlaced); break;
                case ID_COOKING_FIRE: AddEvent(HelperEventType.WorkbenchEatPlaced); break;
                case ID_SMITHY: AddEvent(HelperEventType.WorkbenchSmithyPlaced); break;
                case ID_STONE_CUTTER: AddEvent(HelperEventType.WorkbenchStonePlaced); break;
                case ID_WORK_TABLE: AddEvent(HelperEventType.WorkbenchWoodPlaced); break;
            }
        }

        private void OnFastUsageOpened(bool isOpened)
        {
            // Only opening is reported. Closing is ignored.
            if (isOpened)
            {
                AddEvent(HelperEventType.FastUsageOpened);
            }
        }


        private void OnCraftCategoryCreated(int categoryType)
        {
            switch (categoryType)
            {
                case CATEGORY_CONSTRUCTIONS:
                    AddEvent(HelperEventType.InventoryOpenConstructions);
                    break;

                case CATEGORY_ARMOR:
                    AddEvent(HelperEventType.InventoryOpenArmor);
                    break;

                case CATEGORY_CONSUMABLES:
                    AddEvent(HelperEventType.InventoryOpenEat);
                    break;


                case CATEGORY_WEAPONS:
                    AddEvent(HelperEventType.InventoryOpenWeapons);
                    break;
            }
        }


        private void OnItemSelectedToPlaceHandler(int itemID)
        {
            // The two checks are independent, so an id in both lists would report both events.
            if (ID_WALLS.Contains(itemID)) AddEvent(HelperEventType.WallPicked);
            if (ID_ROOFS.Contains(itemID)) AddEvent(HelperEventType.RoofPicked);
        }

        private void OnEquipHandler(Weapon weapon)
        {
            // A null weapon reports nothing.
            if (weapon == null) return;

            switch (weapon.Id)
            {
                case ID_BOW0:
                case ID_BOW1:
                    AddEvent(HelperEventType.EqupBow);
                    break;

                case ID_FISHING_ROD:
                    AddEvent(HelperEventType.EquipFishingRod);
                    break;

                case ID_BUCKET:
                    AddEvent(HelperEventType.EquipBucket);
                    break;
            }

            // Runs after the id switch, so one weapon can report both an id event and
            // EquipMeleeWeapon.
            if (ID_MELEE_WEAPONS.Contains(weapon.AttackType)) AddEvent(HelperEventType.EquipMeleeWeapon);
        }


        private void OnIconAddedHandler()
        {
            AddEvent(HelperEventType.DetectResource);
        }


        private void CraftFinished()
        {
            AddEvent(HelperEventType.CraftFinished);
        }

        private void OnCraftInfoSetHandler()
        {
            AddEvent(HelperEventType.CraftItemSelected);
        }


        private void OnLevelUpHandler(float level)
        {
            Debug.Log("[HelperListener] OnLevelUpHandler " + level);

            // LevelUp5 is added for any level of 5 or more, and PlayerLevelUp on every call. Each
            // is still stored only once.
            if (level >= 5) AddEvent(HelperEventType.LevelUp5);

            AddEvent(HelperEventType.PlayerLevelUp);
        }

        private bool DetectResources(Collider col)
        {
            // Once DetectResource is recorded, no collider lookup is done.
            if (_recievedEvents.Contains(HelperEventType.DetectResource)) return false;

            EnvironmentObject resource = _resourceCache.GetResource(col);
            if (resource == null) return false;



            return false;
        }
    }
}
