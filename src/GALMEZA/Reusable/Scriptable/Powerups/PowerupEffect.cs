/*
 * Base ScriptableObject for effects applied to a GameObject and then reverted.
 */
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable.Powerups
{
    public abstract class PowerupEffect : ScriptableObject
    {
        public abstract void ApplyTo(GameObject go);
        public abstract void Revert();
    }
}
