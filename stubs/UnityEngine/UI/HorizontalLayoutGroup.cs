// Engine stand-in: UnityEngine.UI.HorizontalLayoutGroup. Its layout pass runs at the end of each frame
// (where the canvas would rebuild its layout): the active children stand side by side from the left
// edge of its rect, each as wide as its own rect; a ContentSizeFitter beside it is applied first.
using System.Linq;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : LayoutGroup
    {
        float m_PreferredWidth;

        public float preferredWidth
        {
            get { return m_PreferredWidth; }
        }

        RectTransform[] Children()
        {
            return transform.Cast<Transform>().OfType<RectTransform>().Where(c => c.gameObject.activeSelf).ToArray();
        }

        public override void CalculateLayoutInputHorizontal()
        {
            m_PreferredWidth = Children().Sum(c => c.rect.width);
        }

        public override void CalculateLayoutInputVertical()
        {
        }

        public override void SetLayoutHorizontal()
        {
            float x = ((RectTransform)transform).rect.xMin;
            foreach (RectTransform child in Children())
            {
                float width = child.rect.width;
                child.localPosition = new Vector3(x + width * child.pivot.x, child.localPosition.y, child.localPosition.z);
                x += width;
            }
        }

        public override void SetLayoutVertical()
        {
        }

        void LateUpdate()
        {
            CalculateLayoutInputHorizontal();
            ContentSizeFitter fitter = GetComponent<ContentSizeFitter>();
            if (fitter)
                fitter.SetLayoutHorizontal();
            SetLayoutHorizontal();
        }
    }
}
