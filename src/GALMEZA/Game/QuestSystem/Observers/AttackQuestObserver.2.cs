/*
 * Stores an injected ItemEatenSignal, but its quest-state update does nothing, so this observer
 * writes no progress of its own.
 */
using Zenject;
using UnityEngine;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class AttackQuestObserver : QuestAbstractObserver
	{
		ItemEatenSignal _signalItemEaten;
		[Inject]
		public void Construct(ItemEatenSignal signalItemEaten)
		{
			_signalItemEaten = signalItemEaten;
		}

		protected override void UpdateQuestState()
		{
		}

	}
}
