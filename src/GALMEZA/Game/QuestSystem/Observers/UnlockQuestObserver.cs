/*
 * Stores its quest and condition via the base class; UpdateQuestState is empty, so no progress is
 * recorded here.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class UnlockQuestObserver : QuestAbstractObserver
	{
		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
		}

		protected override void UpdateQuestState()
		{
		}
	}
}
