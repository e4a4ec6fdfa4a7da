/*
 * Grants extra experience on player experience gains while active. ApplyTo registers the asset
 * with GameEffectsManager through the base, takes PlayerLevelManager from the target, refreshes
 * its UI and subscribes to OnExperienceChanged. Each reported gain adds a proportional amount on
 * top. IsComplete is always false, so the effect lasts until Exit unsubscribes and deletes the
 * save key named by its instance ID.
 */
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Level;
using UnityEngine;
using System.Collections;using GALMEZA.Game.Person.Level;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable.Scriptable.Powerups;
using UnityEngine;
namespace GALMEZA.Reusable.Scriptable.Powerups
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Effects/PremiumAccount Effect")]
    public class PremiumAccountEffect : SimpleContiniousEffect, IEffectDescription
    {
        /// <summary>
        /// Multiplier on each reported gain; 0.5 adds half as much again.
        /// </summary>
        public float ExperiencePercents;
        private PlayerLevelManager _effected;
        
        [SerializeField] private Sprite _icon;
        [SerializeField] private string _name;
        

        [SerializeField] private string _description;
        
        public override void ApplyTo(GameObject go)
        {
            base.ApplyTo(go);
            
            Load();
            _effected = go.GetComponent<PlayerLevelManager>();
            _effected.UpdateUI();
            // Unsubscribing first keeps a single subscription when the effect is applied again,
            // such as on every save load.
            PlayerLevelManager.OnExperienceChanged -= ListenReciveExperience;
            PlayerLevelManager.OnExperienceChanged += ListenReciveExperience;
            
        }

        public override void Revert()=>base.Revert();

        public override void Save() {}
        public override void Load() {}
        public override void Delete() => SaveController.DeleteKey(GetInstanceID().ToString(),SaveController.GlobalSaveId);
        public override void Exit()
        {
            PlayerLevelManager.OnExperienceChanged -= ListenReciveExperience;
            Delete();
        }

        /// <summary>
        /// Example: a gain of 100 with ExperiencePercents 0.5 adds 50 more experience.
        /// </summary>
        private void ListenReciveExperience(float f)=>_effected.Experience += f * ExperiencePercents;
        

        public override void Execute() {}

        public override bool IsComplete => false;

        public Sprite Icon
        {
            get => _icon;
            set => _icon = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public string Description
        {
            get => _description;
            set => _description = value;
        } 
    }
}
