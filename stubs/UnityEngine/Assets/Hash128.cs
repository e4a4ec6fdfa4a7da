// Engine stand-in: UnityEngine.Hash128, a 128-bit hash (an asset bundle's version in the manifest).
using System;

namespace UnityEngine
{
    public struct Hash128 : IEquatable<Hash128>
    {
        readonly uint m_U32_0;
        readonly uint m_U32_1;
        readonly uint m_U32_2;
        readonly uint m_U32_3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            m_U32_0 = u32_0;
            m_U32_1 = u32_1;
            m_U32_2 = u32_2;
            m_U32_3 = u32_3;
        }

        public bool isValid
        {
            get { return m_U32_0 != 0 || m_U32_1 != 0 || m_U32_2 != 0 || m_U32_3 != 0; }
        }

        public override string ToString()
        {
            return m_U32_0.ToString("x8") + m_U32_1.ToString("x8") + m_U32_2.ToString("x8") + m_U32_3.ToString("x8");
        }

        public bool Equals(Hash128 other)
        {
            return m_U32_0 == other.m_U32_0 && m_U32_1 == other.m_U32_1 && m_U32_2 == other.m_U32_2 && m_U32_3 == other.m_U32_3;
        }

        public override bool Equals(object obj)
        {
            return obj is Hash128 h && Equals(h);
        }

        public override int GetHashCode()
        {
            return (int)(m_U32_0 ^ m_U32_1 ^ m_U32_2 ^ m_U32_3);
        }

        public static bool operator ==(Hash128 a, Hash128 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Hash128 a, Hash128 b)
        {
            return !a.Equals(b);
        }
    }
}
