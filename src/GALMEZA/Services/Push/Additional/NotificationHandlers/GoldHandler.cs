/*
 * Lets a received push message change the daily bonus. A "clr" field resets the bonus timer to
 * today, and a "day" field advances the bonus day by one and resets the timer. Both checks run on
 * every message, and the result is true if either one acted.
 */
using GALMEZA.Services.Analytics;
using GALMEZA.Services.DailyBonus;
using GALMEZA.Services.Push.Additional;

namespace GALMEZA.Services.Push.Additional.NotificationHandlers
{
    public class GoldHandler : GALMEZA.Plugins.AndroidNative.Push.INotificationHandler
    {
        // constants
        private const string GOLD_DATA_KEY = "day";
        private const string CLEAR_DATA_KEY = "clr";
        private const string PUSH_GOLD_PREFS = "gldfpsh";

        public bool HandleNotification(GALMEZA.Plugins.AndroidNative.Push.Data.RemoteData data)
        {
            // Uses |= instead of || so that HandleGold still runs after HandleClear has acted.
            bool flag = false;

            flag |= HandleClear(data);
            flag |= HandleGold(data);

            return flag;
        }

        private bool HandleGold(GALMEZA.Plugins.AndroidNative.Push.Data.RemoteData data)
        {
            string str = GetValueFromData(data, GOLD_DATA_KEY);
            if (!string.IsNullOrEmpty(str))
            {
                // Moves the counter forward first, then resets the start time to today and
                // reschedules the notification.
                DailyBonusData.AddDay(1);
                DailyBonusData.NextDay(0);

                return true;
            }

            UnityEngine.Debug.Log("GOLD_HANDLER::Not found gold key in notification");

            return false;
        }

        private bool HandleClear(GALMEZA.Plugins.AndroidNative.Push.Data.RemoteData data)
        {
            string str = GetValueFromData(data, CLEAR_DATA_KEY);
            if (!string.IsNullOrEmpty(str))
            {
                DailyBonusData.NextDay(0);
                UnityEngine.Debug.Log("GOLD_HANDLER::Gold clear via notification");

                return true;
            }

            UnityEngine.Debug.Log("GOLD_HANDLER::Not found clear key in notification");

            return false;
        }

        /// <summary>
        /// A missing key makes TryGetValue leave str null, which the callers treat the same as an
        /// empty value.
        /// </summary>
        private string GetValueFromData(GALMEZA.Plugins.AndroidNative.Push.Data.RemoteData data, string key)
        {
            string str = string.Empty;

            data.recievedData.TryGetValue(key, out str);

            return str;
        }
    }
}
