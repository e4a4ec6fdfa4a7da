/*
 * Draws an outline behind UI text by copying the mesh eight times, once for each offset in the
 * four diagonal and four straight directions around the glyphs. ModifyMesh pulls the graphic's
 * triangle stream, ModifyVertices runs ApplyShadow once per offset, and the stream is written
 * back. The copies share the text's geometry and differ only in position and colour. Each property
 * setter marks the graphic's vertices dirty so the mesh is rebuilt with the new settings.
 */
namespace UnityEngine.UI
{
    using System.Collections.Generic;

    [AddComponentMenu("UI/Effects/Nicer Outline")]
    public class NicerOutline : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        //Uses the Alpha of the text itself when overlapping.
        [SerializeField]
        private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null)
                {
                    graphic.SetVerticesDirty();
                }
            }
        }

        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                // Each axis is clamped to -600..600 before the equality check, so an out-of-range
                // value that clamps to the current distance causes no rebuild.
                if (value.x > 600)
                    value.x = 600;
                if (value.x < -600)
                    value.x = -600;
                if (value.y > 600)
                    value.y = 600;
                if (value.y < -600)
                    value.y = -600;

                if (m_EffectDistance == value)
                    return;

                m_EffectDistance = value;

                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set
            {
                m_UseGraphicAlpha = value;
                if (graphic != null)
                {
                    graphic.SetVerticesDirty();
                }
            }
        }

        /// <summary>
        /// Copies every vertex in [start, end) to the end of the list, then turns the vertex at its
        /// original index into the shifted, recoloured outline copy. The outline therefore sits
        /// before the vertices it was taken from and is drawn beneath them.
        /// </summary>
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            //Update capacity
            var neededCpacity = verts.Count * 2;
            if (verts.Capacity < neededCpacity)
                verts.Capacity = neededCpacity;

            for (int i = start; i < end; ++i)
            {
                UIVertex vt = verts[i];
                verts.Add(vt);

                Vector3 v = vt.position;
                v.x += x;
                v.y += y;
                vt.position = v;
                var newColor = color;
                if (m_UseGraphicAlpha)
                    newColor.a = (byte) ((newColor.a * verts[i].color.a) / 255);
                vt.color = newColor;
                verts[i] = vt;
            }
        }

        public override void ModifyMesh(VertexHelper vertexHelper)
        {
            if (!IsActive())
                return;

            var verts = new List<UIVertex>();
            vertexHelper.GetUIVertexStream(verts);

            ModifyVertices(verts);

            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(verts);
        }

        public void ModifyVertices(List<UIVertex> verts)
        {
            if (!IsActive())
                return;

            var text = GetComponent<Text>();
            float fontScale = 1;
            // With best fit the offset shrinks with the chosen font size. A used size of 20 with a
            // maximum of 41 gives 20/40 = 0.5, which turns a distance of (1,-1) into (0.5,-0.5).
            if (text && text.resizeTextForBestFit)
                fontScale = (float) text.cachedTextGenerator.fontSizeUsedForBestFit / (text.resizeTextMaxSize - 1);

            var x = effectDistance.x * fontScale;
            var y = effectDistance.y * fontScale;

            var start = 0;
            var end = verts.Count;

            // Each pass works on the block appended by the previous pass, and that block always
            // holds the untouched originals. For N text vertices, the first pass leaves N outline
            // vertices followed by N originals. The second pass turns those originals into the
            // next outline and appends them again. After eight passes the list holds 9N vertices,
            // with the originals last so the text draws on top.
            ApplyShadow(verts, effectColor, start, verts.Count, x, y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, -y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, -y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, x, 0);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, -x, 0);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, y);
            start = end;
            end = verts.Count;
            ApplyShadow(verts, effectColor, start, verts.Count, 0, -y);
        }
    }
}
