/*
 * Binds a quest condition through the base class only; its state update has no effect, so it
 * records no progress.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using Zenject;
using UnityEngine;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class ParameterQuestObserver : QuestAbstractObserver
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
