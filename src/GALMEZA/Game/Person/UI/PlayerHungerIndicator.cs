/*
 * Feeds hunger changes into the base indicator: while enabled, each PlayerStats hunger event
 * redraws the bar, and player start asks PlayerStats to push current values.
 */
using GALMEZA.Reusable;

using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Person.UI
{
    public class PlayerHungerIndicator: PlayerBaseIndicator
    {
        private void OnEnable()
        {
            PlayerStats.OnPlayerStart += OnPlayerStart;
            PlayerStats.OnHungerChange += UpdateBar;
        }

        private void OnDisable()
        {
            PlayerStats.OnPlayerStart -= OnPlayerStart;
            PlayerStats.OnHungerChange -= UpdateBar;
        }
    }
}
