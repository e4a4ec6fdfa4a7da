/*
 * Debug tools for the inventory and balance database. Add grants an item, given its name and a
 * count. The context-menu commands time opening and closing the balance connection, log item names
 * whose sprite lookup returns null, and drop craft pivots whose result item is absent before
 * writing the rest back. They also time two filtered item queries, one of them built as a
 * hand-made expression tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Portable.Singletons;
using SQLite4Unity3d;
using UnityEngine;
using UnityEngine.UI;

public class InventoryAdminUIController : MonoBehaviour
{
	public InputField Name;
	public InputField Count;
	
	[SerializeField]
	private int _weaponId = 13000001;
	
	[SerializeField]
	private string _foodName = "BadWater";

	public void Add()
	{
		// ToId returns -1 when the name has no match, and the method then stops.
		int id = GALMEZA.Game.DataBase.DataBaseManager.ToId(Name.text);
		if (id == -1)
		{
			return;
		}
		
		int count;
		// A count that does not parse as an int also aborts silently.
		if (!int.TryParse(Count.text, out count))
		{
			return;
		}
		InventoryRecord record = new InventoryRecord() {Id = id, Name = Name.text, Count = count};
		InventoryManager.AddInventoryRecordNoLimit(record);
	}
	
	[ContextMenu("Close Connection")]
	private void Close()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		
		GALMEZA.Game.DataBase.DataBaseManager.BalanceDataBase.CloseConnection();
		
		stopWatch.Stop();
		// ElapsedTicks counts Stopwatch ticks, whose length depends on Stopwatch.Frequency; they
		// are not TimeSpan ticks.
		UnityEngine.Debug.LogWarning(" Write Stopwatch " + stopWatch.ElapsedTicks);
		stopWatch.Reset();
	}
	
	[ContextMenu("Create Connection")]
	private void Create()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();
		
		GALMEZA.Game.DataBase.DataBaseManager.BalanceDataBase.CreateConnection();
		
		stopWatch.Stop();
		UnityEngine.Debug.LogWarning(" Write Stopwatch " + stopWatch.ElapsedTicks);
		stopWatch.Reset();
	}
	
	[ContextMenu("List Lost Sprites")]
	private void LostSprites()
	{
		var data = GALMEZA.Game.DataBase.DataBaseManager.BalanceDataBase.GetCachedTableOrCreate<UltimateData>();
		List<string> result = new List<string>();
		foreach (var item in data)
		{
			if (GALMEZA.Game.DataBase.DataBaseManager.ToSprite(item.Id) == null)
			{
				string name = GALMEZA.Game.DataBase.DataBaseManager.ToName(item.Id);
				// Names are de-duplicated, so several ids that share a name are printed once.
				if (!result.Contains(name))
				{
					result.Add(name);
				}
			}
		}

		// Joins the names into one log entry with one name per line.
		string res = string.Empty;
		foreach (var item in result)
		{
			res += item + "\n";
		}

		UnityEngine.Debug.Log(res);
	}
	
	[ContextMenu("Check Craft Results")]
	private void CheckCraftResults()
	{
		// The != default filters fetch every pivot whose RecepieId is not 0 and every item whose
		// Id is not 0.
		var recepies = DataBaseManager.BalanceDataBase.GetRecords<GALMEZA.Game.DataBase.CraftPivot, GALMEZA.Game.DataBase.CraftPivot>(x => x.RecepieId != default);
		var items = DataBaseManager.BalanceDataBase.GetRecords<UltimateData, GALMEZA.Game.DataBase.BaseItem>(x => x.Id != default);

		// Keeps only pivots whose ResultId matches some item Id; a pivot with ResultId 7 survives
		// only if an item with Id 7 exists. Each pivot scans the whole item array.
		recepies = recepies.Where(x => items.Any(item => item.Id == x.ResultId)).ToArray();
		
		DataBaseManager.BalanceDataBase.Write(recepies.ToList());
		UnityEngine.Debug.Log("CheckCraftResults");
	}
	
	[ContextMenu("Weapon")]
	private void Weapon()
	{
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		var records = DataBaseManager.BalanceDataBase
			.GetRecords<Weapon, UltimateData>(x => x.Id == _weaponId);
		
		stopWatch.Stop();
		UnityEngine.Debug.LogWarning($"{records.Length} Stopwatch " + stopWatch.ElapsedTicks);
		stopWatch.Reset();
	}

	[ContextMenu("Food")]
	private void Food()
	{
		// Builds x => x.Name == this._foodName by hand. _foodName is read by reflection as a
		// non-public instance field of this object, so the query compares against its value at the
		// time it runs. Name is looked up on BaseItem, so Food must declare it or inherit it from
		// there.
		var baseExp = Expression.Parameter(typeof(GALMEZA.Game.DataBase.Food), "x");
		
		Stopwatch stopWatch = new Stopwatch();
		stopWatch.Start();

		var records = DataBaseManager.BalanceDataBase
			.GetRecords<Food, UltimateData>(
				Expression.Lambda<Func<Food, bool>>(
					Expression.Equal(
						Expression.Property(baseExp, typeof(GALMEZA.Game.DataBase.BaseItem).GetProperty("Name")),
						Expression.Field(Expression.Constant(this), typeof(InventoryAdminUIController).GetField("_foodName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))), baseExp));
		
		stopWatch.Stop();
		UnityEngine.Debug.LogWarning($"{records.Length} Stopwatch " + stopWatch.ElapsedTicks);
		stopWatch.Reset();
	}
}
