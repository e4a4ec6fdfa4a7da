using UnityEngine;

using Zenject;
using GALMEZA.Game.QuestSystem;

namespace GALMEZA.Game.QuestSystem {
	public class QuestUIReporter : MonoBehaviour {
		[Inject]
		private EventAggregator _aggregator;

		public void ReportEvent(string action, string value) {
			_aggregator.ReportEvent(action, value);
			_aggregator.ReportEvent(action + value, string.Empty);
		}

		public void ReportUIEvent(string value) {
			ReportEvent("OpenMenu", value);
		}
	}
}
