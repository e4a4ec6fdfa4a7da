// Engine stand-in: UnityEngine.RectTransform, the layout rectangle of a UI object. The rectangle
// is kept as anchors, pivot, anchored position and size delta; rect is computed from the parent's.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y) - AnchorReference(); }
            set
            {
                Vector2 p = value + AnchorReference();
                localPosition = new Vector3(p.x, p.y, localPosition.z);
            }
        }

        Rect ParentRect()
        {
            RectTransform p = parent as RectTransform;
            return p != null ? p.rect : new Rect(0f, 0f, Screen.width, Screen.height);
        }

        // where the anchors put the pivot, in the parent's local space
        Vector2 AnchorReference()
        {
            Rect pr = ParentRect();
            Vector2 min = pr.min + Vector2.Scale(m_AnchorMin, pr.size);
            Vector2 max = pr.min + Vector2.Scale(m_AnchorMax, pr.size);
            return min + Vector2.Scale(max - min, m_Pivot);
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect();
                Vector2 size = Vector2.Scale(m_AnchorMax - m_AnchorMin, pr.size) + m_SizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            // A null array, or one with fewer than four elements, throws here, whereas Unity logs
            // an error and returns without filling anything.
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++)
                fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        internal override void CopyStateFrom(Transform src)
        {
            base.CopyStateFrom(src);
            RectTransform r = src as RectTransform;
            if (r == null)
                return;
            m_AnchorMin = r.m_AnchorMin;
            m_AnchorMax = r.m_AnchorMax;
            m_Pivot = r.m_Pivot;
            m_SizeDelta = r.m_SizeDelta;
        }
    }
}
