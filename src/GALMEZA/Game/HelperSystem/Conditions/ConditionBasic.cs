/*
 * Makes a helper message available when four things hold: the named scene is loaded, the tutorial
 * is complete, this message is not yet completed, and every listed helper event has been received.
 */
using UnityEngine.SceneManagement;
using System.Linq;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.HelperSystem.Conditions
{
    public class ConditionBasic : AbstractHelperCondition
    {
        private string _sceneName;
        private HelperEventType[] _eventsType;

        public ConditionBasic(HelperMessageType message, string sceneName, params HelperEventType[] eventType)
        {
            _messageType = message;
            _sceneName = sceneName;
            // When no event types are passed this is an empty array, and All on an empty array
            // returns true.
            _eventsType = eventType;
        }

        public override bool IsAvailable()
        {
            // The checks short-circuit from left to right, so the HelperController is queried only
            // after the scene check passes.
            return SceneManager.GetSceneByName(_sceneName).isLoaded &&
            AutoSingletonMonoBehaviour<HelperController>.Instance.IsTutorialComplete() &&
            !AutoSingletonMonoBehaviour<HelperController>.Instance.IsComplete(GetHelperMessageID()) &&
            _eventsType.All(x => AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.IsRecieved(x));
        }
    }
}
