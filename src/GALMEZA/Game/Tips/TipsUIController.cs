/*
 * Shows a GameTip in a panel, or hides the panel when given null. SetActive toggles the panel and
 * enables the optional background, border and text only when they are assigned.
 */
using GALMEZA.Localization;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;
using HeaderAttribute = UnityEngine.HeaderAttribute;

namespace GALMEZA.Game.Tips
{
    public class TipsUIController : UIController
    {
        [SerializeField] private GameObject _panel;

        [Header("Nullable")]
        [SerializeField] private Text _tipText;
        [Header("Nullable")]
        [SerializeField] private Image _background;
        [Header("Nullable")]
        [SerializeField] private Image _border;

        public void SetTip(GameTip msg)
        {
            if (msg == null)
            {
                SetActive(false);
            }
            else
            {
                SetActive(true);
                // An empty localized lookup falls back to the raw message, so untranslated tips
                // still show.
                _tipText.text = LocalizationManager.GetTip(msg.Message) == string.Empty ? msg.Message : LocalizationManager.GetTip(msg.Message);
                _tipText.color = Color.white;
            }
        }

        public override void SetActive(bool state = false)
        {
            _panel.SetActive(state);

            if (_background)
            {
                _background.enabled = state;
            }

            if (_border)
            {
                _border.enabled = state;
            }

            if (_tipText)
            {
                _tipText.enabled = state;
            }
        }
    }
}
