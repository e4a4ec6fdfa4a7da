/*
 * Completes an equip quest condition in one step. On an inventory EquipItem event for one of the
 * condition's object IDs, it writes 1/1 progress and c_complete, then asks the quest to update.
 * Its subscription to the inventory signal starts on injection and follows the component's enabled
 * state.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class EquipQuestObserver : QuestAbstractObserver
	{
		private InventorySignal _invSignal;
		private System.Collections.Generic.List<int> _targetID;

		bool _isListening;

		[Inject]
		void Construct(InventorySignal signal)
		{
			_invSignal = signal;
			_invSignal.Listen(OnInventoryHandler);
			_isListening = true;
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
			_targetID = condition.ObjectIDs;
			
			SetInitialProgress();
		}

		void OnEnable()
		{
			// Skips when not yet injected or when Construct already subscribed, so the handler is
			// not attached twice.
			if (_invSignal == null || _isListening) return;
			_invSignal.Listen(OnInventoryHandler);
			_isListening = true;
		}

		private void OnDisable()
		{
			_invSignal.Unlisten(OnInventoryHandler);
			_isListening = false;
		}

		protected override void UpdateQuestState()
		{
			// Repeat events after completion change nothing.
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
		
		void OnInventoryHandler(string action, string id, string value)
		{
			if (action != EventConstants.Inventory.EQUIP_ITEM) { return; }

			int equippedID = System.Int32.Parse(id);
			if (!_targetID.Contains(equippedID)) { return; }

			UpdateQuestState();
		}
	}
}
