/*
 * Turns a reward type name and its raw value into a reward object created through the Zenject
 * container, which passes the value as a constructor argument and injects the rest. Coins, Exp and
 * Quest values go through Convert.ToInt32, so a boxed long or a numeric string is accepted. Item
 * passes the value unchanged, and an unknown type logs an error and yields null.
 */
using System;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Rewards
{
	public class RewardParser
	{
		public RewardParser(DiContainer container)
		{
			_container = container;
		}

		public RewardItem GetReward(string rewardType, object value)
		{
			switch (rewardType)
			{
				case "Coins":
					return GetCoinsReward(value);

				case "Exp":
					return GetExpReward(value);

				case "Item":
					return GetItemReward(value);

				case "Quest":
					return GetQuestReward(value);
			}

			Debug.LogErrorFormat("Incorrect reward type {0}!", rewardType);
			return null;
		}

		RewardItem GetCoinsReward(object value)
		{
			int coins = Convert.ToInt32(value);
			CoinsReward reward = _container.Instantiate<CoinsReward>(new object[] { coins });

			return reward;
		}

		RewardItem GetExpReward(object value)
		{
			int expValue = Convert.ToInt32(value);
			ExpReward reward = _container.Instantiate<ExpReward>(new object[] { expValue });

			return reward;
		}

		RewardItem GetItemReward(object value)
		{
			ItemReward reward = _container.Instantiate<ItemReward>(new object[] { value });

			return reward;
		}

		RewardItem GetQuestReward(object value)
		{
			int quest = Convert.ToInt32(value);
			QuestReward reward = _container.Instantiate<QuestReward>(new object[] { quest });

			return reward;
		}

		DiContainer _container;
	}
}
