// Engine stand-in: UnityEngine.EventSystems.ExecuteEvents, which delivers an event to the enabled
// handler components of an object, or of the first object up its parents that has one.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Unlike Unity's ExecuteEvents, this stub has no Execute or ExecuteHierarchy, and no functors
    /// for scroll, select, deselect, move, update-selected, submit, cancel or
    /// initialize-potential-drag events. Here an event reaches its handlers only through the
    /// internal Handlers and Invoke.
    /// </summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        static readonly EventFunction<IPointerEnterHandler> s_PointerEnterHandler = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IPointerExitHandler> s_PointerExitHandler = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IPointerDownHandler> s_PointerDownHandler = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IPointerUpHandler> s_PointerUpHandler = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IPointerClickHandler> s_PointerClickHandler = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IBeginDragHandler> s_BeginDragHandler = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IDragHandler> s_DragHandler = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IEndDragHandler> s_EndDragHandler = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));
        static readonly EventFunction<IDropHandler> s_DropHandler = (h, d) => h.OnDrop(ValidateEventData<PointerEventData>(d));

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return s_PointerEnterHandler; } }
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return s_PointerExitHandler; } }
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return s_PointerDownHandler; } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return s_PointerUpHandler; } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return s_PointerClickHandler; } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return s_BeginDragHandler; } }
        public static EventFunction<IDragHandler> dragHandler { get { return s_DragHandler; } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return s_EndDragHandler; } }
        public static EventFunction<IDropHandler> dropHandler { get { return s_DropHandler; } }

        public static T ValidateEventData<T>(BaseEventData data) where T : class
        {
            T typed = data as T;
            if (typed == null)
                throw new ArgumentException("Invalid type: " + (data == null ? "null" : data.GetType().ToString()) + " passed to event expecting " + typeof(T));
            return typed;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return Handlers<T>(go).Count > 0;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (root == null)
                return null;
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject))
                    return t.gameObject;
            }
            return null;
        }

        // the components of go that take events of type T: behaviours only while active and enabled
        internal static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            List<T> list = new List<T>();
            if (go == null || !go.activeInHierarchy)
                return list;
            foreach (IEventSystemHandler handler in go.GetComponents<IEventSystemHandler>())
            {
                if (!(handler is T))
                    continue;
                Behaviour behaviour = handler as Behaviour;
                if (behaviour != null && !behaviour.isActiveAndEnabled)
                    continue;
                list.Add((T)handler);
            }
            return list;
        }

        // a handler that throws is logged and the event goes on to the next one
        internal static void Invoke<T>(T handler, BaseEventData eventData, EventFunction<T> functor)
        {
            try
            {
                functor(handler, eventData);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
