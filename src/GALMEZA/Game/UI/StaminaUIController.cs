/*
 * Shows the player's stamina bar and flashes a tint when a stamina draw fails. While enabled it
 * listens to PlayerStaminaManager and PlayerStats events. Percentage updates set the fill and
 * stamp the time. Each player update shows the panel only within cooldownTime of the last stamp,
 * and a failed draw starts a single flash coroutine.
 */
using System.Collections;
using GALMEZA.Patterns;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.UI
{
    public class StaminaUIController : MonoBehaviour
    {
        [SerializeField]
        private Image _fillImage;

        [SerializeField]
        private GameObject _panel;

        public Image tintImage;

        private IEnumerator _drowFailIndication;
        private Color _tintColorBeforeFail;
        /// <summary>
        /// (1,0,0,1) + (0,0,0,1) halved gives (0.5, 0, 0, 1), an opaque dark red.
        /// </summary>
        public Color _lowColor = (Color.red + Color.black) / 2f;
        /// <summary>
        /// Starting at float.MinValue keeps the panel hidden until the first stamina update.
        /// </summary>
        private float timer = float.MinValue;
        private float cooldownTime = 3;

        public void UpdatePercents(float value)
        {
            timer = Time.time;
            if (_fillImage)
            {
                _fillImage.fillAmount = value;
            }
        }

        public void OnEnable()
        {
            PlayerStats.OnPlayerUpdate += PlayerUpdate;
            PlayerStaminaManager.OnStaminaPercentsChange += UpdatePercents;
            PlayerStaminaManager.OnStaminaDrowFailed += StartDrowFailIndication;
        }

        public void OnDisable()
        {
            PlayerStats.OnPlayerUpdate -= PlayerUpdate;
            PlayerStaminaManager.OnStaminaPercentsChange -= UpdatePercents;
            PlayerStaminaManager.OnStaminaDrowFailed -= StartDrowFailIndication;
            // A flash stopped midway would leave the dark tint, so the saved color is put back.
            if (_drowFailIndication != null)
            {
                StopCoroutine(_drowFailIndication);
                if (tintImage)
                {
                    tintImage.color = _tintColorBeforeFail;
                }
                _drowFailIndication = null;
            }
        }

        private void StartDrowFailIndication()
        {
            if (!tintImage)
            {
                return;
            }
            // A second failure during a flash is ignored rather than restarting it.
            if (_drowFailIndication == null)
            {
                _drowFailIndication = DrowFailIndication();
                StartCoroutine(_drowFailIndication);
            }
        }

        private IEnumerator DrowFailIndication()
        {
            var temp = tintImage.color;
            _tintColorBeforeFail = temp;
            tintImage.color = _lowColor;
            // Waits for Patterns.Base.ColorFade, given the saved color and 1f, before clearing the
            // handle so a new flash can start.
            yield return Patterns.Base.ColorFade(tintImage, temp, 1f);
            _drowFailIndication = null;
        }

        public void PlayerUpdate()
        {
            // Example: after an update at 10 s, the panel stays on until 13 s.
            if (Time.time > timer + cooldownTime)
            {
                _panel.SetActive(false);
            }
            else
            {
                _panel.SetActive(true);
            }
        }
    }
}
