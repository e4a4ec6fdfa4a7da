/*
 * Multiplies the target's current speed by SpeedFactor, so 1.5 turns 4 into 6; ApplyTo skips base,
 * so this effect is not registered with GameEffectsManager.
 */
using GALMEZA.Interfaces.Survival;
using UnityEngine;

namespace GALMEZA.Reusable.Scriptable.Powerups
{
    public class SpeedupContiniousEffect : SimpleContiniousEffect
    {
        public float SpeedFactor;
        public override void ApplyTo(GameObject go)
        {
            var speed = go.GetComponent<ISpeed>();
            if (speed != null)
            {
                speed.Speed.CurrentValue *= SpeedFactor;
            }
        }
    }
}
