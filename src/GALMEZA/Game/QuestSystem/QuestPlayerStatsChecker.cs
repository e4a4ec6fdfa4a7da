/*
 * Turns player stat changes, eating and item drops into quest signals. Trigger keys containing
 * "Stats" are gathered from the quest giver configs into _triggers. Each stat change handler
 * parses the keys for its own stat, compares the new percentage with the threshold and fires the
 * whole key through the player signal. That key is the same string QuestTracker files givers
 * under. Eating and drops are forwarded as EAT and GET_ITEM signals carrying item IDs and counts,
 * and all subscriptions follow OnEnable and OnDisable.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Person;
using GALMEZA.Game.QuestSystem.Configuration;
using GALMEZA.Game.QuestSystem.Data;
using GALMEZA.Reusable;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem {
	public class QuestPlayerStatsChecker : MonoBehaviour {
		[Inject]
		private QuestDataController _dataController;

		[Inject]
		private PlayerSignal _playerSignal;

		[Inject]
		private InventorySignal _inventorySignal;

		/// <summary>
		/// Keyed by the full trigger string in the form name|threshold|bool. The stored bool is not
		/// read by the stat checks.
		/// </summary>
		private Dictionary<string, bool> _triggers = new Dictionary<string, bool>();
		/// <summary>
		/// Split separator for trigger keys. A key with fewer than three parts throws in the check
		/// handlers.
		/// </summary>
		private char[] _separator = new char[] { '|' };
		

		private void OnEnable() {
			PlayerStats.OnHealthChange += CheckHealth;
			PlayerStats.OnHungerChange += CheckHunger;
			PlayerStats.OnEnergyChange += CheckEnergy;
			PlayerStats.OnThirstChange += CheckThirst;
			_dataController.OnConfigsLoaded += TakeTriggerConfigs;
			ContextMenuUIController.OnEat += OnEat;
			InventoryManager.OnGotDrop += OnGotDrop;
		}

		private void OnDisable() {
			PlayerStats.OnHealthChange -= CheckHealth;
			PlayerStats.OnHungerChange -= CheckHunger;
			PlayerStats.OnEnergyChange -= CheckEnergy;
			PlayerStats.OnThirstChange -= CheckThirst;
			_dataController.OnConfigsLoaded -= TakeTriggerConfigs;
			ContextMenuUIController.OnEat -= OnEat;
			InventoryManager.OnGotDrop -= OnGotDrop;
		}

		private void OnEat(InventoryRecord record) {
			_playerSignal.Fire(EventConstants.Player.EAT, record.Id.ToString());
		}

		/// <summary>
		/// Fires one GET_ITEM signal per record, with the item ID and count as strings. An empty
		/// list fires none.
		/// </summary>
		private void OnGotDrop(List<InventoryRecord> records) {
			foreach (InventoryRecord record in records) {
				_inventorySignal.Fire(EventConstants.Inventory.GET_ITEM, record.Id.ToString(), record.Count.ToString());
			}
		}

		/// <summary>
		/// Runs once at injection and again on each OnConfigsLoaded. The ContainsKey check stops
		/// the repeat pass from adding a key twice, which Dictionary.Add would reject with an
		/// exception.
		/// </summary>
		[Inject]
		private void TakeTriggerConfigs() {
			for (int i = 0; i < _dataController.QuestGivers.Count; i++) {
				QuestGiverConfig config = _dataController.QuestGivers[i];
				foreach (var item in config.Triggers) {
					if (item.Key.Contains("Stats") && !_triggers.ContainsKey(item.Key)) {
						_triggers.Add(item.Key, item.Value);
					}
				}
			}
		}

		/// <summary>
		/// Only keys whose first part is StatsHealth are acted on. For example,
		/// StatsHealth|50|false with health.Percents at 0.42 compares 42 against 50, passes DoCheck
		/// and fires the key. It fires again on every later change while the condition holds.
		/// </summary>
		private void CheckHealth(RangedFloatValue health, bool IsCritical) {
			if(_triggers == null) {
				return;
			}
			foreach(KeyValuePair<string, bool> trigger in _triggers) {
				string[] data = trigger.Key.Split(_separator);
				bool compareBool = System.Convert.ToBoolean(data[2]);
				switch (data[0]) {
					case "StatsHealth":
						if(DoCheck(int.Parse(data[1]), compareBool, health.Percents)) {
							_playerSignal.Fire(trigger.Key, string.Empty);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Same parsing as CheckHealth, acting only on StatsFood keys.
		/// </summary>
		private void CheckHunger(RangedFloatValue hunger, bool IsCritical) {
			if (_triggers == null) {
				return;
			}
			foreach (KeyValuePair<string, bool> trigger in _triggers) {
				string[] data = trigger.Key.Split(_separator);
				bool compareBool = System.Convert.ToBoolean(data[2]);
				switch (data[0]) {
					case "StatsFood":
						if (DoCheck(int.Parse(data[1]), compareBool, hunger.Percents)) {
							_playerSignal.Fire(trigger.Key, string.Empty);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Same parsing as CheckHealth, for StatsWater keys.
		/// </summary>
		private void CheckThirst(RangedFloatValue thirst, bool IsCritical) {
			if (_triggers == null) {
				return;
			}
			foreach (KeyValuePair<string, bool> trigger in _triggers) {
				string[] data = trigger.Key.Split(_separator);
				bool compareBool = System.Convert.ToBoolean(data[2]);
				switch (data[0]) {
					case "StatsWater":
						if (DoCheck(int.Parse(data[1]), compareBool, thirst.Percents)) {
							_playerSignal.Fire(trigger.Key, string.Empty);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Same parsing as CheckHealth, for StatsEnergy keys.
		/// </summary>
		private void CheckEnergy(RangedFloatValue energy, bool IsCritical) {
			if (_triggers == null) {
				return;
			}
			foreach (KeyValuePair<string, bool> trigger in _triggers) {				
				string[] data = trigger.Key.Split(_separator);
				bool compareBool = System.Convert.ToBoolean(data[2]);
				switch (data[0]) {
					case "StatsEnergy":
						if (DoCheck(int.Parse(data[1]), compareBool, energy.Percents)) {						
							_playerSignal.Fire(trigger.Key, string.Empty);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Takes all stats at once as fractions and handles StatsHealth, StatsEat and StatsWater
		/// keys. It has no energy case.
		/// </summary>
		private void CheckStats(float Energy, float Eat, float Health, float Water) {
			if (_triggers == null) {
				return;
			}
			foreach (KeyValuePair<string, bool> trigger in _triggers) {
				string[] data = trigger.Key.Split(_separator);
				bool compareBool = Convert.ToBoolean(data[2]);
				switch (data[0]) {
					case "StatsHealth":
						if (DoCheck(Int32.Parse(data[1]), compareBool, Health)) {
							_playerSignal.Fire(trigger.Key, string.Empty);
						}					
						break;
					case "StatsEat":						
						if (DoCheck(Int32.Parse(data[1]), compareBool, Eat)) {
							_playerSignal.Fire(trigger.Key, string.Empty);
						}					
						break;
					case "StatsWater":						
						if (DoCheck(Int32.Parse(data[1]), compareBool, Water)) {
							_playerSignal.Fire(trigger.Key, string.Empty);
						}					
						break;
				}
			}
		}

		/// <summary>
		/// Scales the current fraction to a percentage. When compare is true the result must be
		/// strictly above statValue, otherwise strictly below. At exactly the threshold both return
		/// false; for example, 0.5 against 50.
		/// </summary>
		private bool DoCheck(float statValue, bool compare, float curStat) {
			if (compare) {
				return curStat * 100f > statValue;
			}
			return curStat * 100f < statValue;
		}

	}
}
