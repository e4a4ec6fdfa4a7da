/*
 * Builds the inventory grid from pooled slots. UpdateSlots fills one slot per database record with
 * unequipped units and despawns leftover empty slots. It then pads with empty slots up to
 * INVENTORY_LIMIT and turns the last empty slot into a capacity slot that opens the shop's Popular
 * tab. The static ActiveSlot holds the clicked slot, is cleared by each rebuild and is broadcast
 * through OnSetActive, which toggles the destroy button; DeleteButton asks for confirmation before
 * DeleteRecord removes that slot's record. While enabled, the controller rebuilds on inventory,
 * chest and context menu events, and OnDisable removes each of these subscriptions.
 * Double-clicking a record uses it through the context menu, and chest slots dropped here move
 * their record into the inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Chests;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Shop.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.UI
{
	public class InventoryUIController : UIController, ISlotDropHandler
	{
		public static event Action<SimpleUISlot> OnSetActive;

		private List<SimpleUISlot> _inventorySlots = new List<SimpleUISlot>();
		[SerializeField] private Button              _destroyButton;
		[SerializeField] private Transform           _rootTransform;
		[SerializeField] private GameObject          _slotPrefab;
		[SerializeField] private GameButtonGroup     _buttonGroup;
		[SerializeField]
		public InventoryInfoUIController _inventoryInfo;
		/// <summary>
		/// Static, so every instance and other controllers, such as the transfer panel, read the
		/// same selection; assign it through ActiveSlot so OnSetActive fires.
		/// </summary>
		private static SimpleUISlot _activeSlot;
		public Sprite plusSprite;

		public static SimpleUISlot ActiveSlot {
			get {
				return _activeSlot;
			}

			// Fires OnSetActive on every assignment, including null and repeats of the same slot.
			set {
				_activeSlot = value;
				if (OnSetActive != null) {
					OnSetActive(value);
				}
			}
		}

		public void OnEnable()
		{
			// Rebuilding and disabling the destroy button before subscribing leaves no stale
			// selection from while the panel was hidden.
			UpdateSlots();
			ListenDestroyButton(null);
			OnSetActive += ListenDestroyButton;
			ChestController.OnChestUpdate += ListenChestUpdate;
			InventoryManager.OnInventoryResized += UpdateOnResize;
			InventoryManager.OnInventoryTableChanged += ListenUpdateInventory;
			ContextMenuUIController.OnUseFinished += UpdateOnUse;
			InventoryManager.OnGotDrop += UpdateOnGotDrop;
			InventoryManager.OnRecordDelete += ListenRecordDelete;
		}

		public void OnDisable()
		{
			OnSetActive -= ListenDestroyButton;
			InventoryManager.OnInventoryTableChanged -= ListenUpdateInventory;
			ChestController.OnChestUpdate -= ListenChestUpdate;
			InventoryManager.OnInventoryResized -= UpdateOnResize;
			ContextMenuUIController.OnUseFinished -= UpdateOnUse;
			InventoryManager.OnGotDrop -= UpdateOnGotDrop;
			InventoryManager.OnRecordDelete -= ListenRecordDelete;
		}

		private void ListenDestroyButton(SimpleUISlot activeSlot)
		{
			if (!_destroyButton) {
				return;
			}
			_destroyButton.interactable = activeSlot != null;
		}

		private void ListenRecordDelete(InventoryRecord record)
		{
			ActiveSlot = null;
			UpdateSlots();
		}

		private void UpdateOnGotDrop(List<InventoryRecord> list)
		{
			UpdateSlots();
		}

		private void UpdateOnResize()
		{
			UpdateSlots();
		}

		private void UpdateOnUse(InventoryRecord ir)
		{
			UpdateSlots();
		}

		private void ListenUpdateInventory()
		{
			UpdateSlots();
		}


		private void ListenChestUpdate(ChestBase chest)
		{
			UpdateSlots();
		}

		public void CreateSlots()
		{
			UpdateSlots();
		}

		public void UpdateSlots()
		{
			ActiveSlot = null;
			Debug.Log("[InventoryUIController] UpdateSlots");
			// Keeps only records with unequipped units: Count 5 with EquipedCount 2 shows as "3",
			// while Count 2 with EquipedCount 2 is skipped.
			InventoryRecord[] items = DataBaseManager.GameDataBase.GetRecords <InventoryRecord, InventoryRecord>(
			                          (x => (x != null) && ((x.Count - x.EquipedCount) > 0)));

			if (items == null) {
				Debug.LogWarning("There is No Inventroy Records. ");
			}

			// Emptying every existing slot first lets DespawnEmpty recognize any slot that no
			// record refills.
			for (int i = 0; i < _inventorySlots.Count; i++) {
				_inventorySlots[i].Clear();
			}

			for (int i = 0; items!=null && i < items.Length; i++) {
				SimpleUISlot slot = null;
				// Slots are reused by index; a new one is pooled only when records outnumber
				// existing slots.
				if (i >= _inventorySlots.Count) {
					GameObject slotGo = SmartPool.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);
					slot = slotGo.GetComponent<SimpleUISlot>();
					_inventorySlots.Add(slot);
					slot.Clear();
				}
				else {
					slot = _inventorySlots[i];
				}

				slot.Init((items[i].Count - items[i].EquipedCount).ToString(),
						DataBaseManager.ToSprite(items[i].Name),
						Color.white
				);

				slot.SetCallback((s, data) => {
					ActiveSlot = slot;
				},
				items[i]);
				slot.GetModule<DropUIModule>().SetHandler(this);
				// Copied to a local because the for loop's i is shared by all iterations, so a
				// closure over items[i] would read the index after the loop ends.
				var item = items[i];
				slot.GetModule<DoubleClickUIModule>().SetDoubleClick(new Action(()=> {
					var type = DataBaseManager.ToItemType(item.Id);
					Singleton<ContextMenuUIController>.Instance.Use(item, type);
					ActiveSlot = null;
				}));
			}

			// Example with INVENTORY_LIMIT 20: 5 records over 8 old slots fill slots 0 to 4 and
			// despawn the 3 left empty. The loop below then pads with 15 fresh empty slots back to
			// 20; with 20 or more records no padding happens.
			DespawnEmpty();
			Debug.Log("[InventoryUIController] INVENTORY_LIMIT "+InventoryManager.INVENTORY_LIMIT);
			for (int i = _inventorySlots.Count; i < InventoryManager.INVENTORY_LIMIT; i++) {

				GameObject slotGo = SmartPool.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);
				var slot = slotGo.GetComponent<SimpleUISlot>();
				_inventorySlots.Add(slot);
				slot.Clear();
				slot.GetModule<DropUIModule>().SetHandler(this);
			}
			// Built from the slots present now; a slot that SpawnInfoSlot has to add afterwards is
			// not in the group.
			_buttonGroup.Init(_inventorySlots.Select(x => x.GetComponent<GameButtonSpriteSwap>()).ToArray());
			SpawnInfoSlot();
		}

		public void DespawnEmpty()
		{
			for (int i = 0; i < _inventorySlots.Count; i++) {
				if (_inventorySlots[i].IsEmpty) {
					SmartPool.Instance.Despawn(_inventorySlots[i].gameObject);
					// Marking with null and removing afterwards keeps indexes stable while
					// looping.
					_inventorySlots[i] = null;
				}
			}
			_inventorySlots.RemoveAll(x => x == null);
		}

		public SimpleUISlot GetSlot(Func<SimpleUISlot, bool> predicate)
		{
			return _inventorySlots.FirstOrDefault(predicate);
		}

		public void SetActiveSlot(InventoryRecord rec)
		{
			Debug.Log(rec.ToString());
			if (_inventorySlots!=null) {
				// Matches by reference; with no match ActiveSlot becomes null.
				var slot = _inventorySlots.FirstOrDefault(x => (x.OnClickData as InventoryRecord) == rec);
				ActiveSlot = slot;
			}
		}

		private void SpawnInfoSlot()
		{
			// The last empty slot becomes the capacity slot, labelled with TotalInventorySlots
			// over INVENTORY_LIMIT, such as "12/20". When records fill every slot, an extra slot
			// is spawned past the limit.
			var lastEmpty = _inventorySlots.LastOrDefault(x => x.IsEmpty);
			if (lastEmpty == null) {
				GameObject slotGo = SmartPool.Instance.Spawn(_slotPrefab, _rootTransform, Vector3.one);
				lastEmpty = slotGo.GetComponent<SimpleUISlot>();
				lastEmpty.Clear();
				_inventorySlots.Add(lastEmpty);
			}

			lastEmpty.Clear();
			lastEmpty.Init(string.Format("{0}/{1}", Singleton<InventoryManager>.Instance.TotalInventorySlots(), InventoryManager.INVENTORY_LIMIT), plusSprite, Color.white);

			lastEmpty.SetCallback((s, data) => {
				GameUIManager.Instance.SetActiveController<ShopCanvasUIController>(true)
				.SetActiveController<ShopMenuUIController>(true).CreateSlots((int)ShopMenuUIController.ShopTabType.Popular);
			}, null);
		}

		public void ClearSlots()
		{
			ActiveSlot = null;
			// Despawns through the pool by root transform rather than by the tracked list, which
			// is then emptied.
			SmartPool.Instance.DespawnAll(_rootTransform);
			_inventorySlots.Clear();
			_buttonGroup.Clear();
		}

		public void DeleteRecord()
		{
			if (ActiveSlot == null) {
				return;
			}
			Singleton<InventoryManager>.Instance.RemoveInventoryRecord(ActiveSlot.OnClickData as InventoryRecord);
			ActiveSlot = null;
		}

		public void DeleteButton()
		{
			// Creates the dialog singleton first when missing and shows the confirmation from its
			// callback.
			if (GameDialog.HasInstance) {
				Show(true);
			} else
				GameDialog.CreateInstance(this, () => Show(true));
			
		}

		public void Show(bool state) 
		{
			var dialog = GameDialog.Instance.GetDialog(GameDialog.Size.Small);
				dialog.SetActive(state);

				dialog.SetError("Confirmation", "Are you sure to destroy item?");
				// Confirming deletes the selected record and hides the dialog; no cancel action is
				// passed.
				dialog.SetActions(() => {
					DeleteRecord();
					dialog.SetActive(false);
				}, null);
				dialog.SetCancelText("Cancel");
		}

		public void HandleDrop(SimpleUISlot dragObect, SimpleUISlot dropObject)
		{
			// Only chest records are handled, sent to ChestController to move into the inventory;
			// drops of inventory slots do nothing beyond the log.
			var rec = dragObect.OnClickData as ChestRecord;
			Debug.Log("[QuickSlots] -> HandleDrop " + (rec == null ? " All" : rec.ToString()));
			if (rec != null) {
				var manager = SingletonMonoBehaviour<ChestController>.Instance;
				manager.MoveToInventory(rec);
			}
		}

		private static GameButtonSpriteSwap GetSpriteSwap(SimpleUISlot x)
		{
			return x.GetComponent<GameButtonSpriteSwap>();
		}
	}
}
