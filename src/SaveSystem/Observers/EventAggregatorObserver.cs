/*
 * Saves and restores the event aggregator's received events under the EAGGR key. Construction
 * applies the current global save at once, and later loads and saves arrive through the base
 * class's SaveController subscriptions. Loading is skipped for a new game or when the key holds no
 * data.
 */
using Newtonsoft.Json;
using GALMEZA.Game.SaveLoadModule;

namespace SaveSystem.Observers
{
	public class EventAggregatorObserver : AbstractObserver
	{
		public EventAggregatorObserver(EventAggregator aggr)
		{
			_eventAggregator = aggr;
			OnLoadHandler(SaveController.GlobalSaveId);
		}

		protected override string SAVE_KEY => "EAGGR";

		protected override void OnLoadHandler(int Id)
		{
			if (GlobalGameManager.IsNewGame) return;

			string data = SaveController.GetKey<string>(SAVE_KEY, Id);

			if (string.IsNullOrEmpty(data)) return;

			_snapshot = JsonConvert.DeserializeObject<EventAggregatorSnapshot>(data);

			ApplySnapshot();
		}

		protected override void OnSaveHandler(int saveID)
		{
			_snapshot = new EventAggregatorSnapshot(_eventAggregator);
			SaveController.WriteKey<string>(SAVE_KEY, _snapshot.GetData(), saveID);
		}

		protected override void ApplySnapshot()
		{
			_eventAggregator.SetRecievedEvents(_snapshot.RecievedEvents);
		}

		EventAggregator _eventAggregator;
		EventAggregatorSnapshot _snapshot;
	}
}
