/*
 * Feeds energy changes into the base indicator: while enabled, each PlayerStats energy event
 * redraws the bar, and player start asks PlayerStats to push current values.
 */
using GALMEZA.Reusable;

using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Person.UI
{
    public class PlayerEnergyIndicator: PlayerBaseIndicator
    {
        private void OnEnable()
        {
            PlayerStats.OnPlayerStart += OnPlayerStart;
            PlayerStats.OnEnergyChange += UpdateBar;
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= OnPlayerStart;
            PlayerStats.OnEnergyChange -= UpdateBar;
        }
    }
}
