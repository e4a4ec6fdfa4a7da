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

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }
}
