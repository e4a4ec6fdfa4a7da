using GALMEZA.CrossPromo.UI;
using GALMEZA.Plugins.Advertise.Common;
using GALMEZA.Portable.CrossPromo;
using GALMEZA.Services.DailyBonus;
using GALMEZA.Services.PlayServices.UI;
using LocalizationHelpers;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // "MenuScene", loaded from the first scene's base bundle: Play, the player's gender and name, the language.
    public static class MenuScene
    {
        public const string Name = "MenuScene";

        public static void Build()
        {
            Transform canvas = Widgets.Panel("MenuCanvas");

            MainMenuUIController menu = Objects.Make<MainMenuUIController>("MainMenu", canvas);
            AdvertiseCaller advertise = menu.gameObject.AddComponent<AdvertiseCaller>()
                .Set("_avalible", new[] { AdvertiseTypes.INTERSTITIAL });
            menu.Set("_advertise", advertise);
            Localized(Widgets.Button("Play", menu, "Play", menu.Play));

            GenderChooseUIContoller gender = Objects.Make<GenderChooseUIContoller>("GenderChoose", canvas);
            gender.Panel = Widgets.Panel("Panel", gender).gameObject;
            Localized(Widgets.Button("Male", gender.Panel.transform, "Male", () => gender.SetGender((int)Gender.Male)));
            Localized(Widgets.Button("Female", gender.Panel.transform, "Female", () => gender.SetGender((int)Gender.Female)));

            PlayerNameManager playerName = Objects.Make<PlayerNameManager>("PlayerName", canvas);
            playerName.InputField = Widgets.Input("Name", playerName);
            playerName.InputField.onEndEdit.AddListener(_ => playerName.Check(playerName.InputField));

            LocalizationUIController language = Objects.Make<LocalizationUIController>("Language", canvas);
            Dropdown cultures = Widgets.Dropdown("Dropdown", language, "en-GB", "ja-JP", "ko", "th-TH", "zh-CN");
            language.Set("dd", cultures);
            cultures.onValueChanged.AddListener(_ => language.SetLocale(cultures));

            BuildServices(canvas);
        }

        // the widget's label kept in the chosen language: its text is its key in the category "Game."
        static T Localized<T>(T widget) where T : Component
        {
            Text label = widget.GetComponentInChildren<Text>();
            label.gameObject.AddComponent<LocalizationText>().Set("_label", label).Set("_localizationKey", label.text).Set("_localizationCategory", "Game.");
            return widget;
        }

        // Google Play sign-in, avatar and connection state, the cloud restore dialog, the no-ads
        // offer, a web link, the cross-promo banners (the promo view and the banner from the banner
        // manager's config) and the daily bonus check.
        static void BuildServices(Transform canvas)
        {
            Objects.Make<PlayServicesConnectUIController>("PlayServicesConnect", canvas);
            GPConnectionIndicator indicator = Objects.Make<GPConnectionIndicator>("Connection", canvas);
            indicator.iconPanel = Widgets.Panel("IconPanel", indicator).gameObject;
            indicator.icon = Objects.Make<Image>("Icon", indicator.iconPanel.transform);
            Objects.Make<GooglePlayUIController>("Avatar", canvas).image = Objects.Make<Image>("Image", canvas);
            GooglePlayConnectionListener state = Objects.Make<GooglePlayConnectionListener>("PlayState", canvas);
            state.Set("_text", Widgets.Label("Text", state));
            Objects.Make<SocialPanelUIController>("Social", canvas)._tipAnimator = Objects.Make<Animator>("Tip", canvas);
            Objects.Make<CloudLoaderUIController>("CloudLoader", canvas);
            Localized(Widgets.Button("NoAds", canvas, "Remove ads")).gameObject.AddComponent<NoAdsUIDisabler>();
            Button site = Localized(Widgets.Button("Site", canvas, "More games"));
            OpenURLCaller link = site.gameObject.AddComponent<OpenURLCaller>().Set("url", "https://play.google.com/store");
            site.onClick.AddListener(link.OnClick);

            Objects.Make<BannerManager>("BannerManager", canvas);
            // the banner from the manager's config, shown once it is fetched
            BannerUIController menuBanner = Objects.Make<BannerUIController>("Banner", canvas);
            Button close = Widgets.Button("CloseButton", menuBanner, "X", menuBanner.CloseBanner);
            menuBanner.Set("_image", Widgets.Button("BannerButton", menuBanner, "", menuBanner.BannerButton).GetComponent<Image>())
                .Set("_closeButton", close.gameObject);
            BannerCaller promo = Objects.Make<BannerCaller>("Promo", canvas);
            BannerView view = Objects.Make<BannerView>("PromoView", promo);
            Transform banner = Widgets.Panel("PromoBanner", view);
            view.Set("_bannerCanvas", banner.gameObject)
                .Set("_bannerImage", Widgets.Button("PromoClick", banner, "", view.Click).GetComponent<Image>());
            Widgets.Button("PromoClose", banner, "X", view.Close);
            promo._attachedView = view;
            promo.ShowOnStart = true;

            Objects.Make<DailyBonusController>("DailyBonusCheck", canvas);
        }
    }
}
