// Engine stand-in: UnityEngine.CanvasGroup. Under a group that is not interactable no Selectable is;
// under one that does not block raycasts no touch lands (see Selectable and Taps).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        [SerializeField]
        bool m_BlocksRaycasts = true;

        [SerializeField]
        bool m_IgnoreParentGroups;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        public bool ignoreParentGroups
        {
            get { return m_IgnoreParentGroups; }
            set { m_IgnoreParentGroups = value; }
        }
    }
}
