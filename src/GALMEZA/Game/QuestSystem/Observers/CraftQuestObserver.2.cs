/*
 * Counts finished crafts of a target item for one quest condition. Zenject injects the crafting
 * controller, the slider and the item database, and Construct subscribes to the slider's
 * craft-complete event. SetObservableQuest then reads the target IDs and the Cycles goal and
 * writes 0/goal. Each matching craft raises the stored counter by one, rewrites the progress text
 * and percent in the condition's data, and marks c_complete once the goal is reached. It then asks
 * the quest to update its progress.
 */
using GALMEZA.Game.Crafting;
using GALMEZA.Game.Data.SO;
using GALMEZA.Game.QuestSystem.Configuration;
using GALMEZA.PC.UI;
using System.Collections.Generic;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class CraftQuestObserver : QuestAbstractObserver
	{
		List<int> _targetItemID;
		int _craftTargetCycles;

		VirusSlider _slider;
		CraftingController _crafting;
		AllInventoryItemsSO _itemsDatabase;

		[Inject]
		void Construct(CraftingController crafting, VirusSlider slider, AllInventoryItemsSO database)
		{
			_itemsDatabase = database;
			_crafting = crafting;
			_slider = slider;
			_slider.OnCraftComplete += OnCraftCompleteHandler;
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
			_targetItemID = condition.ObjectIDs;
			_craftTargetCycles = int.Parse(GetAdditionalValue("Cycles", "0"));

			SetInitialProgress();
		}

		protected override void SetInitialProgress()
		{
			base.SetInitialProgress();
			WriteProgress(string.Format("{0}/{1}", 0, _craftTargetCycles));
		}

		protected override void UpdateQuestState()
		{
			if (IsQuestCompleted() || IsConditionCompleted()) return;

			string updKey = "o_craft" + _targetItemID;
			string upd = GetAdditionalValue(updKey, "0");
			int count = int.Parse(upd);
			count++;

			WritePair(updKey, count.ToString());

			WriteProgress(string.Format("{0}/{1}", count, _craftTargetCycles));
			WriteProgressPercent(((float)count * 1.0f) / (float)_craftTargetCycles);

			if (count >= _craftTargetCycles)
				WritePair("c_complete", "1");

			QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}", _observableQuest.ID, _observableCondition.QuestAction);

			_observableQuest.UpdateProgress();
		}

		void OnDestroy()
		{
			_slider.OnCraftComplete -= OnCraftCompleteHandler;
		}

		void OnCraftCompleteHandler()
		{
			if (_crafting.LastOpenedItemsProduce.Length <= 0) return;
			// Only the first configured ID is checked, by comparing the crafted item's SaveID with
			// the SaveID of that ID's database entry.
			if (_crafting.Result.SO.SaveID != _itemsDatabase.GetItem(_targetItemID[0]).SaveID) return;

			UpdateQuestState();
		}
	}
}
