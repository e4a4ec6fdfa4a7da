/*
 * Base class for quest observers that keeps all condition progress as string pairs in the
 * condition's AdditionalData, so the progress is saved along with the quest. Subclasses must call
 * SetObservableQuest first, because every helper here dereferences the stored quest or condition
 * and would throw before that call.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public abstract class QuestAbstractObserver : MonoBehaviour
	{
		protected QuestUnit _observableQuest;
		protected QuestCondition _observableCondition;
		
		public virtual void SetObservableQuest(QuestUnit quest, QuestCondition condition)
		{
			_observableQuest = quest;
			_observableCondition = condition;
		}

		protected virtual void SetInitialProgress()
		{
			WriteProgress(string.Format("{0}/{1}", 0, 1));
			WriteProgressPercent(0);
		}

		protected abstract void UpdateQuestState();

		protected string GetAdditionalValue(string key, string defaultValue)
		{
			string value = defaultValue;

			if (!_observableCondition.AdditionalData.TryGetValue(key, out value))
			{
				// TryGetValue sets the out value to null when the key is missing, so the default
				// has to be assigned again. The default is also stored, so the key exists
				// afterwards.
				value = defaultValue;
				_observableCondition.AdditionalData.Add(key, value);
			}   
			return value;
		}

		protected void WriteProgressPercent(float percentValue)
		{
			WritePair("progress_percent", percentValue.ToString());
		}

		protected void WriteProgress(string progress)
		{
			WritePair("progress", progress);
		}

		protected void WritePair(string key, string value)
		{
			if (_observableCondition.AdditionalData.ContainsKey(key))
			{
				_observableCondition.AdditionalData[key] = value;
			}
			else
			{
				_observableCondition.AdditionalData.Add(key, value);
			}
		}

		protected bool IsQuestCompleted()
		{
			return _observableQuest.State == QuestState.Complete || _observableQuest.State == QuestState.RewardApplied;
		}

		protected bool IsConditionCompleted()
		{
			return _observableQuest.IsComplete(_observableCondition);
		}
	}
}
