/*
 * Saves and restores which continuous effects are active. On save, it writes the comma-joined
 * SaveKeys of all effects held by GameEffectsManager under one key in the global save slot, then
 * lets each effect save its own data. On load, it reads that list back, looks up each key among
 * _possibleEffects, and reapplies matches to the player before calling their Load. Both handlers
 * use SaveController.GlobalSaveId rather than their id argument.
 */
using System.Linq;
using GALMEZA.Game.Person;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using GALMEZA.Reusable.Scriptable.Powerups;


namespace GALMEZA.Reusable.Scriptable.Powerups 
{
    public class EffectsSavesManager : MonoBehaviour, ISaveObject
    {
        private const string EFFECTS_ID = "EFFECTS_ID";

        /// <summary>
        /// Only effects listed here can be restored; saved keys with no match are skipped.
        /// </summary>
        [SerializeField] private System.Collections.Generic.List<SimpleContiniousEffect> _possibleEffects = new System.Collections.Generic.List<SimpleContiniousEffect>();

        public void OnEnable()
        {
            SaveController.OnSave += OnSaveHandler;
            SaveController.OnLoad += OnLoadHandler;
        }

        public void OnDisable()
        {
            SaveController.OnSave -= OnSaveHandler;
            SaveController.OnLoad -= OnLoadHandler;
        }

        public void OnSaveHandler(int id)
        {
            var effects = AutoSingletonMonoBehaviour<GameEffectsManager>.Instance.GetEffects();

            
            // Example: keys "a" and "b" are written as "a,b"; no active effects gives an empty
            // string.
            var str = string.Join(",", effects.Select(x => x.SaveKey).ToArray());
            Debug.Log("[EffectsSavesManager] -> SaveGameFiles: " + str);
                
            SaveController.WriteKey(EFFECTS_ID,str,SaveController.GlobalSaveId);
            foreach (var effect in effects)
            {
                effect.Save();
            }
        }
        
        public void OnLoadHandler(int id)
        {
            if  (!SaveController.HasKey(EFFECTS_ID, SaveController.GlobalSaveId))
                return;

            var str = SaveController.GetKey<string>(EFFECTS_ID, SaveController.GlobalSaveId);
            Debug.Log("[EffectsSavesManager] -> Loaded: " + str);


            var splited = str.Split(',');
            for (int i = 0; i < splited.Length; i++)
            {
                // An empty saved string splits into one empty entry, which is skipped here.
                if (string.IsNullOrEmpty(splited[i]))
                    continue;

                var effect =
                    _possibleEffects.FirstOrDefault(x =>
                        x.SaveKey == splited[i]);

                
                if (effect == null)
                    continue;

                // ApplyTo comes first so the effect is registered and attached to the player
                // before its own data is restored.
                effect.ApplyTo(PlayerStats.Instance.gameObject);
                effect.Load();


            }
        }
    }
}
