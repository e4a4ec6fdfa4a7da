/*
 * Menu-style interactable that, when used, raises the static OnSetActive event with itself so that
 * listeners can react. It is active only when the balance database holds an UpgradeBalance row
 * whose SourceObjectId equals this object's SourceObjectId, and that answer is cached on first
 * read. Initialize fills SourceObjectId from the UltimateData row whose Name equals SourceName.
 * Run Initialize before HasUpgrade is first read, or the cached answer comes from the default id.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Interact;
using System;
using System.Linq;
using UnityEngine;

public class BuildingUpgradeInteractable : InteractableBase
{
    public static event Action<BuildingUpgradeInteractable> OnSetActive;

    /// <summary>
    /// Cache for HasUpgrade: -1 means not looked up yet, 0 means no row, 1 means a row was found.
    /// Nothing resets it, so changing SourceObjectId later does not refresh it.
    /// </summary>
    int _hasUpgrade = -1;

    public override IconPath IconName
    {
        get
        {
            return IconPath.MenuIcon;
        }
    }

    public override bool IsActive
    {
        get
        {
            return HasUpgrade;
        }
    }

    public override float InteractTime
    {
        get
        {
            return 0.25f;
        }
    }

    public override string MenuName
    {
        get
        {
            return "Upgrade";
        }
    }

    public override void Use()
    {
        if (OnSetActive != null) OnSetActive(this);
    }

    [Tooltip("Source")]
    public string _sourceName;

    public string SourceName
    {
        get
        {
            // A stored name holding a space or '(' is discarded and rebuilt from the GameObject
            // name, cut at the first space or '('. For example, "Forge (1)" gives "Forge". The
            // result is written back to _sourceName.
            if (!string.IsNullOrEmpty(_sourceName))
            {
                if (_sourceName.Contains(' ') || _sourceName.Contains('('))
                {
                    _sourceName = null;
                }
            }

            if (string.IsNullOrEmpty(_sourceName))
            {
                _sourceName = gameObject.name.Split(' ', '(')[0];
            }

            return _sourceName;
        }
    }

    [ContextMenu("Initialize")]
    public override void Initialize()
    {
        // If no row matches, SourceObjectId keeps its previous value.
        var sourceRow = DataBaseManager.BalanceDataBase.GetTable<UltimateData, UltimateData>().Where(x => x.PropertyName == "Name").FirstOrDefault(x => x.Value == SourceName);
        if (sourceRow != null) SourceObjectId = sourceRow.Id;
    }

    void OnEnable()
    {
        // Runs on every enable, putting this object and its children on the Interactable physics
        // layer.
        GALMEZA.Patterns.Base.SetLayerRecursive(gameObject, (int)Layers.PhysicLayers.Interactable);
    }
    
    public bool HasUpgrade
    {
        get
        {
            if (_hasUpgrade == -1)
            {
                var upgradable = DataBaseManager.BalanceDataBase.GetTable<UpgradeBalance, UpgradeBalance>().Where(x => x.SourceObjectId == SourceObjectId).FirstOrDefault();
                _hasUpgrade = upgradable == null ? 0 : 1;
            }

            return _hasUpgrade == 1;
        }
    }

    public int SourceObjectId;
}
