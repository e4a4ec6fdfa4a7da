/*
 * Completes a quest condition once a workbench of a given type and level has been added. It
 * listens to the EventAggregator's combined signal for a key built from AddWorkbench, the type and
 * the level. It also checks the aggregator's history when the condition is set, so a workbench
 * added earlier still counts.
 */
using System;
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class HasWorkbenchObserver : QuestAbstractObserver
	{
		private EventAggregatorSignal _signal;

		private EventAggregator _eventAggregator;

		private int _workbenchType;
		private int _workbenchLevel;
		private string _targetEvent;

		bool _isListening;

		[Inject]
		void Construct(EventAggregatorSignal signal, EventAggregator eventAggr)
		{
			_signal = signal;
			_eventAggregator = eventAggr;
			_signal.Listen(OnEventRecieved);
			_isListening = true;
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);

			_workbenchType = condition.ObjectIDs[0];
			// Uses the first object ID as the type; an empty list or a missing Level key throws.
			_workbenchLevel = Int32.Parse(condition.AdditionalData["Level"]);

			// E.g. type 3, level 2 gives AddWorkbench3|2, the key EventAggregator builds from an
			// AddWorkbench craft event with item ID 3|2.
			_targetEvent = String.Format("{0}{1}|{2}", EventConstants.Craft.ADD_WORKBENCH, _workbenchType,
				_workbenchLevel);

			SetInitialProgress();
			
			if (_eventAggregator.IsEventRecived(_targetEvent))
			{
				OnEventRecieved(_targetEvent);
			}
		}

		void OnEnable()
		{
			if (_signal == null || _isListening) return;
			_signal.Listen(OnEventRecieved);
			_isListening = true;
		}

		private void OnDisable()
		{
			_signal.Unlisten(OnEventRecieved);
			_isListening = false;
		}

		protected override void UpdateQuestState()
		{
			if (IsQuestCompleted() || IsConditionCompleted())
				return;

			WriteProgress(string.Format("{0}/{1}", 1, 1));
			WriteProgressPercent(1f);
			WritePair("c_complete", "1");
			
			QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}",
				_observableQuest.ID,
				_observableCondition.QuestAction);
			_observableQuest.UpdateProgress();
		}

		private void OnEventRecieved(string action)
		{
			if (action != _targetEvent)
			{ return; }
            
			UpdateQuestState();
		}
	}
}
