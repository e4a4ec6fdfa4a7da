/*
 * Counts placements of configured objects for a quest condition, triggered by PlaceItem player
 * actions whose value parses to a listed ID. It follows the same counter scheme as the eat
 * observer. The count is stored as a string in the condition's data, the progress text and percent
 * are rewritten on each event, and c_complete is set when the Count goal is reached. The
 * _isListening flag prevents a double subscription between Construct and OnEnable and lets a
 * re-enabled object listen again.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class PlaceQuestObserver : QuestAbstractObserver
	{
		PlayerSignal _playerSignal;

		List<int> _targetObjectID;
		int _placeTargetCount;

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

		void OnDisable()
		{
			_playerSignal.Unlisten(OnPlayerActionHandler);
			_isListening = false;
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
			_targetObjectID = condition.ObjectIDs;
			_placeTargetCount = int.Parse(GetAdditionalValue("Count", "0"));

			SetInitialProgress();
		}
		protected override void SetInitialProgress()
		{
			base.SetInitialProgress();
			WriteProgress(string.Format("{0}/{1}", 0, _placeTargetCount));
		}

		protected override void UpdateQuestState()
		{
			if (IsQuestCompleted() || IsConditionCompleted()) return;

			string updKey = "o_place" + _targetObjectID;
			string upd = GetAdditionalValue(updKey, "0");
			int count = int.Parse(upd);
			count++;

			WritePair(updKey, count.ToString());

			WriteProgress(string.Format("{0}/{1}", count, _placeTargetCount));
			WriteProgressPercent(((float)count * 1.0f) / (float)_placeTargetCount);

			if (count >= _placeTargetCount)
				WritePair("c_complete", "1");

			QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}", _observableQuest.ID, _observableCondition.QuestAction);

			_observableQuest.UpdateProgress();
		}

		void OnPlayerActionHandler(string action, string value)
		{
			// The action is matched by the literal string "PlaceItem", not by an ActionType name;
			// the value must be an integer string or int.Parse throws.
			if (action != "PlaceItem") return;

			int valueToInt = int.Parse(value);
			if (!_targetObjectID.Contains(valueToInt)) return;

			UpdateQuestState();
		}
	}
}
