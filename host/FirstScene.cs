/*
 * Builds the first scene's objects: a licence check, the managers kept across loads, and a canvas
 * holding the save-slot chooser, the data-update panel, the bundle retry and the privacy policy.
 * It then adds two loaders, a ProjectManager that is handed every controller and loader, and last
 * the services object. The bundle controller and both loaders all get the same
 * UpdateDataUIController, so they report through one set of title, message, size and progress
 * widgets.
 */
using GALMEZA.Billing.Verification;
using GALMEZA.CrossPromo;
using GALMEZA.Localization;
using GALMEZA.Localization.Helpers;
using GALMEZA.Plugins.AndroidNative.Push;
using GALMEZA.Plugins.Advertise.Appodeal;
using GALMEZA.Services.Analytics;
using GALMEZA.Services.Billings;
using GALMEZA.Services.Cloud;
using GALMEZA.Services.PlayServices;
using GALMEZA.StoreSale;
using GALMEZA.Reusable.SceneLoader;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // "FirstScene", the first scene of the build: the licence check, the slot choice, the balance and
    // bundle download with its progress panel, the privacy policy, and the services kept across scenes.
    public static class FirstScene
    {
        public const string Name = "FirstScene";
        /// <summary>
        /// This is the number of slot buttons the chooser gets. Slot ids run from 1 to Slots, so 3
        /// gives Slot1, Slot2 and Slot3.
        /// </summary>
        public const int Slots = 3;

        public static void Build()
        {
            Objects.Make<ApplicationLicence>("ApplicationLicence");
            // kept across scene loads: the menu and the game load scenes through its SceneLoader
            GameObject managers = Objects.Make("Managers", null, typeof(SceneLoader), typeof(GlobalGameManager));
            // Only the ServerManager is flagged DontDestroy here. The scene loader and game
            // manager share its object.
            managers.AddComponent<ServerManager>().DontDestroy = true;
            Objects.Make("LocalizationManager", null, typeof(LocalizationManager), typeof(LocalizationLogger));
            Objects.Make<AppodealAdvertiseManager>("Advertisement");

            Transform canvas = Widgets.Panel("Canvas");

            ServerChooseUIController servers = Objects.Make<ServerChooseUIController>("ServerChoose", canvas);
            Widgets.Label("Title", servers, "Choose a save slot");
            var slots = new GameButton[Slots];
            for (int i = 0; i < Slots; i++)
            {
                // The id is copied on each pass so each click lambda keeps its own number. With i
                // + 1 inside the lambda instead, every button would call SelectServer(4) once the
                // loop ends at i = 3.
                int id = i + 1;
                Button button = Widgets.Button("Slot" + id, servers, "Slot " + id, () => servers.SelectServer(id));
                slots[i] = button.gameObject.AddComponent<GameButtonTint>().Set("Button", button);
            }
            servers.gameObject.AddComponent<GameButtonGroup>();
            servers.GameButtons = slots;
            Widgets.Button("Connect", servers, "Connect", servers.Connect);

            UpdateDataUIController update = Objects.Make<UpdateDataUIController>("UpdateData", canvas);
            update.Set("_titleText", Widgets.Label("Title", update))
                .Set("_messageText", Widgets.Label("Message", update))
                .Set("_sizeText", Widgets.Label("Size", update))
                .Set("_progresSlider", Widgets.Slider("Progress", update));
            update.playOfflinePanel = Widgets.Label("PlayOffline", update, "Play offline").gameObject;
            update.playOfflinePanel.SetActive(false);

            BundleManagerUIController bundles = Objects.Make<BundleManagerUIController>("BundleManager", canvas);
            bundles.UiController = update;
            bundles.retryButton = Widgets.Button("Retry", bundles, "Retry", bundles.Retry);

            PrivacyPolicyUIController privacy = Objects.Make<PrivacyPolicyUIController>("PrivacyPolicy", canvas);
            Widgets.Label("Text", privacy, "Privacy Policy");
            privacy.ReadToggle = Widgets.Toggle("Read", privacy, "I have read the Privacy Policy");
            // No action is passed to this button here; it is only given to the privacy controller
            // as CloseButton.
            privacy.CloseButton = Widgets.Button("Close", privacy, "Accept");
            // hidden in the scene: its Start runs when ProjectManager first shows it
            privacy.gameObject.SetActive(false);

            GameObject loaders = Objects.Make("Loaders");
            // Both loaders live on one Loaders object, and only the bundle loader's DontDestroy is
            // set below.
            BalanceLoader balance = loaders.AddComponent<BalanceLoader>().Set("_uiController", update);
            BundlesLoader bundle = loaders.AddComponent<BundlesLoader>().Set("_uiController", update);
            // kept across scene loads: the island scenes the game streams in wait for it
            bundle.DontDestroy = true;

            // The ProjectManager is made after everything it receives: the slot chooser, the
            // privacy panel, both loaders and the bundle controller. That way each field can be
            // assigned at once.
            ProjectManager manager = Objects.Make<ProjectManager>("ProjectManager");
            manager._controller1 = servers;
            manager._privacyController = privacy;
            manager._loader1 = balance;
            manager._loader2 = bundle;
            manager._UiController = bundles;

            BuildServices();
        }

        // The services kept across scenes: time, analytics, sign-in, cloud saves, billing, ads, store sale, push,
        // cross-promo banners.
        static void BuildServices()
        {
            // All service components share this one object, and only TimeManager has DontDestroy
            // set here.
            GameObject services = Objects.Make("Services");
            services.AddComponent<TimeManager>().DontDestroy = true;
            services.AddComponent<AnalyticsService>();
            services.AddComponent<AnalyticsListener>();
            services.AddComponent<GoogleServicesManager>();
            services.AddComponent<CloudServicesManager>();
            services.AddComponent<CloudGameSavesLoader>();
            // The verifier is added inside the call and handed to the billing manager as its
            // verifier field.
            services.AddComponent<BillingManager>().Set("_verificator", services.AddComponent<BillingVerificator>());
            services.AddComponent<InAppListener>();
            services.AddComponent<StoreSaleController>();
            services.AddComponent<FirebasePushUpdater>();
            services.AddComponent<BannerController>();
            services.AddComponent<AdvertisePauseListener>();
            // the store's products, as the billing plugin's settings list them
            foreach (string product in new[] { "coins100", "no_ads", "InventorySlot", "PremiumAccount" })
                UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct(product));
        }
    }
}
