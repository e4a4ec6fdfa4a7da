/*
 * Shows the respawn countdown and a crystal price on the game-over screen, and lets the player pay
 * SOFT currency to respawn early. Each frame the remaining time is DieTime minus the current time,
 * clamped at zero for display.
 */
using System;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.GameOver
{
    public class GameOverUIConroller : UIController
    {
        public Text _TimerText;
        public Text _crystalText;
        public GameObject _crystalImage;

        public const string timerFormat = "Respanw in: {0}";

        private TimeSpan TimeLasts
        {
            get { return GameOverManager.Instance.DieTime - TimeManager.CurrentDateTime; }
        }

        public void Update()
        {
            UpdateTimer(TimeLasts);
        }

        public void UpdateTimer(TimeSpan span)
        {
            float seconds = Mathf.Max(0, (float) span.TotalSeconds);
            if (seconds == 0)
            {
                // With no time left the timer text is blanked instead of showing zeros.
                _TimerText.text = string.Empty;
            }
            else
            {
                // TimeSpan.ToString gives hh:mm:ss plus a fraction, so splitting on '.' drops the
                // fraction: 00:01:59.4 shows as 00:01:59.
                _TimerText.text = string.Format(timerFormat, span.ToString().Split('.')[0]);
            }
            // Example: 119.4 seconds left shows 59.
            _crystalText.text = ((int) (seconds / 2)).ToString();
        }

        public void RespawnNow()
         {
             // Example: 100 seconds left costs (int)(100 / 2.5) = 40 SOFT; with less than that in
             // the wallet, nothing happens.
             var cost = (int) (TimeLasts.TotalSeconds / 2.5);
             
            if (Wallet.GetCurrency("SOFT") >= cost)
            {
                Wallet.Spend("SOFT", cost);
                GameOverManager.Instance.Respawn();
            }
        }
    }
}
