/*
 * Subscribes a handler to the global map's activation event while enabled and removes it on
 * disable; the handler ignores the state it receives.
 */
using System.Collections.Generic;
using GALMEZA.Game.Boating.GlobalMap;
using UnityEngine;

namespace GALMEZA.Game.Events
{
	public class GameEventsManager : MonoBehaviour
	{
		public SimpleGameEvent[] array;

		public List<SimpleGameEvent> _ActiveEvents;

		private void OnEnable()
		{
			GlobalMapController.OnGlobalMapSetActive += GlobalMap;
		}

		private void OnDisable()
		{
			GlobalMapController.OnGlobalMapSetActive -= GlobalMap;
		}

		private void GlobalMap(bool state)
		{
		}
	}
}
