/*
 * Applies the same rule to TutorialPhase3 with the checks in another order: scene loaded first,
 * then not completed, then event received.
 */
using GALMEZA.Portable.Singletons;
using UnityEngine.SceneManagement;

namespace GALMEZA.Game.HelperSystem.Conditions
{ 
    public class ConditionTutorialPhase3 : AbstractHelperCondition
    {
        private const string GAME_SCENE_NAME = "GameScene";
        private const string CUTSCENE_TEMP = "NewGameCutscene";
        public ConditionTutorialPhase3()
        {
            _messageType = HelperMessageType.TutorialPhase3;
        }

        public override bool IsAvailable()
        {
            // Both scene names are checked, so the step can appear during the cutscene as well as
            // in the game scene.
            return (SceneManager.GetSceneByName(GAME_SCENE_NAME).isLoaded || SceneManager.GetSceneByName(CUTSCENE_TEMP).isLoaded) &&
                !AutoSingletonMonoBehaviour<HelperController>.Instance.IsComplete(GetHelperMessageID()) &&
                AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.IsRecieved(
                    HelperEventType.TutorialPhase3);
        }
    }
}
