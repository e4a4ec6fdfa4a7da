/*
 * Handles the pause menu buttons; each one switches screens and sends an analytics event tagged
 * Screen and Pause with the action name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using GALMEZA.Portable.UI;
using GALMEZA.Reusable.SceneLoader;
using GALMEZA.Patterns;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.Singletons;
using GALMEZA.Services.Analytics;

namespace GALMEZA.Game.UI
{
    public class PauseUIController : UIController
    {
        /// <summary>
        /// Saves everything under the global id and drops the cached game data before loading the
        /// menu scene in single mode, which replaces the current scene.
        /// </summary>
        public void Exit()
        {
            SingletonMonoBehaviour<SaveController>.Instance.SaveAll(SaveController.GlobalSaveId);
            DataBaseManager.DropGamaDataCache();

            Singleton<SceneLoader>.Instance.LoadSceneAsync("MenuScene", LoadSceneMode.Single);
            AnalyticsService.SendEvent("Screen", "Pause", "Exit");
        }

        public void OpenSettings()
        {
            GameUIManager.Instance.SetActiveController<SettingsUIController>(true);
            AnalyticsService.SendEvent("Screen", "Pause", "Settings");
        }

        public void Play()
        {
            GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
            AnalyticsService.SendEvent("Screen", "Pause", "Play");
        }
    }
}
