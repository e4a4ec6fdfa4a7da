/*
 * Applies the first step's rule to TutorialPhase2: its event received, the game or cutscene scene
 * loaded, and the step not yet completed.
 */
using GALMEZA.Portable.Singletons;
using UnityEngine.SceneManagement;
namespace GALMEZA.Game.HelperSystem.Conditions
{
    public class ConditionTutorialPhase2 : AbstractHelperCondition
    {
        private const string GAME_SCENE_NAME = "GameScene";

        public ConditionTutorialPhase2()
        {
            _messageType = HelperMessageType.TutorialPhase2;
        }

        public override bool IsAvailable()
        {
            return AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.IsRecieved(HelperEventType.TutorialPhase2) &&
                (SceneManager.GetSceneByName(GAME_SCENE_NAME).isLoaded ||
                 SceneManager.GetSceneByName("NewGameCutscene").isLoaded) &&
                !AutoSingletonMonoBehaviour<HelperController>.Instance.IsComplete(GetHelperMessageID());
        }
    }
}
