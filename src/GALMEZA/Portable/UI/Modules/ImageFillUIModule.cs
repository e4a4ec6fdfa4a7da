/*
 * Drives a fill image's fill amount and tint, hiding the image whenever the amount is zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Portable.UI.Modules
{

    public class ImageFillUIModule : SimpleUIModule
    {
        [SerializeField]
        private Image FillImage;

        private void Reset()
        {
            // Expects a child named ImageFill holding an Image; Unity runs this when the component
            // is added or reset in the editor.
            FillImage = transform.Find("ImageFill").GetComponent<Image>();
        }


        public void SetFill(float fillAmount = 0)
        {
            if (!FillImage)
            {
                return;
            }
            // Only exactly 0 hides the image; 0.01 still shows a sliver. Clear passes 0 through
            // here.
            FillImage.enabled = (fillAmount != 0);
            FillImage.fillAmount = fillAmount;
        }

        public void SetFillColor(Color color)
        {
            if (FillImage)
            {
                FillImage.color = color;
            }
        }

        public override void Clear()
        {
            base.Clear();
            SetFill(0);
        }
    }

}
