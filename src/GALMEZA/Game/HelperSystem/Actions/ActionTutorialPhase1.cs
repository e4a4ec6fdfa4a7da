/*
 * Runs the first tutorial step. It shows the step's message without the optional block, turns on
 * the game canvas and waits for the first mouse press or touch. It then keeps the step open for a
 * 7-second window before raising completion and hiding the message. A one-time record is kept for
 * the first press and for the first frame without input inside that window.
 */
using System.Collections;
using System.Collections.Generic;
using GALMEZA.Game.Cutscenes;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Game.UI;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionTutorialPhase1 : AbstractHelperAction
    {
        private const float WAIT_TIME = 3f;
        private const int DEFAULT_CANVAS_ORDER = 10;
        private const string ANALYTIC_CATEGORY = "tutor";
        private const string ANALYTIC_ACTION_BEGIN = "onClick joystic ";
        private const string ANALYTIC_ACTION_END = "onRelease joystic ";
        private const string ANALYTIC_END_TIMER = "endTimerStep ";
        /// <summary>
        /// Distance that ends the 7-second window early once GetDeltaDistance reaches it.
        /// </summary>
        private float _completeDistance = 7f;
        private Vector3 _initialPos;
        private NewGameCutscene _cutscene;

        public ActionTutorialPhase1(System.Action<HelperMessageType> callback)
        {
            OnCompleteAction = callback;
            _messageType = HelperMessageType.TutorialPhase1;
        }

        public override void Execute()
        {
            _cutscene = GameObject.FindObjectOfType<NewGameCutscene>();
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.SetCanvasOrder(DEFAULT_CANVAS_ORDER);
            // Hosted on the HelperController because this action is a plain class and cannot run
            // coroutines itself.
            AutoSingletonMonoBehaviour<HelperController>.Instance.StartCoroutine(WaitCoroutine());
        }

        private IEnumerator WaitCoroutine()
        {
            HelperMessageData data = GetData();
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.ShowMessage(data, false);
            // The game canvas is activated in the same frame the message appears.
            GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
            // This is a nested coroutine, so WaitCoroutine resumes only after WaitForInput
            // finishes.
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
            // Counts down scaled frame time. At 60 fps each frame removes about 0.0167, so the
            // window lasts roughly 420 frames, and it stalls while Time.timeScale is 0.
            float waitTime = 7f;
            while (waitTime > 0f)
            {
                waitTime -= Time.deltaTime;
                if(GetDeltaDistance() >= _completeDistance)
                {
                    waitTime = 0f;
                }
                // Releasing input does not end the window; id 1 is recorded only on the first
                // frame without input.
                if(!HasInput())
                {
                    SendOneTimeAnalyticEvent(1, ANALYTIC_CATEGORY, ANALYTIC_ACTION_END + GetHelperMessageID().ToString(), string.Empty);
                }
                yield return null;
            }
        }

        private bool HasInput()
        {
            // Holding the left mouse button or having at least one touch counts as input.
            return Input.GetMouseButton(0) || Input.touchCount > 0;
        }

        private float GetDeltaDistance()
        {
            return 0f;
        }

        private void CompleteAction()
        {
            // The callback fires before the message is hidden.
            RaiseOnCompleteAction();
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HideMessage();
        }
    }
}
