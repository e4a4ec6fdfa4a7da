/*
 * Shows the equip hint the way ActionBasic does. After a short real-time delay, it moves the
 * helper highlight and gesture onto the first inventory slot that holds an item HelperUtils
 * reports as equippable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem.Utils;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.Helper;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionPlayerHasItemToEquip : ActionBasic
    {
        private SimpleUISlot _inventorySlot;

        public ActionPlayerHasItemToEquip(System.Action<HelperMessageType> callback, HelperMessageType messageType) : base(callback, messageType)
        {
        }

        public override void Execute()
        {
            // Shows the message and raises the completion callback before the highlight is placed.
            base.Execute();
            // The action is a plain class, so the HelperController hosts the coroutine.
            AutoSingletonMonoBehaviour<HelperController>.Instance.StartCoroutine(SetupCoroutine());
        }

        private IEnumerator SetupCoroutine()
        {
            // The delay uses unscaled time, so it still elapses while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(0.1f);
            SetupHighlight();
        }

        private void SetupHighlight()
        {
            HelperUIController controller = AutoSingletonMonoBehaviour<HelperController>.Instance.UIController;
            List<int> itemsToEquipID = HelperUtils.GetCanEquipItemsID();

            InventoryUIController inventoryController = GameUIManager.Instance.GetControllerRecursive<InventoryUIController>();
            if (!inventoryController)
            {
                // Without an inventory UI, the highlight keeps its previous position.
                return;
            }
            // Each slot's click data is cast to InventoryRecord, and its Id is mapped to an item
            // type id before it is compared with the equippable list.
            _inventorySlot = inventoryController.GetSlot(x => itemsToEquipID.Contains(
                    DataBaseManager.ToItemTypeId((x.OnClickData as InventoryRecord).Id)));

            // If no slot matches, HighlightBG and GestureRoot stay where they were.
            if (_inventorySlot)
            {
                controller.HighlightBG.position = _inventorySlot.transform.position;
                controller.GestureRoot.position = _inventorySlot.transform.position;
            }
        }
    }
}
