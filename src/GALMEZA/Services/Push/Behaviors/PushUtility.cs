/*
 * Moves a notification time out of the night hours in local time and returns it in UTC.
 */
using System;
using UnityEngine;

namespace GALMEZA.Services.Push.Behaviors
{
    public static class PushUtility
    {
        public static void SetSilent(ref DateTime fireTime)
        {
            DateTime fireDay = fireTime.ToLocalTime().Date;
            DateTime remindMorningMIN = fireDay.AddHours(23);
            DateTime remindMorningMAX = fireDay.AddHours(10);
            DateTime remindMorningNext = remindMorningMAX.AddDays(1);

            fireTime = fireTime.ToLocalTime();
            // A time after 23:00 and before 10:00 the next day moves to 10:00 the next day;
            // exactly 23:00 is not moved.
            if (fireTime.CompareTo(remindMorningMIN) > 0 && fireTime.CompareTo(remindMorningNext) < 0)
            {
                fireTime = remindMorningNext;
            }
            // A time before 10:00 on its own day moves to 10:00 that day: 07:00 becomes 10:00,
            // while 15:00 is left unchanged.
            if (fireTime.CompareTo(remindMorningMAX) < 0)
            {
                fireTime = remindMorningMAX;
            }

            fireTime = fireTime.ToUniversalTime();
        }
    }
}
