// Engine stand-in: UnityEngine.UI.ContentSizeFitter. With horizontalFit PreferredSize it sets its
// width to the preferred width of the HorizontalLayoutGroup beside it, in that group's layout pass.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            PreferredSize
        }

        [SerializeField]
        FitMode m_HorizontalFit;

        public FitMode horizontalFit
        {
            get { return m_HorizontalFit; }
            set { m_HorizontalFit = value; }
        }

        public void SetLayoutHorizontal()
        {
            RectTransform rect = (RectTransform)transform;
            if (m_HorizontalFit == FitMode.PreferredSize)
                rect.sizeDelta = new Vector2(GetComponent<HorizontalLayoutGroup>().preferredWidth, rect.sizeDelta.y);
        }
    }
}
