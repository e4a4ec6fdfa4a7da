// Engine stand-in: UnityEngine.AI.NavMesh and NavMeshHit. There is no baked mesh: the whole world
// is walkable, so the nearest point on it is the point asked about.
using System;

namespace UnityEngine.AI
{
    [Serializable]
    public struct NavMeshHit
    {
        Vector3 m_Position;
        float m_Distance;
        int m_Mask;
        bool m_Hit;

        public Vector3 position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public float distance
        {
            get { return m_Distance; }
            set { m_Distance = value; }
        }

        public int mask
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public bool hit
        {
            get { return m_Hit; }
            set { m_Hit = value; }
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.distance = 0f;
            hit.mask = areaMask;
            hit.hit = true;
            return true;
        }
    }
}
