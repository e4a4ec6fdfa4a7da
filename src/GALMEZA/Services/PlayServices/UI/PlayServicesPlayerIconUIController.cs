/*
 * Shows the player's Google Play avatar on an Image, either at once if the icon is loaded or after
 * the small photo arrives. On enable it calls SetActive with the inverse of the connection state,
 * applies the current player and then listens for new player data.
 */
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Services.PlayServices.UI
{
    public class PlayServicesPlayerIconUIController : UIController
    {
        [SerializeField] Image _playerImage;

        private GooglePlayerTemplate _listenedTemplate;

        private void OnEnable()
        {
            SetActive(!GooglePlayConnection.Instance.IsConnected);
            ListenPlayer(GooglePlayManager.Instance.player);
            GooglePlayManager.OnPlayerDataRecived += ListenPlayer;
        }

        private void OnDisable()
        {
            GooglePlayManager.OnPlayerDataRecived -= ListenPlayer;
            StopListeningPhoto();
        }

        void ListenPlayer(GooglePlayerTemplate googlePlayerTemplate)
        {
            if (!_playerImage)
            {
                return;
            }

            if (googlePlayerTemplate != null)
            {
                if (googlePlayerTemplate.icon != null)
                {
                    _playerImage.sprite = GooglePlayManager.Instance.player.icon.ToSprite();
                    _playerImage.enabled = true;
                }
                else
                {
                    StopListeningPhoto();
                    _listenedTemplate = googlePlayerTemplate;
                    _listenedTemplate.SmallPhotoLoaded += SetIcon;
                }
            }
        }

        void SetIcon(Texture2D icon)
        {
            // A null texture leaves the handler subscribed for a later load; the first real
            // texture unsubscribes it.
            if (!icon)
            {
                return;
            }

            StopListeningPhoto();
            _playerImage.sprite = icon.ToSprite();
            _playerImage.enabled = true;
        }

        private void StopListeningPhoto()
        {
            if (_listenedTemplate != null)
            {
                _listenedTemplate.SmallPhotoLoaded -= SetIcon;
                _listenedTemplate = null;
            }
        }
    }
}
