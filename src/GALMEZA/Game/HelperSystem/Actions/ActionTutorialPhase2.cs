/*
 * Runs the second tutorial step. It shows the step's message, waits for the first press, then adds
 * up touch-pad axis movement from CnInputManager until the sum reaches 10. Finally it records the
 * end id, raises completion and hides the message.
 */
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionTutorialPhase2 : AbstractHelperAction
    {
        private const float WAIT_TIME = 3f;
        private const int DEFAULT_CANVAS_ORDER = 10;
        private const string ANALYTIC_CATEGORY = "tutor";
        private const string ANALYTIC_ACTION_BEGIN = "onClick touchPad ";
        private const string ANALYTIC_ACTION_END = "onRelease touchPad ";
        private const string ANALYTIC_END_TIMER = "endTimerStep ";

        public ActionTutorialPhase2(System.Action<HelperMessageType> callback)
        {
            OnCompleteAction = callback;
            _messageType = HelperMessageType.TutorialPhase2;
        }

        public override void Execute()
        {
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.SetCanvasOrder(DEFAULT_CANVAS_ORDER);
            AutoSingletonMonoBehaviour<HelperController>.Instance.StartCoroutine(WaitCoroutine());
        }

        private IEnumerator WaitCoroutine()
        {
            HelperMessageData data = GetData();
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.ShowMessage(data, false);
            yield return WaitForInput();
            CompleteAction();
        }

        private IEnumerator WaitForInput()
        {
            while (!HasInput())
            {
                yield return null;
            }
            SendOneTimeAnalyticEvent(0, ANALYTIC_CATEGORY, ANALYTIC_ACTION_BEGIN + GetHelperMessageID().ToString(), string.Empty);
            // Each frame adds the absolute X and Y axis values times frame time. With both axes at
            // 1 the total grows by 2 per second and reaches 10 after 5 seconds; with only X at 0.5
            // it takes 20 seconds. Releasing input does not reset the total.
            float total = 0f;
            while (total < 10f)
            {
                total += Mathf.Abs(CnControls.CnInputManager.GetAxis("Screen Touch X")) * Time.deltaTime;
                total += Mathf.Abs(CnControls.CnInputManager.GetAxis("Screen Touch Y")) * Time.deltaTime;
                yield return null;
            }
        }

        private bool HasInput()
        {
            // Same input test as the first tutorial step: left mouse button held or any touch.
            return Input.GetMouseButton(0) || Input.touchCount > 0;
        }

        private void CompleteAction()
        {
            // Id 2 is distinct from ids 0 and 1, so each of the three records is kept separately.
            SendOneTimeAnalyticEvent(2, ANALYTIC_CATEGORY, ANALYTIC_END_TIMER + GetHelperMessageID().ToString(), string.Empty);
            RaiseOnCompleteAction();
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HideMessage();
        }
    }
}
