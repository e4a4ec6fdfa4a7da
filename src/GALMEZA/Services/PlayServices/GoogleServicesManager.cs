/*
 * Turns each Google Play connection result into a plain success flag on the static OnConnect
 * event, which the save loader and the connect prompt listen to, and logs the outcome. Connect,
 * disconnect and device account lookup are exposed as context-menu commands. When device accounts
 * load, they are listed in an Android dialog whose confirm button signs in with the last account
 * in the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Services.PlayServices
{
    public class GoogleServicesManager : SingletonMonoBehaviour<GoogleServicesManager>
    {
        /// <summary>
        /// The value is read live from the connection each time rather than cached.
        /// </summary>
        public static bool IsConected
        {
            get { return GooglePlayConnection.Instance.IsConnected; }
        }

        public static event Action<bool> OnConnect;

        void OnEnable()
        {
            GooglePlayConnection.ActionConnectionResultReceived += ConnectionResultListener;
            GooglePlayManager.ActionAvailableDeviceAccountsLoaded += ActionAvailableDeviceAccountsLoaded;
        }

        void OnDisable()
        {
            GooglePlayConnection.ActionConnectionResultReceived -= ConnectionResultListener;
            GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= ActionAvailableDeviceAccountsLoaded;
        }

        private void ConnectionResultListener(GooglePlayConnectionResult result)
        {
            // Subscribers are notified before the log line; when there are none, the null check
            // skips the call.
            if (OnConnect != null)
            {
                OnConnect(result.IsSuccess);
            }

            if (result.IsSuccess)
            {
                Debug.Log("[GoogleServices] : Connected!");
            }
            else
            {
                Debug.Log("[GoogleServices] : Connection failed with code: " + result.code.ToString());
            }
        }

        [ContextMenu("Connect")]
        public void Connect()
        {
            GooglePlayConnection.Instance.Connect();
        }

        [ContextMenu("Disconnect")]
        public void Disconnect()
        {
            GooglePlayConnection.Instance.Disconnect();
        }

        [ContextMenu("LoadAvalibleAccs")]
        public void LoadAvalibleAccs()
        {
            GooglePlayManager.Instance.RetrieveDeviceGoogleAccounts();
        }

        void ActionAvailableDeviceAccountsLoaded(List<string> accounts)
        {
            string msg = "Device contains following google accounts:\n";

            // The message is built from deviceGoogleAccountList, not from the accounts argument.
            foreach (var acc in GooglePlayManager.Instance.deviceGoogleAccountList)
            {
                msg = msg + acc + "\n";
            }

            var pDialog = AndroidDialog.Create("Accounts Loaded", msg, "Sign With Last one", "Do Nothing");
            pDialog.ActionComplete += SighDialogComplete;
        }

        void SighDialogComplete(AndroidDialogResult res)
        {
            if (res == AndroidDialogResult.YES)
            {
                // Count - 1 selects the last account; with three accounts, it connects with index
                // 2.
                GooglePlayConnection.Instance.Connect(GooglePlayManager.Instance.deviceGoogleAccountList[GooglePlayManager.Instance.deviceGoogleAccountList.Count - 1]);
            }
        }
    }
}
