/*
 * Counts how many times the player eats one of the configured items. Construct subscribes to the
 * player signal and OnDisable unsubscribes, and nothing subscribes again on a later enable. The
 * counter lives as a string in the condition's AdditionalData, so on each event it is read back
 * from there rather than kept in a field.
 */
using GALMEZA.Game.InfoBox;
using GALMEZA.Game.QuestSystem.Configuration;
using GALMEZA.Game.SaveLoadModule;
using System.Collections.Generic;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public class EatQuestObserver : QuestAbstractObserver
	{
		PlayerSignal _playerSignal;

		List<int> _targetItemID;
		int _eatTargetCount;

		[Inject]
		void Construct(PlayerSignal signal)
		{
			_playerSignal = signal;
			_playerSignal.Listen(OnPlayerActionHandler);
		}

		void OnDisable()
		{
			_playerSignal.Unlisten(OnPlayerActionHandler);
		}

		public override void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			base.SetObservableQuest(quest, condition);
			_targetItemID = condition.ObjectIDs;
			_eatTargetCount = int.Parse(GetAdditionalValue("Count", "0"));

			SetInitialProgress();
		}

		protected override void SetInitialProgress()
		{
			base.SetInitialProgress();
			WriteProgress(string.Format("{0}/{1}", 0, _eatTargetCount));
		}
		protected override void UpdateQuestState()
		{
			if (IsQuestCompleted() || IsConditionCompleted()) return;

			string updKey   = "o_eat" + _targetItemID;
			string upd      = GetAdditionalValue(updKey, "0");
			int count       = int.Parse(upd);
			count++;

			WritePair(updKey, count.ToString());

			WriteProgress(string.Format("{0}/{1}", count, _eatTargetCount));
			// Example: with Count 3 and a stored value of 1, count becomes 2, progress "2/3" and
			// percent about 0.667; the third eat reaches 3 and sets c_complete. With no Count
			// entry the goal is 0, so the first eat completes the condition.
			WriteProgressPercent(((float)count * 1.0f) / (float)_eatTargetCount);

			if (count >= _eatTargetCount)
				WritePair("c_complete", "1");

			QuestHelper.Log("Update quest observer for quest{0} my observer type:{1}",_observableQuest.ID,_observableCondition.QuestAction);

			_observableQuest.UpdateProgress();
		}

		void OnPlayerActionHandler(string action, string value)
		{
			if (action != ActionType.Eat.ToString()) return;

			int valueToInt = int.Parse(value);
			if (!_targetItemID.Contains(valueToInt)) return;

			UpdateQuestState();
		}
	}
}
