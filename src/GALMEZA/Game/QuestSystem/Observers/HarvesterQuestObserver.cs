/*
 * Holds a harvester quest condition through the base class; its UpdateQuestState is empty, so it
 * writes no progress itself.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class HarvesterQuestObserver : QuestAbstractObserver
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
