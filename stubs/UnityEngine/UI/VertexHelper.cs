// Engine stand-in: UnityEngine.UI.VertexHelper, a UI mesh being built: vertices and triangle indices.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        // one vertex per triangle corner, in triangle order
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices)
                stream.Add(m_Vertices[i]);
        }

        // verts holds whole triangles, three vertices each
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null)
                return;
            int start = m_Vertices.Count;
            m_Vertices.AddRange(verts);
            for (int i = 0; i < verts.Count; i++)
                m_Indices.Add(start + i);
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
