/*
 * Keeps an array of inventory records filling the quick slots and mirrors it into two UI
 * controllers, so index i in the array and in each controller means the same slot. The array
 * length is QS_LIMIT, two plus armour bonus slots, and ResizeAwalibleSlots rebuilds both UIs
 * whenever it changes. Records enter by AddQuickSlot or by a drag dropped on a slot (HandleDrop to
 * SetSlot). They leave by RemoveQuickSlot, which also runs when the inventory deletes a record.
 * Saving stores record Ids with -1 for empty, and loading looks the Ids up again and applies them
 * through SetSlots.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.SaveLoadModule;
using static GALMEZA.Patterns.Base;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace GALMEZA.Game.QuickSlots
{
    /// <summary>
    /// Handle Logic for Quick Slots
    /// </summary>
    public class QuickSlotsManager : AutoSingletonMonoBehaviour<QuickSlotsManager>, ISlotDropHandler
    {
        [SerializeField]
        QuickSlotsUIController _uiController;
        [SerializeField]
        QuickSlotsUIController _inventoryController;

        /// <summary>
        /// Slot contents by index, null meaning empty; it is first created in Start, so the other
        /// methods need Start to have run.
        /// </summary>
        InventoryRecord[] _awalibleSlots;

        public const int QS_LIMIT_BASE = 2;
        /// <summary>
        /// Static sum of BonusQuickSlots over equipped armour; it outlives the instance, so
        /// OnDisable sets it back to zero.
        /// </summary>
        public static int QSBonusSlots = 0;

        const string SAVE_DATA_KEY = "QuickSlots";

        private void Start()
        {
            ResizeAwalibleSlots();
        }

        private void OnEnable()
        {
            SaveController.OnLoad += OnLoadHandler;
            SaveController.OnSave += OnSaveHandler;
            PlayerEquipManager.OnArmourEquiped += OnArmourEquipedHandler;
            ContextMenuUIController.OnUseFinished += ResizeAwalibleSlots;
            InventoryManager.OnRecordDelete += RemoveQuickSlot;
        }

        private void OnDisable()
        {
            SaveController.OnLoad -= OnLoadHandler;
            SaveController.OnSave -= OnSaveHandler;
            PlayerEquipManager.OnArmourEquiped -= OnArmourEquipedHandler;
            ContextMenuUIController.OnUseFinished -= ResizeAwalibleSlots;
            InventoryManager.OnRecordDelete -= RemoveQuickSlot;
            QSBonusSlots = 0;
        }

        /// <summary>
        /// Add new Quick Slot to first free position possible
        /// </summary>
        /// <param name="record"></param>
        public void AddQuickSlot(InventoryRecord record)
        {
            // A record already in any slot is not added twice, and when no slot is null the call
            // does nothing.
            if (_awalibleSlots.Contains(record))
                return;

            for (int i = 0; i < _awalibleSlots.Length; i++)
            {
                if (_awalibleSlots[i] == null)
                {
                    _awalibleSlots[i] = record;
                    _uiController.InitializeRecord(i, record);
                    _inventoryController.InitializeRecord(i, record);
                    return;
                }
            }
        }

        /// <summary>
        /// Replace curr SimpleUISlot with new record with drop manager
        /// </summary>
        /// <param name="spawnedSlot"></param>
        /// <param name="record"></param>
        public void SetSlot(SimpleUISlot spawnedSlot, InventoryRecord record)
        {
            // Same duplicate rule as AddQuickSlot; whatever record the target slot held is simply
            // overwritten.
            if (_awalibleSlots.Contains(record))
                return;

            // The index comes only from the inventory controller's spawner; a slot not found there
            // gives -1, and the drop is refused with an error.
            int i = _inventoryController.GetIndex(spawnedSlot);
            if (i >= _awalibleSlots.Length || i < 0)
            {
                Debug.LogError("Index out of range " + i);
                return;
            }

            _awalibleSlots[i] = record;
            _uiController.InitializeRecord(i, record);
            _inventoryController.InitializeRecord(i, record);
        }
        /// <summary>
        /// Remove specific Quick Slot
        /// </summary>
        /// <param name="record"></param>
        public void RemoveQuickSlot(InventoryRecord record)
        {
            // Clears every index that holds the record and has both UIs clear the slot bound to
            // it.
            for (int i = 0; i < _awalibleSlots.Length; i++)
            {
                if (_awalibleSlots[i] == record)
                {
                    _awalibleSlots[i] = null;
                    _uiController.RemoveSlot(record);
                    _inventoryController.RemoveSlot(record);
                }
            }
        }
        /// <summary>
        /// Delete Quick Slot by index
        /// </summary>
        /// <param name="recordIndex"></param>
        public void RemoveQuickSlot(int recordIndex)
        {
            Debug.Log(_awalibleSlots.Length + "  " + recordIndex);
            // Relies on the shared indexing: the same position is cleared in the array and in both
            // UIs.
            _awalibleSlots[recordIndex] = null;
            _uiController.RemoveSlot(recordIndex);
            _inventoryController.RemoveSlot(recordIndex);
        }

        public void ResizeAwalibleSlots(InventoryRecord record = null)
        {
            // Both UIs are emptied first and respawned at the end, because SpawnAll spawns one
            // slot per array entry and the length may have changed.
            _uiController.DespawnAll();
            _inventoryController.DespawnAll();
            if (_awalibleSlots == null)
            {
                _awalibleSlots = new InventoryRecord[QS_LIMIT];
            }
            else
            {
                // Only the overlapping prefix is copied, so growing keeps every record and
                // shrinking drops the tail: with 4 slots and a lost armour bonus of 2, entries 2
                // and 3 are lost.
                InventoryRecord[] temp = new InventoryRecord[QS_LIMIT];
                for (int i = 0; i < temp.Length && i < _awalibleSlots.Length; i++)
                {
                    temp[i] = _awalibleSlots[i];
                }
                _awalibleSlots = temp;
            }
            _uiController.SpawnAll(_awalibleSlots);
            _inventoryController.SpawnAll(_awalibleSlots);
        }

        /// <summary>
        /// Replace records;
        /// </summary>
        /// <param name="records"></param>
        public void SetSlots(InventoryRecord[] records = null)
        {
            // With null the UIs stay empty while the array keeps its old contents.
            _uiController.DespawnAll();
            _inventoryController.DespawnAll();
            if (records == null)
                return;

            // On a length mismatch the array is rebuilt at QS_LIMIT, not at records.Length, and
            // only the shorter length is copied: 4 saved Ids with QS_LIMIT 2 keep the first two.
            // When the lengths match, every entry is overwritten.
            if (_awalibleSlots.Length != records.Length)
                _awalibleSlots = new InventoryRecord[QS_LIMIT];

            for (int i = 0; i < records.Length && i < _awalibleSlots.Length; i++)
            {
                _awalibleSlots[i] = records[i];
            }

            _uiController.SpawnAll(_awalibleSlots);
            _inventoryController.SpawnAll(_awalibleSlots);
        }
        /// <summary>
        /// Quick slot limit including bonus slots
        /// </summary>
        /// <returns></returns>
        public static int QS_LIMIT
        {
            get { return QS_LIMIT_BASE + QSBonusSlots; }
        }

        void OnArmourEquipedHandler(Armour armour, bool state)
        {
            // Unequipping subtracts what equipping added; the UIs are rebuilt only when this
            // armour changes the quick-slot count.
            QSBonusSlots += armour.BonusQuickSlots * (state ? 1 : -1);
            if (armour.BonusQuickSlots != 0)
            {
                ResizeAwalibleSlots();

            }
            Debug.LogWarning("[QuickSlotsManager] QS BONUS SLOTS : " + QSBonusSlots);
        }

        [Serializable]
        public sealed class SavedData
        {
            /// <summary>
            /// One Id per slot in slot order, with -1 marking an empty slot.
            /// </summary>
            public int[] SaveId;
        }

        void OnSaveHandler(int id)
        {
            // The array is turned into XML through XmlSerial and written under SAVE_DATA_KEY for
            // the given save id.
            string data = XmlSerial.GetXML(new SavedData()
            {
                SaveId = _awalibleSlots.Select(x => x == null ? -1 : x.Id).ToArray()
            });

            SaveController.WriteKey(SAVE_DATA_KEY, data, id);
        }

        void OnLoadHandler(int id)
        {
            // Reads from SaveController.GlobalSaveId; nothing changes when the key is empty or the
            // XML cannot be parsed.
            string XML = SaveController.GetKey<string>(SAVE_DATA_KEY, SaveController.GlobalSaveId);
            if (String.IsNullOrEmpty(XML))
            {
                Debug.Log("[QuickSlotsManager] Load : empty str");
                return;
            }

            var loadedData = XmlSerial.SafeParceXML<SavedData>(XML);
            if (loadedData == null)
            {
                Debug.LogError("[QuickSlotsManager]  loadedData == null");
                return;
            }

            InventoryRecord[] records = new InventoryRecord[loadedData.SaveId.Length];
            for (int i = 0; i < loadedData.SaveId.Length; i++)
            {
                if (loadedData.SaveId[i] == -1)
                    continue;

                // The for-loop variable is shared across iterations, so the lambda captures a
                // per-iteration copy of the index.
                var index1 = i;
                // An Id with no matching record leaves that slot null.
                records[index1] = DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord>(x => x.Id == loadedData.SaveId[index1]);
            }


            // Entries saved as -1 reach SetSlots as null, i.e. empty slots.
            SetSlots(records);
        }

        public void HandleDrop(SimpleUISlot dragObect, SimpleUISlot dropObject)
        {
            // Only a drag whose click data is an InventoryRecord changes a slot; any other drag is
            // logged and ignored.
            InventoryRecord record = dragObect.OnClickData as InventoryRecord;
            Debug.Log("[QuickSlots] -> HandleDrop " + (record == null ? " All" : record.ToString()));
            if (record != null)
            {
                SetSlot(dropObject, record);
            }
        }
    }
}
