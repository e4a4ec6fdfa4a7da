/*
 * Instant powerup that adds HealValue to the target's IHealth once. Targets without IHealth are
 * skipped, and Revert has nothing to undo.
 */
using GALMEZA.Interfaces.Survival;
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable.Powerups
{
    public class HealupEffect : PowerupEffect
    {
        public float HealValue;
        public override void ApplyTo(GameObject go)
        {
             var effected = go.GetComponent<IHealth>();
             if (effected != null)
            {
                effected.Health.CurrentValue += HealValue;
            }
        }

        public override void Revert()
        {

        }
    }
}
