/*
 * Keeps the daily bonus state in static storage. It tracks a day counter saved in SafePlayerPrefs,
 * an auto-saving start time and a scheduled local notification. Initialize must run before
 * NextDay, AddDay or time are used, because time and _notification start out null. NextDay resets
 * the timer and notification and moves the counter through AddDay. OnShowStateChanged fires only
 * when the counter value actually changes.
 */
using GALMEZA.Patterns;
using System;
using UnityEngine;


namespace GALMEZA.Services.DailyBonus
{
    public static class DailyBonusData
	{
        private const string CURRENT_DAY_PREFS_NAME = "drawer_yliad";
        private const string SHOW_TIME = "wodniw_yliad";
		private const string NOTIFICATION_KEY = "notification_yliad";

        public static event Action OnShowStateChanged;
        public static AutoSavingTime time = null;

        public static AutoSavingNotification _notification;

        /// <summary>
        /// Reads the counter from prefs, with 0 when unset. The setter writes it and raises
        /// OnShowStateChanged only if the value differs from the stored one.
        /// </summary>
        public static int CurrentDay
        {
            get
            {
                int prev = SafePlayerPrefs.GetInt(CURRENT_DAY_PREFS_NAME,0);
                return prev;
            }
            private set
            {
                var isShouldNotify = CurrentDay != value;
                
                Debug.Log(" Set Current Day: " + value);
                SafePlayerPrefs.SetInt(CURRENT_DAY_PREFS_NAME, value);
                if (isShouldNotify && OnShowStateChanged != null)
                    OnShowStateChanged.Invoke();
            }
        }

        /// <summary>
        /// Maps the counter to a position in a cycle of 0 to 7.
        /// </summary>
        public static int WeekDay
        {
            get
            {
                return CurrentDay % 8;
            }
        }

        /// <summary>
        /// If no start time has been saved yet, NextDay(0) sets it to today and schedules the
        /// notification.
        /// </summary>
        public static void Initialize()
        {
            time = new AutoSavingTime(SHOW_TIME);
            _notification = new AutoSavingNotification(NOTIFICATION_KEY);
            if (!time.IsLoaded)
            {
                NextDay(0);
            }
        }

        /// <summary>
        /// Sets the start time to today's local midnight plus delta days and replaces the pending
        /// notification with a new one. It then moves the counter by delta; with delta 0 the
        /// counter and the event are unchanged.
        /// </summary>
        public static void NextDay(int delta = 1)
        {
            var now = TimeManager.CurrentDateTime;

            time.StartTime = new DateTime(now.Year, now.Month, now.Day).AddDays(delta);
            _notification.Delete();
            _notification.Create("Take your gift!", "There is something interesting for You!", 86400);
            AddDay(delta);
        }

        public static void AddDay(int delta = 1)
        {
            // From position 7, a positive delta is applied twice: counter 7 with delta 1 becomes
            // 9, so position 0 is skipped after the first cycle. Each += is a separate setter call
            // and can raise the event.
            if (delta > 0 && WeekDay == 7)
                CurrentDay += delta;

            CurrentDay += delta;
            
        }

        /// <summary>
        /// Looks up the reward for a day as the balance record with ShopId 9000 + day; it returns
        /// null, with a warning, when none exists.
        /// </summary>
        public static Game.Shop.ShopBalance GetBalance(int day)
        {
            var res = Game.DataBase.DataBaseManager.BalanceDataBase.GetRecord<Game.Shop.ShopBalance, Game.Shop.ShopBalance>(x => x.ShopId == 9000 + day);

            if (res == null)
            {
                Debug.LogWarning("Rewards Balance Not Found. day: " + day);
            }

            return res;
        }


        public const string balanceKey = "day";
    }
}
