// Stand-in for the Android native plugin's GoogleCloudMessageService: push messages. Registering the
// device succeeds with a local token on the next frame. A push server sends a message to the device
// through the game server stand-in (POST /push/<token>, the message as "key=value, key=value"); loading
// the last message, when there is none, takes the next one sent there, and it is the last message until
// the game removes it.
using System;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public class GoogleCloudMessageService : Singleton<GoogleCloudMessageService>
{
    internal const string LocalRegistrationId = "local-device-token";

    public static event Action<GP_GCM_RegistrationResult> ActionCMDRegistrationResult;

    public static event Action<string> ActionCouldMessageLoaded;

    public static event Action<string, Dictionary<string, object>> ActionGCMPushReceived;

    public static event Action<string, Dictionary<string, object>> ActionGCMPushLaunched;

    static GoogleCloudMessageService()
    {
        Engine.ResetHooks += () =>
        {
            ActionCMDRegistrationResult = null;
            ActionCouldMessageLoaded = null;
            ActionGCMPushReceived = null;
            ActionGCMPushLaunched = null;
        };
    }

    public string lastMessage { get; private set; }

    public void Init()
    {
    }

    public void RgisterDevice()
    {
        StartCoroutine(Register());
    }

    IEnumerator Register()
    {
        yield return null;
        ActionCMDRegistrationResult?.Invoke(new GP_GCM_RegistrationResult(true, "Registered", LocalRegistrationId));
    }

    public void LoadLastMessage()
    {
        StartCoroutine(LoadLast());
    }

    IEnumerator LoadLast()
    {
        if (lastMessage == null)
        {
            WWW push = new WWW(ServerManager.ActiveServer + "/push/" + LocalRegistrationId);
            yield return push;
            if (!string.IsNullOrEmpty(push.text))
                lastMessage = push.text;
        }
        ActionCouldMessageLoaded?.Invoke(lastMessage);
    }

    public void RemoveLastMessageInfo()
    {
        lastMessage = null;
    }
}
