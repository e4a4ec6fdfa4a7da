/*
 * When the player-start event fires during a new game, loads the NewGameCutscene scene on top of
 * the current scene. The subscription follows the component's enabled state, so a disabled
 * controller starts no cutscene.
 */
using GALMEZA.Game.Person;
using GALMEZA.Patterns;
using UnityEngine.SceneManagement;

namespace GALMEZA.Game.Cutscenes
{
    public class CutscenesController : Singleton<CutscenesController>
    {

        private AbstractCutscene _currentCutscene;

        private void OnEnable()
        {
            PlayerStats.OnPlayerStart += OnPlayerStartHandler; 
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= OnPlayerStartHandler;
        }

        private void OnPlayerStartHandler()
        {
            if (GlobalGameManager.IsNewGame)
            {
                // Loaded additively, so the gameplay scene stays loaded underneath it.
                SceneManager.LoadScene("NewGameCutscene", LoadSceneMode.Additive);
            }
        }
    }
}
