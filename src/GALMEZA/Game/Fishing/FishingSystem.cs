/*
 * Runs a fishing session as coroutines. StartFishing launches a loop that waits a random time from
 * _waitRange for a bite, then opens a random 0.75–2 second pull window with the pull button
 * enabled, and repeats. A separate timer ends the session as a failure after 60 seconds. The pull
 * button calls EndFishing(true), which adds one Fish to the inventory. EndFishing and Break stop
 * both coroutines and clear _fishing, which is what IsActive reads. Static events report start,
 * finish and break.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.UI;
using GALMEZA.Patterns;
using GALMEZA.Reusable;
using GALMEZA.Services.Analytics;
using UnityEngine;

namespace GALMEZA.Game.Fishing
{
	public class FishingSystem : Singleton<FishingSystem>
	{
		public FishingUIController UiController;

		private IEnumerator _fishing;
		private IEnumerator _waitForFish;
		private IEnumerator _fishingEnd;
		private IEnumerator _pull;

		[SerializeField]
		private RangedFloat _waitRange = new RangedFloat(10, 20);

		private float _fishingMaxTime = 60f;

		private RangedFloat _pullTime = new RangedFloat(0.75f, 2f);

		/// <summary>
		/// True only while the main loop coroutine is referenced; Break clears it, which is what
		/// stops WaitForFish early.
		/// </summary>
		public bool IsActive {
			get {
				if (_fishing == null)
					return false;
				else
					return true;
			}
		}

		public bool CanFishingStart()
		{
			return true;
		}

		public void StartFishing()
		{
			// Ignored while a session runs, so repeated calls don't start parallel loops.
			if (_fishing == null)
			{
				_fishing = Fishing();
				StartCoroutine(_fishing);
			}
		}

		private IEnumerator Fishing()
		{
			if (OnStart != null)
				OnStart();

			// Restarts the 60-second limit for each new session.
			if (_fishingEnd != null)
				StopCoroutine(_fishingEnd);
			_fishingEnd = WaitForFishingEnd();
			StartCoroutine(_fishingEnd);

			var controller = UiController.SetActiveController<FishingPullUIController>();
			while (IsActive)
			{
                controller.SetInteractable(false);
				yield return WaitForFish();
				yield return Pull();
			}
		}

		private IEnumerator WaitForFish()
		{
			GameUIManager.Instance.SetActiveController<FishingUIController>().SetTitle("Wait for the bite.");

			float biteWait = _waitRange.RandomValue;
			while (biteWait > 0 && IsActive)
			{
				yield return null;
				biteWait -= Time.deltaTime;
			}
		}

		private IEnumerator WaitForFishingEnd()
		{
			UiController.SetActiveController<FishingPullUIController>();
			UiController.SetTitle("Fishing will end automatically in a minute.");

			float timeLeft = _fishingMaxTime;
			while (timeLeft > 0 && IsActive)
			{
				yield return null;
				timeLeft -= Time.deltaTime;
			}

			// Reached when the 60 seconds run out; Break stops this coroutine, so it does not fire
			// after a manual end.
			EndFishing(false);
		}

		private IEnumerator Pull()
		{
			UiController = GameUIManager.Instance.SetActiveController<FishingUIController>();

			var c = UiController.GetController<FishingPullUIController>();

			c.SetInteractable(true);

			float pullRandom = _pullTime.RandomValue;
			while (pullRandom > 0)
			{
				yield return null;
				pullRandom -= Time.deltaTime;
			}

			c.SetInteractable(false);
		}

		public void EndFishing(bool state)
		{
			// Break runs first so the loop and the timer stop before listeners and the inventory
			// react.
			Break();
			AnalyticsService.SendEvent("Game", "Fishing", state.ToString());
			if(OnFinishFishing!=null)
				OnFinishFishing(state);
			if (state)
			{
				// A catch always gives exactly one item, whose Id is derived from the name "Fish".
				List<InventoryRecord> records = new List<InventoryRecord>()
					{new InventoryRecord(){Count = 1, Id = DataBaseManager.ToId("Fish"), Name = "Fish"}};
				InventoryManager.Instance.AddInventoryRecords(records);
			}
		}

		public void Break()
		{
			GameUIManager.Instance.SetActiveController<GameCanvasUIController>();
			if (OnFishingBreak!=null)
				OnFishingBreak();
			if (_fishing != null)
			{
				StopCoroutine(_fishing);
				_fishing = null;
			}

			if (_fishingEnd != null)
			{
				StopCoroutine(_fishingEnd);
				_fishingEnd = null;
			}
		}

		public static event Action<bool> OnFinishFishing;
		/// <summary>
		/// Starts with a handler that sends an analytics event, so each session start is reported
		/// even if nothing else subscribes.
		/// </summary>
		public static event Action OnStart = ()=>
		{
			AnalyticsService.SendEvent("System", "Fishing", "Start");
		};
		public static event Action OnFishingBreak;
		
		}
}
