/*
 * Coin reward whose integer value is added to the GOLD currency in the wallet when applied.
 */
using UnityEngine;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.QuestSystem.Rewards;

namespace GALMEZA.Game.QuestSystem.Rewards {
	public class CoinsReward : RewardItem {
	
		private const string LOCALIZATION_KEY = "Rewards.Coins";
		private const string SPRITE_NAME = "Coins";

		public CoinsReward(int value) {
			_value = value;
			// The sprite name doubles as the reward type.
			RewardType = SPRITE_NAME;
		}

		public override string GetInfo() {
			return _value.ToString();
		}

		public override string GetSprite() {
			return SPRITE_NAME;
		}

		/// <summary>
		/// Marks itself applied only after the wallet call returns.
		/// </summary>
		public override void ApplyReward() {
			base.ApplyReward();
			Wallet.AddCurrency("GOLD", (int)_value);
			IsRewardApplied = true;
		}

	}
}
