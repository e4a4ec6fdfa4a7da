// Engine stand-in: UnityEngine.UI.Image, a sprite on the UI with its fill settings.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        /// <summary>
        /// Unity's Image.Type also has Sliced and Tiled, so Filled is 1 in this stub but 3 in
        /// Unity.
        /// </summary>
        public enum Type
        {
            Simple,
            Filled
        }

        [SerializeField]
        Sprite m_Sprite;

        [SerializeField]
        Type m_Type = Type.Simple;

        [SerializeField]
        float m_FillAmount = 1f;

        [SerializeField]
        int m_FillOrigin;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (ReferenceEquals(m_Sprite, value))
                    return;
                m_Sprite = value;
                SetVerticesDirty();
            }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set { m_FillOrigin = value; }
        }
    }
}
