/*
 * Loads the DailyBonus scene additively when the daily bonus timer has started and that scene is
 * not already loaded. It also offers two editor context-menu actions that move the bonus day and
 * recheck.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GALMEZA.Services.DailyBonus
{
    public class DailyBonusController : MonoBehaviour
    {
        const string SCENE_NAME = "DailyBonus";
    
        private void OnEnable()
        {
            // Initialize has to run first, because it creates the time object that
            // CheckDailyBonusState reads.
            DailyBonusData.Initialize();
            CheckDailyBonusState();
        }

        void CheckDailyBonusState()
        {
            if (!DailyBonusData.time.IsStarted) return;

            if (!SceneManager.GetSceneByName(SCENE_NAME).isLoaded)
            {
                SceneManager.LoadScene(SCENE_NAME, LoadSceneMode.Additive);
            }
        }



        [ContextMenu("Collapse")]
        public void CollapseDays()
        {
            // Resets the timer start to today's midnight without changing the day counter, then
            // rechecks.
            DailyBonusData.NextDay(0);
            CheckDailyBonusState();
        }

        [ContextMenu("Add a Day")]
        public void AddDay()
        {
            DailyBonusData.NextDay(1);
            CheckDailyBonusState();
        }
    }
}
