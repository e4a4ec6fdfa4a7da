/*
 * Shows the current boat's durability on a slider and the player's energy as text. OnEnable hides
 * the panel when the boat manager has no boat. Update refreshes both values every frame and skips
 * each one when its singleton is missing.
 */
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Boating.UI
{
    public class BoatDurabilityUIController : MonoBehaviour
    {
        public GameObject	panel;
        public Slider		slider;
        public Text _energyText;

        public const string ENERGY_TEXT_FOTMAT = "{0}/{1}";

        public void OnEnable()
        {
            if (!SingletonMonoBehaviour<BoatManager>.Instance) return;
            var boat = SingletonMonoBehaviour<BoatManager>.Instance.boatController;
            
            // Unity's implicit bool conversion hides the panel when the boat is missing or
            // destroyed.
            panel.SetActive(boat);
            if (boat)
            {
                slider.value = boat._durability.Percents;
            }
        }

        void Update()
        {
            if (SingletonMonoBehaviour<BoatManager>.Instance)
            {
                if (SingletonMonoBehaviour<BoatManager>.Instance.boatController)
                    slider.value = SingletonMonoBehaviour<BoatManager>.Instance.boatController._durability.Percents;
            }
            if (PlayerStats.Instance)
            {
                // Current energy is shown with no decimals and the maximum uses "####", so 37.6 of
                // 100 shows as 38/100 and a maximum of 0 prints as an empty string.
                _energyText.text = string.Format(ENERGY_TEXT_FOTMAT, PlayerStats.Instance.Energy.CurrentValue.ToString("0."), 
                    PlayerStats.Instance.Energy.MaxValue.ToString("####"));
            }
        }
    }
}
