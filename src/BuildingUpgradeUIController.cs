/*
 * Shows the upgrade confirmation panel. It toggles the panel and the upgrade button, fills a
 * spawner with one slot per CraftRecord cost, and relays the panel buttons through the static
 * OnUpgradeConfirm event, which BuildingUpgradeManager listens to.
 */
using System;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Craft;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.UI;

public class BuildingUpgradeUIController : UIController
{
	public GameObject Panel;
	public GameObject _upgradeButton;
	public GameObject CloseButton;

	[SerializeField] private SpawnerUIModule _spawner;


	public override void SetActive(bool state)
	{
		Panel.SetActive(state);
	}
	
	public void SetCanUpgrade(bool state)
	{
		_upgradeButton.SetActive(state);
	}

	public void SpawnRecepies(CraftRecord[] records)
	{
		// Old slots are cleared first, so a null array leaves the list empty.
		_spawner.Clear();
		if (records == null)
		{
			return;
		}
		
		foreach (CraftRecord craftRecord in records)
		{
			var slot = _spawner.Spawn();
			var invRecord = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(
				x => x.Id == craftRecord.ResourceId);

			// The label reads held/required, e.g. 3/5 when the inventory holds 3 of a resource
			// costing 5; a resource with no inventory record counts as 0.
			string text = $"{(invRecord == null ? 0 : invRecord.Count)}/{craftRecord.ResourceCount}";
			slot.Clear();
			slot.Init(text, DataBaseManager.ToSprite(craftRecord.ResourceId), Color.white);
			// Red-grey text marks a shortfall, and a missing inventory record counts as one.
			slot.SetTextColor(invRecord == null || invRecord.Count < craftRecord.ResourceCount ? Color.red + Color.grey : Color.white);
			// Clicking a slot passes its CraftRecord to CraftManager's recipe UI through
			// CreateSlotsByResult.
			slot.SetCallback(
				(s, obj) => { Singleton<CraftManager>.Instance.RecepiesUiController.CreateSlotsByResult(obj as CraftRecord); },
				craftRecord);
		}
	}

	public static event Action<bool> OnUpgradeConfirm; 
	/// <summary>
	/// Forwards state unchanged to OnUpgradeConfirm; nothing happens when no listener is
	/// subscribed.
	/// </summary>
	public void UpgradeButton(bool state)
	{
		OnUpgradeConfirm?.Invoke(state);
	}
}
