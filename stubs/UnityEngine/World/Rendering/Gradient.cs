// Engine stand-in: UnityEngine.Gradient, colour keys and alpha keys blended linearly by time and
// held at the ends (a new gradient is white).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField]
        GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField]
        GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        /// <summary>
        /// Only the colour keys can be replaced, and the alpha keys keep their opaque default;
        /// Unity also offers alphaKeys and SetKeys.
        /// </summary>
        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = Sorted(value, k => k.time); }
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                int i = Segment(m_ColorKeys, k => k.time, time);
                GradientColorKey a = m_ColorKeys[i];
                GradientColorKey b = m_ColorKeys[Math.Min(i + 1, m_ColorKeys.Length - 1)];
                c = Color.Lerp(a.color, b.color, Fraction(a.time, b.time, time));
            }
            float alpha = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                int i = Segment(m_AlphaKeys, k => k.time, time);
                GradientAlphaKey a = m_AlphaKeys[i];
                GradientAlphaKey b = m_AlphaKeys[Math.Min(i + 1, m_AlphaKeys.Length - 1)];
                alpha = Mathf.Lerp(a.alpha, b.alpha, Fraction(a.time, b.time, time));
            }
            c.a = alpha;
            return c;
        }

        static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            T[] copy = keys != null ? (T[])keys.Clone() : new T[0];
            Array.Sort(copy, (x, y) => time(x).CompareTo(time(y)));
            return copy;
        }

        // index of the last key at or before time (0 before the first)
        static int Segment<T>(T[] keys, Func<T, float> time, float t)
        {
            int i = 0;
            while (i + 1 < keys.Length && time(keys[i + 1]) <= t)
                i++;
            return i;
        }

        static float Fraction(float from, float to, float t)
        {
            return to > from ? Mathf.Clamp01((t - from) / (to - from)) : 0f;
        }
    }
}
