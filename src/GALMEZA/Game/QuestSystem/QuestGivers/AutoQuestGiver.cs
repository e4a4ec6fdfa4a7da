/*
 * Gives one quest automatically once every configured event trigger matches its expected received
 * state. QuestTracker builds each giver with its quest ID and trigger map, and calls CheckTriggers
 * when one of those events arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.QuestGivers {
	public class AutoQuestGiver : IQuestGiver {
		private Dictionary<string, bool> _triggers;

		[Inject]
		private EventAggregator _eventAggregator;

		[Inject]
		private QuestGameManager _gameManager;

		[Inject]
		private QuestTracker _tracker;

		public AutoQuestGiver(int questID, Dictionary<string, bool> triggers) {
			QuestID = questID;
			_triggers = triggers;
		}

		public int QuestID { get; set; }

		public Dictionary<string, bool> Triggers { get { return _triggers; } }

		/// <summary>
		/// Any trigger whose received state differs from its expected value ends the check early.
		/// An empty trigger map passes straight through to the completion check.
		/// </summary>
		public void CheckTriggers() {
			foreach(var item in _triggers) {
				Debug.Log(" TRIGGER = " + item.Key);
				var status = _eventAggregator.IsEventRecived(item.Key);
				if(status != item.Value) {
					return;
				}
			}

			if(_tracker.IsComplete(QuestID)) {
				return;
			}

			_gameManager.AddQuest(_tracker.GetQuest(QuestID));
		}
	}
}
