/*
 * Loads quest and quest-giver configurations from two JSON text assets under Resources. It hands
 * them back through the ref parameters, then invokes the completion callback within the same call,
 * so loading is synchronous.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using GALMEZA.Game.QuestSystem.Configuration;
using UnityEngine;
using Zenject;

namespace GALMEZA.Game.QuestSystem.Data
{
	public class DummyDataService : IDataService
	{
		private string _resPath = string.Empty;
		private string _questGiversPath = string.Empty;

		/// <summary>
		/// Expects at least two paths: index 0 for quest configs, index 1 for quest givers.
		/// </summary>
		public DummyDataService(List<string> resourcesPath)
		{
			_resPath = resourcesPath[0];
			_questGiversPath = resourcesPath[1];
		}

		public void Load(
			ref ReadOnlyCollection<QuestConfig> configurationList,
			ref ReadOnlyCollection<QuestGiverConfig> questGivers,
			Action completeCallback)
		{
			// Resources.Load returns null for a missing asset, so a wrong path fails here at
			// asset.text.
			var asset = Resources.Load<TextAsset>(_resPath);
			var lst = JsonConvert.DeserializeObject<List<QuestConfig>>(asset.text);
			configurationList = new ReadOnlyCollection<QuestConfig>(lst);
			
			asset = Resources.Load<TextAsset>(_questGiversPath);
			var collection = JsonConvert.DeserializeObject<List<QuestGiverConfig>>(asset.text);
			questGivers = new ReadOnlyCollection<QuestGiverConfig>(collection);

			completeCallback?.Invoke();
		}
	}
}
