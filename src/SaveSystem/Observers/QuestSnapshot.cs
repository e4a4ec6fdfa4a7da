/*
 * Captures completed quest IDs, quest data and per-ID states for saving. Active quests are stored
 * first, followed by each completed quest not already in the list, looked up through the tracker.
 * QuestStates.Add throws if two stored quests share an ID.
 */
using Newtonsoft.Json;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.QuestSystem.Configuration;
using System.Collections.Generic;

namespace SaveSystem.Observers
{
	public class QuestSnapshot : AbstractSnapshot
	{
		public HashSet<int> CompletedQuests;
		public List<QuestConfig> Quests;
		public Dictionary<int, QuestState> QuestStates;

		[JsonConstructor]
		public QuestSnapshot()
		{
			;
		}

		public QuestSnapshot(QuestTracker tracker, QuestGameManager questManager)
		{
			CompletedQuests = new HashSet<int>(tracker.CompletedQuests);
			Quests = new List<QuestConfig>();
			QuestStates = new Dictionary<int, QuestState>();

			foreach (var quest in questManager.ActiveQuests)
			{
				Quests.Add(quest);
				QuestStates.Add(quest.ID, quest.State);
			}

			foreach (var completedQuest in tracker.CompletedQuests)
			{
				var quest = tracker.GetQuest(completedQuest);
				if (!Quests.Contains(quest))
				{
					Quests.Add(quest);
					QuestStates.Add(quest.ID, quest.State);
				}
			}
		}

		public override string GetData()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
