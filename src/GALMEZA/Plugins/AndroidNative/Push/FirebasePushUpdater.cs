/*
 * Polls for remote push messages every 10 seconds through a lazily created GCMRemote. Each batch
 * it gets back is handed, message by message, to a GoldHandler, and then the whole batch is
 * broadcast on a static event.
 */
using GALMEZA.Plugins.AndroidNative.Push.Data;
using System.Collections.Generic;
using UnityEngine;
using GALMEZA.Services.Push.Behaviors;

namespace GALMEZA.Plugins.AndroidNative.Push
{
    public class FirebasePushUpdater : MonoBehaviour
    {
        public static event OnMessageRecievedDelegate OnRemoteMessageRecievedEvent;

        /// <summary>
        /// Creates the GCMRemote on first access, with OnRemoteMsgRecieved as its callback; that
        /// constructor also registers the device and loads messages once.
        /// </summary>
        private IRemotePushService _remoteBehavior
        {
            get
            {
                if (remoteBehavior == null)
                {
                    remoteBehavior = new GCMRemote(OnRemoteMsgRecieved);
                }

                return remoteBehavior;
            }
        }
        private IRemotePushService remoteBehavior;
        private INotificationHandler _handler = new GALMEZA.Services.Push.Additional.NotificationHandlers.GoldHandler();

        private void Start()
        {
            // Runs the first poll at once and then repeats every 10 seconds.
            InvokeRepeating("UpdateRemoteMessages", 0, 10);
        }

        private void UpdateRemoteMessages()
        {
            _remoteBehavior.LoadMessage();
        }
        /// <summary>
        /// Lets the handler apply each message before subscribers of OnRemoteMessageRecievedEvent
        /// receive the full list.
        /// </summary>
        private void OnRemoteMsgRecieved(List<RemoteData> data)
        {
            Debug.Log("invoke callback in push controller");
            foreach (RemoteData message in data)
            {
                _handler.HandleNotification(message);
            }
            OnRemoteMessageRecievedEvent?.Invoke(data);
        }
    }
}
