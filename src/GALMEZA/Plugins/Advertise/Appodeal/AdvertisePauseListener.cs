/*
 * Requests an interstitial when the app returns from a long pause. The pause time is saved, and on
 * resume the pause must have begun at or after the next allowed show time and lasted over
 * INACTIVE_SHOW_TIME seconds. A three-second coroutine then fires the request, any pending one is
 * cancelled, and the next allowed time moves five minutes ahead.
 */
using System;
using System.Collections;

using GALMEZA.Plugins.Advertise.Common;

using UnityEngine;

namespace GALMEZA.Plugins.Advertise.Appodeal
{
	public class AdvertisePauseListener : MonoBehaviour
	{
		const int INACTIVE_SHOW_TIME = 70;
		readonly YieldInstruction _delay = new WaitForSeconds(3f);

		DateTime _pauseDateTime;
		DateTime _showNextTime;

		IEnumerator _delayIEnumerator;


		void Start()
		{
			_showNextTime = DateTime.Now.AddMinutes(5);
		}

		void OnApplicationPause(bool state)
		{
			if (state)
			{
				// Save pause time
				_pauseDateTime = DateTime.Now;
			}
			else
			{
				// Skips a resume with no recorded pause, and a pause that began before
				// _showNextTime, which Start sets five minutes after launch.
				if (_pauseDateTime == new DateTime() || DateTime.Compare(_pauseDateTime, _showNextTime) < 0)
				{
					Debug.Log("[AppodealAdvertiseManager] -> Pause Ads NEXT_TIME Block.");
					return;
				}

				// Calculate past time from pausing time
				if ((DateTime.Now - _pauseDateTime).TotalSeconds > INACTIVE_SHOW_TIME)
				{
					if (_delayIEnumerator != null) StopCoroutine(_delayIEnumerator);

					_showNextTime = DateTime.Now.AddMinutes(5);
					_delayIEnumerator = Delay(_delay, RequestPauseAds);
					StartCoroutine(_delayIEnumerator);
				}
				// Show advertisement if past time is more than 1 minute and 10 seconds.
			}
		}

		void RequestPauseAds()
		{
			AdvertisementManager.Instance.RequestAdvertise(AdvertiseTypes.INTERSTITIAL);
		}

		static IEnumerator Delay(YieldInstruction delay, Action action)
		{
			yield return delay;
			action();
		}
	}
}
