// Stand-in for the Android native plugin's AndroidDialog: a native two-button dialog. It shows over the
// scenes as AndroidDialog with its Title, Message and the buttons Yes and No (the dialog's captions on
// them); a tap on one closes it and raises ActionComplete with YES or NO.
using System;
using UnityEngine;
using UnityEngine.UI;

public class AndroidDialog
{
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        AndroidDialog dialog = new AndroidDialog();
        GameObject panel = new GameObject("AndroidDialog", typeof(RectTransform));
        UnityEngine.Object.DontDestroyOnLoad(panel);
        Label("Title", panel, title);
        Label("Message", panel, message);
        dialog.Answer("Yes", panel, yes, AndroidDialogResult.YES);
        dialog.Answer("No", panel, no, AndroidDialogResult.NO);
        return dialog;
    }

    static GameObject Label(string name, GameObject panel, string text)
    {
        GameObject label = new GameObject(name, typeof(RectTransform));
        label.transform.SetParent(panel.transform, false);
        label.AddComponent<Text>().text = text;
        return label;
    }

    void Answer(string name, GameObject panel, string caption, AndroidDialogResult result)
    {
        Label(name, panel, caption).AddComponent<Button>().onClick.AddListener(() =>
        {
            UnityEngine.Object.Destroy(panel);
            ActionComplete?.Invoke(result);
        });
    }
}
