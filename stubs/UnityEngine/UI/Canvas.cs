// Engine stand-in: UnityEngine.Canvas, the root or a nested sorting layer of a UI; its settings only.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        Camera m_Camera;

        [SerializeField]
        bool m_OverrideSorting;

        [SerializeField]
        int m_SortingOrder;

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }
}
