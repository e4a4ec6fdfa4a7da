/*
 * Updates four stat bars and their warning tints from percentages passed in; it subscribes to no
 * events itself. Each image must be assigned, since only the tints are null-checked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Person.UI
{
    public class PlayerStatsUIController : MonoBehaviour
    {
        [SerializeField]
        private Image _foodImage;
        [SerializeField]
        private GraphicTint _foodTint;

        [SerializeField]
        private Image _healthImage;
        [SerializeField]
        private GraphicTint _healthTint;

        [SerializeField]
        private Image _energyImage;
        [SerializeField]
        private GraphicTint _energyTint;

        [SerializeField]
        private Image _waterImage;
        [SerializeField]
        private GraphicTint _waterTint;

        public void OnPlayerStart()
        {
            PlayerStats.Instance.UpdateUI();
        }

        /// <summary>
        /// Flashes only when the stat is low and falling, because the new value is compared with
        /// the old fill before it is overwritten. With fill 0.2, a low value of 0.15 flashes but
        /// 0.25 does not. The other three update methods follow the same rule.
        /// </summary>
        public void UpdateHealth(float precents, bool isLow)
        {
            if (isLow && precents < _healthImage.fillAmount && _healthTint)
            {
                _healthTint.Call();
            }
            _healthImage.fillAmount = precents;
        }
        public void UpdateEnergy(float precents, bool isLow)
        {
            if (isLow && precents < _energyImage.fillAmount && _energyTint)
            {
                _energyTint.Call();
            }
            _energyImage.fillAmount = precents;
        }
        public void UpdateThirst(float precents, bool isLow)
        {
            if (isLow && precents < _waterImage.fillAmount && _waterTint)
            {
                _waterTint.Call();
            }
            _waterImage.fillAmount = precents;
        }
        public void UpdateHunger(float precents, bool isLow)
        {
            if (isLow && precents < _foodImage.fillAmount && _foodTint)
            {
                _foodTint.Call();
            }
            _foodImage.fillAmount = precents;
        }

        public void CallInfo()
        {

        }
    }
}
