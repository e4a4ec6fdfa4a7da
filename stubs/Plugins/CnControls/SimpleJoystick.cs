// Stand-in for the on-screen controls library's SimpleJoystick: a drag from the point a touch pressed
// drives the virtual axes HorizontalAxisName and VerticalAxisName (-1..1, full at MovementRange pixels,
// only along JoystickMoveAxis); release sets them back to 0 and, with HideOnRelease, hides the
// joystick's images until the next touch. A touch lasts at least one frame: a release in the frame of
// its press is seen a frame later.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public float MovementRange = 50f;
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";
        public bool HideOnRelease;
        public ControlMovementDirection JoystickMoveAxis = ControlMovementDirection.Both;
        public Image JoystickBase;
        public Image Stick;

        private VirtualAxis _horizontalAxis;
        private VirtualAxis _verticalAxis;
        private Vector2 _pressPosition;
        private int _pressFrame = -1;

        private void OnEnable()
        {
            _horizontalAxis = new VirtualAxis(HorizontalAxisName);
            _verticalAxis = new VirtualAxis(VerticalAxisName);
            CnInputManager.RegisterVirtualAxis(_horizontalAxis);
            CnInputManager.RegisterVirtualAxis(_verticalAxis);
            if (HideOnRelease)
                SetGraphicsVisible(false);
        }

        private void OnDisable()
        {
            CnInputManager.UnregisterVirtualAxis(_horizontalAxis);
            CnInputManager.UnregisterVirtualAxis(_verticalAxis);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _pressFrame = Time.frameCount;
            _pressPosition = eventData.position;
            SetAxes(_pressFrame, Vector2.zero);
            SetGraphicsVisible(true);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 offset = eventData.position - _pressPosition;
            if ((JoystickMoveAxis & ControlMovementDirection.Horizontal) == 0)
                offset.x = 0f;
            if ((JoystickMoveAxis & ControlMovementDirection.Vertical) == 0)
                offset.y = 0f;
            offset = Vector2.ClampMagnitude(offset, MovementRange);
            SetAxes(Time.frameCount, offset / MovementRange);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            SetAxes(Mathf.Max(Time.frameCount, _pressFrame + 1), Vector2.zero);
            if (HideOnRelease)
                SetGraphicsVisible(false);
        }

        private void SetAxes(int frame, Vector2 value)
        {
            _horizontalAxis.Set(frame, value.x);
            _verticalAxis.Set(frame, value.y);
        }

        private void SetGraphicsVisible(bool visible)
        {
            if (JoystickBase != null)
                JoystickBase.enabled = visible;
            if (Stick != null)
                Stick.enabled = visible;
        }
    }
}
