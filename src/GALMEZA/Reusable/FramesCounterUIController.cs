/*
 * Writes the frame rate of the counter for targetRate into a Text as "FPS n" each time that
 * counter reports a change.
 */
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Reusable
{
    [RequireComponent(typeof (Text))]
    public class FramesCounterUIController : MonoBehaviour
    {
        public const string DISPLAY_FORMAT = "FPS {0}";

        public Text display;
        public float targetRate = 0.3f;

        private void OnEnable()
        {
            FramesCounterManager.Instance.GetCouner(targetRate).OnChange += UpdateUI;
        }

        private void OnDisable()
        {
            // Unsubscribing relies on GetCouner returning the same counter, so targetRate must not
            // change while the component is enabled.
            FramesCounterManager.Instance.GetCouner(targetRate).OnChange -= UpdateUI;
        }

        public void UpdateUI(int fps)
        {
            display.text = string.Format(DISPLAY_FORMAT, fps);
        }
    }
}
