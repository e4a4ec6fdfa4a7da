/*
 * Parent for the inventory menu: activation opens the equipment sub-controller, then raises
 * OnInventoryActivate. Deactivation clears the shared inventory selection and passes null to the
 * info panel's CreateInfoSlot.
 */
using System;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.UI;
using UnityEngine;



public class InventoryMenuUIController : UIControllerParent
{
	public static event Action OnInventoryActivate;

	public InventoryUIController _InventoryUiController;

	public override void OnActivate(bool state)
	{
		base.OnActivate(state);
		if (state) {
			Initialize();
			if (OnInventoryActivate!=null) {
				OnInventoryActivate();
			}
		} else {
			Debug.Log(" InventoryUIController.ActiveSlot = null");
			InventoryUIController.ActiveSlot = null;
			// The info panel is reached through GameUIManager's recursive lookup of this
			// controller type.
			GameUIManager.Instance.GetControllerRecursive<InventoryMenuUIController>().
				_InventoryUiController._inventoryInfo.CreateInfoSlot(null);
		}
	}

	public override void Initialize()
	{
		Debug.Log("[InventoryMenuUIController] -> SetDefaultInventoryTabs");

		SetActiveController<GALMEZA.Game.Person.Equip.UI.EquipSystemUIController>(true);
	}
}
