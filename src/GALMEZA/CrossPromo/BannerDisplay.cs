/*
 * Picks and shows a cross-promotion banner. GetRandomBanner keeps the banners from Config that are
 * active, have a positive Percent, were recorded as loaded by the BannerLoader and have an image
 * in BannersCache, then draws one weighted by Percent. Show fetches the cached sprite and passes
 * it, with the click and close callbacks, to the BannerView set by SetView, then raises
 * OnBannerShowed. Config and the view must both be set first.
 */
using System;
using System.Collections.Generic;
using GALMEZA.CrossPromo.UI;
using UnityEngine;

namespace GALMEZA.CrossPromo
{
    public class BannerDisplay
    {
        private readonly BannerLoader _bannerLoader;
        private BannerView _view;

        public Action<BannerInfo> OnBannerShowed;
        
        public BannerDisplay(BannerLoader bannerLoader)
        { 
            _bannerLoader = bannerLoader;
        }

        public void SetView(BannerView view)
        {
            _view = view;
        }
        /// <summary>
        /// Throws NullReferenceException while Config is null.
        /// </summary>
        private List<BannerInfo> Banners => Config.Banners;
        public BannersConfig Config { get; set; }
        
        public BannerInfo GetRandomBanner()
        {
            var bannerBalance = new List<WeightPair<BannerInfo>>();

            foreach (var bannerData in Banners)
            {
                if (CanShowBanner(bannerData))
                {
                    // For example, banners A (Percent 30) and B (Percent 0), both cached, leave
                    // only A as a candidate, because IsBannerActive needs a Percent above zero.
                    bannerBalance.Add(bannerData, bannerData.Percent);
                }
            }
            bannerBalance.SortByWeights();

            var banner = bannerBalance.PeekRandomKey();

            return banner;
        }

        public bool CanShowBanner(BannerInfo bannerData)
        {
            return IsBannerActive(bannerData) && IsBannerLoaded(bannerData) && IsBannerCached(bannerData);
        }
        
        private bool IsBannerActive(BannerInfo bannerData)
        {
            return bannerData.Active && bannerData.Percent > 0;
        }
        
        private bool IsBannerLoaded(BannerInfo bannerData)
        {
            return _bannerLoader.IsBannerLoaded(bannerData.Banner_ID);
        }
        
        private bool IsBannerCached(BannerInfo bannerData)
        {
            return BannersCache.IsImageCached(bannerData.Banner_ID);
        }
        
        public bool IsBannerInfoInvalid(BannerInfo banner)
        {
            return banner == null || string.IsNullOrEmpty(banner.Banner_ID);
        }

        public bool ShowRandom(Action<BannerInfo> clickCallback, Action<BannerInfo> closeCallback)
        {
            return Show(GetRandomBanner(), clickCallback, closeCallback);
        }
        
        public bool Show(BannerInfo banner, Action<BannerInfo> clickCallback, Action<BannerInfo> closeCallback)
        {
            // Rejects a null pick or one with an empty Banner_ID, returning false so the caller
            // can tell that nothing was shown.
            if (IsBannerInfoInvalid(banner))
            {
                return false;
            }
            
            // Returns false when the image is not in the cache, and the view is then left
            // untouched.
            var canShow = BannersCache.GetSprite(banner.Banner_ID, out var sprite);

            if (canShow)
            {
                Show(sprite, banner, clickCallback, closeCallback);
            }

            return canShow ;
        }

        public void Show(Sprite sprite, BannerInfo banner, Action<BannerInfo> clickCallback, Action<BannerInfo> closeCallback)
        {
            // Without a view, only a warning is logged and OnBannerShowed is not raised.
            if (!_view)
            {
                Debug.LogWarning("[BannerDisplay] Cant Show(); Initialize View First!");
                return;
            }
            
            _view.Show(sprite, banner)
                .OnClick(clickCallback)
                .OnClose(closeCallback);

            OnBannerShowed?.Invoke(banner);
        }

    }
}
