/*
 * Builds one quest observer per condition. A new GameObject with the caller's chosen name gets the
 * observer component that matches the condition's action, and the observer is then bound to its
 * quest and condition. Zenject's container creates the component, so the observer's [Inject]
 * methods run, and that is where the observers subscribe to game signals.
 */
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Observers
{
	public sealed class ObserverFactory
	{
		/// <summary>
		/// Field injection supplies the container used to add the components.
		/// </summary>
		[Inject]
		DiContainer _container;

		public QuestAbstractObserver GetObserver(QuestCondition condition, QuestUnit quest, string objName)
		{
			QuestAbstractObserver observer = null;
			// The GameObject is created before the switch, so an action without a case still
			// leaves an empty object in the scene while the method returns null.
			GameObject go = new GameObject(objName);
			
			switch (condition.QuestAction)
			{
				case ActionType.Attack:
					observer = _container.InstantiateComponent<AttackQuestObserver>(go);
					break;
				case ActionType.Craft:
					observer = _container.InstantiateComponent<CraftQuestObserver>(go);
					break;
				case ActionType.Eat:
					observer = _container.InstantiateComponent<EatQuestObserver>(go);
					break;
				case ActionType.Feed:
					observer = _container.InstantiateComponent<FeedQuestObserver>(go);
					break;
				case ActionType.Equip:
					observer = _container.InstantiateComponent<EquipQuestObserver>(go);
					break;
				case ActionType.HasItem:
					observer = _container.InstantiateComponent<HasItemQuestObserver>(go);
					break;
				case ActionType.OpenMenu:
					observer = _container.InstantiateComponent<OpenMenuQuestObserver>(go);
					break;
				case ActionType.GetItem:
					observer = _container.InstantiateComponent<GetItemQuestObserver>(go);
					break;
				case ActionType.Place:
					observer = _container.InstantiateComponent<PlaceQuestObserver>(go);
					break;
				case ActionType.Sleep:
					observer = _container.InstantiateComponent<SleepQuestObserver>(go);
					break;
				case ActionType.Tame:
					observer = _container.InstantiateComponent<TameQuestObserver>(go);
					break;
				case ActionType.HasWorkbench:
					observer = _container.InstantiateComponent<HasWorkbenchObserver>(go);
					break;
				case ActionType.Level:
					observer = _container.InstantiateComponent<LevelQuestObserver>(go);
					break;
				case ActionType.Unlock:
					observer = _container.InstantiateComponent<UnlockQuestObserver>(go);
					break;
				case ActionType.Harvest:
					observer = _container.InstantiateComponent<HarvesterQuestObserver>(go);
					break;
				case ActionType.Parameter:
					observer = _container.InstantiateComponent<ParameterQuestObserver>(go);
					break;
				case ActionType.Use:
					observer = _container.InstantiateComponent<UseQuestObserver>(go);
					break;
				case ActionType.Timer:
					observer = _container.InstantiateComponent<TimerQuestObserver>(go);
					break;
			}

			// Binding happens after injection, so the listeners are already attached when the
			// observer learns its target IDs and goal and writes its initial progress.
			if (observer != null)
			{
				observer.SetObservableQuest(quest, condition);
			}

			return observer;
		}
	}
}
