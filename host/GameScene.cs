using System.Collections.Generic;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.Shop.UI;
using GALMEZA.Game.UI.RateUs;
using GALMEZA.Portable.UI.Modules;
using GALMEZA.Reusable.Scriptable.Powerups;
using GALMEZA.Game.Person;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Host
{
    // "GameScene", loaded from the first scene's base bundle: the scene's Zenject context, the saves and
    // the game database, the player, and the game UI with its pause menu and settings.
    public static class GameScene
    {
        public const string Name = "GameScene";

        public static void Build()
        {
            GameObject context = Objects.Make("SceneContext");
            GameSceneInstaller game = context.AddComponent<GameSceneInstaller>().Set("_installSave", true);
            QuestInstaller quests = context.AddComponent<QuestInstaller>().Set("_loadUIScene", false);
            context.AddComponent<SceneContext>().Installers = new MonoInstallerBase[] { game, quests };

            Objects.Make<SaveController>("SaveController");
            Objects.Make<DataBaseManager>("DataBaseManager");
            Objects.Make<PlayerStats>("Player");

            Transform canvas = Widgets.Panel("GameCanvas");
            GameUIManager ui = canvas.gameObject.AddComponent<GameUIManager>();

            GameCanvasUIController hud = Objects.Make<GameCanvasUIController>("Hud", canvas);
            hud.UIControllers = new UIController[0];
            hud.Hud = hud.gameObject;
            hud.UserControlls = Objects.Make<PlayerControllsUIController>("PlayerControlls", hud);
            hud.UserControlls.AutoAttackToggle = Widgets.Toggle("AutoAttack", hud.UserControlls, "Auto attack");
            Widgets.Button("Pause", hud, "Pause", hud.OpenPause);

            PauseUIController pause = Objects.Make<PauseUIController>("Pause", canvas);
            Widgets.Button("Resume", pause, "Resume", pause.Play);
            Widgets.Button("Settings", pause, "Settings", pause.OpenSettings);
            Widgets.Button("Exit", pause, "Exit", pause.Exit);

            SettingsUIController settings = Objects.Make<SettingsUIController>("Settings", canvas);
            Toggle sound = Widgets.Toggle("Sound", settings, "Sound");
            Slider sensitivity = Widgets.Slider("Sensitivity", settings);
            Slider graphics = Widgets.Slider("Graphics", settings, 1f, 3f);
            graphics.wholeNumbers = true;
            settings.Set("soundToggle", sound).Set("sensitivitySlider", sensitivity).Set("graphicsQualitySlider", graphics);
            sound.onValueChanged.AddListener(_ => settings.SetSound(sound));
            sensitivity.onValueChanged.AddListener(_ => settings.SetSensitivity(sensitivity));
            graphics.onValueChanged.AddListener(_ => settings.SetGraphicLevel(graphics));
            Widgets.Button("Defaults", settings, "Defaults", settings.SetDefaults);
            Widgets.Button("Back", settings, "Back", settings.Play);

            ui.UIControllers = new UIController[] { hud, pause, settings };

            BuildServices(canvas, hud);
        }

        // The premium account and the daily experience bonus, the rate-us manager, the admin panel and
        // its tools, and the shop's coin tab as far as the store with its sale countdown.
        static void BuildServices(Transform canvas, GameCanvasUIController hud)
        {
            GameObject.Find("Player").AddComponent<PlayerLevelManager>();
            PremiumAccountEffect premium = ScriptableObject.CreateInstance<PremiumAccountEffect>();
            premium.ExperiencePercents = 0.5f;
            Objects.Make<PremiumAccountEffectController>("PremiumAccount").Set("_effect", premium);
            ExperienceBonusEffect bonus = ScriptableObject.CreateInstance<ExperienceBonusEffect>();
            bonus.TotalExperience = 100f;
            bonus.ExperiencePercents = 0.5f;
            Objects.Make<DailyExperienceController>("DailyExperience").Set("_effect", bonus);
            Objects.Make<RateUsManager>("RateUs");

            AdminPanelUIContoller admin = Objects.Make<AdminPanelUIContoller>("Admin", canvas);
            Objects.Make<GameAdminManager>("AdminManager").Set("_uiController", admin);
            Widgets.Button("OpenAdmin", hud, "Admin", admin.Enable);
            Widgets.Button("SignIn", admin, "Google Play", admin.Connect);
            Widgets.Button("Accounts", admin, "Accounts", admin.LoadAvalible);
            Widgets.Button("Friends", admin, "Friends", admin.OpenGoogleSocial);
            Widgets.Button("ConnectShop", admin, "Billing", admin.ConnectShop);
            GameAdminUIController game = Objects.Make<GameAdminUIController>("GameAdmin", admin);
            admin.UIControllers = new UIController[] { game };
            Toggle fog = Widgets.Toggle("Fog", game, "Fog");
            fog.onValueChanged.AddListener(_ => game.SetFog(fog));
            Toggle immortal = Widgets.Toggle("Immortal", game, "Immortal");
            immortal.onValueChanged.AddListener(_ => game.SetImmortal(immortal));
            Slider frameRate = Widgets.Slider("FrameRate", game, 5f, 60f);
            frameRate.onValueChanged.AddListener(_ => game.SetTargetFrameRate(frameRate));
            InventoryAdminUIController items = Objects.Make<InventoryAdminUIController>("ItemAdmin", admin);
            items.Name = Widgets.Input("ItemName", items);
            items.Count = Widgets.Input("ItemCount", items);
            Widgets.Button("Give", items, "Give", items.Add);
            TimeAdminUIController time = Objects.Make<TimeAdminUIController>("TimeAdmin", admin);
            time.Count = Widgets.Input("Minutes", time);
            Widgets.Button("AddTime", time, "Add minutes", time.Add);
            CraftAdminUIController craft = Objects.Make<CraftAdminUIController>("CraftAdmin", admin);
            craft.togle = Widgets.Toggle("CraftTest", craft, "Craft test mode");
            craft.togle.onValueChanged.AddListener(_ => craft.Press(craft.togle));
            LocalNotificationUIController notifications = Objects.Make<LocalNotificationUIController>("NotificationAdmin", admin);
            Widgets.Button("Notify", notifications, "Notify in 10 s", notifications.LocalNotify);
            Widgets.Button("ClearNotifications", notifications, "Clear notifications", notifications.ClearAll);
            GPUSpawnerUIContoller spawning = Objects.Make<GPUSpawnerUIContoller>("SpawnerAdmin", admin);
            spawning._spawndedCount = Widgets.Label("Spawned", spawning);
            spawning._dropDown = Widgets.Dropdown("Primitive", spawning);
            spawning._dropDown.onValueChanged.AddListener(_ => spawning.SetPrimitive(spawning._dropDown));
            Slider count = Widgets.Slider("SpawnCount", spawning, 0f, 100f);
            count.wholeNumbers = true;
            count.onValueChanged.AddListener(_ => spawning.SetCount(count));
            Widgets.Button("Spawn", spawning, "Spawn", spawning.ApplyButton);
            GPUSpawner spawner = Objects.Make<GPUSpawner>("Spawner");
            spawner._UiContoller = spawning;
            spawner._spawnZone = Objects.Make<GameZone>("SpawnZone");
            spawner._possiblePrefabs = new[] { Engine.BuildAsset(() => new GameObject("Crate")), Engine.BuildAsset(() => new GameObject("Barrel")) };

            // the shop's coin tab (the shop menu itself is the shop's part)
            ShopMenuUIController shop = Objects.Make<ShopMenuUIController>("ShopMenu", canvas);
            shop.Set("_rootTransform", Widgets.Panel("Slots", shop));
            shop.GroupPrefab = Engine.BuildAsset(() => Objects.Make("Group", null, typeof(RectTransform)));
            shop._slotPrefab = Engine.BuildAsset(() =>
            {
                SimpleUISlot slot = Objects.Make<SimpleUISlot>("ShopSlot");
                slot.Set("SlotText", Widgets.Label("Name", slot));
                slot._button = Widgets.Button("Buy", slot, "Buy");
                slot._button.onClick.AddPersistentListener(slot, "Click");
                slot.Modules = new List<SimpleUIModule> { slot.gameObject.AddComponent<ConfirmationUIModule>(),
                    slot.gameObject.AddComponent<DescriptionUIModule>(), slot.gameObject.AddComponent<ShopPriceUIModule>() };
                return slot.gameObject;
            });
            Widgets.Button("CoinsTab", shop, "Coins", () => shop.CreateSlots((int)ShopMenuUIController.ShopTabType.Coins));
            ShopSaleUIController sale = Objects.Make<ShopSaleUIController>("Sale", shop);
            sale.Set("_timerText", Widgets.Label("Timer", sale)).Set("_percentsText", Widgets.Label("Percents", sale));
            sale.gameObject.AddComponent<ShopSaleManager>()._uiController = sale;
        }
    }
}
