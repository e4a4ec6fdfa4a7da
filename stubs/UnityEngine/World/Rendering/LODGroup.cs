// Engine stand-in: UnityEngine.LOD and LODGroup, the levels of detail kept as set; RecalculateBounds
// measures the levels' renderers as Unity does (local reference point and largest size).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LOD
    {
        /// <summary>
        /// Unity's LOD also has fadeTransitionWidth and a constructor taking the height and
        /// renderers; this stub keeps only these two fields.
        /// </summary>
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
    }

    public sealed class LODGroup : Component
    {
        [SerializeField]
        LOD[] m_LODs = new LOD[0];
        [SerializeField]
        Vector3 m_LocalReferencePoint;
        [SerializeField]
        float m_Size = 1f;

        public void SetLODs(LOD[] lods)
        {
            m_LODs = (LOD[])lods.Clone();
        }

        public void RecalculateBounds()
        {
            bool any = false;
            Bounds all = new Bounds();
            foreach (LOD lod in m_LODs)
            {
                if (lod.renderers == null)
                    continue;
                foreach (Renderer r in lod.renderers)
                {
                    if (r == null)
                        continue;
                    if (any)
                        all.Encapsulate(r.bounds);
                    else
                        all = r.bounds;
                    any = true;
                }
            }
            if (!any)
                return;
            m_LocalReferencePoint = transform.InverseTransformPoint(all.center);
            Vector3 scale = transform.lossyScale;
            float largestScale = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            Vector3 s = all.size;
            float largest = Mathf.Max(s.x, Mathf.Max(s.y, s.z));
            m_Size = largestScale > 0f ? largest / largestScale : largest;
        }
    }
}
