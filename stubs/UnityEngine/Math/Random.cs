using System;

namespace UnityEngine
{
    public static class Random
    {
        // Captured generator state: the seed plus how many numbers were drawn since seeding.
        [Serializable]
        public struct State
        {
            internal int seed;
            internal long draws;
        }

        private static int s_Seed = new System.Random().Next();
        private static long s_Draws;
        private static System.Random s_Random = new System.Random(s_Seed);

        public static void InitState(int seed)
        {
            s_Seed = seed;
            s_Draws = 0;
            s_Random = new System.Random(seed);
        }

        public static State state
        {
            get
            {
                State s;
                s.seed = s_Seed;
                s.draws = s_Draws;
                return s;
            }
            set
            {
                InitState(value.seed);
                for (long i = 0; i < value.draws; i++)
                {
                    Next();
                }
            }
        }

        [Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
        public static int seed
        {
            get { return s_Seed; }
            set { InitState(value); }
        }

        // Every value is derived from this one call so that a State can be replayed exactly.
        private static int Next()
        {
            s_Draws++;
            return s_Random.Next();
        }

        // Uniform in [0, 1).
        private static double NextUnit()
        {
            return Next() / (double)int.MaxValue;
        }

        // Uniform in [0, 1], both ends inclusive.
        public static float value
        {
            get { return (float)(Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            long span = (long)maxExclusive - minInclusive;
            long offset = Math.Min((long)(NextUnit() * span), span - 1);
            return (int)(minInclusive + offset);
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, Mathf.PI * 2f);
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, Mathf.PI * 2f);
                float r = (float)Math.Sqrt(value);
                return new Vector2(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle));
            }
        }

        public static Quaternion rotation
        {
            get
            {
                double u1 = value, u2 = NextUnit() * Math.PI * 2.0, u3 = NextUnit() * Math.PI * 2.0;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }

        public static Color ColorHSV()
        {
            return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax)
        {
            return ColorHSV(hueMin, hueMax, 0f, 1f, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, 0f, 1f, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            return ColorHSV(hueMin, hueMax, saturationMin, saturationMax, valueMin, valueMax, 1f, 1f);
        }

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color result = Color.HSVToRGB(h, s, v, true);
            result.a = Mathf.Lerp(alphaMin, alphaMax, value);
            return result;
        }
    }
}
