// Engine stand-in: UnityEngine.Mesh and MeshFilter. A mesh here is a name and its local bounds
// (no vertices: nothing is drawn).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        [SerializeField]
        Bounds m_Bounds;

        public Mesh()
        {
            name = "";
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField]
        Mesh m_Mesh;
        Mesh m_OwnMesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        // As in Unity, the first read gives this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && !ReferenceEquals(m_Mesh, m_OwnMesh))
                {
                    m_OwnMesh = new Mesh { name = m_Mesh.name + " Instance", bounds = m_Mesh.bounds };
                    m_Mesh = m_OwnMesh;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_OwnMesh = value;
            }
        }
    }
}
