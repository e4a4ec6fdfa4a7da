// Engine stand-in: UnityEngine.AI.NavMesh and NavMeshHit. There is no baked mesh: the whole world
// is walkable, on the top of the static collider (one on an object with no agent, character
// controller or rigid body, as Unity bakes from static geometry) under or over the point asked
// about when one lies within maxDistance of it, else at that point itself.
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
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            float nearest = maxDistance;
            foreach (Collider c in LiveComponents<Collider>.Active())
            {
                if (!c.enabled || c.isTrigger || c is CharacterController || c.GetComponent<NavMeshAgent>() || c.GetComponent<Rigidbody>())
                    continue;
                Bounds b = c.bounds;
                float rise = Mathf.Abs(b.max.y - sourcePosition.y);
                if (sourcePosition.x < b.min.x || sourcePosition.x > b.max.x || sourcePosition.z < b.min.z || sourcePosition.z > b.max.z || rise > nearest)
                    continue;
                nearest = rise;
                hit.position = new Vector3(sourcePosition.x, b.max.y, sourcePosition.z);
                hit.distance = rise;
            }
            hit.mask = areaMask;
            hit.hit = true;
            return true;
        }
    }
}
