/*
 * Context-menu tools that push quests through to completion by firing the signals their conditions
 * and givers wait for. The giver actions report trigger events straight to the event aggregator.
 * The quest actions add a quest to QuestGameManager and replay each condition's action through the
 * matching craft, player, inventory or attack signal. Check runs a whole chain, applying rewards
 * and removing each active quest in turn.
 */
using System.Collections.Generic;

using UnityEngine;
using System;
using GALMEZA.Game.QuestSystem.Data;

using Zenject;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.QuestSystem.Configuration;
using GALMEZA.Game.QuestSystem.QuestGivers;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.QuestSystem.Rewards;

namespace GALMEZA.Game.QuestSystem.Tests {
	public class QuestTester : MonoBehaviour {
		/// <summary>
		/// Quest ID that every menu action works on.
		/// </summary>
		[SerializeField]
		private int _questID;

		[Inject]
		private QuestGameManager _qGameManager;

		[Inject]
		private QuestTracker _questTracker;

		[Inject]
		private EventAggregator _eventAggr;

		[Inject]
		private PlayerSignal _playerSignal;
		[Inject]
		private CraftSignal _craftSignal;
		[Inject]
		private InventorySignal _invSignal;
		[Inject]
		private AttackSignal _attackSignal;

		[ContextMenu("Check giver fail")]
		private void CheckGiverFail() {
			AutoQuestGiver giver = _questTracker.GetGiver(_questID) as AutoQuestGiver;
			
			foreach(KeyValuePair<string, bool> trigger in giver.Triggers) {
				if(trigger.Value == false) {
					_eventAggr.ReportEvent(trigger.Key);
				}
			}

			QuestHelper.Log("Failed giver state checked");
		}

		[ContextMenu("Check giver success")]
		private void CheckGiver() {
			AutoQuestGiver giver = _questTracker.GetGiver(_questID) as AutoQuestGiver;

			foreach (KeyValuePair<string, bool> trigger in giver.Triggers) {
				if (trigger.Value == false) {
					continue;
				}
				_eventAggr.ReportEvent(trigger.Key);
			}

			if(_questTracker.IsComplete(giver.QuestID)) {
				QuestHelper.Log("can't add quest because it's already complete");
				return;
			}

			QuestHelper.Log("success giver state checked");
			Check(giver.QuestID);

		}

		[ContextMenu("Check quest")]
		private void Check() {
			Check(_questID);
		}

		[ContextMenu("Put quest to active and complete it")]
		private void PutQuestAndCompleteIt() {
			QuestUnit quest = _questTracker.GetQuest(_questID);
			_qGameManager.AddQuest(quest);
			foreach(QuestCondition condition in quest.Conditions) {
				PushConditionEvent(quest, condition);
			}
		}

		[ContextMenu("Complete active quests")]
		private void CompleteActiveQuests() {
			foreach(QuestUnit questUnit in _qGameManager.ActiveQuests) {
				foreach(QuestCondition condition in questUnit.Conditions) {
					PushConditionEvent(questUnit, condition);
				}
			}
		}

		/// <summary>
		/// Handles whatever quest is first in ActiveQuests on each pass, including quests that were
		/// active before the call. safeValue stops the loop after 30 passes.
		/// </summary>
		private void Check(int questID) {
			QuestUnit quest = _questTracker.GetQuest(questID);
			_qGameManager.AddQuest(quest);

			int safeValue = 30;

			while (_qGameManager.ActiveQuests.Count > 0) {

				quest = _qGameManager.ActiveQuests[0];

				foreach (QuestCondition condition in quest.Conditions) {
					PushConditionEvent(quest, condition);
				}

				_qGameManager.ApplyReward(quest);

				QuestHelper.Log("COMPLETE QUEST id:{0}", quest.ID);				
				_qGameManager.RemoveQuest(quest);

				safeValue--;
				if (safeValue <= 0) {
					break;
				}
			}
			QuestHelper.Log("test complete");
		}

		/// <summary>
		/// Maps each condition's action type to the event that would satisfy it, reading Count,
		/// Category, Level or Name from AdditionalData.
		/// </summary>
		private void PushConditionEvent(QuestUnit quest, QuestCondition condition) {
			switch (condition.QuestAction) {
				case ActionType.Craft:
					// With a Category, one random database item of that item type is reported as
					// crafted instead of the listed IDs.
					if (condition.AdditionalData.ContainsKey("Category")) {
						var category = (ItemTypes)Enum.Parse(typeof(ItemTypes), condition.AdditionalData["Category"]);
						var data = DataBaseManager.GameDataBase.GetRecords<UltimateData, UltimateData>(x => DataBaseManager.ToItemType(x.Id) == category);
						_craftSignal.Fire("CompleteCraft", data.PeekRandom().Id.ToString(), condition.AdditionalData["Count"]);
					}
					else {
						foreach (int id in condition.ObjectIDs) {
							_craftSignal.Fire("CompleteCraft", id.ToString(), condition.AdditionalData["Count"]);
						}
					}
					break;
				case ActionType.Place:
					// Fires once per ID per counted unit, so Count 3 with two IDs sends six
					// signals.
					for (int i = 0; i < int.Parse(condition.AdditionalData["Count"]); i++) {
						foreach (int id in condition.ObjectIDs) {
							_playerSignal.Fire("PlaceItem", id.ToString());
						}
					}
					break;
				case ActionType.Eat:
					for (int i = 0; i < int.Parse(condition.AdditionalData["Count"]); i++) {
						foreach (int id in condition.ObjectIDs) {
							_playerSignal.Fire("Eat", id.ToString());
						}
					}
					break;
				case ActionType.Feed:
					_playerSignal.Fire("Feed", string.Empty);
					break;
				case ActionType.Sleep:
					_playerSignal.Fire("Sleep", string.Empty);
					break;
				case ActionType.HasWorkbench:
					foreach (int id in condition.ObjectIDs) {
						// The workbench payload is the ID and the level joined by a pipe.
						_craftSignal.Fire("AddWorkbench", id.ToString() + "|" + condition.AdditionalData["Level"].ToString(), string.Empty);
					}
					break;
				case ActionType.GetItem:
					foreach (int id in condition.ObjectIDs) {						
						_invSignal.Fire("GetItem", id.ToString(), condition.AdditionalData["Count"]);
					}
					break;
				case ActionType.Equip:
					foreach (int id in condition.ObjectIDs) {
						_invSignal.Fire("EquipItem", id.ToString(), string.Empty);
					}
					break;
				case ActionType.Attack:										
					// Uses the first two object IDs as the two attack arguments.
					_attackSignal.Fire("Attack", condition.ObjectIDs[0].ToString(), condition.ObjectIDs[1].ToString());
					break;	
				case ActionType.Tame:
					foreach(int id in condition.ObjectIDs) {
						_playerSignal.Fire("Tame", id.ToString());
					}
					break;
				case ActionType.OpenMenu:
					// Reports only the pair form, not the joined name that QuestUIReporter also
					// sends.
					_eventAggr.ReportEvent("OpenMenu", condition.AdditionalData["Name"]);
					break;
				case ActionType.HasItem:
					foreach (int id in condition.ObjectIDs) {
						// Adds the items to the inventory as well as firing GetItem for them.
						InventoryManager.AddInventoryRecordNoLimit(new InventoryRecord() { Count = int.Parse(condition.AdditionalData["Count"]), Id = id });
						_invSignal.Fire("GetItem", id.ToString(), condition.AdditionalData["Count"]);
					}
					break;
				case ActionType.Harvest:
					foreach (int id in condition.ObjectIDs) {
						_invSignal.Fire("GetItem", id.ToString(), condition.AdditionalData["Count"]);
					}
					break;
			}
		}
	}
}
