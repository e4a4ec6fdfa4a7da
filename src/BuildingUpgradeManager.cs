/*
 * Runs building upgrades. When a building raises BuildingUpgradeInteractable.OnSetActive, the
 * manager stores it as the active upgrade. It then finds the UpgradeBalance row whose
 * SourceObjectId matches, and the CraftRecord cost rows that share that row's RecepieId. The panel
 * lists those costs, and its upgrade button shows only if the inventory covers one craft. On a
 * true OnUpgradeConfirm the manager repeats the lookup, spends the resources and swaps the
 * building for the target prefab. The static _activeUpgrade links the two steps, so a confirmation
 * applies to the building that most recently raised OnSetActive.
 */
using System;
using GALMEZA.Game.DataBase;
using UnityEngine;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Build;
using GALMEZA.Game.Craft;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using System.Linq;

public class BuildingUpgradeManager : MonoBehaviour
{
	public BuildingUpgradeUIController _uiController;
	
	/// <summary>
	/// Static, so every manager instance shares it and it persists between the ask and confirm
	/// steps; ListenUpgrade overwrites it on each request.
	/// </summary>
	public static BuildingUpgradeInteractable _activeUpgrade;

	private void OnEnable()
	{
		// The panel starts hidden; only AskForConrfimation shows it again.
		_uiController.SetActive(false);
		BuildingUpgradeInteractable.OnSetActive+= ListenUpgrade;
		BuildingUpgradeUIController.OnUpgradeConfirm += ListenConfirmation;
	}

	private void OnDisable()
	{
		BuildingUpgradeInteractable.OnSetActive-= ListenUpgrade;
		BuildingUpgradeUIController.OnUpgradeConfirm -= ListenConfirmation;
	}

	public void ListenUpgrade(BuildingUpgradeInteractable sender)
	{
		_activeUpgrade = sender;
		AskForConrfimation(_activeUpgrade);
	}
	
	public void ListenConfirmation(bool state)
	{
		// The panel closes on both confirm and cancel, and only true goes on to spend resources.
		_uiController.SetActive(false);
		if (state)
		{			
			UpgradeBalance upgradeRecord = GALMEZA.Game.DataBase.DataBaseManager.BalanceDataBase
				.GetTable<UpgradeBalance, UpgradeBalance>()
				.Where(x => x.SourceObjectId == _activeUpgrade.SourceObjectId)
				.FirstOrDefault();
			var records = GALMEZA.Game.DataBase.DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(rec => rec.RecepieId == upgradeRecord.RecepieId);
			Debug.Log("[UpgradeManager]" + string.Format("RecepieId {0}; Records Count {1} ", upgradeRecord.RecepieId, records.Length));
			
			// Resources are checked again at confirmation, so the spend depends on the inventory
			// at that moment rather than when the panel opened.
			if (CraftManager.HasEnoughResources(records, 1))
			{
				CraftManager.DiscardResources(records, 1);
				DoUpgrade(upgradeRecord);
			}
		}
	}

	public void AskForConrfimation(BuildingUpgradeInteractable upgrade)
	{
		_uiController.SetActive(true);
		UpgradeBalance upgradeRecord = GALMEZA.Game.DataBase.DataBaseManager.BalanceDataBase
			.GetTable<UpgradeBalance, UpgradeBalance>()
			.Where(x => x.SourceObjectId == upgrade.SourceObjectId)
			.FirstOrDefault();
		var records = GALMEZA.Game.DataBase.DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(rec => rec.RecepieId == upgradeRecord.RecepieId);
		Debug.Log("[UpgradeManager]" + string.Format("RecepieId {0}; Records Count {1} ", upgradeRecord.RecepieId, records.Length));
		_uiController.SpawnRecepies(records);
		_uiController.SetCanUpgrade(CraftManager.HasEnoughResources(records, 1));
	}

	public void DoUpgrade(UpgradeBalance upgradeRecord)
	{
		if (_activeUpgrade == null)
		{
			Debug.LogError("[UpgradeManager] Acrive Upgrade not found.");
		}
		
		if (upgradeRecord == null)
		{
			Debug.LogError("Upgrade Record not found.");
		}
		
		BuildObject bo = _activeUpgrade.GetComponent<BuildObject>();

		if (bo == null)
		{
			Debug.LogError("Build Object for replace not found.");
		}
		
		// BuildController turns TargetObjectId into a Resources path, and the prefab is spawned
		// through the pool at the old building's position and rotation.
		var targetPath = BuildController.GetPath(upgradeRecord.TargetObjectId);
		GameObject prefab = (GameObject)Resources.Load(targetPath);
		var targetObject = SmartPool.Instance.Spawn(prefab, bo.transform.position, bo.transform.rotation);
		var targetBo = targetObject.GetComponent<BuildObject>();
		
		// The grid element is handed from the old BuildObject to the new one before the old one is
		// despawned.
		Singleton<MatrixManager>.Instance.ReplaceElementWith(bo, targetBo);
		
		// HasObject is queried for the old object here, before Despawn below, and its answer is
		// passed to Place.
		targetBo.Place(null,
			SingletonMonoBehaviour<SaveController>.Instance.HasObject(bo.gameObject));
		SmartPool.Instance.Despawn(bo.gameObject);
	}
}
