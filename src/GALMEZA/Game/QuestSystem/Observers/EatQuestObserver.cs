/*
 * Counts eat actions toward a quest condition. It listens on the player signal and keeps the
 * subscription tied to the enabled state. For each Eat event whose value parses to a listed object
 * ID, it adds exactly one to the stored count and writes progress text and percent, plus
 * c_complete once the target is reached.
 */
using System.Collections.Generic;
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class EatQuestObserver : QuestAbstractObserver
	{
		private PlayerSignal _playerSignal;
		private List<int> _targetObjectID;
		private int _eatTargetCount;

		bool _isListening;

		[Inject]
		void Construct(PlayerSignal signal)
		{
			_playerSignal = signal;
			_playerSignal.Listen(OnPlayerActionHandler);
			_isListening = true;
		}
		
		void OnEnable()
		{
			if (_playerSignal == null || _isListening) return;
			_playerSignal.Listen(OnPlayerActionHandler);
			_isListening = true;
		}

		private void OnDisable()
		{
			_playerSignal.Unlisten(OnPlayerActionHandler);
			_isListening = false;
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
			
			_targetObjectID = condition.ObjectIDs;
			// Count is required; a missing key throws KeyNotFoundException.
			_eatTargetCount = int.Parse(condition.AdditionalData["Count"]);
			
			SetInitialProgress();
		}

		protected override void SetInitialProgress()
		{
			base.SetInitialProgress();
			WriteProgress(string.Format("{0}/{1}", 0, _eatTargetCount));
		}

		protected override void UpdateQuestState()
		{
			if (IsQuestCompleted() || IsConditionCompleted())
				return;

			string key = "o_eat" + _targetObjectID;
			string eatCount = GetAdditionalValue(key, "0");
			int qEatCount = int.Parse(eatCount);
			// Each matching event counts once, whatever quantity was eaten; e.g. stored 2 with
			// target 3 becomes 3, giving 3/3 and c_complete.
			qEatCount++;
			WritePair(key, qEatCount.ToString());

			WriteProgress(string.Format("{0}/{1}", qEatCount, _eatTargetCount));
			WriteProgressPercent((float) qEatCount / (float) _eatTargetCount);

			if (qEatCount >= _eatTargetCount)
			{
				WritePair("c_complete", "1");
			}
			
			QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}",
				_observableQuest.ID,
				_observableCondition.QuestAction);
			_observableQuest.UpdateProgress();
		}

		private void OnPlayerActionHandler(string action, string value)
		{
			if (action != EventConstants.Player.EAT) return;
			
			// Here the player signal's value carries the eaten item's ID; non-numeric text throws
			// FormatException.
			int objectID = int.Parse(value);
			if (!_targetObjectID.Contains(objectID)) { return; }

			UpdateQuestState();
		}
	}
}
