/*
 * Implements the local push service: CreatePush ignores fire times that are not in the future and
 * moves the rest out of the night hours through PushUtility. The other two members are empty.
 */
using System;

namespace GALMEZA.Services.Push.Behaviors
{
    public sealed class AndroidPushService : ILocalPushService, System.IDisposable
    {
        public void CreatePush(string title, string message, DateTime fireTime)
        {
            if (fireTime.CompareTo(DateTime.UtcNow) <= 0)
                return;

            // Shifts the time out of the 23:00 to 10:00 local window before the delay in seconds
            // is computed.
            PushUtility.SetSilent(ref fireTime);
            int secs = (int)(fireTime - DateTime.Now).TotalSeconds;
        }

        public void CancelAllNotifications()
        {
        }

        public void Dispose()
        {
            
        }
    }
}
