/*
 * Lists the QuestUnits behind QuestTracker's completed IDs in a new list. An ID with no matching
 * quest contributes a null entry.
 */
using System.Collections.Generic;
using UnityEngine;
using GALMEZA.Game.QuestSystem;

namespace GALMEZA.Game.UI.Quest {
	public sealed class CompletedQuestCollection : IQuestCollection {
		private QuestTracker _tracker;

		public CompletedQuestCollection(QuestTracker tracker) {
			_tracker = tracker;
		}

		public List<QuestUnit> GetCollection() {
			List<QuestUnit> collection = new List<QuestUnit>();
			foreach (int questID in _tracker.CompletedQuests) {
				collection.Add(_tracker.GetQuest(questID));
			}
			return collection;
		}
	}
}
