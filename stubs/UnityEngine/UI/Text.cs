// Engine stand-in: UnityEngine.UI.Text, a label: its string and font settings (what the host prints).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_Text = string.Empty;

        [SerializeField]
        Font m_Font;

        [SerializeField]
        int m_FontSize = 14;

        [SerializeField]
        TextAnchor m_Alignment = TextAnchor.UpperLeft;

        [SerializeField]
        bool m_BestFit;

        [SerializeField]
        int m_MaxSize = 40;

        TextGenerator m_Generator;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v)
                    return;
                m_Text = v;
                SetVerticesDirty();
            }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { m_BestFit = value; }
        }

        public int resizeTextMaxSize
        {
            get { return m_MaxSize; }
            set { m_MaxSize = value; }
        }

        // No glyphs are measured: with best fit the text is taken to fit at its largest allowed size.
        public TextGenerator cachedTextGenerator
        {
            get
            {
                if (m_Generator == null)
                    m_Generator = new TextGenerator();
                // Unity reports the size its last text generation actually used, which can fall
                // below resizeTextMaxSize, so a label Unity would shrink reads larger here.
                m_Generator.fontSizeUsedForBestFit = m_BestFit ? m_MaxSize : m_FontSize;
                return m_Generator;
            }
        }
    }
}
