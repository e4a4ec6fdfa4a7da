/*
 * Shows a single action button for the inventory item the player picks and runs that item type's
 * action when the button is pressed. Item types map to a handler in ActionDictionary and to a
 * button label in ActionNameDictionary; both dictionaries hold the same eight keys. SetActive
 * parents the menu under the tapped slot and closes it when the same item is tapped again.
 * SpawnActionSlots and CreateButton instead draw the button inside another spawner and use an item
 * directly on a second tap. The chosen record is kept in static state shared by all of these paths
 * and reset by DisableAndClear.
 */
using System;
using System.Collections.Generic;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Packs;
using GALMEZA.Game.Shop;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.UI;

public class ContextMenuUIController : Singleton<ContextMenuUIController>
{
    /// <summary>
    /// Every event starts with an empty delegate that nothing in this class removes, so the null
    /// checks below always pass.
    /// </summary>
    public static event Action<InventoryRecord> OnChooseItemHandler = delegate { };

    public static event Action<InventoryRecord> OnEat = delegate { };
    public static event Action<InventoryRecord> OnCallEquip = delegate { };
    public static event Action<InventoryRecord> OnTakeSupply = delegate { };
    public static event Action<InventoryRecord> OnBuild = delegate { };
    public static event Action<InventoryRecord> OnUseFinished = delegate { };
    public static event Action<InventoryRecord> OnThrow = delegate { };

    /// <summary>
    /// Static, so every instance and every caller sees the same chosen record; it holds null when
    /// nothing is chosen.
    /// </summary>
    public static InventoryRecord ActiveInventoryRecord
    {
        get { return _activeInventoryRecord; }
        set
        {
            _activeInventoryRecord = value;
        }
    }

    [SerializeField]
    private GameObject _buttonPrefab;

    [SerializeField]
    private Transform _root;

    /// <summary>
    /// These behaviours are switched on when the menu is shown and switched off when it is cleared.
    /// </summary>
    [SerializeField]
    private Behaviour[] _disableComponents;

    private static InventoryRecord _activeInventoryRecord = null;

    public Vector3 SpawnOffset = new Vector3(0, 75, 0f);

    /// <summary>
    /// Destroy has a handler that does nothing, so its button only raises OnUseFinished and closes
    /// the menu.
    /// </summary>
    public Dictionary<ItemTypes, System.Action<InventoryRecord>> ActionDictionary = new Dictionary<ItemTypes, System.Action<InventoryRecord>>()
  {
    { ItemTypes.Destroy, (record) =>
      {
        return;
      } },
    { ItemTypes.Armour, (record) =>
      {
        if(OnCallEquip != null)
        {
          OnCallEquip(record);
        }
        Debug.Log("Use Armour " + record);
      } },{ ItemTypes.Weapon, (record) =>
      {
        if(OnCallEquip != null)
        {
          OnCallEquip(record);
        }
        Debug.Log("Use Weapon " + record);
      } },
    { ItemTypes.Consumable, (record) =>
      {
        if(OnEat != null)
        {
          OnEat(record);
        }
        Debug.Log("Use Consumable " + record);
      } },
    { ItemTypes.Constructions, (record) =>
      {
        if(OnBuild != null)
        {
          OnBuild(record);
        }
        // After the OnBuild listeners run, the game canvas controller is switched on.
        GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
        Debug.Log("Use Constructions " + record);
      } },
    { ItemTypes.Supply, (record) =>
      {
        if(OnTakeSupply != null)
        {
          OnTakeSupply(record);
        }
        Debug.Log("Use Supply " + record);
      } },
    { ItemTypes.Chest, (record) =>
      {
        SingletonMonoBehaviour<OpenPackManager>.Instance.Initialize(record);
        Debug.Log("Use Chest " + record);
      } },
    { ItemTypes.Crystals, record => {
        // A crystal record at zero or below does nothing; otherwise one is taken off the count
        // before the shop opens.
        if(record.Count <= 0)
        {
          return;
        }
        record.Count--;
        ShopManager.Activate(new ShopBalance(){Chance = 1f, ItemCount = 300, ShopKey = "ADS_CRYSTAL"});
        Debug.Log($"Use Crystels {record}");
      }
    },
    
  };

    /// <summary>
    /// Labels for the single action button, keyed by the same item types as ActionDictionary, so a
    /// label lookup after the ContainsKey check there cannot miss.
    /// </summary>
    public Dictionary<ItemTypes, string> ActionNameDictionary = new Dictionary<ItemTypes, string>()
  {
    { ItemTypes.Destroy, "Destroy" },
    { ItemTypes.Armour, "Equip Armour" },
    { ItemTypes.Weapon, "Equip Weapon" },
    { ItemTypes.Consumable, "Eat / Drink" },
    { ItemTypes.Constructions, "Build" },
    { ItemTypes.Supply, "Take" },
    { ItemTypes.Chest, "Open" },
    { ItemTypes.Crystals, "Crash" },
  };

    public override void Awake()
    {
        // Starting cleared leaves the menu detached with its behaviours off until an item is
        // chosen.
        DisableAndClear();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void SetActive(SimpleUISlot slot)
    {
        if (slot == null)
        {
            DisableAndClear();
            return;
        }


        InventoryRecord record = slot.OnClickData as InventoryRecord;

        if (record == null)
        {
            DisableAndClear();
            Debug.LogError("Not Inventory Record;");
            return;
        }

        // Tapping the item that is already chosen, matched by Id, closes the menu instead of
        // reopening it.
        if (_activeInventoryRecord != null)
        {
            if (record.Id == _activeInventoryRecord.Id)
            {
                DisableAndClear();
                return;
            }
        }

        _activeInventoryRecord = record;

        if (OnChooseItemHandler != null)
        {
            OnChooseItemHandler(record);
        }

        Debug.Log("ContextMenu SetActive " + record.Id);
        ItemTypes type = record.Id.ToItemType();
        // Buttons from the previous choice are despawned back to the pool before the new one is
        // spawned.
        AutoSingletonMonoBehaviour<SmartPool>.Instance.DespawnAll(_root);
        if (ActionDictionary.ContainsKey(type))
        {
            GameObject newSlot = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_buttonPrefab, _root, Vector3.one);

            SimpleUISlot uiSlot = newSlot.GetComponent<SimpleUISlot>();

            uiSlot.Clear();
            uiSlot.Init(ActionNameDictionary[type], null, default(Color));

            uiSlot.SetCallback((s, obj) =>
            {
                InventoryRecord tempRecord = obj as InventoryRecord;
                // The action only runs for a positive count, but OnUseFinished still fires and the
                // menu still closes when the count is zero.
                if (tempRecord.Count > 0)
                {
                    ActionDictionary[type](tempRecord);
                }

                if (OnUseFinished != null)
                {
                    OnUseFinished(tempRecord);
                }
                DisableAndClear();
            }, record);
        }
        else
        {
            Debug.LogError(type + " Action Not Found!");
            DisableAndClear();
            return;
        }


        // The menu moves under the tapped slot, 75 units above its pivot with the default
        // SpawnOffset, and is shown only after a button has been built.
        transform.SetParent(slot.transform);
        transform.localPosition = Vector3.zero + SpawnOffset;
        transform.localScale = Vector3.one;
        SetActiveBehaviours(true);
    }

    public void SpawnActionSlots(InventoryRecord record, SpawnerUIModule spawner)
    {
        if (record == null)
        {
            spawner.Clear();
            _activeInventoryRecord = null;
            Debug.LogError("Not Inventory Record;");
            return;
        }

        var type = record.Id.ToItemType();

        // Here a second tap is matched by reference, not by Id, and it uses the item at once
        // instead of closing the menu.
        if (_activeInventoryRecord == record)
        {
            Use(record, type);
            spawner.Clear();
            _activeInventoryRecord = null;
            return;
        }

        spawner.Clear();
        _activeInventoryRecord = record;

        if (OnChooseItemHandler != null)
        {
            OnChooseItemHandler(record);
        }

        spawner.Clear();
        CreateButton(record, type, spawner._root);
    }

    public void CreateButton(InventoryRecord record, ItemTypes type, Transform root)
    {
        if (ActionDictionary.ContainsKey(type))
        {
            GameObject newSlot = AutoSingletonMonoBehaviour<SmartPool>.Instance.Spawn(_buttonPrefab, root, Vector3.one);

            SimpleUISlot uiSlot = newSlot.GetComponent<SimpleUISlot>();

            uiSlot.Clear();
            uiSlot.Init(ActionNameDictionary[type], null, default(Color));

            // The callback uses the captured record and root rather than the callback data, and
            // clears that root afterwards.
            uiSlot.SetCallback((s, obj) =>
            {
                Use(record, type);
                DisableAndClear(root);
            }, record);
        }
        else
        {
            // An item type with no action leaves the root empty and resets the chosen record.
            DisableAndClear(root);
        }
    }

    public void Use(InventoryRecord record, ItemTypes type)
    {
        // Nothing runs, and OnUseFinished is not raised, for an empty stack or for an item type
        // with no handler.
        if (record.Count <= 0 || !ActionDictionary.ContainsKey(type))
        {
            return;
        }

        ActionDictionary[type](record);
        if (OnUseFinished != null)
        {
            OnUseFinished(record);
        }
    }

    private void SetActiveBehaviours(bool state)
    {
        foreach (Behaviour component in _disableComponents)
        {
            component.enabled = state;
        }
    }

    public void DisableAndClear(Transform root = null)
    {
        if (root == null)
        {
            root = _root;
        }

        // The pool is only touched when its instance exists; the chosen record is reset and the
        // menu is detached either way.
        if (AutoSingletonMonoBehaviour<SmartPool>.Instance)
        {
            AutoSingletonMonoBehaviour<SmartPool>.Instance.DespawnAll(root);
        }
        _activeInventoryRecord = null;
        transform.SetParent(null);
        SetActiveBehaviours(false);
    }
}
