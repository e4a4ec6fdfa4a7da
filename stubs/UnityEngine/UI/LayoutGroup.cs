// Engine stand-in: UnityEngine.UI.LayoutGroup, the base of a component that places its children.
// Nothing is drawn, so no layout pass calls the layout methods; a subclass may call them itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        protected DrivenRectTransformTracker m_Tracker;

        public abstract void CalculateLayoutInputHorizontal();

        public abstract void CalculateLayoutInputVertical();

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();
    }
}
