/*
 * Serializable float interval, open-ended above by default, with inclusive containment, random
 * sampling and a clamped 0-to-1 position.
 */
using System;
using UnityEngine;

namespace GALMEZA.Reusable
{
    [Serializable]
    public class RangedFloat
    {
        public float MinValue;

        public float MaxValue = Mathf.Infinity;

        public float RandomValue => UnityEngine.Random.Range(MinValue, MaxValue);

        public RangedFloat()
        {
        }

        public RangedFloat(float minValue, float maxValue)
        {
            this.MinValue = minValue;
            this.MaxValue = maxValue;
        }

        public bool RangeContains(float value) => value >= MinValue && value <= MaxValue;

        /// <summary>
        /// Min 10, max 20 and value 15 give 0.5; values outside clamp to 0 or 1.
        /// </summary>
        public float Percents(float value) => Mathf.Clamp((value - MinValue) / (MaxValue - MinValue), 0, 1);

    }
}
