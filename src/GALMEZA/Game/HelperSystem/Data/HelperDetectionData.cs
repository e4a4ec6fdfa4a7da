/*
 * Caches, per collider instance id, the component of type T found on the collider or its parents.
 * It also remembers colliders that have none, so later lookups for them return null without
 * searching again.
 */
using GALMEZA.Game.UI.Helper;
using UnityEngine;
using System.Collections.Generic;

namespace GALMEZA.Game.HelperSystem.Data
{
    public class HelperDetectionData<T> where T : Component
    {
        /// <summary>
        /// Instance ids of colliders with no T; it is a List, so each lookup's cost grows with its
        /// size.
        /// </summary>
        private List<int> _ignored;
        private Dictionary<int, T> _cachedResources;
        /// <summary>
        /// Shared scratch slot for TryGetValue; it keeps the last result between calls.
        /// </summary>
        private T _tempRes;

        public HelperDetectionData()
        {
            _ignored = new List<int>();
            _cachedResources = new Dictionary<int, T>();
        }

        public T GetResource(Collider col)
        {
            if (_ignored.Contains(col.GetInstanceID()))
            {
                return null;
            }
            if(!_cachedResources.TryGetValue(col.GetInstanceID(), out _tempRes))
            {
                _tempRes = col.GetComponent<T>();
                // The collider's own object is searched first, then its parents.
                if (_tempRes == null) _tempRes = col.GetComponentInParent<T>();
                if (_tempRes == null)
                {
                    // The negative result is cached, so a T added to that object later will not be
                    // found.
                    _ignored.Add(col.GetInstanceID());
                    return null;
                }
                _cachedResources.Add(col.GetInstanceID(), _tempRes);
            }
            return _tempRes;
        }
    }
}
