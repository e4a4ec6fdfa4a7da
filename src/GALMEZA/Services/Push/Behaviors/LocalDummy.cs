/*
 * Implements the local push service with empty methods, so no notification is ever scheduled or
 * cancelled.
 */
using System;

namespace GALMEZA.Services.Push.Behaviors
{
   public sealed class LocalDummy : GALMEZA.Services.Push.ILocalPushService, System.IDisposable
   {
      public LocalDummy()
      {
      }

      public void CreatePush(System.String title, System.String message, System.DateTime fireTime)
      {
      }

      public void CancelAllNotifications()
      {
      }

      public void Dispose()
      {
      }
   }
}
