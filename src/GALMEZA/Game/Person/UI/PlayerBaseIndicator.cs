/*
 * Base class for the single-stat bars. UpdateBar redraws the fill and percentage text and flashes
 * the tint when the stat is low. OpenInventory opens the inventory menu with a usable food record
 * selected. Subclasses choose which PlayerStats event feeds UpdateBar.
 */
using UnityEngine;
using UnityEngine.UI;

using GALMEZA.Game.DataBase;


namespace GALMEZA.Game.Person.UI
{
    public class PlayerBaseIndicator: MonoBehaviour
    {
        [SerializeField]
        private Image _fillImage;
        [SerializeField]
        private Text _displayText;
        [SerializeField]
        private GraphicTint _graphicTint;

        /// <summary>
        /// When the component is reset in the editor, it wires the image, child text and tint found
        /// on this object.
        /// </summary>
        private void Reset()
        {
            _fillImage = GetComponent<Image>();
            _displayText = GetComponentInChildren<Text>();
            _graphicTint = GetComponent<GraphicTint>();
        }

        public void OnPlayerStart()
        {
            PlayerStats.Instance.UpdateUI();
        }

        public void UpdateBar(Reusable.RangedFloatValue value, bool isLow)
        {
            if (isLow && _graphicTint)
            {
                _graphicTint.Call();
            }

            if (_fillImage)
            {
                _fillImage.fillAmount = value.Percents;
            }

            if (_displayText)
            {
                // The percentage text is rounded, so 0.456 shows 46.
                _displayText.text = Mathf.Round(value.Percents * 100).ToString();
            }
        }

        public void CallInfo()
        {

        }

        /// <summary>
        /// Looks up an inventory record of consumable type with a count above zero; the method is
        /// virtual so subclasses can pick another item.
        /// </summary>
        public virtual InventoryRecord FindEatable()
        {
            return DataBaseManager.GameDataBase.GetRecord<InventoryRecord, InventoryRecord>(x => x.Id.ToItemType() == ItemTypes.Consumable && x.Count > 0);
        }

        public void OpenInventory()
        {
            var inventory = Game.UI.GameUIManager.Instance.SetActiveController<Game.UI.PlayerCanvasUIController>(true).SetActiveController<InventoryMenuUIController>(true)._InventoryUiController;
            var food = FindEatable();
            if(food != null)
            {
                inventory.SetActiveSlot(food);
            }
            else
            {
                Debug.Log("Not Found.");
            }
        }
    }
}
