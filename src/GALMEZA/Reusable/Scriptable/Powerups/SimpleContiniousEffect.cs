/*
 * Base for effects tracked by GameEffectsManager: ApplyTo calls Revert, then registers the asset
 * with the manager. The virtual hooks Execute, Exit, Save, Load and Delete do nothing by default,
 * and IsComplete stays false unless overridden, so such an effect remains active. SaveKey is the
 * identifier EffectsSavesManager writes and matches on.
 */
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable.Powerups
{
    
    
    public abstract class SimpleContiniousEffect : PowerupEffect , IContiniousEffects, ISaveableEffects
    {
        [SerializeField] private string _saveKey;
        public virtual bool IsComplete => false;

        public override void ApplyTo(GameObject go)
        {
            Revert();
            AutoSingletonMonoBehaviour<GameEffectsManager>.Instance.AddEffect(this);
        }
        
        public virtual void Execute() {}
        public override void Revert() {}
        public virtual void Exit() {}
        public string SaveKey => _saveKey;
        public virtual void Save()
        {
            
        }

        public virtual void Load()
        {
            
        }

        public virtual void Delete() { }
    }
}
