/*
 * Adds and removes inventory records in the game database while enforcing two caps. The first is a
 * slot cap, INVENTORY_LIMIT, where a slot is any record with at least one unequipped unit. The
 * second is a per-record stack cap, SLOT_STACK_LIMIT. The slot-checked path counts used slots with
 * TotalInventorySlots, walks the incoming records, adds the ones that fit and reports the rest
 * through OnLooseDrop. Bonus slots from armour sit in a static counter fed by
 * PlayerEquipManager.OnArmourEquiped. Static events tell listeners, such as the quick-slot UI,
 * about additions, overflow, deletions and table changes.
 */
using System;
using System.Collections.Generic;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;

namespace GALMEZA.Game.Inventory
{
    /// <summary>
    /// Inventory manager provides common interface for manipulating with inventory contents
    /// </summary>
    public class InventoryManager : Singleton<InventoryManager>
    {
        /// <summary>
        /// Running sum of BonusInventorySlots over equipped armour, changed only by
        /// OnArmourEquipedHandler; being static it outlives the instance, so OnDestroy sets it back
        /// to zero.
        /// </summary>
        public static int InventoryBonusSlots;
        const int INVENTORY_LIMIT_BASE = 11;

        /// <summary>
        /// Recomputed on every read, so wallet and armour changes apply at once; e.g. 2 bonus slots
        /// and a "SLOT" balance of 3 give 11 + 2 + 3 = 16.
        /// </summary>
        public static int INVENTORY_LIMIT
        {
            get { return INVENTORY_LIMIT_BASE + InventoryBonusSlots + Wallet.GetCurrency("SLOT"); }
        }

        public const int SLOT_STACK_LIMIT = 1000;

        /// <summary>
        /// Raised after each armour equip or unequip has changed the bonus slot count.
        /// </summary>
        public static Action OnInventoryResized;

        /// <summary>
        /// Removing before adding keeps the handler subscribed only once even if OnEnable runs more
        /// than once.
        /// </summary>
        public void OnEnable()
        {
            PlayerEquipManager.OnArmourEquiped -= OnArmourEquipedHandler;
            PlayerEquipManager.OnArmourEquiped += OnArmourEquipedHandler;
        }


        public void OnDestroy()
        {
            InventoryBonusSlots = 0;
            PlayerEquipManager.OnArmourEquiped -= OnArmourEquipedHandler;
        }

        /// <summary>
        /// Add Record for won't check or limit for max copunt
        /// </summary>
        /// <param name="recordToAdd"></param>
        /// <returns></returns>
        public static InventoryRecord AddInventoryRecordNoLimit(InventoryRecord recordToAdd)
        {
            if (recordToAdd == null)
            {
                Debug.LogError("[DatabaseManager] NULL Record: ");
                return null;
            }

            Debug.Log("[DatabaseManager] Addition InventoryRecord: " + recordToAdd);
            // The database gets a copy, merged by Id with the + operator into any record it
            // already holds. OnGotDrop listeners receive the caller's original object, and the
            // method returns null on every path.
            var copy = recordToAdd.Copy();
            DataBaseManager.GameDataBase.AddRecord(copy, rec => rec.Id == copy.Id, (record, record1) => record + record1);
            if (OnGotDrop != null)
            {
                OnGotDrop(new List<InventoryRecord>(){recordToAdd});
            }

            return null;
        }

        /// <summary>
        /// Return current inventory slots
        /// </summary>
        /// <returns></returns>
        public int TotalInventorySlots()
        {
            // Each record adds Clamp01(Count - _equipedCount) cast to int, i.e. 1 if at least one
            // unit is unequipped and 0 otherwise: Count 3 with 1 equipped adds 1, Count 1 with 1
            // equipped adds 0.
            return DataBaseManager.GameDataBase.GetCachedTableOrCreate<InventoryRecord>().Sum(x => (int) Mathf.Clamp01(x.Count - x._equipedCount));
        }

        /// <summary>
        /// Called after record is removed from inventory
        /// </summary>
        public static event Action<InventoryRecord> OnRecordDelete;

        /// <summary>
        /// Remove record from inventory
        /// </summary>
        /// <param name="recordToRemove"></param>
        public void RemoveInventoryRecord(InventoryRecord recordToRemove)
        {
            // Subscribers, including QuickSlotsManager.RemoveQuickSlot, are told only after the
            // record has left the database.
            DataBaseManager.GameDataBase.RemoveRecord(recordToRemove);

            if (OnRecordDelete != null)
                OnRecordDelete(recordToRemove);            
        }

        /// <summary>
        /// OnGotDrop receives the records that were added; OnLooseDrop receives the ones rejected
        /// for lack of slots.
        /// </summary>
        public static event Action<List<InventoryRecord>> OnGotDrop;
        public static event Action<List<InventoryRecord>> OnLooseDrop;

        public static event Action OnInventoryTableChanged;
        /// <summary>
        /// Public trigger for OnInventoryTableChanged, which QuickSlotsUIController uses to refresh
        /// the counts it shows.
        /// </summary>
        public static void CallInventoryTableChanged()
        {
            if (OnInventoryTableChanged != null)
                OnInventoryTableChanged();
        }

        /// <summary>
        /// Check is player has free inventory slots
        /// </summary>
        /// <param name="recordToAdd"></param>
        /// <returns></returns>
        public bool CanAddInventoryRecords(List<InventoryRecord> recordToAdd)
        {
            var currentSlots = TotalInventorySlots();

            // Only records whose Id is missing, or held with Count 0, need a new slot; records
            // already held merge and never fail. Two entries with the same new Id each count,
            // since the lookup sees only the database. Returns false at the first one past the
            // limit.
            foreach (var inventoryRecord in recordToAdd)
            {
                var record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(rec => rec.Id == inventoryRecord.Id);
                var haveCopy = record != null && record.Count != 0;

                if (!haveCopy)
                {
                    currentSlots++;
                    if (currentSlots > INVENTORY_LIMIT)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Add records with inventory slot limit checking, if not enought inventory slots to add record, method will return overflow
        /// Does not check the per slot stack limit
        /// </summary>
        /// <param name="recordToAdd"></param>
        /// <returns></returns>
        public List<InventoryRecord> AddInventoryRecords(List<InventoryRecord> recordToAdd)
        {
            var destroyList = new List<InventoryRecord>();
            // Kept so the HUD can be told how many new slots this call used.
            var currentSlots = TotalInventorySlots();
            var currentSlotsStart = currentSlots;

            foreach (var inventoryRecord in recordToAdd)
            {
                var record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(rec => rec.Id == inventoryRecord.Id);
                var haveCopy = record != null && record.Count != 0;

                if (!haveCopy)
                {
                    currentSlots++;
                    // Once the limit is reached every later new-Id record overflows too, since the
                    // decrement keeps currentSlots at the limit; held records still merge.
                    // Example: limit 12, 11 used, input [new A, new B, held C]: A takes slot 12, B
                    // overflows, C merges, the HUD shows "1" and [B] is returned.
                    if (currentSlots > INVENTORY_LIMIT)
                    {
                        destroyList.Add(inventoryRecord);
                        currentSlots--;
                    }
                }
            }

            if (currentSlotsStart != currentSlots)
            {
                Debug.Log("AddInventoryRecords (currentSlotsStart != currentSlots) " + currentSlotsStart + " " + currentSlots);
                GameUIManager.Instance.GetControllerRecursive<HudMenuUIContoller>().Inventory.Indicate((currentSlots - currentSlotsStart).ToString());
            }

            // Changes the caller's list: afterwards it holds only the records that get added.
            recordToAdd.RemoveAll(x => destroyList.Contains(x));

            // Each record is merged with + into an existing record of the same Id, or added as
            // new.
            DataBaseManager.GameDataBase.AddRecords(recordToAdd, (rec1, rec2) => rec1.Id == rec2.Id, (record, record1) => record + record1);

            if (recordToAdd.Count > 0 && OnGotDrop != null)
                OnGotDrop(recordToAdd);

            if(destroyList.Count > 0 && OnLooseDrop != null)
                OnLooseDrop(destroyList);

            return destroyList;
        }

        /// <summary>
        /// Add record with stack limit checking,
        /// if resulting count is more then SLOT_STACK_LIMIT, method will return deducted overflow count
        /// </summary>
        /// <param name="recodToAdd"></param>
        /// <returns></returns>
        public InventoryRecord AddInventoryRecordLimited(InventoryRecord recodToAdd)
        {
            // Works on a copy so the caller's record is left unchanged; the same copy later
            // carries the overflow back.
            recodToAdd = recodToAdd.Copy();
            var record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(rec => rec.Id == recodToAdd.Id);

            var difference = 0;
            
            if (record == null) //  InventoryRecord not exists
            {
                // New record: anything over the stack cap is cut before the insert, e.g. 1200
                // stores 1000 with difference 200.
                difference = recodToAdd.Count - InventoryManager.SLOT_STACK_LIMIT;

                if (difference > 0)
                    recodToAdd.Count = InventoryManager.SLOT_STACK_LIMIT;

                DataBaseManager.GameDataBase.InsertOrReplaceCache(recodToAdd.Copy());
            }
            else // InventoryRecord exists
            {
                // Existing record: 900 held plus 150 gives difference 50 and a stack of 1000; 900
                // plus 50 gives difference -50 and a stack of 950.
                difference = record.Count + recodToAdd.Count - InventoryManager.SLOT_STACK_LIMIT;

                if (difference > 0)
                    record.Count = InventoryManager.SLOT_STACK_LIMIT;
                else
                    record.Count += recodToAdd.Count;

                DataBaseManager.GameDataBase.InsertOrReplaceCache(record);
            }

            // The returned Count is the overflow; zero or a negative number means everything fit.
            recodToAdd.Count = difference;
            Debug.Log("Drop: " + recodToAdd.Count);

            return recodToAdd;
        }

        /// <summary>
        /// Update bonus slots
        /// </summary>
        /// <param name="armour"></param>
        /// <param name="state"></param>
        public void OnArmourEquipedHandler(Armour armour, bool state)
        {
            // Equipping adds the armour's bonus and unequipping subtracts the same amount, so the
            // total stays right only when each equip event is matched by one unequip event.
            InventoryBonusSlots += armour.BonusInventorySlots * (state ? 1 : -1);
            if (OnInventoryResized != null)
                OnInventoryResized();
        }
    }
}
