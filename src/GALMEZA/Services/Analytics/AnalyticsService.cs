/*
 * Wraps DevToDev analytics. A session opens in Start and closes in OnDestroy, and SendEvent
 * forwards custom events. At startup it reports devices with less than 850 MB of system memory.
 */
using UnityEngine;
using GALMEZA.Portable.Singletons;
using DevToDev;

namespace GALMEZA.Services.Analytics
{
    public class AnalyticsService : SingletonMonoBehaviour<AnalyticsService>
    {

        #region UnityRegion
        void Start()
        {
            DevToDev.Analytics.StartSession();

            if (SystemInfo.systemMemorySize < 850)
            {
                SendEvent("Low Device", SystemInfo.deviceModel + " | " + SystemInfo.deviceName, "SystemInfo.systemMemorySize < 850");
            }
        }

        public override void OnDestroy()
        {
            DevToDev.Analytics.EndSession();
            base.OnDestroy();
        }

        #endregion

        #region PublicMethods

        public static void TrackTime(string category, string variable, int time, string label)
        {
        }

        public static void SendEvent(string category, string action, string lable = "")
        {
            var customEventParams = new CustomEventParams();
            // The action becomes the single parameter's name and the label becomes its value; the
            // category is the event name.
            customEventParams.AddParam(action, lable);
            DevToDev.Analytics.CustomEvent(category, customEventParams);
        }

        #endregion
    }
}
