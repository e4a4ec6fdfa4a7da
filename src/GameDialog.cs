/*
 * The game's modal dialogs. They live in the error-dialog scene (Scenes.ERROR_DIALOG), which
 * CreateInstance loads additively the first time one is needed, calling back once the dialog is
 * awake. GetDialog hands out the window of a size; DisplayDialog fills the small one.
 */
using System;
using System.Collections;
using GALMEZA.Localization;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameDialog : SingletonMonoBehaviour<GameDialog>
{
    public enum Size
    {
        Small
    }

    public enum ErrorType
    {
        RewardNotReady
    }

    [SerializeField]
    private GameDialogWindow _smallWindow;

    private static AsyncOperation _loading;

    public static void CreateInstance(MonoBehaviour caller, Action onCreated)
    {
        caller.StartCoroutine(Create(onCreated));
    }

    private static IEnumerator Create(Action onCreated)
    {
        // Callers that ask while the scene is loading wait for the same load.
        if (!SceneManager.GetSceneByName(Scenes.ERROR_DIALOG).isLoaded && (_loading == null || _loading.isDone))
        {
            _loading = SceneManager.LoadSceneAsync(Scenes.ERROR_DIALOG, LoadSceneMode.Additive);
        }

        while (!HasInstance)
        {
            yield return null;
        }

        if (onCreated != null)
        {
            onCreated();
        }
    }

    public GameDialogWindow GetDialog(Size size)
    {
        return _smallWindow;
    }

    public string GetTitle(ErrorType type)
    {
        return LocalizationManager.GetDialogueLane(type + "Title");
    }

    public string GetMessage(ErrorType type)
    {
        return LocalizationManager.GetDialogueLane(type + "Message");
    }

    public void DisplayDialog(string title, string message, Action onConfirm)
    {
        var window = GetDialog(Size.Small);
        window.SetActive(true);
        window.SetError(title, message);
        window.SetActions(onConfirm, null);
    }

    public void SetActive(bool state)
    {
        _smallWindow.SetActive(state);
    }
}
