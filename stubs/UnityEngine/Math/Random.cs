// Engine stand-in: UnityEngine.Random on one System.Random. value and the float Range include both
// ends; the int Range leaves its upper end out (and gives min when the range is empty).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        public static float value
        {
            get { return (float)(s_Random.Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive > minInclusive ? s_Random.Next(minInclusive, maxExclusive) : minInclusive;
        }

        // A point on the sphere of radius 1, even over its surface.
        public static Vector3 onUnitSphere
        {
            get
            {
                float height = Range(-1f, 1f);
                double turn = value * 2.0 * Math.PI;
                float ring = (float)Math.Sqrt(1.0 - height * height);
                return new Vector3(ring * (float)Math.Cos(turn), ring * (float)Math.Sin(turn), height);
            }
        }

        // A point in the ball of radius 1, even over its volume.
        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Cbrt(value); }
        }
    }
}
