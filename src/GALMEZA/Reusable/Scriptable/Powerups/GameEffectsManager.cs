/*
 * Holds the active continuous effects and ticks them once per frame. Each Update calls Execute on
 * every effect. Effects reporting IsComplete get Exit and a completion event, and are collected
 * for removal after the loop so the list is not changed while indexed. Adding is deduplicated by
 * Unity instance ID, and add, remove and complete raise the matching callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable.Powerups
{
    public class GameEffectsManager : AutoSingletonMonoBehaviour<GameEffectsManager>
    {
        public Action<SimpleContiniousEffect> OnAddEffect;
        public Action<SimpleContiniousEffect> OnRemoveEffect;
        public Action<SimpleContiniousEffect> OnEffectUpdate;
        public Action<SimpleContiniousEffect> OnCompleteEffect;

        [SerializeField] private List<SimpleContiniousEffect> _effects = new List<SimpleContiniousEffect>();
        
        /// <summary>
        /// Deferred-removal buffer, filled during the update loop and emptied by
        /// RemoveCompletedEffects.
        /// </summary>
        private List<SimpleContiniousEffect> _listToRemove = new List<SimpleContiniousEffect>(); 
        
        private void Update()
        {
            UpdateEffects();
        }

        private void UpdateEffects()
        {
            for (var index = 0; index < _effects.Count; index++)
            {
                _effects[index].Execute();

             
                // Completion callbacks fire while the effect is still in _effects; the remove
                // callback follows after the loop.
                if (_effects[index].IsComplete)
                {
                    _effects[index].Exit();
                    
                    RaiseOnCompleteEffect(_effects[index]);
                    _listToRemove.Add(_effects[index]);
                    
                }
            }
            
            RemoveCompletedEffects();
        }

        public void AddEffect(SimpleContiniousEffect effect)
        {
            // Dedup uses the instance ID, so one asset applied twice is kept once, while two
            // separate assets of the same type are both kept.
            if (IsAlreadyAdded(effect, effect.GetInstanceID())) return;
            
            _effects.Add(effect);
            RaiseOnAddEffect(effect);

        }

        public void RemoveEffect(SimpleContiniousEffect effect)
        {
            // The remove callback is raised even when the effect was not in the list.
            _effects.Remove(effect);
            RaiseOnRemoveEffect(effect);
        }

        public List<SimpleContiniousEffect> GetEffects(Func<SimpleContiniousEffect, bool> compareFunc = null)
        {
            // Returns a new list, so callers may change it without touching _effects; a null
            // filter returns every effect.
            var result = new List<SimpleContiniousEffect>();
            foreach (var eff in _effects)
            {
                if(compareFunc == null || compareFunc(eff))
                    result.Add(eff);
            }

            return result;
        }
        
        /// <summary>
        /// Returns null when no effect matches.
        /// </summary>
        public SimpleContiniousEffect GetEffect(Func<SimpleContiniousEffect, bool> compareFunc) => _effects.FirstOrDefault(compareFunc);

        private void RemoveCompletedEffects()
        {
            if (_listToRemove.Count == 0) return;

            foreach (var effectToRemove in _listToRemove)
            {
                RemoveEffect(effectToRemove);
            }
            
            _listToRemove.Clear();
        }

        public bool IsAlreadyAdded(SimpleContiniousEffect effectType, int instanceID) =>
            _effects.Exists(eff => eff.GetInstanceID() == instanceID);


        private void RaiseOnAddEffect(SimpleContiniousEffect effect)=>OnAddEffect?.Invoke(effect);

        private void RaiseOnRemoveEffect(SimpleContiniousEffect effect)=>OnRemoveEffect?.Invoke(effect);

        private void RaiseOnCompleteEffect(SimpleContiniousEffect effect) => OnCompleteEffect?.Invoke(effect);
    }
}   
