/*
 * Fills a build menu with slots, either one per craft recipe returned by CraftManager or one per
 * construction item the player holds. Each recipe slot carries a row of ingredient slots that show
 * owned versus required counts. Both fill paths call Close first, so the outer spawner and every
 * nested ingredient spawner are emptied before new slots appear. Tapping a recipe slot checks
 * resources again and, when they suffice, hides the build menu and hands the recipe to
 * BuildController.
 */
using System;
using GALMEZA.Game;
using GALMEZA.Game.Build;
using GALMEZA.Game.Craft;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Tips;
using GALMEZA.Game.UI;
using GALMEZA.Localization;
using GALMEZA.Patterns;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

public class BuildRecepiesUIController : UIController
{
    public SimpleUISlot _slot;
    public SpawnerUIModule Spawner;

    public void Init()
    {
        CreateRecipies();
    }


    public void CreateRecipies()
    {
        Close();

        foreach (var pivot in CraftManager.Instance.GetAvalibleRecepies(6))
        {
            Spawn(pivot);
        }
    }

    public void CreateFurniture()
    {
        Close();
       // Only construction-type inventory records with a positive count become slots; a record at
       // zero is skipped.
       var records= DataBaseManager.GameDataBase.GetRecords((InventoryRecord rec) =>
            DataBaseManager.ToItemType(rec.Id) == ItemTypes.Constructions && rec.Count > 0);

        foreach (var inventoryRecord in records)
        {
            Spawn(inventoryRecord);
        }
    }

    void CallBuild(CraftPivot pivot)
    {
        var allCraftRecords = DataBaseManager.BalanceDataBase.GetRecords((CraftRecord rec) => rec.RecepieId == pivot.RecepieId);
        Debug.Log("BuildResources");
        // Resources are read again at tap time, so a slot drawn while the player was short still
        // builds once enough has been gathered.
        if (CraftManager.HasEnoughResources(allCraftRecords, 1))
        {
            GameUIManager.Instance.GetControllerRecursive<BuildMenuUIController>().SetActive(false);
            BuildController.Instance.BuildResources(pivot);
        }
        else
        {
            TipsManager.Instance.AddTip("Not enought resources!");
        }
    }

    void Spawn(CraftPivot pivot)
    {
        var allCraftRecords = DataBaseManager.BalanceDataBase.GetRecords((CraftRecord rec) => rec.RecepieId == pivot.RecepieId);
        SimpleUISlot newSlot = Spawner.Spawn();
        newSlot.SetIcon(DataBaseManager.ToSprite(pivot.ResultId));
        newSlot.SetText(DataBaseManager.ToName(pivot.ResultId)
                             .GetItemName()
                             .InsertSymbol((char)0x20));
        // The pivot is passed as callback data and cast back inside, so each slot builds its own
        // recipe.
        newSlot.SetCallback((s, obj) =>
        {
            CallBuild((CraftPivot)obj);
        }, pivot);
        var itemSpawner = newSlot.GetModule<SpawnerUIModule>();
        foreach (var craftRecord in allCraftRecords)
        {
            var itemSlot = itemSpawner.Spawn();
            itemSlot.SetIcon(DataBaseManager.ToSprite(craftRecord.ResourceId));
            var invRecord = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Id == craftRecord.ResourceId);
            // The owned count comes from the game database and the required count from the balance
            // database; with 3 owned of 5 the text reads 3/5, and with no inventory record it
            // reads 0/5.
            var text = $"{(invRecord == null ? 0 : invRecord.Count)}/{craftRecord.ResourceCount}";
            itemSlot.SetText(text);
            // Icon and text are tinted red plus grey when the player holds fewer than required or
            // none at all, and white otherwise.
            itemSlot.SetIconColor(invRecord == null || invRecord.Count < craftRecord.ResourceCount ? Color.red + Color.grey : Color.white);
            itemSlot.SetTextColor(invRecord == null || invRecord.Count < craftRecord.ResourceCount ? Color.red + Color.grey : Color.white);
        }
    }

    void Spawn(InventoryRecord record)
    {
        SimpleUISlot newSlot = Spawner.Spawn();

        newSlot.SetIcon(DataBaseManager.ToSprite(record.Id));
        
        newSlot.SetCallback((s, obj) =>
        {
            BuildController.Instance.Build(record);
        }, record);
    }

    public void Close()
    {
        // Each recipe slot's nested ingredient spawner is cleared while the outer spawner still
        // lists its slots, and only then is the outer spawner cleared.
        foreach (var simpleUISlot in Spawner._spawned)
        {
            simpleUISlot.GetComponent<SpawnerUIModule>().Clear();
        }

        Spawner.Clear();
    }
}
