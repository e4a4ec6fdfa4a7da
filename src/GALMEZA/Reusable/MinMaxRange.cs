/*
 * Field attribute holding a float min and max, with a helper that draws a random float between
 * them and a readable ToString.
 */
using System;
using UnityEngine;

namespace GALMEZA.Reusable
{
    [Serializable, AttributeUsage(AttributeTargets.Field)]
    public class MinMaxRange : PropertyAttribute
    {
        public float MinValue;

        public float MaxValue;

        public MinMaxRange(float min, float max)
        {
            MaxValue = max;
            MinValue = min;
        }

        public float GetRandomValue() => UnityEngine.Random.Range(MinValue, MaxValue);

        public override string ToString() => $"MinMaxRange: [MinValue = {MinValue}; MaxValue = {MaxValue}]";
    }
}
