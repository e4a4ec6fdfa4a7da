// Engine stand-in: UnityEngine.UI.ScrollRect, a view that a drag scrolls: the content moves with the
// finger along the allowed axes and, unless the movement is unrestricted, stays covering the view.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Unity's MovementType also has Clamped, after Elastic, so the numbers of these two match
        /// Unity's.
        /// </summary>
        public enum MovementType
        {
            Unrestricted,
            Elastic
        }

        [SerializeField]
        RectTransform m_Content;

        [SerializeField]
        bool m_Horizontal = true;

        [SerializeField]
        bool m_Vertical = true;

        [SerializeField]
        MovementType m_MovementType = MovementType.Elastic;

        [SerializeField]
        RectTransform m_Viewport;

        Vector2 m_PointerStartLocalCursor;
        Vector2 m_ContentStartPosition;
        bool m_Dragging;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            // Unity's ScrollRect maps the press with
            // RectTransformUtility.ScreenPointToLocalPointInRectangle and the event's press
            // camera; reading the screen point as a world point, as here, agrees only where world
            // and screen coordinates match, as on an overlay canvas.
            m_PointerStartLocalCursor = viewRect.InverseTransformPoint(eventData.position);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            Vector2 cursor = viewRect.InverseTransformPoint(eventData.position);
            Vector2 position = m_ContentStartPosition + (cursor - m_PointerStartLocalCursor);
            // Elastic here holds the content at the view's edge during the drag, as Unity's
            // Clamped does; Unity's Elastic lets the drag overshoot with growing resistance and
            // springs back afterwards, and this stub has no spring, inertia or release velocity.
            position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Dragging = false;
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal)
                position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical)
                position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition)
                m_Content.anchoredPosition = position;
        }

        // how far the content, moved by delta, must shift back so that it covers the view
        Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted)
                return offset;
            Vector2 viewMin, viewMax, contentMin, contentMax;
            GetBounds(out viewMin, out viewMax, out contentMin, out contentMax);
            if (m_Horizontal)
            {
                float min = contentMin.x + delta.x;
                float max = contentMax.x + delta.x;
                if (min > viewMin.x)
                    offset.x = viewMin.x - min;
                else if (max < viewMax.x)
                    offset.x = viewMax.x - max;
            }
            if (m_Vertical)
            {
                float min = contentMin.y + delta.y;
                float max = contentMax.y + delta.y;
                if (min > viewMin.y)
                    offset.y = viewMin.y - min;
                else if (max < viewMax.y)
                    offset.y = viewMax.y - max;
            }
            return offset;
        }

        // the view's rect and the content's, in the view's space; content smaller than the view
        // counts as the view's size, grown around the content's pivot
        void GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 contentMin, out Vector2 contentMax)
        {
            RectTransform view = viewRect;
            Rect r = view.rect;
            viewMin = r.min;
            viewMax = r.max;
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            contentMin = new Vector2(float.MaxValue, float.MaxValue);
            contentMax = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 corner in corners)
            {
                Vector2 p = view.InverseTransformPoint(corner);
                contentMin = Vector2.Min(contentMin, p);
                contentMax = Vector2.Max(contentMax, p);
            }
            Vector2 excess = (viewMax - viewMin) - (contentMax - contentMin);
            Vector2 pivot = m_Content.pivot;
            if (excess.x > 0f)
            {
                contentMin.x -= excess.x * pivot.x;
                contentMax.x += excess.x * (1f - pivot.x);
            }
            if (excess.y > 0f)
            {
                contentMin.y -= excess.y * pivot.y;
                contentMax.y += excess.y * (1f - pivot.y);
            }
        }
    }
}
