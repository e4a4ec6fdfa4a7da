/*
 * Popup for one cross-promo banner. Start hides the close button and waits until BannerManager has
 * a banner. Show then loads the image if needed, assigns it and reveals the close button. The
 * banner button opens the store link, and both buttons hide the popup through
 * UIController.SetActive.
 */
using GALMEZA.Patterns;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Portable.CrossPromo
{
    public class BannerUIController : UIController
    {
        [SerializeField] private UnityEngine.GameObject _closeButton;
        [SerializeField] private UnityEngine.UI.Image _image;

        private BannerConfig.Banner _activeBanner;

        private void Reset()
        {
            _image = GetComponentInChildren<Image>();
            // Editor-time wiring that expects a direct child named CloseButton; without one, Find
            // returns null and this line throws.
            _closeButton = transform.Find("CloseButton").gameObject;
        }

        public System.Collections.IEnumerator Start()
        {
            Init();
            // Polls every frame and keeps waiting for as long as no config has loaded. The second
            // GetBanner call makes a fresh random pick, so the banner shown may differ from the
            // one seen here.
            yield return new WaitUntil(() => BannerManager.Instance.GetBanner() != null);
            StartCoroutine(Show(BannerManager.Instance.GetBanner()));
        }

        private void Init()
        {
            if (_closeButton)
            {
                _closeButton.SetActive(false);
            }
        }

        private System.Collections.IEnumerator Show(BannerConfig.Banner banner)
        {
            _activeBanner = banner;

            if (banner == null)
            {
                yield break;
            }

            if (banner.BannerSprite == null)
            {
                // Yielding the nested enumerator waits for the download; if it fails, the sprite
                // stays null and the image below is cleared.
                yield return banner.LoadImage();
            }

            _image.sprite = banner.BannerSprite;

            if (_closeButton)
            {
                _closeButton.SetActive(true);
            }
        }

        public void ApplyBanner(BannerConfig.Banner banner)
        {
        }

        public void BannerButton()
        {
            if (_activeBanner != null)
            {
                Application.OpenURL(_activeBanner.StoreURL);
            }

            SetActive(false);
        }

        public void CloseBanner()
        {
            SetActive(false);
        }
    }
}
