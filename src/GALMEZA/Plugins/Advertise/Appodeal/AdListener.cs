/*
 * Base for the per-format Appodeal callback listeners: holds a pending-show counter, the ad type
 * value each answers to, and a shared show event.
 */
using UnityEngine;

namespace GALMEZA.Plugins.Advertise.Appodeal
{
	public abstract class AdListener : IAdListener
	{
		public int CountAdsToShow;

		public static System.Action OnAdsShow;

		public abstract int ListenerType { get; }

		public abstract void Init(bool state);

		protected AdListener() { }

		protected void Print(string text)
		{
			Debug.Log(text);
		}
	}
}
