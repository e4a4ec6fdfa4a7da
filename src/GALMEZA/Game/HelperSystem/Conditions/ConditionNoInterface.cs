/*
 * Adds a UI check to ConditionBasic: the message is available only when the game canvas is active
 * in the hierarchy and the player canvas is not.
 */
using GALMEZA.Game.UI;

namespace GALMEZA.Game.HelperSystem.Conditions
{
    public class ConditionNoInterface : ConditionBasic
    {
        public ConditionNoInterface(HelperMessageType message, string sceneName, HelperEventType eventType, bool ignoreDuplicates = true) : base(message, sceneName, eventType)
        {
        }

        public override bool IsAvailable()
        {
            // GameUIManager.Instance is checked for null before its controllers are read.
            return base.IsAvailable()
                   && GameUIManager.Instance != null
                   && GameUIManager.Instance.GetController<GameCanvasUIController>().gameObject.activeInHierarchy
                   && !GameUIManager.Instance.GetController<PlayerCanvasUIController>().gameObject.activeInHierarchy;
        }
    }
}
