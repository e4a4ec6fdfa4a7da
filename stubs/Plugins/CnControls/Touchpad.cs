// Stand-in for the on-screen controls library's Touchpad: a screen area whose drags drive the virtual
// axes HorizontalAxisName and VerticalAxisName with the finger's movement in pixels in that frame;
// in a frame without movement they read 0.
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public class Touchpad : MonoBehaviour, IDragHandler
    {
        public string HorizontalAxisName = "Mouse X";
        public string VerticalAxisName = "Mouse Y";

        private VirtualAxis _horizontalAxis;
        private VirtualAxis _verticalAxis;

        private void OnEnable()
        {
            _horizontalAxis = new VirtualAxis(HorizontalAxisName);
            _verticalAxis = new VirtualAxis(VerticalAxisName);
            CnInputManager.RegisterVirtualAxis(_horizontalAxis);
            CnInputManager.RegisterVirtualAxis(_verticalAxis);
        }

        private void OnDisable()
        {
            CnInputManager.UnregisterVirtualAxis(_horizontalAxis);
            CnInputManager.UnregisterVirtualAxis(_verticalAxis);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Move(_horizontalAxis, eventData.delta.x);
            Move(_verticalAxis, eventData.delta.y);
        }

        // adds the movement to what this frame moved already; the next frame is still unless moved again
        private static void Move(VirtualAxis axis, float delta)
        {
            int frame = Time.frameCount;
            axis.Set(frame, axis.SetIn(frame) + delta);
            axis.Set(frame + 1, 0f);
        }
    }
}
