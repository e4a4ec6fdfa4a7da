/*
 * Owns every QuestUnit and quest giver built from the loaded configuration and records which
 * quests are finished. At injection it builds the quests and then the givers, indexes each giver
 * under every trigger key it has, and starts listening to the event signal. An incoming event name
 * re-runs CheckTriggers only on the givers indexed under that name. Non-repeatable quests removed
 * from QuestGameManager are added to the completed set, which AutoQuestGiver checks before handing
 * a quest out.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using GALMEZA.Game.QuestSystem.QuestGivers;
using GALMEZA.Game.QuestSystem.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem {
	public class QuestTracker : MonoBehaviour {
		[Inject]
		private DiContainer _container;
		[Inject]
		private QuestGameManager _gameManager;
		[Inject]
		private EventAggregator _eventAggregator;
		[Inject]
		private EventAggregatorSignal _eventSignal;
		[Inject]
		private QuestDataController _dataController;
		[Inject]
		private QuestBuilder _builder;

		/// <summary>
		/// Maps each trigger key to the givers using it. A giver with three triggers sits in three
		/// lists.
		/// </summary>
		private Dictionary<string, List<IQuestGiver>> _trackedQuestGivers = new Dictionary<string, List<IQuestGiver>>();
		private List<QuestUnit> _quests = new List<QuestUnit>();
		private List<IQuestGiver> _givers = new List<IQuestGiver>();
		/// <summary>
		/// IDs of finished quests. Because this is a set, repeated completions are stored once.
		/// </summary>
		private HashSet<int> _completedQuests = new HashSet<int>();

		public IEnumerable<int> CompletedQuests {
			get {
				return _completedQuests;
			}
		}

		[Inject]
		private void Construct() {
			_eventSignal.Listen(OnRecieveEvent);
			PrepareConfigData();

			QuestGameManager.OnQuestRemoved += OnQuestRemoveHandler;
		}

		private void OnDisable() {
			QuestGameManager.OnQuestRemoved -= OnQuestRemoveHandler;
			_eventSignal.Unlisten(OnRecieveEvent);
		}

		public void AddQuestToComplete(int questID) { 
			if(_completedQuests.Contains(questID) == false) {
				_completedQuests.Add(questID);
			}
		}

		public void AddQuestToComplete(QuestUnit quest) {
			AddQuestToComplete(quest.ID);
		}

		/// <summary>
		/// Linear search that returns null when no quest has the ID.
		/// </summary>
		public QuestUnit GetQuest(int id) {
			return _quests.Find(q=>q.ID == id);
		}

		public IQuestGiver GetGiver(int questID) {
			return _givers.Find(g=>g.QuestID == questID);
		}

		public bool IsComplete(int id) {
			return _completedQuests.Contains(id);
		} 

		public bool IsComplete(QuestUnit quest) {
			return _completedQuests.Contains(quest.ID);
		}

		/// <summary>
		/// Unknown event names do nothing. Each matched giver re-evaluates all of its triggers, not
		/// only the one that fired.
		/// </summary>
		private void OnRecieveEvent(string eventName) {
			List<IQuestGiver> givers = null;
			if(_trackedQuestGivers.TryGetValue(eventName, out givers)) {
				for(int i = 0;i<givers.Count;i++) {				
					givers[i].CheckTriggers();
				}
			}
		}

		/// <summary>
		/// Repeatable quests stay out of the completed set, so their giver can hand them out again.
		/// </summary>
		private void OnQuestRemoveHandler(QuestUnit quest) {
			if(quest.IsRepeatable == false) {
				AddQuestToComplete(quest);
			}
		}

		private void PrepareConfigData() {
			QuestHelper.Log("QUEST TRACKER::ON CONFIGS LOADED");
			CreateQuests();			
			CreateGivers();
			QuestHelper.Log("QUEST TRACKER::LOADED CNT:{0}", _quests.Count);
		}

		private void CreateQuests() {
			for (int i = 0; i < _dataController.Configuration.Count; i++) {
				QuestConfig config = _dataController.Configuration[i];
				QuestUnit questUnit = _builder.GetQuest(config);
				_quests.Add(questUnit);
			}
		}

		private void CreateGivers() {
			for (int i = 0; i < _dataController.QuestGivers.Count; i++) {
				QuestGiverConfig config = _dataController.QuestGivers[i];
				// Zenject supplies the quest ID and trigger map as constructor arguments and fills
				// the giver's injected fields. The giver keeps a reference to the config's own
				// dictionary.
				AutoQuestGiver giver = _container.Instantiate<AutoQuestGiver>(new object[] { config.QuestID, config.Triggers });
				foreach (KeyValuePair<string, bool> item in config.Triggers) {
					if (_trackedQuestGivers.ContainsKey(item.Key)) {
						_trackedQuestGivers[item.Key].Add(giver);
					}
					else {
						_trackedQuestGivers.Add(item.Key, new List<IQuestGiver>());
						_trackedQuestGivers[item.Key].Add(giver);
					}
				}
				_givers.Add(giver);
			}
		}
	}
}
