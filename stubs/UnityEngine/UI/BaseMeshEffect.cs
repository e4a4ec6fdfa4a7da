// Engine stand-in: UnityEngine.UI.BaseMeshEffect, a component that changes the mesh of the graphic
// beside it. No mesh is built here, so ModifyMesh runs only when something calls it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        Graphic m_Graphic;

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null)
                    m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
