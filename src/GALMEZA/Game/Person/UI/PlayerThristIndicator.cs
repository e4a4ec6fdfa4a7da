/*
 * Feeds thirst changes into the base indicator: while enabled, each PlayerStats thirst event
 * redraws the bar, and player start asks PlayerStats to push current values.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Reusable;


namespace GALMEZA.Game.Person.UI
{
    public class PlayerThristIndicator : PlayerBaseIndicator
    {
        private void OnEnable()
        {
            PlayerStats.OnPlayerStart += OnPlayerStart;
            PlayerStats.OnThirstChange += UpdateBar;
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= OnPlayerStart;
            PlayerStats.OnThirstChange -= UpdateBar;
        }
    }
}
