// Stand-in for the Android native plugin's GooglePlayConnection: signing in to Google Play. Connecting
// signs in the one local player at once and reports the result; disconnecting signs out.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    static GooglePlayConnection()
    {
        Engine.ResetHooks += () =>
        {
            ActionConnectionResultReceived = null;
            State = GPConnectionState.STATE_DISCONNECTED;
        };
    }

    public static GPConnectionState State { get; private set; } = GPConnectionState.STATE_DISCONNECTED;

    public bool IsConnected
    {
        get { return State == GPConnectionState.STATE_CONNECTED; }
    }

    public void Connect()
    {
        Connect(null);
    }

    public void Connect(string accountName)
    {
        if (IsConnected)
        {
            return;
        }

        State = GPConnectionState.STATE_CONNECTED;
        GooglePlayManager.Instance.SignIn(accountName);
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult(0));
    }

    public void Disconnect()
    {
        if (!IsConnected)
        {
            return;
        }

        State = GPConnectionState.STATE_DISCONNECTED;
        GooglePlayManager.Instance.SignOut();
    }

    public void SignOut()
    {
        Disconnect();
    }
}
