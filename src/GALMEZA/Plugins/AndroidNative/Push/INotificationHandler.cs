/*
 * Declares a handler that takes RemoteData and returns a boolean result from handling it.
 */
using GALMEZA.Plugins.AndroidNative.Push.Data;

namespace GALMEZA.Plugins.AndroidNative.Push
{
    public interface INotificationHandler
    {
        bool HandleNotification(RemoteData data);
    }
}
