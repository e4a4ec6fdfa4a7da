/*
 * Tracks how many of the listed items the player has received toward a quest condition. Inventory
 * GetItem events for a listed ID with a positive count are held in _recievedCount and folded into
 * a stored running total. That total is clamped to the target, and progress text, percent and
 * c_complete are written as it advances. It subscribes once on injection and unsubscribes only in
 * OnDestroy, with no handling on disable.
 */
using System.Collections.Generic;
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
    public class GetItemQuestObserver : QuestAbstractObserver
    {
        private List<int> _objectID;
        private int _targetCount; //desirable count
        private int _recievedCount;
        private InventorySignal _invSignal;
        
        [Inject]
        void Construct(InventorySignal signal)
        {
            _invSignal = signal;
            _invSignal.Listen(OnInventoryHandler);
        }

        private void OnDestroy()
        {
            if (_invSignal != null)
                _invSignal.Unlisten(OnInventoryHandler);
        }

        public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
        {
            base.SetObservableQuest(quest, condition);

            _objectID = condition.ObjectIDs;
            // Count defaults to 0; with a target of 0 the first matching event already reaches the
            // target and sets c_complete.
            _targetCount = int.Parse(GetAdditionalValue("Count", "0"));

            SetInitialProgress();
        }

        protected override void SetInitialProgress()
        {
            base.SetInitialProgress();
            WriteProgress(string.Format("{0}/{1}", 0, _targetCount));
        }

        protected override void UpdateQuestState()
        {
            if (IsQuestCompleted() || IsConditionCompleted())
                return;

            string key = "o_getItem" + _objectID;
            string getItemCount = GetAdditionalValue(key, "0");
            int qGetItemCount = int.Parse(getItemCount);
            // E.g. stored 7, received 5, target 10: Clamp(12, 0, 10) writes 10, shows 10/10 and
            // sets c_complete.
            qGetItemCount = Mathf.Clamp(qGetItemCount + _recievedCount, 0, _targetCount);
            // Reset so the pending amount is counted only once.
            _recievedCount = 0;
            WritePair(key, qGetItemCount.ToString());
            
            WriteProgress(string.Format("{0}/{1}", qGetItemCount, _targetCount));
            WriteProgressPercent((float) qGetItemCount / (float) _targetCount);
            
            if (qGetItemCount >= _targetCount)
            {
                WritePair("c_complete", "1");
            }
            
            QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}",
                _observableQuest.ID,
                _observableCondition.QuestAction);
            _observableQuest.UpdateProgress();
        }

        private void OnInventoryHandler(string action, string id, string count)
        {
            if (action != EventConstants.Inventory.GET_ITEM)
                return;

            var objectID = int.Parse(id);
            if (!_objectID.Contains(objectID)) { return; }

            var recievedCount = int.Parse(count);
            // Zero or negative counts never reduce progress.
            if (recievedCount <= 0) { return; }

            _recievedCount = recievedCount;
            UpdateQuestState();
        }
    }
}
