// Engine stand-in: UnityEngine.Collider and its shapes (BoxCollider, SphereCollider,
// CapsuleCollider, MeshCollider). A collider is its world-space bounding box, which the physics
// queries (Physics.cs) test against.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        [SerializeField]
        bool m_IsTrigger;

        public Collider()
        {
            LiveComponents<Collider>.Add(this);
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        // The world-space box around the shape.
        public Bounds bounds
        {
            // Computed even when the collider is disabled or its object inactive, where Unity
            // gives an empty box.
            get { return ComputeBounds(); }
        }

        internal virtual Bounds ComputeBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        // The axis-aligned world box around a box given in t's local space.
        internal static Bounds WorldBounds(Transform t, Vector3 localCenter, Vector3 localExtents)
        {
            Vector3 scale = t.lossyScale;
            Quaternion rotation = t.rotation;
            Vector3 ax = rotation * new Vector3(localExtents.x * Mathf.Abs(scale.x), 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, localExtents.y * Mathf.Abs(scale.y), 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, localExtents.z * Mathf.Abs(scale.z));
            Vector3 extents = new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            return new Bounds(t.TransformPoint(localCenter), extents * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center;
        [SerializeField]
        Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Bounds ComputeBounds()
        {
            return WorldBounds(transform, m_Center, m_Size * 0.5f);
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center;
        [SerializeField]
        float m_Radius = 0.5f;

        // a sphere scales by the largest axis of its transform's scale
        internal override Bounds ComputeBounds()
        {
            Vector3 s = transform.lossyScale;
            float largest = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            float r = m_Radius * largest;
            return new Bounds(transform.TransformPoint(m_Center), new Vector3(r, r, r) * 2f);
        }
    }

    public class CapsuleCollider : Collider
    {
        [SerializeField]
        Vector3 m_Center;
        [SerializeField]
        float m_Radius = 0.5f;
        [SerializeField]
        float m_Height = 2f;
        [SerializeField]
        int m_Direction = 1;

        internal override Bounds ComputeBounds()
        {
            Vector3 extents = new Vector3(m_Radius, m_Radius, m_Radius);
            // Each axis is scaled on its own here, while Unity scales the radius by the larger
            // scale across the capsule's axis. With scale (2,1,1) on a Y capsule, the z half-width
            // is 0.5 here but 1 in Unity.
            extents[Mathf.Clamp(m_Direction, 0, 2)] = Mathf.Max(m_Height * 0.5f, m_Radius);
            return WorldBounds(transform, m_Center, extents);
        }
    }

    public class MeshCollider : Collider
    {
        [SerializeField]
        Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        // the mesh's box; without a mesh, the MeshFilter's; without either, a unit cube
        internal override Bounds ComputeBounds()
        {
            Mesh mesh = m_Mesh;
            if (mesh == null)
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter != null)
                    mesh = filter.sharedMesh;
            }
            // With no mesh at all this stub still gives a unit cube, unlike Unity, where a
            // MeshCollider without a mesh has no shape.
            Bounds local = mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
            return WorldBounds(transform, local.center, local.extents);
        }
    }
}
