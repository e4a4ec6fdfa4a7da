/*
 * UI mesh effect that tints a graphic with a vertical gradient. ModifyMesh pulls the vertex stream
 * and hands it to ModifyVertices. That method finds the lowest and highest y and multiplies each
 * vertex colour by a blend from bottomColor to topColor chosen by height. The mesh is then rebuilt
 * from the tinted list.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class Gradient : BaseMeshEffect
    {
        [SerializeField]
        private Color topColor = Color.white; //Gradient Up Color

        [SerializeField]
        private Color bottomColor = Color.black; //Gradient Down Color

        [SerializeField]
        private float Center = 1;

        #region BaseVertexEffect
        public override void ModifyMesh(VertexHelper vertexHelper)
        {
            if (!this.IsActive())
            {
                return;
            }

            List<UIVertex> list = new List<UIVertex>();

            vertexHelper.GetUIVertexStream(list);
            ModifyVertices(list);

            // The list from GetUIVertexStream already holds three vertices per triangle, so it is
            // re-added as a triangle stream after clearing.
            vertexHelper.Clear();
            vertexHelper.AddUIVertexTriangleStream(list);
        }

        public void ModifyVertices(List<UIVertex> vertexList)
        {
            if (!this.IsActive())
            {
                return;
            }

            int count = vertexList.Count;
            if (count == 0)
            {
                return;
            }

            float bottomY = vertexList[0].position.y;
            float topY = vertexList[0].position.y;

            for (int i = 1; i < count; i++)
            {
                float y = vertexList[i].position.y;
                if (y > topY)
                {
                    topY = y;
                }
                else if (y < bottomY)
                {
                    bottomY = y;
                }
            }

            float uiElementHeight = topY - bottomY;

            for (int i = 0; i < count; ++i)
            {
                UIVertex uiVertex = vertexList[i];
                // t = (y - bottomY * Center) / height, and Color.Lerp clamps it. With Center 1,
                // bottom 0 and top 100, a vertex at 50 gets the halfway colour. Multiplying keeps
                // the vertex's own colour as the base.
                uiVertex.color *= Color.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY*Center) / uiElementHeight);
                vertexList[i] = uiVertex;
            }
        }
        #endregion
    }
}
