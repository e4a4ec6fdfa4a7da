/*
 * Declares a disposable remote push service that loads messages, plus a delegate type that
 * receives a List of RemoteData.
 */
using System;
using System.Collections.Generic;
using GALMEZA.Plugins.AndroidNative.Push.Data;

namespace GALMEZA.Plugins.AndroidNative.Push
{
    public delegate void OnMessageRecievedDelegate(List<RemoteData> data);
    public interface IRemotePushService : IDisposable
    {
        void LoadMessage();
    }
}
