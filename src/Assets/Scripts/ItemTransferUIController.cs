/*
 * Shows one drop slot for the current item receiver and moves a single unit of a matching
 * inventory record into it. The unit comes either from the inventory's shared ActiveSlot through
 * MoveItem or from drag and drop through HandleDrop. Initialize must run first to set
 * ActiveItemReciver, and deactivation clears it. Both paths need a receiver that accepts the
 * record's name and reports itself active. They then decrement the record, notify InventoryManager
 * and the receiver, and respawn the slot so it shows the receiver's new state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Farm;
using GALMEZA.Game.Inventory;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Game.UI;

namespace GALMEZA.Game.Farm.UI
{
	public class ItemTransferUIController : UIController, ISlotDropHandler
	{
		/// <summary>
		/// Starts with a logging handler, so the event is never null and can be invoked without a
		/// null check.
		/// </summary>
		public static event Action OnItemMoved = ()=> Debug.Log("Move Item");
		[SerializeField] private List<SimpleUISlot> inventorySlots = new List<SimpleUISlot>();
		[SerializeField] private Transform _rootTransform;
		[SerializeField] private GameObject _slotPrefab;
		public Text ReciverTipText;

		public IGameItemReciver ActiveItemReciver;

		public override void OnActivate(bool state)
		{
			// Dropping the receiver on hide makes any later MoveItem or HandleDrop return without
			// moving anything.
			if (!state) {
				ActiveItemReciver = null;
			}
		}

		public void Initialize(IGameItemReciver reciver)
		{
			ActiveItemReciver = reciver;
			ReciverTipText.text = string.Format("Place {0} here.", reciver.DefautIconName().InsertSymbol(' '));
			SpawnSlot(reciver);
		}

		public void SpawnSlot(IGameItemReciver reciver)
		{
			ClearSlots();
			var slotGo = SmartPool.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);
			var slot = slotGo.GetComponent<SimpleUISlot>();
			
			inventorySlots.Add(slot);

			slot.Clear();
			// An active receiver gets a blank label and Color.gray / 2, which halves every channel
			// including alpha to (0.25, 0.25, 0.25, 0.5). Otherwise the label reads "1" on white.
			if (reciver.IsReciverActive()) {
				slot.Init(string.Empty, DataBaseManager.ToSprite(reciver.DefautIconName()), Color.gray / 2);
			} else { 
				slot.Init("1", DataBaseManager.ToSprite(reciver.DefautIconName()), Color.white);
			}


			slot.GetModule<DropUIModule>().SetHandler(this);
		}

		public void MoveItem()
		{
			var activeSlot = InventoryUIController.ActiveSlot;
			// Null when no slot is selected or its data is not an InventoryRecord.
			var ir = activeSlot ? activeSlot.OnClickData as InventoryRecord : null;
			if (ir == null) {
				Debug.LogError("Cant Add All Record.");
				return;
			}
			if (ActiveItemReciver == null || !ActiveItemReciver.CheckName(ir.Name) || !ActiveItemReciver.IsReciverActive()) {
				return;
			}
			ir.Count--;
			InventoryManager.CallInventoryTableChanged();
			ActiveItemReciver.ItemMoved();

			SpawnSlot(ActiveItemReciver);
		}

		public void ClearSlots()
		{
			if (inventorySlots.Count > 0) {
				// Only the first entry goes back to the pool; SpawnSlot calls this before adding
				// its one slot.
				SmartPool.Instance.Despawn(inventorySlots.First().gameObject);
			}
			inventorySlots.Clear();
		}

		public void HandleDrop(SimpleUISlot dragObect, SimpleUISlot dropObject)
		{
			var droppedRecord = dragObect ? dragObect.OnClickData as InventoryRecord : null;
			if (droppedRecord == null) {
				Debug.Log("[Item Reciever UI Controller] -> UpdateButtons All");
			}

			if (ActiveItemReciver == null) {
				Debug.LogError("[ItemRecieverUIController] -> No Active Reciever");
				return;
			}
			// A null record, a name the receiver rejects or an inactive receiver leaves everything
			// unchanged.
			var isAdded = (droppedRecord != null) && ActiveItemReciver.CheckName(droppedRecord.Name) && ActiveItemReciver.IsReciverActive();

			if (isAdded) {
				droppedRecord.Count--;
				ActiveItemReciver.ItemMoved();
				InventoryManager.CallInventoryTableChanged();
				SpawnSlot(ActiveItemReciver);
			}
		}
	}
}
