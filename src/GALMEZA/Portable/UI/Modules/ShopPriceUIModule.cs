/*
 * Shows a price text and a coin image for a slot; Clear empties and hides both.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Portable;

namespace GALMEZA.Portable.UI.Modules
{

    public class ShopPriceUIModule : SimpleUIModule
    {
        [Header("Price")]
        public Text Price;
        public Image CoinsImage;



        public void SetActiveCoinsImage(bool state)
        {
            if (CoinsImage)
            {
                CoinsImage.enabled = state;
            }
        }

        public void SetPrice(string text)
        {
            if (Price)
            {
                // The text is enabled only when non-empty, so an empty or null price hides it.
                // Each reference is optional and skipped when unassigned.
                Price.enabled = !string.IsNullOrEmpty(text);
                Price.text = text;
            }
        }

        public override void Clear()
        {
            base.Clear();
            SetPrice(string.Empty);
            SetActiveCoinsImage(false);
        }
    }
}
