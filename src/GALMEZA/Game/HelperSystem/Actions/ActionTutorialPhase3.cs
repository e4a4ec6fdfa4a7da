/*
 * Runs the third tutorial step. It shows the step's message and waits until SmartUseController
 * raises OnUseInput once, then raises completion and hides the message.
 */
using System.Collections;
using GALMEZA.Game.HelperSystem.Data;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionTutorialPhase3 : AbstractHelperAction
    {
        private const float WAIT_TIME = 3f;
        private const int DEFAULT_CANVAS_ORDER = 10;
        /// <summary>
        /// Static and public, so it is shared by every instance of this class and can be set from
        /// outside; any true value ends the wait.
        /// </summary>
        public static bool _isUseClicked = false;

        public ActionTutorialPhase3(System.Action<HelperMessageType> callback)
        {
            Debug.Log("[Helper] Tutorial Phase - 3");
            OnCompleteAction = callback;
            _messageType = HelperMessageType.TutorialPhase3;
        }

        public override void Execute()
        {
            // Reset before the coroutine starts, so a true value left from an earlier run does not
            // end the wait at once.
            _isUseClicked = false;
            GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.SetCanvasOrder(
                DEFAULT_CANVAS_ORDER);
            GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<HelperController>.Instance.StartCoroutine(
                WaitCoroutine());
            Debug.Log("[Helper] Execute - StartCoroutine(WaitCoroutine())");
        }

        private IEnumerator WaitCoroutine()
        {
            Debug.Log("[Helper] WaitCoroutine -");
            // The handler is subscribed only once the coroutine begins running.
            SmartUseController.OnUseInput += OnUseInputInputCallback;
            HelperMessageData data = GetData();
            GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.ShowMessage(data, false);
            
            // WaitUntil polls the flag every frame.
            yield return new WaitUntil(() => _isUseClicked);

            RaiseOnCompleteAction();
            GALMEZA.Portable.Singletons.AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HideMessage();
        }

        private void OnUseInputInputCallback(bool state)
        {
            Debug.Log("[Helper] OnUseCallback -");
            // The handler unsubscribes itself, so only the first use input after subscribing
            // counts; the state argument is not read.
            SmartUseController.OnUseInput -= OnUseInputInputCallback;
            _isUseClicked = true;
        }
    }
}
