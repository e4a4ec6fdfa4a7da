// Stand-in for the Android native plugin's GooglePlayManager: the signed-in player, the device's
// accounts (one local account) and the social calls; the local player has no friends or requests.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    internal const string LocalAccount = "player@local";
    internal const string LocalPlayerId = "local-player";
    internal const string LocalPlayerName = "Player";

    public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded;

    public static event Action<GooglePlayerTemplate> OnPlayerDataRecived;

    static GooglePlayManager()
    {
        Engine.ResetHooks += () =>
        {
            ActionAvailableDeviceAccountsLoaded = null;
            OnPlayerDataRecived = null;
        };
    }

    public GooglePlayerTemplate player { get; private set; }

    public string currentAccount { get; private set; }

    public List<string> deviceGoogleAccountList { get; } = new List<string>();

    public List<string> friendsList { get; } = new List<string>();

    internal void SignIn(string accountName)
    {
        currentAccount = accountName ?? LocalAccount;
        player = new GooglePlayerTemplate(LocalPlayerId, LocalPlayerName);
        OnPlayerDataRecived?.Invoke(player);
    }

    internal void SignOut()
    {
        currentAccount = null;
        player = null;
    }

    public GooglePlayerTemplate GetPlayerById(string playerId)
    {
        if (player != null && player.playerId == playerId)
        {
            return player;
        }

        return null;
    }

    public void RetrieveDeviceGoogleAccounts()
    {
        deviceGoogleAccountList.Clear();
        deviceGoogleAccountList.Add(LocalAccount);
        ActionAvailableDeviceAccountsLoaded?.Invoke(new List<string>(deviceGoogleAccountList));
    }

    public void LoadFriends()
    {
        friendsList.Clear();
    }

    /// <summary>
    /// SendGiftRequest and ShowRequestsAccepDialog have empty bodies here: unlike the plugin, which
    /// opens Google Play's request dialogs, nothing is sent or shown and no result follows.
    /// </summary>
    public void SendGiftRequest(GPGameRequestType type, int requestLifetimeDays, Texture2D icon, string description, string playload)
    {
    }

    public void ShowRequestsAccepDialog()
    {
    }
}
