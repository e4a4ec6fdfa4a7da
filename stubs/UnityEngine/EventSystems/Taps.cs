// Engine stand-in: the player's touches. The host (and the tests) deliver taps, held presses, drags
// and typed text to named objects here; the events go out as a touch on the device sends them.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class Taps
    {
        static readonly Dictionary<GameObject, PointerEventData> s_Held = new Dictionary<GameObject, PointerEventData>();

        static Taps()
        {
            Engine.ResetHooks += s_Held.Clear;
        }

        /// <summary>Touches target and lifts: pointer down, up and click. False if nothing took it.</summary>
        public static bool Tap(GameObject target)
        {
            if (!Reachable(target))
                return false;
            PointerEventData data = NewPointer(target);
            int ran = Down(data, target);
            ran += Up(data, target);
            return ran > 0;
        }

        /// <summary>Lifts the finger held on target since Hold (pointer up only).</summary>
        public static bool Release(GameObject target)
        {
            PointerEventData data;
            if (target == null || !s_Held.TryGetValue(target, out data))
                return false;
            s_Held.Remove(target);
            return Up(data, target) > 0;
        }

        /// <summary>
        /// Touches target at from, drags to to and lifts there over dropOn (target if none given):
        /// pointer down, begin-drag (at from), drag (to to), pointer up, drop, end-drag.
        /// </summary>
        public static bool Drag(GameObject target, Vector2 from, Vector2 to, GameObject dropOn = null)
        {
            if (!Reachable(target))
                return false;
            GameObject over = dropOn == null ? target : Reachable(dropOn) ? dropOn : null;
            PointerEventData data = NewPointer(target);
            int ran = DragTo(data, target, from, to);
            ran += Up(data, over);
            return ran > 0;
        }

        /// <summary>Touches target at from and drags to to, the finger staying down there until Release.</summary>
        public static bool Hold(GameObject target, Vector2 from, Vector2 to)
        {
            if (!Reachable(target))
                return false;
            PointerEventData data = NewPointer(target);
            int ran = DragTo(data, target, from, to);
            data.eligibleForClick = false;
            s_Held[target] = data;
            return ran > 0;
        }

        // pointer down at from, begin-drag, drag to to
        static int DragTo(PointerEventData data, GameObject target, Vector2 from, Vector2 to)
        {
            data.position = from;
            int ran = Down(data, target);
            if (data.pointerDrag != null)
            {
                ran += Send(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
                if (data.pointerPress != data.pointerDrag)
                {
                    ran += Send(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                }
                data.delta = to - from;
                data.position = to;
                ran += Send(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
            data.position = to;
            return ran;
        }

        /// <summary>Types text into the input field of target: its text becomes text, then editing ends.</summary>
        public static bool Type(GameObject target, string text)
        {
            if (!Reachable(target))
                return false;
            InputField field = target.GetComponentInParent<InputField>();
            if (field == null || !field.IsActive() || !field.IsInteractable())
                return false;
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }

        // ---- the touch ----

        static PointerEventData NewPointer(GameObject target)
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.pointerId = 0;
            data.button = PointerEventData.InputButton.Left;
            RectTransform rect = target.transform as RectTransform;
            data.position = rect != null ? (Vector2)rect.TransformPoint(rect.rect.center) : (Vector2)target.transform.position;
            return data;
        }

        static int Down(PointerEventData data, GameObject over)
        {
            int ran = 0;
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.pressPosition = data.position;
            data.clickCount = 1;
            data.pointerEnter = over;
            for (Transform t = over.transform; t != null; t = t.parent)
            {
                data.hovered.Add(t.gameObject);
                ran += Send(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
            GameObject pressed = SendUp(over, data, ExecuteEvents.pointerDownHandler, ref ran);
            if (pressed == null)
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            data.pointerPress = pressed;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            return ran;
        }

        // lifts the finger over the object over (null: over nothing)
        static int Up(PointerEventData data, GameObject over)
        {
            int ran = Send(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                ran += Send(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            else if (data.pointerDrag != null && data.dragging)
                SendUp(over, data, ExecuteEvents.dropHandler, ref ran);
            data.eligibleForClick = false;
            data.pointerPress = null;
            if (data.pointerDrag != null && data.dragging)
                ran += Send(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;
            foreach (GameObject hovered in data.hovered.ToArray())
                ran += Send(hovered, data, ExecuteEvents.pointerExitHandler);
            data.hovered.Clear();
            data.pointerEnter = null;
            return ran;
        }

        // a touch reaches an active object unless a canvas group above it lets touches through
        static bool Reachable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
                return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                        return false;
                    if (group.ignoreParentGroups)
                        return true;
                }
            }
            return true;
        }

        // sends to go's handlers; counts those that act (a Selectable that is not interactable does not)
        static int Send<T>(GameObject go, PointerEventData data, ExecuteEvents.EventFunction<T> functor) where T : IEventSystemHandler
        {
            int counted = 0;
            foreach (T handler in ExecuteEvents.Handlers<T>(go))
            {
                Selectable selectable = (object)handler as Selectable;
                if (selectable == null || selectable.IsInteractable())
                    counted++;
                ExecuteEvents.Invoke(handler, data, functor);
            }
            return counted;
        }

        static GameObject SendUp<T>(GameObject root, PointerEventData data, ExecuteEvents.EventFunction<T> functor, ref int ran) where T : IEventSystemHandler
        {
            if (root == null)
                return null;
            for (Transform t = root.transform; t != null; t = t.parent)
            {
                if (ExecuteEvents.CanHandleEvent<T>(t.gameObject))
                {
                    ran += Send(t.gameObject, data, functor);
                    return t.gameObject;
                }
            }
            return null;
        }
    }
}
