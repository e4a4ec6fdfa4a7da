/*
 * Draws one spawned slot per quick-slot entry, in the same order as QuickSlotsManager's array, so
 * a spawner index doubles as a quick-slot index. IsUse picks what a click does: open the context
 * menu for that slot, or remove it from the quick slots. On inventory table changes and new drops
 * it looks each shown record up again by Id, so the counts stay current.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Person.Equip;
using System;
using System.Collections.Generic;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;

namespace GALMEZA.Game.QuickSlots
{
    public class QuickSlotsUIController : MonoBehaviour
    {
        [SerializeField]
        private SpawnerUIModule _spawner;
        [SerializeField]
        bool IsUse;

        private void OnEnable()
        {
            InventoryManager.OnInventoryTableChanged += UpdateSlots;
            InventoryManager.OnGotDrop += ListenGotDrop;
        }
        private void OnDisable()
        {
            InventoryManager.OnInventoryTableChanged -= UpdateSlots;
            InventoryManager.OnGotDrop -= ListenGotDrop;
        }

        private void ListenGotDrop(List<InventoryRecord> drop)
        {
            UpdateSlots();
        }

        void UpdateSlots()
        {
            Debug.Log("[QuickSlotsUIController] -> UpdateSlots");
            for (int i = 0; i < _spawner._spawned.Count; i++)
            {
                SimpleUISlot slot = _spawner._spawned[i];
                if (!slot)
                    continue;

                InventoryRecord record = slot.OnClickData as InventoryRecord;
                if (record != null)
                {
                    // The record is looked up again by Id because the shown object may be out of
                    // date; if it no longer exists, InitializeRecord gets null and clears the
                    // slot.
                    InventoryRecord inventory = DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord>(x => x.Id == record.Id);
                    InitializeRecord(i, inventory);
                }

            }
        }

        public void SpawnAll(InventoryRecord[] records)
        {
            Debug.Log("[QS UIContoller] SpawnAll " + records.Length);
            for (int i = 0; i < records.Length; i++)
            {
                // Spawning in order keeps slot i bound to records[i]. Every slot, empty or not,
                // gets the manager as drop handler so records can be dragged onto it.
                SimpleUISlot slot = _spawner.Spawn();
                slot.transform.rotation = Quaternion.identity;
                if (records[i] != null)
                {
                    InitializeRecord(i, records[i]);
                }
                else
                {
                    slot.Clear();
                }

                slot.GetModule<DropUIModule>().SetHandler(QuickSlotsManager.Instance);
            }
        }

        public void DespawnAll()
        {
            _spawner.Clear();
        }

        public void InitializeRecord(int index, InventoryRecord record)
        {
            if (record == null)
            {
                _spawner[index].Clear();
            }
            else
            {
                // Shows the unequipped amount: Count 5 with 2 equipped shows "2".
                _spawner[index].Init((record.Count - record.EquipedCount).ToString(), DataBaseManager.ToSprite(record.Id), Color.white);
                if (IsUse)
                {
                    // The context menu is opened for the spawned slot at this index.
                    _spawner[index]
                        .SetCallback((SimpleUISlot s, object obj) => Singleton<ContextMenuUIController>.Instance.SetActive(_spawner[index]), record);
                }
                else
                {
                    // The lambda captures this call's index, so a click removes the quick slot at
                    // that position.
                    _spawner[index].SetCallback((s, obj) => QuickSlotsManager.Instance.RemoveQuickSlot(index), record);
                }
            }

        }
        /// <summary>
        /// Get slot position in list
        /// </summary>
        /// <param name="slot"></param>
        /// <returns></returns>
        public int GetIndex(SimpleUISlot slot)
        {
            // Returns -1 when the slot is not in this spawner.
            return _spawner._spawned.IndexOf(slot);
        }

        public void RemoveSlot(InventoryRecord slot)
        {
            // Finds the slot whose click data is the record. After clearing, the manager is
            // attached again as drop handler so the empty slot still accepts drops.
            SimpleUISlot remove_slot = _spawner.GetSlot(x => x.OnClickData == slot);
            if (remove_slot)
            {
                remove_slot.Clear();
                remove_slot.GetModule<DropUIModule>().SetHandler(QuickSlotsManager.Instance);
            }
        }

        public void RemoveSlot(int position)
        {
            SimpleUISlot slot = _spawner[position];
            // Positions with no live slot are skipped.
            if (slot)
            {
                slot.Clear();
                slot.GetModule<DropUIModule>().SetHandler(QuickSlotsManager.Instance);
            }
        }
    }
}
