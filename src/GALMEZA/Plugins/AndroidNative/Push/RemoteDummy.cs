/*
 * Implements the remote push service with empty methods, so nothing is loaded or delivered.
 */
using GALMEZA.Plugins.AndroidNative.Push;
using System;

namespace GALMEZA.Plugins.AndroidNative.Push
{
   public sealed class RemoteDummy : GALMEZA.Plugins.AndroidNative.Push.IRemotePushService, System.IDisposable
   {
      public RemoteDummy()
      {
      }

      public void Dispose()
      {
      }

      public void LoadMessage()
      {
      }
   }
}
