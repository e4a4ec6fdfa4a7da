/*
 * Experience reward that hands its integer value to PlayerLevelManager when applied.
 */
using GALMEZA.Game.Person.Level;

namespace GALMEZA.Game.QuestSystem.Rewards {
	public class ExpReward : RewardItem {

		private const string LOCALIZATION_KEY = "Rewards.Exp";
		private const string SPRITE_NAME = "Experience";

		public ExpReward(int value) {
			_value = value;
			// Unlike CoinsReward, the type here differs from the sprite name Experience.
			RewardType = "Exp";
		}

		public override string GetSprite() {
			return SPRITE_NAME;
		}

		public override string GetInfo() {
			return _value.ToString();
		}

		public override void ApplyReward() {
			base.ApplyReward();
			PlayerLevelManager.Instance.AddExperience((int)_value);
			IsRewardApplied = true;
		}
	}
}
