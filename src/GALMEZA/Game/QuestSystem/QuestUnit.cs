/*
 * Runtime quest built from a QuestConfig, carrying a state whose changes are pushed through two
 * events. It also provides display helpers for title, phrase, rewards and progress. Equality and
 * hashing go by quest ID only, so two units for the same config compare equal.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using System;
using System.Collections.Generic;
using System.Text;

namespace GALMEZA.Game.QuestSystem {
	public class QuestUnit : QuestConfig, IEquatable<QuestUnit> {

		public event Action OnValuesUpdate;
		public event Action<QuestUnit> OnValuesUpdateUnit;

		public QuestState State { get; private set; }		

		/// <summary>
		/// Conditions, AdditionalData and LocalizationKeys are copied into new containers, but the
		/// condition objects and the Rewards list are shared with the config. No handler can be
		/// attached yet when the New state is raised here.
		/// </summary>
		public QuestUnit(QuestConfig config) {
			ID = config.ID;
			Conditions = new List<QuestCondition>(config.Conditions);
			IsRepeatable = config.IsRepeatable;
			Rewards = config.Rewards;
			AdditionalData = new Dictionary<string, string>(config.AdditionalData);
			LocalizationKeys = new Dictionary<string, string>(config.LocalizationKeys);
			SetState(QuestState.New);
		}

		/// <summary>
		/// Averages progress_percent over all conditions, and a condition without the key counts as
		/// zero. For example, 100 and 50 give 75.
		/// </summary>
		public float GetProgress() {
			float progress = 0f;
			foreach(QuestCondition condition in Conditions) {
				if (condition.AdditionalData.ContainsKey("progress_percent")) {
					progress += float.Parse(condition.AdditionalData["progress_percent"]);
				}
			}
			progress /= Conditions.Count;
			return progress;
		}

		public string GetTitle() {
			return GetLocalizationText("Title");
		}

		public string GetPhrase() {
			return GetLocalizationText("Phrase");
		} 

		/// <summary>
		/// Falls back to the key itself, so a missing Title entry displays "Title".
		/// </summary>
		private string GetLocalizationText(string key) {
			string text = string.Empty;
			if (LocalizationKeys.TryGetValue(key, out text) == false) {
				text = key;
			}
			return text;
		}

		/// <summary>
		/// Only the presence of c_complete matters, not its value.
		/// </summary>
		public bool IsComplete(QuestCondition condition) {
			return condition.AdditionalData.ContainsKey("c_complete");
		}

		public string GetInfo() {			
			return string.Empty;
		}

		/// <summary>
		/// Joins reward infos with a newline between entries and none at the end; for example,
		/// three rewards give a\nb\nc.
		/// </summary>
		public string GetRewardInfo() {
			StringBuilder reward = new StringBuilder();
			for(int i = 0;i!=Rewards.Count; i++) { 
				reward.Append(Rewards[i].GetInfo());
				if(i < Rewards.Count-1) {
					reward.Append("\n");
				}
			}
			return reward.ToString();
		}

		public void UpdateProgress() {			
			SetState(QuestState.InProgress);
		}

		/// <summary>
		/// Both events fire on every call, even when the state does not change.
		/// </summary>
		public void SetState(QuestState state) {
			State = state;
			RaiseOnValuesUpdate();
			RaiseOnValuesUnitUpdate();
		}

		private void RaiseOnValuesUpdate() {
			if (OnValuesUpdate != null) {
				OnValuesUpdate.Invoke();
			}
		}

		private void RaiseOnValuesUnitUpdate() {
			if (OnValuesUpdateUnit != null) {
				OnValuesUpdateUnit.Invoke(this);
			}
		}

		public static bool operator ==(QuestUnit first, QuestUnit second) {

			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(first, second)) {
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)first == null) || ((object)second == null)) {
				return false;
			}

			// Return true if the essential fields match
			return first.ID == second.ID;
		}

		public static bool operator !=(QuestUnit first, QuestUnit second) {
			return !(first == second);
		}

		public override bool Equals(object obj) {
			if (obj == null) {
				return false;
			}
			QuestUnit item = obj as QuestUnit;
			if (item == null) {
				return false;
			}
			return this.ID == item.ID;
		}

		public bool Equals(QuestUnit obj) {
			if (obj == null) {
				return false;
			}
			return this.ID == obj.ID;
		}

		public override int GetHashCode() {
			return this.ID.GetHashCode();
		}
	}
}
