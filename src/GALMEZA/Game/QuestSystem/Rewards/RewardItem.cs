/*
 * Base reward with a JSON-serialized value and overridable info, sprite and apply hooks.
 * Subclasses call the empty ApplyReward and then set IsRewardApplied.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace GALMEZA.Game.QuestSystem.Rewards {
	public class RewardItem {
		[JsonProperty]
		protected object _value { get; set; }
		public bool IsRewardApplied { get; protected set; }

		public string RewardType;

		public virtual string GetInfo() {
			return "dummy info";
		}

		public virtual object GetValue() {
			return _value;
		}

		public virtual string GetSprite() {
			return string.Empty;
		}

		public virtual void ApplyReward() { 
			
		}
	}
}
