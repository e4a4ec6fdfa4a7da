/*
 * Checks whether the player currently owns enough of the listed items. Rather than counting
 * events, UpdateQuestState sums the Count of every inventory record in the game database whose Id
 * is listed. It clamps that sum to the target and writes it along with progress text, percent and
 * c_complete. It recounts when the condition is set and on each GetItem inventory event for a
 * listed ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class HasItemQuestObserver : QuestAbstractObserver
	{
		private List<int> _targetID;
		private int _targetCount;
		private InventorySignal _signal;
		
		bool _isListening;

		[Inject]
		void Construct(InventorySignal signal)
		{
			_signal = signal;
			_signal.Listen(OnInventoryHandler);
			_isListening = true;
		}
		
		void OnEnable()
		{
			if (_signal == null || _isListening) return;
			_signal.Listen(OnInventoryHandler);
			_isListening = true;
		}

		private void OnDisable()
		{
			_signal.Unlisten(OnInventoryHandler);
			_isListening = false;
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
			_targetCount = int.Parse(GetAdditionalValue("Count", "0"));
			_targetID = condition.ObjectIDs;
			// Checked at once, so items already in the inventory count before any new event
			// arrives.
			UpdateQuestState();
		}

		protected override void UpdateQuestState()
		{
			if (IsQuestCompleted() || IsConditionCompleted())
				return;

			string key = "o_hasItem" + _targetID;
			string haveItemCount = GetAdditionalValue(key, "0");
			int qHaveItemCount = int.Parse(haveItemCount);

			int realCount = 0;
			foreach (var val in DataBaseManager.GameDataBase.GetRecords<InventoryRecord, InventoryRecord>( x => _targetID.Contains(x.Id)))
			{
				realCount += val.Count;
			}

			// E.g. records of 2 and 3 for listed IDs with target 4: the sum of 5 clamps to 4,
			// giving 4/4 and c_complete.
			qHaveItemCount = Mathf.Clamp(realCount, 0, _targetCount);
			WritePair(key, qHaveItemCount.ToString());
			
			WriteProgress(string.Format("{0}/{1}", qHaveItemCount, _targetCount));
			WriteProgressPercent((float) qHaveItemCount / (float) _targetCount);
			
			if (qHaveItemCount >= _targetCount)
			{
				WritePair("c_complete", "1");
			}
			
			QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}",
				_observableQuest.ID,
				_observableCondition.QuestAction);
			_observableQuest.UpdateProgress();
		}
		
		private void OnInventoryHandler(string action, string itemID, string count)
		{
			if (action != EventConstants.Inventory.GET_ITEM) { return; }

			// Only GetItem triggers a recount; other inventory actions leave the stored value as
			// it was.
			if (!_targetID.Contains(Int32.Parse(itemID))) { return; }
			UpdateQuestState();
		}
	}
}
