/*
 * Draws the active chest's contents as a grid of pooled slots and moves inventory items into the
 * chest by button or by drag-and-drop. Whenever ChestController raises its chest-update event
 * while this component is enabled, the grid is rebuilt from the chest records whose handler id
 * matches the chest's save. Both ways of moving an item stop once the number of filled slots
 * reaches the active chest's capacity, and otherwise leave the transfer itself to ChestController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Game.UI;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Chests.UI
{
  public class ChestUIController : UIController, ISlotDropHandler
  {
    public static event Action<ChestRecord> OnSetActive = delegate { };

    [SerializeField]
    private Transform _rootTransform;

    [SerializeField]
    private GameObject _slotPrefab;

    [SerializeField]
    private GameButtonGroup _buttonGroup;

    public Button toInventory;

    public Button toChest;

    private List<SimpleUISlot> _chestSlots = new List<SimpleUISlot>();

    public ChestUIController()
    {
    }

    public void OnEnable()
    {
      ChestController.OnChestUpdate += CreateSlots;
    }

    public void OnDisable()
    {
      ChestController.OnChestUpdate -= CreateSlots;
    }

    public void MoveToChest()
    {
      // Only filled slots are counted, because the grid is padded with empty slots up to capacity.
      if(_chestSlots.Count(x => !x.IsEmpty) >= SingletonMonoBehaviour<ChestController>.Instance.ActiveChest.capacity)
      {
        return;
      }

      // The item moved is whatever the inventory's active slot carries as click data.
      SingletonMonoBehaviour<ChestController>.Instance.MoveToChest(InventoryUIController.ActiveSlot.OnClickData as InventoryRecord);
    }

    public void CreateSlots(ChestBase chestBase)
    {
      UpdateSlots(chestBase);
    }

    public void ClearSlots()
    {
      AutoSingletonMonoBehaviour<SmartPool>.Instance.DespawnAll(_rootTransform);
      _chestSlots.Clear();
      _buttonGroup.Clear();
    }

    public void UpdateSlots(ChestBase chestBase)
    {
      var items = DataBaseManager.GameDataBase.GetRecords((ChestRecord x) =>
        x.HandlerId == chestBase.InstanceSave.HandlerId);

      // Existing slots are cleared first, so slots left over from a larger earlier chest end up
      // empty and get despawned below.
      for (int i = 0; i < _chestSlots.Count; i++)
      {
        _chestSlots[i].Clear();
        _chestSlots[i].GetModule<DropUIModule>().SetHandler(this);
      }

      if(items != null)
      {
        for (int i = 0; i < items.Length; i++)
        {
          SimpleUISlot uiSlot = null;
          if (i >= _chestSlots.Count)
          {
            GameObject newSlot = AutoSingletonMonoBehaviour<SmartPool>.Instance
              .Spawn(_slotPrefab, _rootTransform, Vector3.one);
            uiSlot = newSlot.GetComponent<SimpleUISlot>();
            _chestSlots.Add(uiSlot);

            uiSlot.Clear();
          }
          else
          {
            uiSlot = _chestSlots[i];
          }

          // The shown count is the stack count minus the equipped count, so 5 held with 2 equipped
          // reads 3; the icon is looked up by record name.
          uiSlot.Init((items[i].Count - items[i].EquipedCount).ToString(),
                                     DataBaseManager.ToSprite(items[i].Name), Color.white);

          // Chest slots carry their record as data but get no click callback.
          uiSlot.SetCallback(null,
            items[i]);

          uiSlot.GetModule<DropUIModule>().SetHandler(this);

          // A border is drawn only for a tier above zero.
          int tear = items[i].Id.ToItemTir();
          if (tear > 0)
          {
            uiSlot.GetModule<BorderUIModule>().Border(true, tear);
          }
        }

        _buttonGroup.Init(_chestSlots.Select(x => x.GetComponent<GameButton>()));

        DespawnEmpty();
      }
      else
      {
        Debug.LogWarning("There is No ChestRecord. ");
      }

      

      // Empty slots pad the grid up to capacity; with capacity 6 and two records, two filled slots
      // remain after DespawnEmpty and four empty ones are added.
      for (int i = _chestSlots.Count; i < chestBase.capacity; i++)
      {
        GameObject newSlot = AutoSingletonMonoBehaviour<SmartPool>.Instance
          .Spawn(_slotPrefab, _rootTransform, Vector3.one);
        var uiSlot = newSlot.GetComponent<SimpleUISlot>();
        uiSlot.Clear();
        _chestSlots.Add(uiSlot);
        uiSlot.GetModule<DropUIModule>().SetHandler(this);
      }
    }

    public void DespawnEmpty()
    {
      for (int i = 0; i < _chestSlots.Count; i++)
      {
        if(_chestSlots[i].IsEmpty)
        {
          AutoSingletonMonoBehaviour<SmartPool>.Instance.Despawn(_chestSlots[i].gameObject);
          // Entries are set to null inside the loop and removed afterwards, which keeps indexes
          // stable while iterating.
          _chestSlots[i] = null;
        }
      }

      _chestSlots.RemoveAll(x => x == null);
    }

    public void HandleDrop(SimpleUISlot dragObect, SimpleUISlot dropObject)
    {
      if (_chestSlots.Count(x => !x.IsEmpty) >= SingletonMonoBehaviour<ChestController>.Instance.ActiveChest.capacity)
      {
        return;
      }
      // Data that is not an InventoryRecord becomes null and is only logged; chest records are
      // ignored.
      var record = dragObect.OnClickData as InventoryRecord;

      if(record is ChestRecord)
      {
        return;
      }
      
      Debug.Log($"[ChestUIController] -> HandleDrop {(record == null ? " All" : record.ToString())}");

      if (record != null)
      {
        SingletonMonoBehaviour<ChestController>.Instance.MoveToChest(record);
      }
    }
  }

}
