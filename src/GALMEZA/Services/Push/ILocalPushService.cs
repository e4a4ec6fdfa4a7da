/*
 * Declares a disposable local push service that schedules a title and message at a DateTime and
 * can cancel all notifications.
 */
using System;

namespace GALMEZA.Services.Push
{
    public interface ILocalPushService : IDisposable
    {
        void CreatePush(string title, string message, DateTime fireTime);
        void CancelAllNotifications();
    }
}
