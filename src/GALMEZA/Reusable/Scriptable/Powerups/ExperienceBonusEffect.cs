/*
 * Adds a percentage of every experience gain on top as a bonus, paid from a budget of
 * TotalExperience. ApplyTo loads the remaining budget and subscribes to
 * PlayerLevelManager.OnExperienceChanged. Each gain then spends from LastExperience, which Save,
 * Load and Delete persist under SaveKey in the global save slot. IsComplete turns true once the
 * budget reaches zero, and Exit unsubscribes and deletes the saved value.
 */
using System;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable.Powerups
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Effects/Experience Bonus")]
    public class ExperienceBonusEffect: SimpleContiniousEffect, IEffectDescription
    {
        /// <summary>
        /// Holds the remaining bonus budget, which Revert resets to TotalExperience.
        /// </summary>
        public float LastExperience { get; private set; }

        [SerializeField]
        public float TotalExperience;

        /// <summary>
        /// Fraction of each gain paid as a bonus, so 0.5 pays 50 on a gain of 100.
        /// </summary>
        public float ExperiencePercents;

        private PlayerLevelManager _effected;

        [SerializeField]
        private Sprite _icon;

        [SerializeField]
        private string _name;
        [SerializeField]
        private string _description;

        public override void ApplyTo(GameObject go)
        {
            base.ApplyTo(go);
            // Loads before subscribing, and with no saved key LastExperience keeps its current
            // value.
            Load();
            _effected = go.GetComponent<PlayerLevelManager>();
            _effected.UpdateUI();
            // Unsubscribing first keeps a repeated ApplyTo from registering the handler twice.
            PlayerLevelManager.OnExperienceChanged -= ListenReciveExperience;
            PlayerLevelManager.OnExperienceChanged += ListenReciveExperience;
        }

        public override void Revert()
        {
            base.Revert();
            LastExperience = TotalExperience;
        }

        public override void Save()
        {
            SaveController.WriteKey(SaveKey,LastExperience, SaveController.GlobalSaveId);
        }

        public override void Load()
        {
            var hasKey = SaveController.HasKey(SaveKey, SaveController.GlobalSaveId);
            if (hasKey)
            {
                LastExperience = SaveController.GetKey<float>(SaveKey, SaveController.GlobalSaveId);
            }
        }

        public override void Delete()
        {
            SaveController.DeleteKey(SaveKey,SaveController.GlobalSaveId);
        }

        public override void Exit()
        {
            PlayerLevelManager.OnExperienceChanged -= ListenReciveExperience;
            Delete();
        }

        private void ListenReciveExperience(float f)
        {
            // For example, ExperiencePercents 0.5 and f 100 lower a budget of 200 to 150 and give
            // the player 50 extra. The last gain can push the budget below zero.
            LastExperience -= f * ExperiencePercents;
            _effected.Experience += f * ExperiencePercents;
        }

        public override void Execute()
        {
            
        }

        public override bool IsComplete => LastExperience <= 0;

        public Sprite Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            // {0} is the remaining budget and {1} the total, cast to int, which truncates: 149.7
            // shows as 149.
            get { return String.Format(_description,(int)LastExperience,(int)TotalExperience); }
            set { _description = value; }
        }
    }
}
