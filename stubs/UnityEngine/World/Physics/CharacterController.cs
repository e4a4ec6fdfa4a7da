// Engine stand-in: UnityEngine.CharacterController, a capsule collider moved by Move. The motion is
// applied as given, except that the capsule's bottom does not sink into the ground: a ray down from
// the capsule's centre finds the nearest non-trigger collider below (not the mover's own), and the
// bottom stops on it (isGrounded). A disabled controller does not move.
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Below = 4
    }

    public class CharacterController : Collider
    {
        [SerializeField]
        Vector3 m_Center;
        [SerializeField]
        float m_Radius = 0.5f;
        [SerializeField]
        float m_Height = 2f;

        bool m_IsGrounded;

        public bool isGrounded
        {
            get { return m_IsGrounded; }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return CollisionFlags.None;

            Vector3 position = transform.position + motion;
            m_IsGrounded = false;

            // the ground under the capsule's centre, searched from where the centre was before a
            // downward move, so a fast fall does not pass through it
            float halfHeight = Mathf.Max(m_Height * 0.5f, m_Radius) * Mathf.Abs(transform.lossyScale.y);
            float rise = Mathf.Max(0f, -motion.y);
            Vector3 origin = position + transform.rotation * Vector3.Scale(m_Center, transform.lossyScale) + Vector3.up * rise;
            float reach = halfHeight + rise;
            RaycastHit ground = default(RaycastHit);
            bool found = false;
            foreach (RaycastHit hit in Physics.RaycastAll(origin, Vector3.down, reach + 1e-3f, -5, QueryTriggerInteraction.Ignore))
            {
                // nearest first; the mover's own colliders are not ground
                if (!hit.collider.transform.IsChildOf(transform))
                {
                    ground = hit;
                    found = true;
                    break;
                }
            }

            if (found && motion.y <= 0f)
            {
                position.y += reach - ground.distance;
                m_IsGrounded = true;
            }

            transform.position = position;
            return m_IsGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }

        // the capsule standing along Y
        internal override Bounds ComputeBounds()
        {
            Vector3 extents = new Vector3(m_Radius, Mathf.Max(m_Height * 0.5f, m_Radius), m_Radius);
            return WorldBounds(transform, m_Center, extents);
        }
    }
}
