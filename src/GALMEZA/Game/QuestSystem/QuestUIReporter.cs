/*
 * Reports inventory and crafting menu openings to the event aggregator as OpenMenu events while
 * enabled.
 */
using UnityEngine;

using Zenject;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.Craft.UI;

namespace GALMEZA.Game.QuestSystem {
	public class QuestUIReporter : MonoBehaviour {
		[Inject]
		private EventAggregator _aggregator;

		private void OnEnable() {
			InventoryMenuUIController.OnInventoryActivate += OnInventoryActivate;
			CraftingMenuUIController.OnCraftActivate += OnCraftActivate;
		}

		private void OnDisable() {
			InventoryMenuUIController.OnInventoryActivate -= OnInventoryActivate;
			CraftingMenuUIController.OnCraftActivate -= OnCraftActivate;
		}

		private void OnInventoryActivate() {
			ReportUIEvent("Inventory");
		}

		private void OnCraftActivate() {
			ReportUIEvent("Craft");
		}

		/// <summary>
		/// Reports the pair, then the joined name with an empty value. So OpenMenu plus Inventory
		/// also yields the single event OpenMenuInventory, for triggers keyed that way.
		/// </summary>
		public void ReportEvent(string action, string value) {
			_aggregator.ReportEvent(action, value);
			_aggregator.ReportEvent(action + value, string.Empty);
		}

		public void ReportUIEvent(string value) {
			ReportEvent("OpenMenu", value);
		}
	}
}
