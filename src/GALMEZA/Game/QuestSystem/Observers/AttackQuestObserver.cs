/*
 * Completes an attack quest condition in one step. It subscribes to the attack signal on injection
 * and keeps the subscription in step with the component's enabled state. On an Attack event whose
 * target and weapon IDs both appear in the condition's ObjectIDs, it writes 1/1 progress, sets
 * c_complete and asks the quest to update.
 */
using System;
using System.Collections.Generic;
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class AttackQuestObserver : QuestAbstractObserver
	{
		private AttackSignal _attackSignal;
		private List<int> _targetID; //ID of target objects
		private List<int> _weaponID; //ID of using weapons

		/// <summary>
		/// Stops OnEnable from subscribing a second time when Construct has already subscribed.
		/// </summary>
		bool _isListening;

		[Inject]
		void Construct(AttackSignal signal)
		{
			_attackSignal = signal;
			_attackSignal.Listen(OnAttackRecieved);
			_isListening = true;
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
			_targetID = condition.ObjectIDs;
			_weaponID = condition.ObjectIDs;
		}

		void OnEnable()
		{
			if (_attackSignal == null || _isListening) return;
			_attackSignal.Listen(OnAttackRecieved);
			_isListening = true;
		}

		private void OnDisable()
		{
			_attackSignal.Unlisten(OnAttackRecieved);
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

		private void OnAttackRecieved(string action, string targetID, string weaponID)
		{
			if (action != EventConstants.Attack.ATTACK)
			{ return; }
			// Int32.Parse throws FormatException on non-numeric IDs.
			if (!_targetID.Contains(Int32.Parse(targetID)))
			{ return; }
			if (!_weaponID.Contains(Int32.Parse(weaponID)))
			{ return; }
			UpdateQuestState();
		}
	}
}
