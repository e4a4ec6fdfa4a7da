/*
 * Renders one day's slot in the daily bonus window. Each setter returns the view itself, so a
 * caller can chain title, reward and received state in one expression. The title comes from the
 * DailyBonus localization category, and the icon is resolved from the reward's item name.
 */
using GALMEZA.Game.Shop;
using GALMEZA.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Services.DailyBonus.UI
{
    public class DailyBonusContentView : MonoBehaviour
    {
        [SerializeField] GameObject _recievedBG;
        [SerializeField] GameObject _recievedConfirmImage;
        [SerializeField] Text _costLabel;
        [SerializeField] Text _titleLabel;
        [SerializeField] Image _slotIcon;

        /// <summary>
        /// Reset runs when the component is added or reset in the editor, and the context menu
        /// entry reruns it. It takes the first Image and the first Text found on this object or its
        /// children.
        /// </summary>
        [ContextMenu("Init")]
        void Reset()
        {
            _slotIcon = GetComponentInChildren<Image>();
            _titleLabel = GetComponentInChildren<Text>();
        }

        public DailyBonusContentView SetState(bool isActive)
        {
            _recievedBG.SetActive(isActive);
            // The confirm image is optional, but _recievedBG has no such check and must be
            // assigned.
            if (_recievedConfirmImage != null)
            {
                _recievedConfirmImage.SetActive(isActive);    
            }
            return this;
        }
        
        public DailyBonusContentView SetBalance(ShopBalance balance)
        {
            // Both the label and the icon are optional and are skipped when unassigned.
            if (_costLabel)
            {
                _costLabel.text = balance.ItemCount.ToString();
            }

            if (_slotIcon)
            {
                _slotIcon.sprite = GALMEZA.Game.DataBase.DataBaseManager.ToSprite(balance.ItemName);
            }
            
            return this;
        }
        
        public DailyBonusContentView SetTitle(string localizationKey)
        {
            string result = LocalizationManager.GetValueWithinCategory("DailyBonus", localizationKey);
            _titleLabel.text = result;

            return this;
        }
    }
}
