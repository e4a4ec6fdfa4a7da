// Stand-in for the Android native plugin's AndroidMessage: a native one-button message. Open messages
// wait in a queue until the host closes the oldest one (Answer).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidMessage
{
    static readonly List<AndroidMessage> s_Open = new List<AndroidMessage>();

    static AndroidMessage()
    {
        Engine.ResetHooks += () => s_Open.Clear();
    }

    AndroidMessage(string title, string message)
    {
        Title = title;
        Message = message;
    }

    public event Action ActionComplete;

    public string Title { get; private set; }

    public string Message { get; private set; }

    public static AndroidMessage Create(string title, string message)
    {
        AndroidMessage popup = new AndroidMessage(title, message);
        s_Open.Add(popup);
        return popup;
    }

    /// <summary>Host: the oldest message still open, or null.</summary>
    public static AndroidMessage Current
    {
        get { return s_Open.Count > 0 ? s_Open[0] : null; }
    }

    /// <summary>Host: closes the oldest open message (its Ok button); false if none is open.</summary>
    public static bool Answer()
    {
        AndroidMessage popup = Current;
        if (popup == null)
        {
            return false;
        }

        s_Open.RemoveAt(0);
        popup.ActionComplete?.Invoke();
        return true;
    }
}
