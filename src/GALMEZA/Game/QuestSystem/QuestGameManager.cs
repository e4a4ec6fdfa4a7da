/*
 * Holds the list of active quests, notifies listeners through static events, and keeps one
 * observer per condition of each quest that is not yet complete. Adding, removing or completing a
 * quest resubscribes the manager to the value-update event of every listed quest. A quest update
 * then checks all of that quest's conditions and completes the quest when each one is done.
 * Observer creation runs on Awake, after each added quest and after each scene load, and the
 * observers are placed under this object's transform.
 */
using GALMEZA.Game.QuestSystem.Observers;
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem
{

	public class QuestGameManager : MonoBehaviour
	{
		public static event Action OnValuesChanged;
		public static event Action<QuestUnit> OnQuestAdded;
		public static event Action<QuestUnit> OnQuestRemoved;
		public static event Action<QuestUnit> OnQuestComplete;

		public static event Action<QuestUnit> OnQuestUpdate;

		public List<QuestUnit> ActiveQuests { get { return _activeQuests; } }

		void Awake()
		{
			Load();
		}

		public bool AddQuest(QuestUnit quest)
		{
			if (quest == null)
				return false;

			if (QuestOnTrack(quest))
				return false;

			QuestHelper.Log("Quest added!");

			_activeQuests.Add(quest);
			RaiseOnQuestAdded(quest);
			Save();

			return true;
		}

		public bool RemoveQuest(QuestUnit quest)
		{
			if (quest == null || !QuestOnTrack(quest))
				return false;

			QuestHelper.Log("Quest removed");

			_activeQuests.Remove(quest);
			RaiseOnQuestRemoved(quest);
			Save();
			return true;
		}

		public bool CompleteQuest(QuestUnit quest)
		{
			if (quest == null) return false;
			if (quest.State == QuestState.Complete) return false;
			if (quest.State == QuestState.RewardApplied) return false;

			QuestHelper.Log("quest completed!");

			quest.SetState(QuestState.Complete);

			RaiseOnQuestComplete(quest);

			Save();

			return true;
		}

		public bool ApplyReward(QuestUnit quest)
		{
			if (quest == null) return false;
			// Rewards apply only from the Complete state; each reward's ApplyReward runs before
			// the state becomes RewardApplied.
			if (quest.State != QuestState.Complete) return false;
			if (quest.State == QuestState.RewardApplied) return false;

			QuestHelper.Log("Apply reward");

			foreach (var reward in quest.Rewards)
			{
				reward.ApplyReward();
			}

			quest.SetState(QuestState.RewardApplied);

			Save();

			return true;
		}

		public bool QuestOnTrack(QuestUnit quest)
		{
			return _activeQuests.Contains(quest);
		}

		public QuestUnit GetQuest(int id)
		{
			QuestUnit result = _activeQuests.Find((a) => a.ID == id);
			if (result != null)
				return result;

			Debug.Log("unable to find quest!");
			return null;
		}

		void CreateQuestObservers()
		{
			if (_activeQuests == null)
				return;

			foreach (var quest in _activeQuests)
			{
				if (quest.State == QuestState.Complete)
					continue;
				else
					CreateQuestObserver(quest);
			}
		}

		void CreateQuestObserver(QuestUnit quest)
		{
			for (int n = 0; n < quest.Conditions.Count; n++)
			{
				var condition = quest.Conditions[n];
				// Example: condition 0 of quest 5 with action Eat is named "!QuestObserver5Eat0".
				// GameObject.Find sees only active objects, and a match ends the whole loop; this
				// is how repeated calls avoid creating duplicate observers.
				string name = string.Format("!QuestObserver{0}{1}{2}", quest.ID, condition.QuestAction.ToString(), n);
				if (GameObject.Find(name) != null) return;
				QuestAbstractObserver observer = _observerFactory.GetObserver(condition, quest, name);
				observer.transform.SetParent(this.transform);
			}
		}

		void SubscribeToQuests()
		{
			if (_activeQuests == null)
				return;

			foreach (var quest in _activeQuests)
				quest.OnValuesUpdateUnit += OnQuestUpdatedHandler;
		}

		void UnsubscribeToQuests()
		{
			if (_activeQuests == null)
				return;

			foreach (var quest in _activeQuests)
				quest.OnValuesUpdateUnit -= OnQuestUpdatedHandler;
		}


		void RaiseOnValuesChanged()
		{
			if (OnValuesChanged != null)
				OnValuesChanged();
		}

		void RaiseOnQuestAdded(QuestUnit quest)
		{
			// Removing the handler from every quest before adding it again leaves each listed
			// quest with exactly one subscription, even quests that were already subscribed.
			UnsubscribeToQuests();
			SubscribeToQuests();

			CreateQuestObservers();

			if (OnQuestAdded != null)
				OnQuestAdded(quest);
		}

		void RaiseOnQuestRemoved(QuestUnit quest)
		{
			UnsubscribeToQuests();
			SubscribeToQuests();

			if (OnQuestRemoved != null)
				OnQuestRemoved(quest);
		}

		void RaiseOnQuestComplete(QuestUnit quest)
		{
			UnsubscribeToQuests();
			SubscribeToQuests();

			if (OnQuestComplete != null)
				OnQuestComplete(quest);
		}

		/// <summary>
		/// Unity calls this after a scene loads; observers are recreated for any condition whose
		/// named object is not found.
		/// </summary>
		void OnLevelWasLoaded(int level)
		{
			CreateQuestObservers();
		}

		void OnQuestUpdatedHandler(QuestUnit quest)
		{
			Save();

			// The flag starts true so the loop works as an AND over all conditions, and a quest
			// with no conditions counts as complete. CompleteQuest refuses Complete and
			// RewardApplied quests, so later updates do not complete a quest twice.
			bool isComplete = true;
			for (int n = 0; n < quest.Conditions.Count; n++)
			{
				isComplete &= quest.IsComplete(quest.Conditions[n]);
			}
			if (isComplete)
				CompleteQuest(quest);

			if (OnQuestUpdate != null)
				OnQuestUpdate(quest);
		}

		[Inject]
		ObserverFactory _observerFactory;
		
		void Save()
		{
		}

		void Load()
		{
			SubscribeToQuests();
			CreateQuestObservers();

		}

		List<QuestUnit> _activeQuests = new List<QuestUnit>();

	}
}
