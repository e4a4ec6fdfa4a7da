// Engine stand-in: UnityEngine.Renderer and the renderers the game holds (MeshRenderer,
// LineRenderer, TrailRenderer). Nothing is drawn; a renderer keeps its materials, as Unity does:
// reading material/materials gives the renderer its own copies the first time.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        [SerializeField]
        Material[] m_Materials = new Material[0];
        readonly HashSet<Material> m_Owned = new HashSet<Material>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                    return null;
                m_Materials[0] = Own(m_Materials[0]);
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                    m_Materials[i] = Own(m_Materials[i]);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        // the world box of what it draws: its mesh's bounds, else a point at its position
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter != null && filter.sharedMesh != null)
                {
                    Bounds local = filter.sharedMesh.bounds;
                    return Collider.WorldBounds(transform, local.center, local.extents);
                }
                // A renderer with no MeshFilter, as LineRenderer and TrailRenderer always are
                // here, gets a zero-size box at its position, while in Unity their bounds enclose
                // the line's points or the trail.
                return new Bounds(transform.position, Vector3.zero);
            }
        }

        Material Own(Material shared)
        {
            if (shared == null || m_Owned.Contains(shared))
                return shared;
            Material copy = new Material(shared);
            copy.name = shared.name + " (Instance)";
            m_Owned.Add(copy);
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField]
        Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, Mathf.Max(0, value)); }
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++)
                m_Positions[i] = positions[i];
        }
    }

    /// <summary>
    /// Records no trail as its object moves, unlike Unity's TrailRenderer, which keeps its recent
    /// positions for a set time.
    /// </summary>
    public sealed class TrailRenderer : Renderer
    {
    }
}
