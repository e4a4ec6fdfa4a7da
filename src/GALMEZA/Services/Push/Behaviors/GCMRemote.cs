/*
 * Receives remote push messages through GoogleCloudMessageService and turns each stored message
 * string into a RemoteData. On construction it initializes the service, registers the device,
 * subscribes to its events and requests the last message. LoadMessage starts a loop: each loaded
 * message is parsed, queued and removed from the service, and the next one is requested. An empty
 * result ends the loop and delivers the batch to the callback. Dispose unsubscribes from the four
 * events.
 */
using GALMEZA.Plugins.AndroidNative.Push;
using GALMEZA.Plugins.AndroidNative.Push.Data;
using SA.Common.Models;
using SA.Common.Pattern;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Services.Push.Behaviors
{
    public sealed class GCMRemote : GALMEZA.Plugins.AndroidNative.Push.IRemotePushService, System.IDisposable
    {
        private const string GCM_DEBUG_TITLE = "GCM_REMOTE::";
        
        private OnMessageRecievedDelegate _recivedCallback;
        private List<RemoteData> _recievedMessages = new List<RemoteData>();
        /// <summary>
        /// Lists substrings that mark a field as service metadata; any key containing one of them
        /// is left out of RemoteData's dictionary.
        /// </summary>
        private List<string> _ignore = new List<string>() { "gcm", "from", "google", "android", "collapse_key" };

        public GCMRemote(OnMessageRecievedDelegate recievedCallback)
        {
            _recivedCallback = recievedCallback;
            
            Singleton<GoogleCloudMessageService>.Instance.Init();
            Singleton<GoogleCloudMessageService>.Instance.RgisterDevice();

            GoogleCloudMessageService.ActionCouldMessageLoaded += OnMessageLoaded;
            GoogleCloudMessageService.ActionCMDRegistrationResult += OnRegistrationResult;
            GoogleCloudMessageService.ActionGCMPushReceived += OnPushRecieved;
            GoogleCloudMessageService.ActionGCMPushLaunched += OnPushRecieved;

            LoadMessage();
        }

        public void LoadMessage()
        {
            Singleton<GoogleCloudMessageService>.Instance.LoadLastMessage();
        }

        /// <summary>
        /// Only logs the message and its data; pushes that are received or launched never reach the
        /// callback this way.
        /// </summary>
        private void OnPushRecieved(string message, Dictionary<string, object> data)
        {
            // execute when the message gcm show

            Debug.Log(GCM_DEBUG_TITLE + message);
            foreach (KeyValuePair<string, object> item in data)
            {
                Debug.Log(GCM_DEBUG_TITLE + "key:" + item.Key + " value:" + item.Value.ToString());       
            }
            
        }

        /// <summary>
        /// When nothing more is loaded, a non-empty queue is passed on as a copy, so clearing the
        /// queue does not touch the list the callback received.
        /// </summary>
        private void OnMessageLoaded(string lastMessage)
        {
            if (string.IsNullOrEmpty(lastMessage))
            {
                if (_recievedMessages.Count > 0)
                {
                    _recivedCallback?.Invoke(new List<RemoteData>(_recievedMessages));
                    _recievedMessages.Clear();
                }
                return;
            }

            Debug.Log(Singleton<GoogleCloudMessageService>.Instance.lastMessage);
            _recievedMessages.Add(HandleMessage(lastMessage));
            // The stored message is removed before the next load, so the loop moves on to the next
            // message and does not read the same one again.
            Singleton<GoogleCloudMessageService>.Instance.RemoveLastMessageInfo();
            LoadMessage();
        }

        private void OnRegistrationResult(GP_GCM_RegistrationResult obj)
        {
            Debug.LogFormat("GCM_REMOTE::On registration result.msg:{0}, \n id:{1}", obj.Message, obj.RegistrationDeviceId);
        }

        public void Dispose()
        {
            GoogleCloudMessageService.ActionCouldMessageLoaded -= OnMessageLoaded;
            GoogleCloudMessageService.ActionGCMPushReceived -= OnPushRecieved;
            GoogleCloudMessageService.ActionGCMPushLaunched -= OnPushRecieved;
            GoogleCloudMessageService.ActionCMDRegistrationResult -= OnRegistrationResult;
        }

        /// <summary>
        /// Parses a comma-separated list of key=value pairs into a RemoteData with an empty id.
        /// </summary>
        private RemoteData HandleMessage(string msg)
        {
            string[] arr = msg.Split(',');
            List<string> parts = new List<string>();
            foreach (string piece in arr)
            {
                // A piece with no '=' is treated as part of the previous value: "a=1,b=x,y"
                // becomes "a=1" and "b=x,y".
                if (parts.Count > 0 && !piece.Contains("="))
                    parts[parts.Count - 1] += "," + piece;
                else
                    parts.Add(piece);
            }
            arr = parts.ToArray();

            Dictionary<string, string> data = new Dictionary<string, string>();

            string title=string.Empty;
            string message = string.Empty;

            foreach (string ptrn in arr)
            {
                KeyValuePair<string, string> _pair = GetFromMessage(ptrn);
                // Title and body come from any segment containing these names; because those keys
                // contain "gcm", they are then excluded from the dictionary.
                if (ptrn.Contains("gcm.notification.title"))
                {
                    title = _pair.Value;
                }
                if (ptrn.Contains("gcm.notification.body"))
                {
                    message = _pair.Value;
                }
                bool keepThis = true;

                foreach (var ig in _ignore)
                {
                    if (_pair.Key.Contains(ig))
                    {
                        keepThis = false;
                    }
                }

                if (keepThis)
                {
                    data.Add(_pair.Key, _pair.Value);
                }


            }

            RemoteData dat = new RemoteData(string.Empty, title, message, data);
            return dat;
        }

        /// <summary>
        /// Splits on the first '=' only and trims both sides, so "k = a=b" gives key "k" and value
        /// "a=b"; a segment without '=' gets an empty value.
        /// </summary>
        private KeyValuePair<string, string> GetFromMessage(string pattern)
        {
            string[] arr = pattern.Split(new[] { '=' }, 2);
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = arr[i].Trim();
            }

            KeyValuePair<string, string> pair = new KeyValuePair<string, string>(arr[0], arr.Length > 1 ? arr[1] : string.Empty);
            return pair;
        }

        /// <summary>
        /// Treats the timestamp as milliseconds since 1970-01-01 UTC.
        /// </summary>
        private DateTime UnixToDateTime(double timestamp)
        {
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            date = date.AddMilliseconds(timestamp);
            return date;
        }
    }
}
