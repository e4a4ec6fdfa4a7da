/*
 * Reward that unlocks another quest. Its value is a quest ID that is looked up in QuestTracker and
 * added to the active quests.
 */
using UnityEngine;
using GALMEZA.Game.QuestSystem;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Rewards {
	public class QuestReward : RewardItem {
		[Inject]
		private QuestGameManager _gameManager;
		[Inject]
		private QuestTracker _tracker;

		private const string LOCALIZATION_KEY = "Rewards.Quest";

		public QuestReward(int value) {
			_value = value;
			RewardType = "Quest";
		}

		public override string GetInfo() {
			return null;
		}

		/// <summary>
		/// An unknown ID adds nothing, yet the reward is still marked applied.
		/// </summary>
		public override void ApplyReward() {
			base.ApplyReward();
			QuestUnit quest = _tracker.GetQuest((int)_value);
			if(quest != null) {
				_gameManager.AddQuest(quest);
			}
			IsRewardApplied = true;
		}
	}
}
