/*
 * Holds one quest's settings as read from JSON: ID, repeat flag, rewards, conditions, extra string
 * data and localization keys.
 */
using System.Collections.Generic;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.QuestSystem.Rewards;
using UnityEngine;
using UnityEngine.Serialization;

namespace GALMEZA.Game.QuestSystem.Configuration
{
	public class QuestConfig
	{
		public int ID;
		public bool IsRepeatable;
		
		/// <summary>
		/// Starts empty, so QuestBuilder can loop over it even when the data gives no rewards.
		/// </summary>
		public List<RewardItem> Rewards = new List<RewardItem>();

		public List<QuestCondition> Conditions;
		
		//Additional data on quest in string format
		public Dictionary<string, string> AdditionalData = new Dictionary<string, string>
		{
			{"key", "value"}
		};

		public Dictionary<string, string> LocalizationKeys = new Dictionary<string, string>
		{
			{"TITLE","NAME"}
		};
	}
}
