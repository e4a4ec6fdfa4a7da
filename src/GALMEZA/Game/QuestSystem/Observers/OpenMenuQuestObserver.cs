/*
 * Completes a condition in one step when the event aggregator reports that the menu named by the
 * condition's Name entry was opened. The _isListening flag keeps exactly one subscription across
 * Construct and later disable and enable cycles.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class OpenMenuQuestObserver : QuestAbstractObserver
	{
		EventAggregatorSignal _signal;
		EventAggregator _aggregator;

		string _menuName;

		bool _isListening;

		[Inject]
		void Construct(EventAggregatorSignal signal, EventAggregator aggregator)
		{
			_signal = signal;
			_aggregator = aggregator;

			_signal.Listen(OnEventRecieved);
			_isListening = true;
		}

		void OnEnable()
		{
			// Returns while _signal is still null, which is before Construct has run, and also
			// when Construct has already subscribed.
			if (_signal == null || _isListening) return;
			_signal.Listen(OnEventRecieved);
			_isListening = true;
		}

		void OnDisable()
		{
			_signal.Unlisten(OnEventRecieved);
			_isListening = false;
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
			_menuName = GetAdditionalValue("Name", string.Empty);

			SetInitialProgress();
		}

		protected override void UpdateQuestState()
		{
			if (IsQuestCompleted() || IsConditionCompleted()) return;

			WriteProgress(string.Format("{0}/{1}", 1, 1));
			WriteProgressPercent(1.0f);

			WritePair("c_complete", "1");

			QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}", _observableQuest.ID, _observableCondition.QuestAction);

			_observableQuest.UpdateProgress();
		}

		void OnEventRecieved(string action)
		{
			if (action != ActionType.OpenMenu.ToString()) return;
			// The aggregator's stored value for the OpenMenu event must equal the configured name;
			// a missing Name entry defaults to an empty string.
			if (_aggregator.GetEventValue(action) != _menuName) return;

			UpdateQuestState();
		}
	}
}
