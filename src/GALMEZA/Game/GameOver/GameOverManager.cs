/*
 * Handles the player's death and respawn, and keeps the dead state across save loads. Once
 * PlayerStats raises OnPlayerStart, health reaching its minimum calls GameOver. GameOver shows the
 * game-over UI, writes a death time two minutes ahead under GAME_OVER_KEY if none is stored,
 * freezes the player and saves. After a save load, Load restores that time and the dead state when
 * the key exists. Respawn moves the player to the spawn location, raises stats, revives the player
 * and deletes the key, while the UI counts down against DieTime.
 */
using System;
using System.Globalization;
using GALMEZA.Game.Person;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.UI;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using GALMEZA.Patterns;

namespace GALMEZA.Game.GameOver
{
    public class GameOverManager : SingletonMonoBehaviour<GameOverManager>
    {
        public GameOverUIConroller GameOverUIConroller;

        public static bool DisableGameOver = false;
        
        public const string GAME_OVER_KEY = "GameOver";

        private DateTime dieTime;

        public DateTime DieTime
        {
            get
            {
                // An unset dieTime (default DateTime) reads as the current time, so the countdown
                // shows nothing left.
                if (dieTime == new DateTime())
                {
                    return TimeManager.CurrentDateTime;
                }
                return dieTime;
            }
        }
        
        [SerializeField] private Vector3 _spawnLocation;

        private const string SPAW_LOCATION_KEY = "SPAWN_KEY";

        /// <summary>
        /// Stored as a string with three decimals per component and read back through ToVector.
        /// </summary>
        private Vector3 savedSpawnLocation
        {
            get { return SaveController.GetKey<string>(SPAW_LOCATION_KEY, SaveController.GlobalSaveId).ToVector(); }
            // Writes the current SpawnLocation, which SetRaspawnPosition has just set to the new
            // position.
            set { SaveController.WriteKey(SPAW_LOCATION_KEY, SpawnLocation.ToString("F3"), SaveController.GlobalSaveId); }
        }

        private Vector3 SpawnLocation
        {
            get
            {
                // Vector3.zero counts as unset: the field falls back to the saved value, then to
                // the PlayerSpawn position, so a spawn exactly at the origin always falls through.
                if (_spawnLocation == Vector3.zero)
                {
                    _spawnLocation = savedSpawnLocation;
                }
                if (_spawnLocation == Vector3.zero)
                {
                    _spawnLocation = PlayerSpawn.Instance.transform.position;
                }
                return _spawnLocation;
            }
        }

        private void PlayerStart()
        {
            // Hooked up on OnPlayerStart rather than in OnEnable, so Health is subscribed only
            // after PlayerStats.Start has raised that event.
            PlayerStats.Instance.Health.OnBecomeMin += GameOver;
        }

        private void OnEnable()
        {
            SaveController.OnLoadFinished += Load;
            PlayerStats.OnPlayerStart += PlayerStart;
        }

        private void OnDisable()
        {
            SaveController.OnLoadFinished -= Load;
            PlayerStats.OnPlayerStart -= PlayerStart;
            // Instance can already be gone during teardown, hence the check before unsubscribing.
            if (PlayerStats.Instance)
            {
                PlayerStats.Instance.Health.OnBecomeMin -= GameOver;
            }
        }

        [ContextMenu("GameOver")]
        public void GameOver()
        {
            // The static DisableGameOver flag skips the whole sequence, including the UI and the
            // save.
            if (DisableGameOver)
                return;
            GameUIManager.Instance.SetActiveController(GameOverUIConroller);
            // Only the first death sets the timer: if the key already exists, the stored time is
            // kept and the countdown is not extended.
            if (!IsExist(SaveController.GlobalSaveId))
            {
                // Example: dying at time T stores T plus 120 seconds as the respawn time.
                dieTime = TimeManager.CurrentDateTime.AddSeconds(120);
                Services.Analytics.AnalyticsService.SendEvent("Game", GAME_OVER_KEY, "true");
                SaveController.WriteKey(GAME_OVER_KEY, dieTime.ToString(CultureInfo.InvariantCulture), SaveController.GlobalSaveId);
            }
            SetPlayerDead(true);
            // Saving right away persists the death key, so a reload brings back the game-over
            // state through Load.
            SingletonMonoBehaviour<SaveController>.Instance.SaveAll(SaveController.GlobalSaveId);
        }

        private void Load()
        {
            if (IsExist(SaveController.GlobalSaveId))
            {
                string dt = SaveController.GetKey<string>(GAME_OVER_KEY, SaveController.GlobalSaveId);
                // If parsing fails, dieTime is left at default, which DieTime turns into the
                // current time, so the timer reads zero.
                DateTime.TryParse(dt, CultureInfo.InvariantCulture, DateTimeStyles.None, out dieTime);
                SetPlayerDead(true);
                GameUIManager.Instance.SetActiveController(GameOverUIConroller);
            }
        }

        private bool IsExist(int id)
        {
            return SaveController.HasKey(GAME_OVER_KEY, id);
        }

        private void Clear()
        {
            SaveController.DeleteKey(GAME_OVER_KEY, SaveController.GlobalSaveId);
        }

        [ContextMenu("Respawn")]
        public void Respawn()
        {
            GameUIManager.Instance.SetActiveController(
                GameUIManager.Instance.GetControllerRecursive<GameCanvasUIController>());
            // Resetting dieTime to now makes the remaining time zero for the UI.
            dieTime = TimeManager.CurrentDateTime;
            PersonInput.Instance.transform.position = SpawnLocation;
            GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
            // Raises health, thirst and hunger to a Percents value of at least 0.25 without
            // lowering any of them.
            PlayerStats.Instance.SetStats(0.25f);
            Services.Analytics.AnalyticsService.SendEvent("Game", GAME_OVER_KEY, "false");
            
            SetPlayerDead(false);
            // Deleting the key last keeps the next load from putting the player back into the dead
            // state.
            Clear();
        }

        public void SetRaspawnPosition(Vector3 position)
        {
            _spawnLocation = position;
            savedSpawnLocation = position;
        }

        public void SetPlayerDead(bool state)
        {
            // The dead state switches off hand and look IK, sets the animator's IsDead flag and
            // stops the survival stat ticks; false reverses all four.
            PersonInput.Instance._controller.DoHandsIk = !state;
            PersonInput.Instance._controller.DoLookIk = !state;
            PersonInput.Instance._controller._animator.SetBool("IsDead", state);
            PlayerStats.Instance.IsStatsTick = !state;
        }
    }
}
