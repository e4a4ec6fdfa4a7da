/*
 * Supplies a snapshot copy of QuestGameManager's active quests, so callers can change the returned
 * list without touching the manager's list.
 */
using System.Collections.Generic;
using UnityEngine;

using GALMEZA.Game.QuestSystem;

namespace GALMEZA.Game.UI.Quest {
	public sealed class ActiveQuestCollection : IQuestCollection {
		private QuestGameManager _gameManager;

		public ActiveQuestCollection(QuestGameManager gameManager) { 
			_gameManager = gameManager;
		}

		public List<QuestUnit> GetCollection() {
			List<QuestUnit> collection = new List<QuestUnit>();
			foreach(QuestUnit quest in _gameManager.ActiveQuests) {
				collection.Add(quest);
			}				
			return collection;
		}
	}
}
