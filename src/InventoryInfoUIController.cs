/*
 * Shows an info row under a selected inventory slot in a five-column grid. When the inventory UI
 * reports a slot, the previous row is despawned and empty pooled slots are padded in until the
 * next row's start exists. Five slots are then inserted there. The middle slot shows the item's
 * localized name and description, plus a use button when the context menu has an action for the
 * item type, and the others are blanks. Each spawned slot is recorded so DespawnInfoSlot can
 * return them all to the pool.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.UI;
using GALMEZA.Localization;
using GALMEZA.Portable;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using System.Collections.Generic;
using UnityEngine;
public class InventoryInfoUIController : MonoBehaviour
{
    const int COLUMNS_IN_GRID = 5;
    public Transform _rootTransform;
    public GameObject infoSlot;
    public GameObject emptySlot;
    List<GameObject> spawnedInfoSlot = new List<GameObject>(COLUMNS_IN_GRID);

    void OnEnable()
    {
        GALMEZA.Game.UI.InventoryUIController.OnSetActive += CreateInfoSlot;
    }

    void OnDisable()
    {
        GALMEZA.Game.UI.InventoryUIController.OnSetActive -= CreateInfoSlot;
        DespawnInfoSlot();
    }


    public void CreateInfoSlot(SimpleUISlot activeInventory)
    {
        DespawnInfoSlot();
        if (activeInventory == null)
            return;
        var indexInInventory = activeInventory.transform.GetSiblingIndex();

        // Rounds up to the start of the next grid row. Index 7 gives (int)(7/5) = 1, plus 1, times
        // 5 = 10; index 5 also gives 10, and index 4 gives 5.
        indexInInventory = Mathf.CeilToInt(COLUMNS_IN_GRID * ((int)(indexInInventory / (float)COLUMNS_IN_GRID) + 1));
        // Pads with empty slots so the insertion index exists even when the selected slot is in
        // the last row.
        while (_rootTransform.childCount <= indexInInventory)
        {
            var emptySlot = SmartPool.Instance.Spawn(this.emptySlot, _rootTransform, Vector3.one);
            emptySlot.transform.SetSiblingIndex(indexInInventory);
            spawnedInfoSlot.Add(emptySlot);
        }

        for (int i = 0; i < COLUMNS_IN_GRID; i++)
        {
            // The centre column of the five holds the item info.
            if (i == 2)
            {
                var infoObject = SmartPool.Instance.Spawn(this.infoSlot, _rootTransform, Vector3.one);
                infoObject.transform.SetSiblingIndex(indexInInventory + i);
                var uiSlot = infoObject.GetComponent<SimpleUISlot>();
                uiSlot.Clear();
                // Requires the slot's OnClickData to be an InventoryRecord, because its Name and
                // Id are read below.
                var inventory = activeInventory.OnClickData as InventoryRecord;
                uiSlot.Init(LocalizationManager.GetValueWithinCategory("Item.", DataBaseManager.ClearName(inventory.Name)), null, Color.clear);
                uiSlot.SetTextColor(Color.white);
                // Clicking the info slot closes the whole info row.
                uiSlot.SetCallback((s, o) => {
                    DespawnInfoSlot();
                }
                , null);
                uiSlot.GetModule<DescriptionUIModule>().SetDescription(LocalizationManager.GetValueWithinCategory("Description.", DataBaseManager.ClearName(inventory.Name)));
                spawnedInfoSlot.Add(infoObject);
                var it = DataBaseManager.ToItemType(inventory.Id);
                if (ContextMenuUIController.Instance.ActionDictionary.ContainsKey(it))
                {
                    var spawner = uiSlot.GetModule<SpawnerUIModule>();
                    var use = spawner.Spawn();
                    use.Clear();
                    use.Init(ContextMenuUIController.Instance.ActionNameDictionary[it], null, Color.clear);
                    use.SetTextColor(Color.white);
                    use.SetCallback((s,o)=> { ContextMenuUIController.Instance.Use(inventory, it); }, inventory);
                }
            }
            else
            {
                var additional = SmartPool.Instance.Spawn(emptySlot, _rootTransform, Vector3.one);
                additional.transform.SetSiblingIndex(indexInInventory + i);
                spawnedInfoSlot.Add(additional);
            }
        }
    }

    public void DespawnInfoSlot()
    {
        SmartPool.Instance.DespawnAll(spawnedInfoSlot);
        spawnedInfoSlot.Clear();
    }
}
