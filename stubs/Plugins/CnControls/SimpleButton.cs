// Stand-in for the on-screen controls library's SimpleButton: an on-screen button that presses the
// virtual button ButtonName while a touch holds it. A touch lasts at least one frame: a release in the
// frame of its press is seen a frame later.
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public class SimpleButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string ButtonName = "Jump";

        private VirtualButton _virtualButton;
        private int _pressFrame = -1;

        private void OnEnable()
        {
            _virtualButton = new VirtualButton(ButtonName);
            CnInputManager.RegisterVirtualButton(_virtualButton);
        }

        private void OnDisable()
        {
            CnInputManager.UnregisterVirtualButton(_virtualButton);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _pressFrame = Time.frameCount;
            _virtualButton.Press(_pressFrame, eventData.position);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _virtualButton.Release(Mathf.Max(Time.frameCount, _pressFrame + 1), eventData.position);
        }
    }
}
