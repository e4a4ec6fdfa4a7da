/*
 * Makes the first tutorial step available once its helper event is received, the game scene or the
 * new-game cutscene scene is loaded, and the step is not yet completed. Unlike ConditionBasic, it
 * does not require the tutorial to be complete.
 */
using GALMEZA.Portable.Singletons;
using UnityEngine.SceneManagement;

namespace GALMEZA.Game.HelperSystem.Conditions
{
    public class ConditionTutorialPhase1 : AbstractHelperCondition
    {
        private const string GAME_SCENE_NAME = "GameScene";
        private const string CUTSCENE_TEMP = "NewGameCutscene";

        public ConditionTutorialPhase1()
        {
            _messageType = HelperMessageType.TutorialPhase1;
        }

        public override bool IsAvailable()
        {
            return AutoSingletonMonoBehaviour<HelperController>.Instance.EventListener.IsRecieved(HelperEventType.TutorialPhase1) &&
                (SceneManager.GetSceneByName(GAME_SCENE_NAME).isLoaded ||
                SceneManager.GetSceneByName(CUTSCENE_TEMP).isLoaded) &&
                   !AutoSingletonMonoBehaviour<HelperController>.Instance.IsComplete(GetHelperMessageID());
        }
    }
}
