/*
 * Turns a quest config into a QuestUnit after replacing each reward entry with the one
 * RewardParser builds from its type and value.
 */
using System.Collections.Generic;
using GALMEZA.Game.QuestSystem.Configuration;
using GALMEZA.Game.QuestSystem.Rewards;
using UnityEngine;

namespace GALMEZA.Game.QuestSystem
{
	public class QuestBuilder
	{
		private RewardParser _rewardParser;
		
		public QuestBuilder(RewardParser parser)
		{
			_rewardParser = parser;
		}

		public QuestUnit GetQuest(QuestConfig config)
		{
			var rewards = new List<RewardItem>();

			foreach (var rewardRecord in config.Rewards)
			{
				var item = _rewardParser.GetReward(rewardRecord.RewardType, rewardRecord.GetValue());
				rewards.Add(item);
			}
			
			// Overwrites the passed config's rewards, so anyone holding that config sees the
			// parsed list.
			config.Rewards = new List<RewardItem>(rewards);
			var quest = new QuestUnit(config);
			
			return quest;
		}
	}
}
