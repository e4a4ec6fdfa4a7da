/*
 * Runs the fourth tutorial step the same way as the third. It shows the step's message, waits for
 * one OnUseInput from SmartUseController, then raises completion and hides the message.
 */
using System.Collections;
using GALMEZA.Game.HelperSystem.Data;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionTutorialPhase4 : AbstractHelperAction
    {
        private const int DEFAULT_CANVAS_ORDER = 10;
        /// <summary>
        /// Static and public, so it is shared by all instances of this class but separate from the
        /// third step's flag.
        /// </summary>
        public static bool _isUseClicked = false;

        public ActionTutorialPhase4(System.Action<HelperMessageType> callback)
        {
            OnCompleteAction = callback;
            _messageType = HelperMessageType.TutorialPhase4;
        }

        public override void Execute()
        {
            GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.SetCanvasOrder(
                DEFAULT_CANVAS_ORDER);
            GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<HelperController>.Instance.StartCoroutine(
                WaitCoroutine());
        }

        private IEnumerator WaitCoroutine()
        {
            // Reset inside the coroutine just before subscribing, so a stale true value cannot end
            // the wait.
            _isUseClicked = false;
            SmartUseController.OnUseInput += OnUseInputInputCallback;
            HelperMessageData data = GetData();
            GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.ShowMessage(data, false);
            yield return new WaitUntil(() => _isUseClicked);
            RaiseOnCompleteAction();
            GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HideMessage();
        }

        private void OnUseInputInputCallback(bool state)
        {
            // Removed on its first call, so later use inputs do not set the flag again.
            SmartUseController.OnUseInput -= OnUseInputInputCallback;
            _isUseClicked = true;
        }
    }
}
