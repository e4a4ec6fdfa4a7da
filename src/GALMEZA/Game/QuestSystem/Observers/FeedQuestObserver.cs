/*
 * Completes a feed quest condition on the first Feed action from the player signal, without
 * checking what was fed. It writes 1/1 progress and c_complete, then asks the quest to update.
 * Listening starts on injection and follows the component's enabled state.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class FeedQuestObserver : QuestAbstractObserver
	{
		private PlayerSignal _playerSignal;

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
			// Only the base starting progress is set; no counts or IDs are read from the
			// condition.
			SetInitialProgress();
		}

		private void OnPlayerActionHandler(string action, string value)
		{
			if (action != EventConstants.Player.FEED) return;
			UpdateQuestState();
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
	}
}
