// Stand-in for the Android native plugin's AndroidDialog: a native two-button dialog. Open dialogs wait
// in a queue until the host answers the oldest one with the button the player tapped (Answer).
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidDialog
{
    static readonly List<AndroidDialog> s_Open = new List<AndroidDialog>();

    static AndroidDialog()
    {
        Engine.ResetHooks += () => s_Open.Clear();
    }

    AndroidDialog(string title, string message, string yes, string no)
    {
        Title = title;
        Message = message;
        YesText = yes;
        NoText = no;
    }

    public event Action<AndroidDialogResult> ActionComplete;

    public string Title { get; private set; }

    public string Message { get; private set; }

    public string YesText { get; private set; }

    public string NoText { get; private set; }

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        AndroidDialog dialog = new AndroidDialog(title, message, yes, no);
        s_Open.Add(dialog);
        return dialog;
    }

    /// <summary>Host: the oldest dialog still open, or null.</summary>
    public static AndroidDialog Current
    {
        get { return s_Open.Count > 0 ? s_Open[0] : null; }
    }

    /// <summary>Host: closes the oldest open dialog with the tapped button; false if none is open.</summary>
    public static bool Answer(AndroidDialogResult result)
    {
        AndroidDialog dialog = Current;
        if (dialog == null)
        {
            return false;
        }

        s_Open.RemoveAt(0);
        dialog.ActionComplete?.Invoke(result);
        return true;
    }
}
