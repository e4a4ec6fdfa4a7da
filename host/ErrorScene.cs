using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // "ErrorScene" (Scenes.ERROR_DIALOG), loaded additively the first time the game asks for a dialog:
    // GameDialog with its small window (title, message, confirm and cancel).
    public static class ErrorScene
    {
        public const string Name = Scenes.ERROR_DIALOG;

        public static void Build()
        {
            Transform canvas = Widgets.Panel("DialogCanvas");
            GameDialogWindow window = Objects.Make<GameDialogWindow>("Small", canvas);
            Button cancel = Widgets.Button("Cancel", window, "Cancel");
            window.Set("_titleText", Widgets.Label("Title", window)).Set("_messageText", Widgets.Label("Message", window))
                .Set("_confirmButton", Widgets.Button("Confirm", window, "OK")).Set("_cancelButton", cancel)
                .Set("_cancelText", cancel.GetComponentInChildren<Text>());
            window.gameObject.SetActive(false);
            Objects.Make<GameDialog>("GameDialog", canvas).Set("_smallWindow", window);
        }
    }
}
