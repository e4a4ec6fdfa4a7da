/*
 * Sets up a PromoDirector on Start, starts loading promo banners, and relays the director's load,
 * show and close callbacks through static events so listeners need no instance. Show runs a
 * coroutine that waits until banners have loaded before the director shows one in the given view.
 */
using System;
using System.Collections;
using GALMEZA.CrossPromo.UI;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.CrossPromo
{
    public class BannerController : AutoSingletonMonoBehaviour<BannerController>{
        public static event Action<bool> OnBannerShow;
        public static event Action<bool> OnBannerLoad;
        public static event Action OnBannerClosed;

        public const bool TEST_MODE = false;

        private const string LOCAL_CONFIG_PATH = @"Configs\CrossPromo\" + "TestBannerConfig";

        // The statistics server's address; the start's server setting replaces it.
        public static string StatisticsIP = @"203.0.113.1";
        public static int StatisticsPort = 8090;

        private PromoDirector _promoDirector;

        private void Start()
        {
            // This must run before LoadPromo so that the director exists and its handlers are
            // subscribed before any load result arrives.
            Initialize();
            _promoDirector.LoadPromo();
        }

        public void Show(BannerView view)
        {
            Portable.StaticCoroutine.DoCoroutine(WaitForShow(view));
        }

        private void Initialize()
        {
            var referenceIP    = StatisticsIP;
            var referencePort  = StatisticsPort;
            var referenceSocket = new JsonCollection(referenceIP, referencePort);

            var rebornIP   = @"203.0.113.2";
            var rebornPort = 8090;
            var rebornSocket = new JsonCollection(rebornIP, rebornPort);

            // The director gets the test flag, the remote config address, the local config path
            // and both endpoints; the local path joins to Configs\CrossPromo\TestBannerConfig.
            _promoDirector = new PromoDirector(TEST_MODE, "http://203.0.113.3/CrossPromo/ClansConfig", LOCAL_CONFIG_PATH, referenceSocket, rebornSocket);


            _promoDirector.SubscribeOnLoad(OnLoadHandler);
            _promoDirector.SubscribeOnClose(OnCloseHandler);
            _promoDirector.SubscribeOnShow(OnShowHandler);
        }

        IEnumerator WaitForShow(BannerView view)
        {
            // Polls once per frame; if loading never completes, the coroutine keeps waiting and
            // nothing is shown.
            while (!_promoDirector.BannersLoaded)
            {
                yield return null; //waiting...
            }
            _promoDirector.ShowBanner(view);
        }

        private void OnShowHandler(bool isSuccess)
        {
            OnBannerShow?.Invoke(isSuccess);
        }

        private void OnLoadHandler(bool isLoad)
        {
            OnBannerLoad?.Invoke(isLoad);
        }

        private void OnCloseHandler()
        {
            OnBannerClosed?.Invoke();
        }
    }
}
