/*
 * One dialog window of GameDialog: a title, a message, a confirm button shown only when it has an
 * action, and a cancel button with its own caption. Either button runs its action and closes the
 * window.
 */
using System;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

public class GameDialogWindow : UIController
{
    [SerializeField]
    private Text _titleText;
    [SerializeField]
    private Text _messageText;
    [SerializeField]
    private Button _confirmButton;
    [SerializeField]
    private Button _cancelButton;
    [SerializeField]
    private Text _cancelText;

    private Action _onConfirm;
    private Action _onCancel;

    private void Awake()
    {
        _confirmButton.onClick.AddListener(() => Close(_onConfirm));
        _cancelButton.onClick.AddListener(() => Close(_onCancel));
    }

    public void SetError(string title, string message)
    {
        _titleText.text = title;
        _messageText.text = message;
    }

    public void SetActions(Action onConfirm, Action onCancel)
    {
        _onConfirm = onConfirm;
        _onCancel = onCancel;
        _confirmButton.gameObject.SetActive(onConfirm != null);
    }

    public void SetCancelText(string text)
    {
        _cancelText.text = text;
    }

    private void Close(Action action)
    {
        if (action != null)
        {
            action();
        }
        SetActive(false);
    }
}
