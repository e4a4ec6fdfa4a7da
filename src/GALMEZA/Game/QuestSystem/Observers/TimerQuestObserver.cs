/*
 * Binds its quest and condition through the base class only, and its state update leaves the
 * progress untouched.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class TimerQuestObserver : QuestAbstractObserver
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
