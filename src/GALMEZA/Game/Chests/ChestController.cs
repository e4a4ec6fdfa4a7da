/*
 * Opens the chest screen and moves items between the inventory and the active chest.
 * ChestBase.OnChestOpen sets ActiveChest and activates the player canvas, inventory and chest UI
 * in turn. Each move removes a record from one side and adds a converted record to the other,
 * merging it into a matching existing record. It then raises OnChestUpdate with ActiveChest so
 * listeners can redraw.
 */
using GALMEZA.Patterns;
using UnityEngine;
using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.UI;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.Chests
{
    public class ChestController : SingletonMonoBehaviour<ChestController>
    {
        public ChestBase ActiveChest;
        [SerializeField] private UI.ChestUIController _uiController;
        public static event Action<ChestBase> OnChestUpdate;

        private void OnEnable()
        {
            ChestBase.OnChestOpen += OpenUI;
        }

        private void OnDisable()
        {
            ChestBase.OnChestOpen -= OpenUI;
        }

        public void OpenUI(ChestBase chestBase)
        {
            // ActiveChest is assigned even for null, so a null open clears the selection without
            // touching the UI.
            ActiveChest = chestBase;
            if (chestBase == null)
            {
                return;
            }
            
            // Each call returns the controller it activated, which chains chest UI under inventory
            // under player canvas.
            GameUIManager.Instance.SetActiveController<PlayerCanvasUIController>()
                .SetActiveController<InventoryMenuUIController>()
                .SetActiveController<UI.ChestUIController>();
            OnChestUpdate?.Invoke(chestBase);
        }

        public void MoveToChest(InventoryRecord inventoryRecord)
        {
            if (ActiveChest == null)
            {
                Debug.LogError("ActiveChest == null");
                return;
            }
            if (inventoryRecord == null)
            {
                Debug.LogError("inventoryRecord == null");
                return;
            }
            // The chest record takes the chest's HandlerId, which keeps items held by different
            // chests apart.
            ChestRecord _recordToAdd = ChestRecord.FromInventoryRecord(inventoryRecord, ActiveChest.InstanceSave.HandlerId);

            DataBaseManager.GameDataBase.RemoveRecord(inventoryRecord);
            // A row with the same HandlerId and Id is combined with the record type's + operator
            // instead of being added as a second row.
            DataBaseManager.GameDataBase.AddRecord(_recordToAdd,
                rec => rec.HandlerId == _recordToAdd.HandlerId && rec.Id == _recordToAdd.Id,
                (record, record1) => record + record1);
            OnChestUpdate?.Invoke(ActiveChest);
        }

        public void MoveToInventory(ChestRecord chestRecord)
        {
            InventoryRecord _recordToAdd = chestRecord.Copy();

            DataBaseManager.GameDataBase.RemoveRecord(chestRecord);
            // The inventory match uses only Id, so the item joins any existing inventory record of
            // that kind.
            DataBaseManager.GameDataBase.AddRecord(_recordToAdd,
                rec => rec.Id == _recordToAdd.Id,
                (record, record1) => record + record1);
            Debug.Log($"[ChestController] MoveToInventory");
            OnChestUpdate?.Invoke(ActiveChest);
        }
    }
}
