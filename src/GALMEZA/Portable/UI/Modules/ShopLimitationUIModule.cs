/*
 * Shows a limit panel, ribbon and count text for a non-negative count, and hides the panel and
 * ribbon for a negative one.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Portable;

namespace GALMEZA.Portable.UI.Modules
{

    public class ShopLimitationUIModule : SimpleUIModule
    {
        public GameObject _limitRibbon;
        public GameObject _limitPanel;
        public Text _limitCount;

        /// <summary>
        /// The default -1, used by Clear, hides both objects but still writes "-1" into the count
        /// text. A count of 0 shows them with "0".
        /// </summary>
        public void SetLimit(int lastCount = -1)
        {
            if (_limitPanel)
            {
                _limitPanel.SetActive(lastCount >= 0);
            }
            if (_limitCount)
            {
                _limitCount.text = lastCount.ToString();
            }
            if (_limitRibbon)
            {
                _limitRibbon.SetActive(lastCount >= 0);
            }
        }

        public override void Clear()
        {
            base.Clear();
            SetLimit();
        }
    }
}
