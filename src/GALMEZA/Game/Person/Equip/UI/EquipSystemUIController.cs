/*
 * Shows the player's equipped items in wear slots, one slot for each EquipReference, and sends
 * slot actions to PlayerEquipManager. Awake sets every slot to its empty look, then subscribes
 * IndicateInterface to the manager's equip and durability events. If a manager instance already
 * exists, it also asks it to push the current state. IndicateInterface fills or clears the slot
 * for one reference and shows durability as a fill fraction coloured from a gradient. Clicking a
 * slot unequips its reference, and dropping an inventory record on any slot equips it. Editor
 * context menus build the slot list from the enum and copy the default sprites.
 */
namespace GALMEZA.Game.Person.Equip.UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DataBase;
    using Portable.UI;
    using Portable.UI.Modules;
    using Portable.Singletons;
    using Enums;
    using UnityEngine;
    using Inventory;

    public class EquipSystemUIController : UIController, ISlotDropHandler
    {
        /// <summary>
        /// Raised with true when the panel is enabled and with false when it is disabled.
        /// </summary>
        public static event Action<bool> OnEquipPanelSetActive;

        #region Components
        /// <summary>
        /// Binds one equip reference to its UI slot and the sprite shown while nothing is equipped
        /// there.
        /// </summary>
        [Serializable] public class PairSimpleUISlotEquipReference
        {
            public EquipReference Reference;
            public SimpleUISlot Slot;
            public Sprite DefaultSprite;
        }
        #endregion

        #region Fields

        [SerializeField] private PairSimpleUISlotEquipReference[] _wearSlots;
		/// <summary>
		/// Tint used for empty slots.
		/// </summary>
		[SerializeField] private Color DisabledColor = Color.white;
		[SerializeField] Gradient DurabilityGradient;
		#endregion

		#region Methods
		/// <summary>
		/// Replaces the whole array with one pair per enum value, in enum order, so any slots and
		/// sprites already assigned are lost.
		/// </summary>
		[ContextMenu("InitPairs")]
		public void InitPairs()
		{
			List<PairSimpleUISlotEquipReference> slots = new List<PairSimpleUISlotEquipReference>();

			foreach (var obj in Enum.GetValues(typeof(EquipReference)))
			{
				slots.Add(new PairSimpleUISlotEquipReference { Reference = (EquipReference)obj });
			}

			_wearSlots = slots.ToArray();
		}

		[ContextMenu("InitDefaultSprites")]
		public void InitDefaultSprites()
		{
			// Copies each slot's current image as its empty-state sprite. Pairs with no slot are
			// skipped.
			foreach (var slot in _wearSlots)
			{
				if (slot.Slot)
					slot.DefaultSprite = slot.Slot.SlotImage.sprite;
			}
		}

        public void Awake()
        {
            Init();
            // Subscribed after Init so incoming events find the slots ready. OnDestroy removes
            // these handlers from the static events.
            PlayerEquipManager.OnEquipedRecord += IndicateInterface;
            PlayerEquipManager.OnDurabilityChanged += IndicateInterface;
			// If no manager exists yet, the initial sync is skipped, and the UI waits for events.
			if (SingletonMonoBehaviour<PlayerEquipManager>.Instance)
				SingletonMonoBehaviour<PlayerEquipManager>.Instance.UpdateUIController();
		}


		private void OnEnable()
		{
			OnEquipPanelSetActive?.Invoke(true);
		}

		private void OnDisable()
		{
			OnEquipPanelSetActive?.Invoke(false);
		}

		private void OnDestroy()
        {
            PlayerEquipManager.OnEquipedRecord -= IndicateInterface;
            PlayerEquipManager.OnDurabilityChanged -= IndicateInterface;
        }

        #region API

        public void Init()
        {
            foreach (var pair in _wearSlots)
            {
                if (pair == null) { continue; }
                if (!pair.Slot) { continue; }

                // The callback captures this pair, so a click unequips exactly this slot's
                // reference.
                pair.Slot.SetCallback((s, o) =>
                {
                    RemoveInterface(pair.Reference);
                }, pair.Reference);

                pair.Slot.Init(string.Empty, pair.DefaultSprite, DisabledColor);
                // Empty slots start with the durability fill at zero.
                pair.Slot.GetModule<ImageFillUIModule>().SetFill(0);
                pair.Slot.GetModule<DropUIModule>().SetHandler(this);
            }
        }

        public void IndicateInterface(IEquipable equipable, InventoryRecord record)
        {
	        // Uses the first pair with a matching reference. A reference with no pair is logged
	        // and ignored.
	        var targetPair = _wearSlots.FirstOrDefault(x => x.Reference == equipable.EquipReference);
	        if (targetPair == null)
	        {
		        Debug.LogError("Cant Show On Interface. Reference Slot Not Found. " + equipable.EquipReference);
		        return;
	        }

	        if (record != null)
	        {
		        // Shows a count label only for more than one item, so 3 shows "3" and 1 shows
		        // nothing.
		        targetPair.Slot.Init(
			        record.EquipedCount > 1 ? record.EquipedCount.ToString() : string.Empty,
			        record.Name.ToSprite(),
			        Color.white);

		        targetPair.Slot.SetCallback((s, o) => { RemoveInterface(equipable.EquipReference); },
			        equipable.EquipReference);

		        // Current durability over the maximum: 50 of 200 gives 0.25 for both the fill and
		        // the gradient. A 0/0 gives NaN and leaves the fill as it was.
		        var value = (float)record.Durability / equipable.Durability;
		        if (!float.IsNaN(value))
		        {
			        var imageFill = targetPair.Slot.GetModule<ImageFillUIModule>();
			        imageFill.SetFill(value);
			        imageFill.SetFillColor(DurabilityGradient.Evaluate(value));
		        }

		        targetPair.Slot.GetModule<DropUIModule>().SetHandler(this);
	        }
	        else
	        {
				// Clear is followed by a fresh Init and the drop handler again, so the emptied
				// slot still accepts drops.
				Debug.Log("[EquipUIController] -> IndicateInterface Clear" + equipable.EquipReference);
		        targetPair.Slot.Clear();
		        targetPair.Slot.Init(string.Empty, targetPair.DefaultSprite, DisabledColor);
		        targetPair.Slot.GetModule<DropUIModule>().SetHandler(this);
	        }
        }

        public void RemoveInterface(EquipReference equipReference)
        {
            PlayerEquipManager.Instance.UnequipItem(equipReference);
        }

        public void RefreshDurability()
        {
	        foreach (PairSimpleUISlotEquipReference pairSimpleUISlotEquipReference in _wearSlots)
	        {
		        {
			        // With no matching entry, FirstOrDefault yields a default pair whose Value is
			        // null, which leads to the else branch.
			        var record = PlayerEquipManager.Instance.EquipedItems.FirstOrDefault(x => x.Key.EquipReference == pairSimpleUISlotEquipReference.Reference).Value;
			        if (record != null)
			        {
				        // Maximum durability here comes from the Armour balance record for the
				        // item id, not from the equipable as in IndicateInterface.
				        var armourBalance = DataBaseManager.BalanceDataBase.GetUltimateRecord<Armour, UltimateData>(record.Id,
					        x => x.Id == record.Id);
				        var durabilityPercantage = (float)record.Durability / armourBalance.Durability;

				        var imageFill =
					        pairSimpleUISlotEquipReference.Slot.GetModule<ImageFillUIModule>();
				        imageFill.SetFill(durabilityPercantage);
				        imageFill.SetFillColor(DurabilityGradient.Evaluate(durabilityPercantage));
			        }
			        else
			        {
				        // For an empty slot only the fill colour is made transparent, and the fill
				        // amount is left as it was.
				        pairSimpleUISlotEquipReference.Slot.GetModule<ImageFillUIModule>()
					        .SetFillColor(Color.clear);
			        }
		        }
	        }
        }

        public void HandleDrop(SimpleUISlot slot, SimpleUISlot dropObject)
        {
            // Drops carrying anything other than an InventoryRecord are ignored.
            var record = slot.OnClickData as InventoryRecord;

            if (record != null)
            {
                PlayerEquipManager.Instance.Equip(record);
                // Notifies inventory listeners after equipping so their tables refresh.
                Inventory.InventoryManager.CallInventoryTableChanged();
            }
        }

        #endregion
        #endregion
    }
}
