using GALMEZA.Plugins.Advertise.Common;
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
            Widgets.Button("Play", menu, "Play", menu.Play);

            GenderChooseUIContoller gender = Objects.Make<GenderChooseUIContoller>("GenderChoose", canvas);
            gender.Panel = Widgets.Panel("Panel", gender).gameObject;
            Widgets.Button("Male", gender.Panel.transform, "Male", () => gender.SetGender((int)Gender.Male));
            Widgets.Button("Female", gender.Panel.transform, "Female", () => gender.SetGender((int)Gender.Female));

            PlayerNameManager playerName = Objects.Make<PlayerNameManager>("PlayerName", canvas);
            playerName.InputField = Widgets.Input("Name", playerName);
            playerName.InputField.onEndEdit.AddListener(_ => playerName.Check(playerName.InputField));

            LocalizationUIController language = Objects.Make<LocalizationUIController>("Language", canvas);
            Dropdown cultures = Widgets.Dropdown("Dropdown", language, "en-GB", "ja-JP", "ko", "th-TH", "zh-CN");
            language.Set("dd", cultures);
            cultures.onValueChanged.AddListener(_ => language.SetLocale(cultures));
        }
    }
}
