/*
 * Decides when to show the rate-us window, which is loaded additively as its own scene after a
 * scene load. The player's answer is kept in PlayerPrefs. A five-minute cooldown, held in memory,
 * starts once TimeManager is ready and restarts each time the window opens. The window appears
 * only while the answer is None or Later, the tutorial is complete and the cooldown has passed.
 */
using System;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable.SceneLoader;
using UnityEngine;
using UnityEngine.SceneManagement;
using GALMEZA.Services.Analytics;
using GALMEZA.Game.HelperSystem;

namespace GALMEZA.Game.UI.RateUs
{
    public sealed class RateUsManager : SingletonMonoBehaviour<RateUsManager>
    {
        private const string WINDOW_STATE_KEY = "RateUsWindowState";

        [SerializeField] private DateTime _cooldownTime;
        [SerializeField] private bool _isInited;

        private const double COOLDOWN_TIME = 5;

        /// <summary>
        /// Setup waits until TimeManager is ready, because the cooldown is measured from its
        /// current time. Until then IsInited stays false and nothing is shown.
        /// </summary>
        private bool IsInited
        {
            get
            {
                //If we haven't assigned cooldown time and TimeManager is created , assign it;
                if (!_isInited && TimeManager.IsInited)
                {
                    _cooldownTime = TimeManager.CurrentDateTime.AddMinutes(COOLDOWN_TIME);
                    _isInited = true;
                    Debug.Log("[RateUsManager] -> Inited");
                }

                return _isInited;
            }
        }

        public bool IsAvailable
        {
            get
            {
                bool value = false;
                //if current window state allow;
                switch (_windowState)
                {
                    case RateUsState.None:
                    case RateUsState.Later:
                        // None and Later both depend on the cooldown check, while Yes and No keep
                        // the window off, because the stored state persists across sessions.
                        value = IsCooldowned();
                        break;
                    case RateUsState.No:
                        value = false;
                        break;
                    case RateUsState.Yes:
                        value = false; ;
                        break;
                }

                return value;
            }
        }

        #region API
        private RateUsState _windowState
        {
            // The state is stored as an int under WINDOW_STATE_KEY and reads as None when nothing
            // has been saved.
            get => (RateUsState)PlayerPrefs.GetInt(WINDOW_STATE_KEY, (int)RateUsState.None);
            set
            {
                PlayerPrefs.SetInt(WINDOW_STATE_KEY, (int)value);
            }
        }

        private void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneLoadedHandler;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoadedHandler;
        }

        private void OnSceneLoadedHandler(Scene scene, LoadSceneMode loadMode)
        {
            if (IsInited)
            {
                Show();
            }
        }

        public void Show()
        {
            //Scene manager is allowed to load scene;
            if (HelperController.HasInstance && HelperController.Instance.IsTutorialComplete() && IsAvailable && IsCooldowned())
            { 
                SceneLoader.Instance.LoadScene("RateUsWindow", LoadSceneMode.Additive);
                // Restarting the cooldown here means a scene load within the next five minutes
                // does not show the window again.
                AddTimer();
            }

           
        }

        public void Hide()
        {
            SceneManager.UnloadSceneAsync("RateUsWindow");
        }

        /// <summary>
        /// Set new Rate Us window state
        /// </summary>
        /// <param name="state"></param>
        public void SetState(RateUsState state)
        {
            AnalyticsService.SendEvent("RateUs", state.ToString(), "0");
            _windowState = state;
        }

        public void AddTimer()
        {
            _cooldownTime = TimeManager.CurrentDateTime.AddMinutes(COOLDOWN_TIME);
        }

        private bool IsCooldowned()
        {
            // The comparison is strict: the current time must be past the cooldown end, so a check
            // at exactly that moment returns false.
            return IsInited && DateTime.Compare(TimeManager.CurrentDateTime, _cooldownTime) > 0;
        }
        #endregion API
    }
}
