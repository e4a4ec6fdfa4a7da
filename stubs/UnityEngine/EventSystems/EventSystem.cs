// Engine stand-in: UnityEngine.EventSystems.EventSystem, the scene's event system: which one is
// current and which object is selected. Input itself comes from the host through Taps.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        GameObject m_CurrentSelected;

        static EventSystem()
        {
            Engine.ResetHooks += s_EventSystems.Clear;
        }

        // the first enabled event system
        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => !e.IsAlive);
                return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
            }
            set
            {
                if (s_EventSystems.Remove(value))
                    s_EventSystems.Insert(0, value);
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }
    }
}
