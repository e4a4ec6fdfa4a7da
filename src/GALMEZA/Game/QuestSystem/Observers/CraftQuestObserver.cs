/*
 * Tracks a craft-count quest condition. SetObservableQuest chooses between matching the listed
 * item IDs and matching an item category. Each matching CompleteCraft event stores its count and
 * calls UpdateQuestState, which adds it to the stored total, clamps it to the target and writes
 * progress text, percent and the completion flag. The signal subscription follows the
 * inject/enable/disable pattern of the other observers.
 */
using System.Collections.Generic;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class CraftQuestObserver : QuestAbstractObserver
	{
        private CraftSignal _craftSignal;
        private List<int> _targetObjectID; //ID of target object
        private int _craftTargetCount; //how many times shuold be crafted
		private int _craftedCount; //count a number of crafted objects to report progress
		private ItemTypes _targetCategory; // instead ID use category name
		/// <summary>
		/// Defaults to Item; switched to Category only when the condition lists no object IDs.
		/// </summary>
		private TrackState _trackState;

		bool _isListening;

		[Inject]
		void Construct(CraftSignal signal)
		{
			_craftSignal = signal;
			_craftSignal.Listen(OnCraftHandler);
			_isListening = true;
		}

		void OnEnable()
		{
			if (_craftSignal == null || _isListening) return;
			_craftSignal.Listen(OnCraftHandler);
			_isListening = true;
		}

		private void OnDisable()
		{
			_craftSignal.Unlisten(OnCraftHandler);
			_isListening = false;
		}

		enum TrackState
		{
			Item,
			Category
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);

			if (condition.ObjectIDs.IsNullOrEmpty())
			{
				_trackState = TrackState.Category;
				// Falls back to the name None when no Category entry exists; Enum.Parse throws if
				// the name is not an ItemTypes member.
				_targetCategory = (ItemTypes) System.Enum.Parse(typeof(ItemTypes), GetAdditionalValue("Category", "None"));
			}
			else
			{
				_targetObjectID = condition.ObjectIDs;
			}

			// Count is required; a missing key throws KeyNotFoundException.
			_craftTargetCount = int.Parse(condition.AdditionalData["Count"]);

			SetInitialProgress();
		}

		protected override void UpdateQuestState()
		{
			if (IsQuestCompleted() || IsConditionCompleted())
			    return;

			string key = "o_craft" + _targetObjectID;
			string craftCount = GetAdditionalValue(key, "0");
			int qCraftCount = int.Parse(craftCount);
			// E.g. stored 3, a new craft of 4, target 5: Clamp(7, 0, 5) gives 5, so progress reads
			// 5/5, percent 1 and c_complete is set.
			qCraftCount = Mathf.Clamp(qCraftCount + _craftedCount, 0, _craftTargetCount);
			// Cleared so the pending amount is added only once.
			_craftedCount = 0;
			WritePair(key, qCraftCount.ToString());
			
			WriteProgress(string.Format("{0}/{1}", qCraftCount, _craftTargetCount));
			WriteProgressPercent((float) qCraftCount / (float) _craftTargetCount);
			
			if (qCraftCount >= _craftTargetCount)
			{
				WritePair("c_complete", "1");
			}
			
			QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}",
				_observableQuest.ID,
				_observableCondition.QuestAction);
			_observableQuest.UpdateProgress();
		}

		protected override void SetInitialProgress()
		{
			base.SetInitialProgress();
			WriteProgress(string.Format("{0}/{1}", 0, _craftTargetCount));
		}

		private void OnCraftHandler(string action, string id, string count)
		{
			if (action != EventConstants.Craft.CRAFT_OBJECT) return;

			int objectID = int.Parse(id);

			switch (_trackState)
			{
				case TrackState.Item:
					if (!_targetObjectID.Contains(objectID)) { return; }
					break;
				case TrackState.Category:
					if (DataBaseManager.ToItemType(objectID) != _targetCategory) { return; }
					break;
			}

			_craftedCount = int.Parse(count);
			UpdateQuestState();
		}
	}
}
