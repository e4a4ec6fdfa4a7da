/*
 * Switches a group of sale visuals together. The ribbon, notice, price line and three texts all
 * follow one state flag, and the texts receive the given strings.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Portable;

namespace GALMEZA.Portable.UI.Modules
{

    public class ShopSaleUIModule : SimpleUIModule
    {
        public GameObject _saleRibbon;
        public GameObject _saleNotify;
        public Text _saleNotifyText;
        public GameObject _salePriceLine;
        public Text _salePriceText;
        public Text _oldPriceText;

        public void SetSale(bool state, string salePercents = null, string salePrice = null, string oldPrice = null)
        {
            // Only the ribbon is optional. The notice, price line and three texts are used without
            // a check and must be assigned.
            if (_saleRibbon)
            {
                _saleRibbon.SetActive(state);
            }

            _saleNotify.SetActive(state);
            _salePriceLine.SetActive(state);

            _saleNotifyText.enabled = state;
            _oldPriceText.enabled = state;
            _salePriceText.enabled = state;

            // SetSale(false), as called by Clear, leaves the strings null, which empties all three
            // texts.
            _saleNotifyText.text = salePercents;
            _oldPriceText.text = oldPrice;
            _salePriceText.text = salePrice;
        }

        public override void Clear()
        {
            SetSale(false);
            base.Clear();
        }
    }
}
