/*
 * Shows pooled log entries for items gained and lost, listening to InventoryManager drop events
 * while enabled. Record-based entries show the item's name, count and sprite, and are returned to
 * the pool after two seconds. Lost items are tinted red-grey and get a suffix.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using System.Collections.Generic;
using UnityEngine;

public class ItemsLogManager : Singleton<ItemsLogManager> {
    public static ItemsLogManager instance;
    public GameObject prefab;
    public Transform root;


    private void OnEnable() {
        InventoryManager.OnGotDrop += AddLog;
        InventoryManager.OnLooseDrop += AddLogLoosed;
    }
    private void OnDisable() {
        InventoryManager.OnGotDrop -= AddLog;
        InventoryManager.OnLooseDrop -= AddLogLoosed;
    }

    public void AddLog(int id, int count, string additive = "") {
        // Unlike the record-based entries, this id-based entry gets no icon and is not despawned
        // on a timer.
        var obj = SmartPool.Instance.Spawn(prefab);
        // Falls back to this object's transform when no root is assigned.
        obj.transform.SetParent(root ? root : transform);

        obj.transform.localScale = Vector3.one;
        var uiElement = obj.GetComponent<SimpleUISlot>();
        uiElement.Clear();
        uiElement.Init($"{id}{additive}", null, Color.clear);
    }

    public void AddLog(List<GALMEZA.Game.DataBase.InventoryRecord> list) {
        foreach (var item in list) {
            AddLog(item);
        }
    }
    public void AddLog(GALMEZA.Game.DataBase.InventoryRecord rec) {
        var obj = SmartPool.Instance.Spawn(prefab, root,Vector3.one);

        var uiElement = obj.GetComponent<SimpleUISlot>();
        uiElement.Clear();
        uiElement.Init($"{rec.Name} x{rec.Count}", GALMEZA.Game.DataBase.DataBaseManager.ToSprite(rec.Id), Color.white);

        SmartPool.Instance.Despawn(obj, 2f);

    }

    /// <summary>
    /// A call with only a list binds to this overload, which always uses the default suffix; the
    /// overload below is chosen only when a suffix is passed.
    /// </summary>
    public void AddLogLoosed(List<GALMEZA.Game.DataBase.InventoryRecord> list) {
        foreach (var item in list)
            AddLogLoosed(item, " dropped.");
    }
    public void AddLogLoosed(List<GALMEZA.Game.DataBase.InventoryRecord> list, string additive = " dropped.") {
        foreach (var item in list) {
            AddLogLoosed(item, additive);
        }
    }
    public void AddLogLoosed(GALMEZA.Game.DataBase.InventoryRecord inventoryRecord, string additive = " dropped.") {
        var obj = SmartPool.Instance.Spawn(prefab, root,Vector3.one);

        var uiElement = obj.GetComponent<SimpleUISlot>();
        uiElement.Clear();
        var txt = inventoryRecord.Name;

        // The count is added only when positive. Name A with Count 2 gives "A x2 dropped.", and
        // Count 0 gives "A dropped.".
        if (inventoryRecord.Count > 0)
            txt += $" x{inventoryRecord.Count}";
        txt += $"{additive}";

        // Red plus grey sums the components to (1.5, 0.5, 0.5, 2), which displays as a light red.
        uiElement.Init(txt, GALMEZA.Game.DataBase.DataBaseManager.ToSprite(inventoryRecord.Id), Color.red + Color.grey);
        uiElement.SetTextColor(Color.red + Color.grey);
        SmartPool.Instance.Despawn(obj, 2f);

    }
}
