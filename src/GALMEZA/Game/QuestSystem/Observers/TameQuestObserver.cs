/*
 * Completes its condition in one step when a Tame player action carries the ID of a listed beast.
 * StartListening and the _isListening flag make subscribing and unsubscribing idempotent, so
 * Construct and OnEnable can both call in without adding a second subscription. OnDisable does
 * nothing if the observer never subscribed.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using System.Collections.Generic;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class TameQuestObserver : QuestAbstractObserver
	{
		List<int> _beastTargetID;
		PlayerSignal _playerSignal;
		bool _isListening;

		[Inject]
		void Construct(PlayerSignal signal)
		{
			_playerSignal = signal;
			StartListening();
		}

		void OnEnable()
		{
			if (_playerSignal != null)
				StartListening();
		}

		void OnDisable()
		{
			if (!_isListening) return;
			_playerSignal.Unlisten(OnPlayerSignalRecieved);
			_isListening = false;
		}

		private void StartListening()
		{
			if (_isListening) return;
			_playerSignal.Listen(OnPlayerSignalRecieved);
			_isListening = true;
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
			_beastTargetID = condition.ObjectIDs;
			
			SetInitialProgress();
		}

		protected override void UpdateQuestState()
		{
			if (IsQuestCompleted() || IsConditionCompleted())
			return;

			WriteProgress(string.Format("{0}/{1}", 1, 1));
			WriteProgressPercent(1.0f);

			WritePair("c_complete", "1");

			QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}", _observableQuest.ID, _observableCondition.QuestAction);

			_observableQuest.UpdateProgress();
		}

		void OnPlayerSignalRecieved(string action, string value)
		{
			if (action != ActionType.Tame.ToString()) return;
			// The value must parse as an integer; the IDs come from the condition's ObjectIDs,
			// which SetObservableQuest stores.
			if (!_beastTargetID.Contains(int.Parse(value))) return;

			UpdateQuestState();
		}
	}
}
