/*
 * Editor helpers run from the component's context menu. They load a test scene additively, print
 * sample quest and quest-giver JSON to the console, fire test signals, and apply rewards. Its
 * three dependencies are field-injected by Zenject, so the signal and reward commands only work on
 * an instance that has gone through injection.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.QuestSystem.Configuration;
using GALMEZA.Game.QuestSystem.Rewards;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace GALMEZA.Game.QuestSystem
{
	public class QUEST_UTIL : MonoBehaviour
	{
		[Inject] EventAggregatorSignal _signal;
		[Inject] PlayerSignal _playerSignal;
		[Inject] QuestGameManager _qGameManager;

		[ContextMenu("load scene add")]
		void LoadSc()
		{
			SceneManager.LoadScene("questTest", LoadSceneMode.Additive);
		}

		[ContextMenu("Generate quest config")]
		public void GenerateQuestConfig()
		{
			QuestConfig quest = new QuestConfig();
			CoinsReward reward1 = new CoinsReward(10);
			ExpReward reward2 = new ExpReward(10);
			QuestCondition questCondition = new QuestCondition();

			quest.IsRepeatable = false;
			quest.Rewards = new List<RewardItem>();
			quest.Rewards.Add(reward1);
			quest.Rewards.Add(reward2);

			// The sample condition asks for three eats of item 13; the eat observer reads Count as
			// its goal.
			questCondition.AdditionalData = new Dictionary<string, string>() { { "Count", "3" } };
			questCondition.ObjectIDs = new List<int>() { 13 };
			questCondition.QuestAction = ActionType.Eat;

			quest.Conditions = new List<QuestCondition>();
			quest.Conditions.Add(questCondition);

			// TypeNameHandling.None leaves out $type entries, and StringEnumConverter writes enums
			// by name, so QuestAction appears as "Eat" rather than as a number.
			JsonSerializerSettings settings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };
			settings.Converters = new List<JsonConverter>() { new StringEnumConverter() };

			Debug.Log(JsonConvert.SerializeObject(new List<QuestConfig>() { quest }, Newtonsoft.Json.Formatting.Indented, settings));
		}

		[ContextMenu("Generate quest givers config")]
		public void GenerateQuestGivers()
		{
			List<QuestGiverConfig> givers = new List<QuestGiverConfig>();

			QuestGiverConfig giver = new QuestGiverConfig()
			{
				QuestID = 0,
				Triggers = new Dictionary<string, bool>() { { "newTrigger", true } }
			};

			givers.Add(giver);

			JsonSerializerSettings settings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };
			settings.Converters = new List<JsonConverter>() { new StringEnumConverter() };

			Debug.Log(JsonConvert.SerializeObject(givers, Newtonsoft.Json.Formatting.Indented, settings));
		}

		[ContextMenu("push test event")]
		void PushGetLevelEvent()
		{
			_signal.Fire("GetLevel3");
		}

		[ContextMenu("Push eat id:9 item event")]
		void PushEatEvent()
		{
			// An eat observer advances only if 9 is among its ObjectIDs; the sample config above
			// lists 13.
			_playerSignal.Fire(ActionType.Eat.ToString(), "9");
		}
		[ContextMenu("Push place id:34 item event")]
		void PushPlaceEvent()
		{
			_playerSignal.Fire("PlaceItem", "Bed");
		}

		[ContextMenu("apply rewards")]
		void ApplyRewards()
		{
			foreach (var quest in _qGameManager.ActiveQuests)
			{
				// Only quests in Complete state get rewards. ApplyReward moves them to
				// RewardApplied, so a second run skips them.
				if (quest.State == QuestState.Complete)
				{
					_qGameManager.ApplyReward(quest);
				}
			}
		}
	}
}
