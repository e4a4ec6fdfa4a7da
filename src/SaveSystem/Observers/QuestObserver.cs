/*
 * Saves quest progress under QUEST_OBSERVER and restores it into the quest tracker and the game
 * manager. On load, each saved quest's data and condition data are copied onto the tracker's quest
 * with the same ID, and its saved state is set. The quest is then re-added to the manager unless
 * its reward was already applied.
 */
using Newtonsoft.Json;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.QuestSystem;

namespace SaveSystem.Observers
{
	public class QuestObserver : AbstractObserver
	{
		public QuestObserver(QuestTracker tracker, QuestGameManager questManager)
		{
			_tracker = tracker;
			_questManager = questManager;

			OnLoadHandler(SaveController.GlobalSaveId);
		}

		protected override string SAVE_KEY => "QUEST_OBSERVER";

		protected override void OnLoadHandler(int Id)
		{
			if (GlobalGameManager.IsNewGame) return;

			string data = SaveController.GetKey<string>(SAVE_KEY, Id);

			if (string.IsNullOrEmpty(data)) return;

			_snapshot = JsonConvert.DeserializeObject<QuestSnapshot>(data);

			ApplySnapshot();
		}

		protected override void OnSaveHandler(int saveID)
		{
			_snapshot = new QuestSnapshot(_tracker, _questManager);
			SaveController.WriteKey<string>(SAVE_KEY, _snapshot.GetData(), saveID);
		}

		protected override void ApplySnapshot()
		{
			if (_snapshot == null) return;

			//Обновление данных из снепшота
			if (!_snapshot.Quests.IsNullOrEmpty())
			{
				foreach (var quest in _snapshot.Quests)
				{
					QuestUnit questUnit = _tracker.GetQuest(quest.ID);

					questUnit.AdditionalData = new System.Collections.Generic.Dictionary<string, string>(quest.AdditionalData);
					// Conditions are matched by index, so the saved and tracker conditions must
					// have the same count and order. The new dictionaries keep the snapshot's data
					// from being shared.
					for (int n = 0; n < questUnit.Conditions.Count; ++n)
						questUnit.Conditions[n].AdditionalData = new System.Collections.Generic.Dictionary<string, string>(quest.Conditions[n].AdditionalData);
					questUnit.SetState(_snapshot.QuestStates[questUnit.ID]);

					// AddQuest creates the observers, and they read their counters from the
					// condition data restored above.
					if (questUnit.State != QuestState.RewardApplied)
						_questManager.AddQuest(questUnit);
				}
			}

			//Добавление закрытых квестов для корректной обработки проверки линейного окончания квеста
			if (_snapshot.CompletedQuests != null)
			{
				foreach (var quest in _snapshot.CompletedQuests)
					_tracker.AddQuestToComplete(quest);
			}
		}

		QuestTracker      _tracker;
		QuestGameManager  _questManager;
		QuestSnapshot     _snapshot;
	}
}
