// Engine stand-in: UnityEngine.Bounds, an axis-aligned box kept as its center and half size
// (extents). Colliders and renderers report their world boxes as Bounds; the physics queries test
// rays and boxes against them.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
        public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
        public Vector3 min { get { return m_Center - m_Extents; } }
        public Vector3 max { get { return m_Center + m_Extents; } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Center = (min + max) * 0.5f;
            m_Extents = (max - min) * 0.5f;
        }

        public bool Contains(Vector3 point)
        {
            Vector3 low = min, high = max;
            for (int i = 0; i < 3; i++)
            {
                if (point[i] < low[i] || point[i] > high[i])
                {
                    return false;
                }
            }
            return true;
        }

        public void Encapsulate(Bounds bounds)
        {
            SetMinMax(Vector3.Min(min, bounds.min), Vector3.Max(max, bounds.max));
        }

        // Grows the box by amount in each dimension (half on each side).
        public void Expand(float amount)
        {
            m_Extents += Vector3.one * (amount * 0.5f);
        }

        public bool Intersects(Bounds bounds)
        {
            Vector3 low = min, high = max, otherLow = bounds.min, otherHigh = bounds.max;
            for (int i = 0; i < 3; i++)
            {
                if (low[i] > otherHigh[i] || otherLow[i] > high[i])
                {
                    return false;
                }
            }
            return true;
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            return Vector3.Min(Vector3.Max(point, min), max);
        }

        public float SqrDistance(Vector3 point)
        {
            return (ClosestPoint(point) - point).sqrMagnitude;
        }

        // Whether the ray meets the box ahead of its origin; distance is where it enters the box
        // along the ray (negative when the origin lies inside, 0 when no axis limits the entry).
        public bool IntersectRay(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 origin = ray.origin, direction = ray.direction, low = min, high = max;
            float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(direction[i]) < Vector3.kEpsilon)
                {
                    // parallel to this pair of faces: it must already lie between them
                    if (origin[i] < low[i] || origin[i] > high[i])
                    {
                        return false;
                    }
                    continue;
                }
                float a = (low[i] - origin[i]) / direction[i];
                float b = (high[i] - origin[i]) / direction[i];
                enter = Math.Max(enter, Math.Min(a, b));
                leave = Math.Min(leave, Math.Max(a, b));
            }
            if (enter > leave || leave < 0f)
            {
                return false;
            }
            if (!float.IsNegativeInfinity(enter))
            {
                distance = enter;
            }
            return true;
        }

        public static bool operator ==(Bounds a, Bounds b) { return a.m_Center == b.m_Center && a.m_Extents == b.m_Extents; }
        public static bool operator !=(Bounds a, Bounds b) { return !(a == b); }

        public override bool Equals(object other)
        {
            return other is Bounds b && m_Center.Equals(b.m_Center) && m_Extents.Equals(b.m_Extents);
        }

        public override int GetHashCode() { return unchecked(m_Center.GetHashCode() * 397 ^ m_Extents.GetHashCode()); }

        public override string ToString()
        {
            return "Center: " + m_Center + ", Extents: " + m_Extents;
        }
    }
}
