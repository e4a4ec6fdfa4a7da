/*
 * Shows one helper message through the HelperController's UI at canvas order 10. It reports
 * completion right after showing the message, without waiting for the player.
 */
using GALMEZA.Game.UI;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionBasic : AbstractHelperAction
    {
        private const int DEFAULT_CANVAS_ORDER = 10;
        /// <summary>
        /// Passed to ShowMessage as its second argument; it stays true unless the three-argument
        /// constructor sets it.
        /// </summary>
        private bool _activateOptionalBlock = true;

        public ActionBasic(System.Action<HelperMessageType> callback, HelperMessageType messageType)
        {
            OnCompleteAction = callback;
            _messageType = messageType;
        }

        public ActionBasic(System.Action<HelperMessageType> callback, HelperMessageType messageType, bool activateOptionalBlock) : this(callback, messageType)
        {
            _activateOptionalBlock = activateOptionalBlock;
        }

        public override void Execute()
        {
            // When no HelperController instance exists, nothing is shown and the completion
            // callback is not raised.
            if (AutoSingletonMonoBehaviour<HelperController>.Instance)
            {
                AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.ShowMessage(GetData(), _activateOptionalBlock);
                AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.SetCanvasOrder(DEFAULT_CANVAS_ORDER);
                // Raised right after the message is shown, not when the message is closed.
                RaiseOnCompleteAction();
            }
        }
    }
}
