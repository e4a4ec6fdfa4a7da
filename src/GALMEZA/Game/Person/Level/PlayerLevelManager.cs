/*
 * Tracks player experience, turns it into a fractional level along a quadratic curve and raises
 * level events for the UI. Inventory drops add one point per item, and the value is stored through
 * SaveController, with an older PlayerPrefs value picked up once on load. A running experience
 * rate is kept alongside for a debug readout.
 */
using GALMEZA.Game.Craft;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Patterns;
using GALMEZA.Portable.Singletons;
using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Game.Person.Level
{
    public class PlayerLevelManager : SingletonMonoBehaviour<PlayerLevelManager>
    {
        public static event System.Action<float> OnLevelUp = delegate { };
        public static event System.Action<float> OnLevelProgress = delegate { };
        public static event System.Action<float> OnLevelChanged = delegate { };

        public static event System.Action<float> OnExperienceChanged = delegate { };

        private float _experience;

        /// <summary>
        /// Compares whole levels before and after the change and fires OnLevelUp with the new whole
        /// level whenever they differ, in either direction.
        /// </summary>
        public float Experience { get => _experience; set
            {
                var was = GetLevel(_experience);
                _experience = value;
                var now = GetLevel(_experience);
                if ((int)now != (int)was)
                    OnLevelUp?.Invoke((int)now);
            }
        }


        /// <summary>
        /// A constant multiplier of 1, so gained experience equals the raw value.
        /// </summary>
        public float ExperienceRate => 1;
        public void AddExperience(int value)
        {
            Experience += value * ExperienceRate;
            OnExperienceChanged?.Invoke(value*ExperienceRate);
            OnLevelProgress?.Invoke(GetLevel(_experience));
            AddAverageExp(value);
        }

        public float GetAverageExpMin()
        {
            // Turns the per-second average into a per-minute value, rounded with Round(0.1f).
            return (_averageValue * 60).Round(0.1f);
        }

        [ContextMenu("Debug Average Exp")]
        public void DebugAverageExpMin()
        {
            Debug.Log("[PlayerLevel] Average Exp/Min " + GetAverageExpMin());
        }

        #region ExpStat
        private float _averageTime;
        private float _averageValue;
        private void AddAverageExp(float value)
        {
            // The first gain only starts the clock, and its value is not counted.
            if(_averageTime == 0)
            {
                _averageTime = Time.time;
                return;
            }
            _averageValue = (_averageValue * _averageTime + value) / Time.time;
            _averageTime = Time.time;
        }
        #endregion

        public void OnEnable()
        {
            SaveController.OnSave += Serialize;
            SaveController.OnLoad += Deserialize;
            SaveController.OnLoadFinished += UpdateUI;
            CraftManager.OnTakeItem += () => { };
            InventoryManager.OnGotDrop += OnGotDrop;
        }

        private void OnDisable()
        {
            SaveController.OnSave -= Serialize;
            SaveController.OnLoad -= Deserialize;
            SaveController.OnLoadFinished -= UpdateUI;
            InventoryManager.OnGotDrop -= OnGotDrop;
            OnExperienceChanged = delegate { };
        }

        /// <summary>
        /// Each drop list gives one point per record; e.g. three records give 3.
        /// </summary>
        private void OnGotDrop(List<InventoryRecord> list)
        {
            AddExperience(list.Count);
        }

        public const string EXPERIENCE_KEY = "EXPERIENCE";
        private void Serialize(int id)
        {
            SaveController.WriteKey(EXPERIENCE_KEY, Experience,id);
        }

        /// <summary>
        /// Context-menu helper that copies current experience to the PlayerPrefs key and deletes
        /// the SaveController key.
        /// </summary>
        [ContextMenu("SaveOld")]
        void SaveOld()
        {
            SafePlayerPrefs.SetFloat(EXPERIENCE_KEY + SaveController.GlobalSaveId, Experience);
            SaveController.DeleteKey(EXPERIENCE_KEY, SaveController.GlobalSaveId);
        }

        /// <summary>
        /// Keeps the larger of the PlayerPrefs value under the key plus id, deleted once read, and
        /// the SaveController value for the global save id; e.g. 40 and 55 load 55.
        /// </summary>
        private void Deserialize(int id)
        {
            _experience = 0;
            if (SafePlayerPrefs.HasKey(EXPERIENCE_KEY + id))
            {
                _experience = SafePlayerPrefs.GetFloat(EXPERIENCE_KEY + id, 0);
                SafePlayerPrefs.DeleteKey(EXPERIENCE_KEY + id);
            }
            var was = SaveController.GetKey<float>(EXPERIENCE_KEY, SaveController.GlobalSaveId);
            _experience = was > _experience ? was : _experience;
        }

        public void UpdateUI()
        {
            var level = GetLevel(Experience);
            OnLevelProgress?.Invoke(level);
            OnLevelChanged?.Invoke(level);
        }

        public float GetExpToNextLevel(int experience)
        {
            var level = Mathf.Floor(GetLevel(_experience));
            return (experience - ExpToLevel(level)) / (ExpToLevel(level + 1) - ExpToLevel(level));
        }

        /// <summary>
        /// Cumulative experience needed to reach a level: 0 up to level 1, 39 for level 2, 96 for
        /// level 3.
        /// </summary>
        public static float ExpToLevel(float level)
        {
            return level <= 1 ? 0 : 30 * (.3f * Mathf.Pow(level - 1, 2) + level) - 30;
        }
        /// <summary>
        /// Steps up whole levels while experience reaches the next threshold, then adds the
        /// fraction of the way to the one after. Example: 50 passes the thresholds for 1 (0) and 2
        /// (39) but not 3 (96), giving 2 + 11/57 ≈ 2.19, and 0 experience gives 1. Passing -1 means
        /// use the current Experience.
        /// </summary>
        public float GetLevel(float experience = -1)
        {
            if (experience == -1)
                experience = Experience;
            var level = 0f;
            while (experience >= ExpToLevel(level + 1))
                level++;
            level += (experience - ExpToLevel(level)) / (ExpToLevel(level + 1) - ExpToLevel(level));
            return level;
        }
    }
}
