/*
 * Draws the player's level bar from a float whose integer part is the level and whose fractional
 * part is the progress into it. While enabled it listens for player start and level progress
 * events, and OnEnable asks PlayerLevelManager to push the current value if the manager exists.
 */
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable;
using GALMEZA.Reusable.Scriptable.Powerups;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Person.Level.UI
{
    public class PLayerLevelUIController : MonoBehaviour
    {
        [SerializeField]
        private Image _fillImage;
        [SerializeField]
        private Image _bonusImage;
        [SerializeField]
        private Text _levelText;

        public const string LEVEL_LOCALIZATION_KEY = "LVL";

        public const string LEVEL_FORMAT = "{0} LVL";

        private void OnEnable()
        {
            PlayerStats.OnPlayerStart += PlayerStart;
            PlayerLevelManager.OnLevelProgress += UpdateValue;

            if(PlayerLevelManager.Instance)
            {
                PlayerLevelManager.Instance.UpdateUI();
            }
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= PlayerStart;
            PlayerLevelManager.OnLevelProgress -= UpdateValue;
        }

        public void PlayerStart()
        {
            PlayerLevelManager.Instance.UpdateUI();
        }
        /// <summary>
        /// An active experience bonus draws a second fill from the projected level. With value 3.4
        /// and projected 3.7, the bonus fill is 0 + 0.7 = 0.7; with projected 4.2 it is 1 + 0.2,
        /// which Image clamps to full. The text shows the whole level, e.g. "3 LVL", and the main
        /// fill shows the fraction.
        /// </summary>
        public void UpdateValue(float value)
        {
            if (_bonusImage)
            {
                var bonusEffect = GameEffectsManager.Instance.GetEffect(x => x as ExperienceBonusEffect) as ExperienceBonusEffect;
                if(bonusEffect != null)
                {
                    var last = PlayerLevelManager.Instance.GetLevel(PlayerLevelManager.Instance.Experience + bonusEffect.LastExperience);
                    if (_bonusImage)
                    {
                        _bonusImage.fillAmount = (int)last - (int)value + last % 1;
                    }
                }
                else
                {
                    _bonusImage.fillAmount = 0f;
                }
            }

            if (_levelText)
            {
                _levelText.text = string.Format(LEVEL_FORMAT, (int)value);
            }

            if (_fillImage)
            {
                _fillImage.fillAmount = value % 1;
            }
        }
    }
}
