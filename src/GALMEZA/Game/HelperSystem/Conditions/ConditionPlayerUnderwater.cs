/*
 * Makes the underwater hint available when the tutorial is complete, the scene is loaded, the hint
 * is not yet completed, and the swimming component of the player's controller is enabled.
 */
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine.SceneManagement;

namespace GALMEZA.Game.HelperSystem.Conditions
{ 
    public class ConditionPlayerUnderwater : AbstractHelperCondition 
    {
        private string _sceneName;
        public ConditionPlayerUnderwater(string sceneName)
        {
            _sceneName = sceneName;
            _messageType = HelperMessageType.PlayerUnderwater;
        }

        public override bool IsAvailable()
        {
            // Because of short-circuit order, PersonInput is read only after the scene and
            // completion checks pass.
            return AutoSingletonMonoBehaviour<HelperController>.Instance.IsTutorialComplete() &&
                   SceneManager.GetSceneByName(_sceneName).isLoaded &&
                   !AutoSingletonMonoBehaviour<HelperController>.Instance.IsComplete(GetHelperMessageID()) &&
                   PersonInput.Instance._controller._swiming.Enabled;
        }
    }
}
