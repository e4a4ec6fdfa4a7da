/*
 * Unity component that owns the loaded quest and quest-giver collections and raises
 * OnConfigsLoaded when the injected data service reports completion.
 */
using System;
using System.Collections.ObjectModel;
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Data
{
	public class QuestDataController: MonoBehaviour
	{
		public ReadOnlyCollection<QuestConfig> Configuration;
		public ReadOnlyCollection<QuestGiverConfig> QuestGivers;

		private IDataService _dataService;

		public event Action OnConfigsLoaded;

		[Inject]
		void Construct(IDataService service)
		{
			_dataService = service;
			// Loading starts on injection; with DummyDataService the event fires inside this call,
			// before any later subscriber can attach.
			Load();
		}

		public void Load()
		{
			_dataService?.Load(ref Configuration, ref QuestGivers, RaiseOnConfigsLoaded);
		}

		private void RaiseOnConfigsLoaded()
		{
			OnConfigsLoaded?.Invoke();
		}
	}
}
