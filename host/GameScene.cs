/*
 * Builds the game scene in a fixed order: a Zenject SceneContext with two installers, the save,
 * helper and database managers, world streaming, quick slots, and a player spawn whose prefab
 * BuildPlayer makes. Then a canvas's GameUIManager lists the Hud, pause and settings panels. The
 * Build helpers each add a part of the scene, and several grow ui.UIControllers by Append, so that
 * list must exist before they run, and its order follows theirs. List slots come either as prefabs
 * through SlotPrefab or in the scene through SceneSlot; each is a button wired to a SimpleUISlot
 * with its modules.
 */
using GALMEZA.Game.Craft.UI;
using GALMEZA.Game.Craft;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Enums;
using GALMEZA.Game.GameOver;
using GALMEZA.Game.HelperSystem;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Packs;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.Shop.UI;
using GALMEZA.Game.UI.RateUs;
using GALMEZA.Game.UI.Helper;
using GALMEZA.Game.UI.Quest;
using GALMEZA.Portable.UI.Modules;
using GALMEZA.Reusable.Scriptable.Powerups;
using System.Collections.Generic;
using System.Linq;
using System;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Person.Equip.UI;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.QuickSlots;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Tips;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using UnityEngine.UI;
using Zenject;

namespace Host
{
    // "GameScene", loaded from the first scene's base bundle: the scene's Zenject context, the saves and
    // the game database, the player's spawn with the player prefab, and the game UI with its pause menu and settings; the gameplay
    // (inventory, stats, equipment, quick slots, crafting) with its Hud buttons and player menu.
    public static partial class GameScene
    {
        /// <summary>
        /// This is also the scene that the wolf pack, the wolves and the savage record in their
        /// save handles.
        /// </summary>
        public const string Name = "GameScene";

        /// <summary>
        /// Managers come first, then the canvas and its three base panels. The helpers follow
        /// because they read the hud, canvas and ui set up here.
        /// </summary>
        public static void Build()
        {
            GameObject context = Objects.Make("SceneContext");
            GameSceneInstaller game = context.AddComponent<GameSceneInstaller>().Set("_installSave", true);
            QuestInstaller quests = context.AddComponent<QuestInstaller>().Set("_loadUIScene", true);
            // The installers are added before the context so its Installers array can name them.
            context.AddComponent<SceneContext>().Installers = new MonoInstallerBase[] { game, quests };

            Objects.Make<SaveController>("SaveController");
            // the tutorial helper before the settings' switch that reads it
            Objects.Make("HelperController", null, typeof(HelperEventListener), typeof(HelperController));
            Objects.Make<DataBaseManager>("DataBaseManager");
            Creatures.BuildStreaming();
            // the quick slots start before the player, whose start loads the game
            QuickSlotsManager quickSlots = Objects.Make<QuickSlotsManager>("QuickSlotsManager");
            // the player is a prefab, spawned after the new-game cutscene or at once when it was seen
            Objects.Make<PlayerSpawn>("PlayerSpawn").Set("_prefab", Engine.BuildAsset(() => BuildPlayer().gameObject));

            Transform canvas = Widgets.Panel("GameCanvas");
            // This is the event system through which the canvas's buttons, toggles and sliders
            // receive taps.
            Objects.Make<UnityEngine.EventSystems.EventSystem>("EventSystem");
            // The manager is added to the canvas itself. Its UIControllers list is assigned below
            // and then extended by the helpers.
            GameUIManager ui = canvas.gameObject.AddComponent<GameUIManager>();

            GameCanvasUIController hud = Objects.Make<GameCanvasUIController>("Hud", canvas);
            // The list is empty for now; BuildGameplay replaces it with the Hud menu.
            hud.UIControllers = new UIController[0];
            hud.UserControlls = Objects.Make<PlayerControllsUIController>("PlayerControlls", hud);
            // Auto attack sits on the player controls, which later helpers also fill through
            // hud.UserControlls.
            hud.UserControlls.AutoAttackToggle = Widgets.Toggle("AutoAttack", hud.UserControlls, "Auto attack");
            Widgets.Button("Pause", hud, "Pause", hud.OpenPause);

            PauseUIController pause = Objects.Make<PauseUIController>("Pause", canvas);
            Widgets.Button("Resume", pause, "Resume", pause.Play);
            Widgets.Button("Settings", pause, "Settings", pause.OpenSettings);
            Widgets.Button("Exit", pause, "Exit", pause.Exit);

            SettingsUIController settings = Objects.Make<SettingsUIController>("Settings", canvas);
            Toggle sound = Widgets.Toggle("Sound", settings, "Sound");
            Slider sensitivity = Widgets.Slider("Sensitivity", settings);
            // Bounds of 1 and 3 with whole numbers give three graphics levels: 1, 2 and 3.
            Slider graphics = Widgets.Slider("Graphics", settings, 1f, 3f);
            graphics.wholeNumbers = true;
            settings.Set("soundToggle", sound).Set("sensitivitySlider", sensitivity).Set("graphicsQualitySlider", graphics);
            // These listeners drop the new value and pass the control itself, so the settings
            // controller reads it from the widget. A slide command's set value fires them just as
            // a drag would.
            sound.onValueChanged.AddListener(_ => settings.SetSound(sound));
            sensitivity.onValueChanged.AddListener(_ => settings.SetSensitivity(sensitivity));
            graphics.onValueChanged.AddListener(_ => settings.SetGraphicLevel(graphics));
            Widgets.Button("Defaults", settings, "Defaults", settings.SetDefaults);
            Widgets.Button("Back", settings, "Back", settings.Play);

            // This must be set before the Build helpers run, since several of them append to this
            // array; assigning it after them would drop their panels.
            ui.UIControllers = new UIController[] { hud, pause, settings };

            // BuildGameplay gets the quick slots manager made above so it can hand that manager
            // both quick slot bars.
            BuildGameplay(quickSlots, canvas, hud, ui);
            BuildServices(canvas, hud, ui);
            BuildWorld(canvas, hud, ui);
            BuildGathering(canvas, hud);
            // The creatures come after the gameplay, services, world and gathering, and take the
            // same GameUIManager.
            Creatures.Build(ui);
            // This needs the settings panel, under which the hints switch is placed.
            BuildQuestsAndHelper(canvas, hud, settings, ui);
            BuildHudIndicators(hud);
        }

        // ---- Quests, tutorial helper, game over ----
        // The quest bridges from play to the quest signals, the Hud's journal button (the journal is the
        // QuestPanel scene), the tutorial helper with its run and crouch toggles (a crouch turns on the
        // post-processing's stealth volume) and its switch in the settings (the hints are the
        // HelperInterface scene), and the game-over window with its respawn.
        static void BuildQuestsAndHelper(Transform canvas, GameCanvasUIController hud, SettingsUIController settings, GameUIManager ui)
        {
            Objects.Make<QuestPlayerStatsChecker>("QuestStats");
            Objects.Make<QuestUIReporter>("QuestReporter");
            QuestButton quests = Objects.Make<QuestButton>("QuestButton", hud);
            Button journal = Widgets.Button("Quests", quests, "Quests", quests.BtnShowUI);
            QuestUINotification badge = journal.gameObject.AddComponent<QuestUINotification>();
            // The new-info image starts disabled and is handed to the badge.
            Image news = Objects.Make<Image>("New", journal);
            news.enabled = false;
            badge.Set("_newInfoImage", news);
            // This is a second listener on the same click, so opening the journal also runs
            // HideBtn on the badge.
            journal.onClick.AddListener(badge.HideBtn);

            // These are the Hud's player controls, already made in Build; they now take the run
            // and crouch toggles.
            PlayerControllsUIController controls = hud.UserControlls;
            Toggle run = Widgets.Toggle("Run", controls, "Run");
            // Like the settings listeners, these ignore the bool and pass the toggle itself.
            run.onValueChanged.AddListener(_ => controls.SetRun(run));
            Toggle crouch = Widgets.Toggle("Crouch", controls, "Crouch");
            crouch.onValueChanged.AddListener(_ => controls.SetCrouch(crouch));
            // the stealth look a crouch turns on
            PostProcessManager postProcess = Objects.Make<PostProcessManager>("PostProcessManager");
            postProcess._stealthVolume = Objects.Make<UnityEngine.Rendering.PostProcessing.PostProcessVolume>("StealthVolume", postProcess);
            // The volume is disabled here, so the scene starts without the stealth look.
            postProcess._stealthVolume.enabled = false;
            // The hints switch is placed under the settings panel, not the Hud.
            HelperToggle helperToggle = Objects.Make<HelperToggle>("Helper", settings);
            Toggle hints = Widgets.Toggle("Hints", helperToggle, "Hints");
            helperToggle.Set("_toggle", hints);
            hints.onValueChanged.AddListener(_ => helperToggle.OnToggleClick());

            GameOverUIConroller gameOver = Objects.Make<GameOverUIConroller>("GameOver", canvas);
            gameOver._TimerText = Widgets.Label("Timer", gameOver);
            gameOver._crystalText = Widgets.Label("Crystals", gameOver);
            gameOver._crystalImage = Objects.Make<Image>("Crystal", gameOver).gameObject;
            Widgets.Button("RespawnNow", gameOver, "Respawn now", gameOver.RespawnNow);
            // The panel is inactive at start; the GameOverUIConroller handed to the manager below
            // is this hidden panel.
            gameOver.gameObject.SetActive(false);
            // Set returns the manager, so its GameOverUIConroller is assigned on the same chain;
            // (0, 0, 5) goes to its spawn location field.
            Objects.Make<GameOverManager>("GameOverManager").Set("_spawnLocation", new Vector3(0, 0, 5)).GameOverUIConroller = gameOver;
            // Appended here, the game-over panel comes after every panel the earlier helpers
            // added.
            ui.UIControllers = ui.UIControllers.Append(gameOver).ToArray();
        }

        // The premium account and the daily experience bonus, the rate-us manager, the admin panel and
        // its tools (the shop with its coin tab and sale countdown is built in BuildShop).
        static void BuildServices(Transform canvas, GameCanvasUIController hud, GameUIManager ui)
        {
            // These effects are runtime instances, not assets; ExperiencePercents is 0.5 as given.
            PremiumAccountEffect premium = ScriptableObject.CreateInstance<PremiumAccountEffect>();
            premium.ExperiencePercents = 0.5f;
            Objects.Make<PremiumAccountEffectController>("PremiumAccount").Set("_effect", premium);
            // The daily bonus carries a total of 100 experience and the same 0.5 percent value.
            ExperienceBonusEffect bonus = ScriptableObject.CreateInstance<ExperienceBonusEffect>();
            bonus.TotalExperience = 100f;
            bonus.ExperiencePercents = 0.5f;
            Objects.Make<DailyExperienceController>("DailyExperience").Set("_effect", bonus);
            // the running effects kept with the game; the premium account comes back from the shop history
            bonus.Set("_saveKey", "ExperienceBonus");
            Objects.Make<EffectsSavesManager>("EffectsSaves").Set("_possibleEffects", new List<SimpleContiniousEffect> { bonus });
            Objects.Make<RateUsManager>("RateUs");

            AdminPanelUIContoller admin = Objects.Make<AdminPanelUIContoller>("Admin", canvas);
            Objects.Make<GameAdminManager>("AdminManager").Set("_uiController", admin);
            // The admin panel opens from a Hud button and closes from a button inside it.
            Widgets.Button("OpenAdmin", hud, "Admin", admin.Enable);
            Widgets.Button("CloseAdmin", admin, "Close", admin.Disable);
            // one tab a sub-panel, laid out at load; a plain sub-panel has a SimpleUIController for its tab
            admin._root = Widgets.Panel("Tabs", admin);
            admin._slotPrefab = SlotPrefab("Tab");
            ui.UIControllers = ui.UIControllers.Append(admin).ToArray();
            Widgets.Button("SignIn", admin, "Google Play", admin.Connect);
            Widgets.Button("Accounts", admin, "Accounts", admin.LoadAvalible);
            Widgets.Button("Friends", admin, "Friends", admin.OpenGoogleSocial);
            Widgets.Button("ConnectShop", admin, "Billing", admin.ConnectShop);
            Slider dayTime = Widgets.Slider("DayTime", admin);
            // Each tool listener passes its widget, not the value, to its controller.
            dayTime.onValueChanged.AddListener(_ => admin.SetTime(dayTime));
            // Shader LOD is bounded from 100 to 300 here, while the game panel's own LOD slider
            // below spans 0 to 300.
            Slider shaderLod = Widgets.Slider("ShaderLod", admin, 100f, 300f);
            shaderLod.onValueChanged.AddListener(_ => admin.SetShaderLod(shaderLod));
            // The resolution manager is made before the slider whose changes go to SetResolution.
            Objects.Make<ResolutionManager>("ResolutionManager");
            Slider resolution = Widgets.Slider("Resolution", admin, 0.5f, 1f);
            // The value is set to 1 before the listener is added, so this starting value calls no
            // SetResolution.
            resolution.value = 1f;
            resolution.onValueChanged.AddListener(_ => admin.SetResolution(resolution));
            SaveAdminUIController saves = Objects.Make<SaveAdminUIController>("SaveAdmin", admin);
            Widgets.Button("Save", saves, "Save", saves.Save);
            Widgets.Button("Clear", saves, "Clear saves", saves.Clear);
            GameAdminUIController game = Objects.Make<GameAdminUIController>("GameAdmin", admin);
            Toggle fog = Widgets.Toggle("Fog", game, "Fog");
            fog.onValueChanged.AddListener(_ => game.SetFog(fog));
            Toggle immortal = Widgets.Toggle("Immortal", game, "Immortal");
            immortal.onValueChanged.AddListener(_ => game.SetImmortal(immortal));
            // The target frame rate slider is bounded from 5 to 60.
            Slider frameRate = Widgets.Slider("FrameRate", game, 5f, 60f);
            frameRate.onValueChanged.AddListener(_ => game.SetTargetFrameRate(frameRate));
            Slider gameTime = Widgets.Slider("GameTime", game);
            gameTime.onValueChanged.AddListener(_ => game.SetGameTime(gameTime));
            Slider gameLod = Widgets.Slider("GameShaderLod", game, 0f, 300f);
            gameLod.onValueChanged.AddListener(_ => game.SetShaderLod(gameLod));
            Toggle fly = Widgets.Toggle("Fly", game, "Fly");
            fly.onValueChanged.AddListener(_ => game.SetFly(fly));
            InventoryAdminUIController items = Objects.Make<InventoryAdminUIController>("ItemAdmin", admin);
            items.Name = Widgets.Input("ItemName", items);
            items.Count = Widgets.Input("ItemCount", items);
            // Give calls Add on the controller that holds both input fields; a type command can
            // fill those fields first.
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
            // Whole numbers from 0 to 100 mean SetCount only sees integer slider values.
            Slider count = Widgets.Slider("SpawnCount", spawning, 0f, 100f);
            count.wholeNumbers = true;
            count.onValueChanged.AddListener(_ => spawning.SetCount(count));
            Widgets.Button("Spawn", spawning, "Spawn", spawning.ApplyButton);
            GPUSpawner spawner = Objects.Make<GPUSpawner>("Spawner");
            spawner._UiContoller = spawning;
            spawner._spawnZone = Objects.Make<GameZone>("SpawnZone");
            // The spawnable prefabs are two empty objects named Crate and Barrel.
            spawner._possiblePrefabs = new[] { Engine.BuildAsset(() => new GameObject("Crate")), Engine.BuildAsset(() => new GameObject("Barrel")) };
            // Each admin sub-panel becomes a tab, using its own UIController if it has one and
            // otherwise a SimpleUIController added to it. The seven tabs are listed in this order.
            admin.UIControllers = new Component[] { saves, game, items, time, craft, notifications, spawning }
                .Select(panel => panel.GetComponent<UIController>() ?? panel.gameObject.AddComponent<SimpleUIController>()).ToArray();

        }
    

        // ---- Gameplay: inventory, survival stats, equipment, quick slots, crafting ----
        // The ground, the inventory manager, the Hud's menu buttons, quick slots, tips and item log, and
        // the player menu the Hud opens: the inventory with its item info, equipment and quick slots,
        // and crafting; a cooking fire to craft at.

        static void BuildGameplay(QuickSlotsManager quickSlots, Transform canvas, GameCanvasUIController hud, GameUIManager ui)
        {
            // A 200 by 200 box one unit thick is centred at y -0.5, so its top face lies at y 0,
            // where things stand.
            GameObject ground = Objects.Make("Ground");
            ground.transform.position = new Vector3(0, -0.5f, 0);
            ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
            ground.tag = "Terrain";
            Objects.Make<InventoryManager>("InventoryManager");
            var atlas = new SpriteAtlas();
            // The sprite atlas is filled from the balance database: the Value of each record whose
            // PropertyName is Name goes in.
            atlas.AddSprites(DataBaseManager.BalanceDataBase.GetRecords<UltimateData, UltimateData>(x => x.PropertyName == "Name").Select(x => x.Value).ToArray());
            Objects.Make<SpriteManager>("SpriteManager").Set("_atlas", atlas);

            HudMenuUIContoller menu = Objects.Make<HudMenuUIContoller>("HudMenu", hud);
            menu.Inventory = Indicator(Widgets.Button("Inventory", menu, "Inventory", menu.OpenInventoryMenu));
            menu.Craft = Indicator(Widgets.Button("Craft", menu, "Craft", menu.OpenCraftMenu));
            // This replaces the empty list Build gave the Hud, leaving the Hud menu as its only
            // sub-controller.
            hud.UIControllers = new UIController[] { menu };
            PlayerControllsUIController controls = hud.UserControlls;
            // The weapon icon and its durability are bare images on the player controls.
            controls.WeaponIcon = Objects.Make("WeaponIcon", controls, typeof(RectTransform)).AddComponent<Image>();
            controls.Durability = Objects.Make("Durability", controls, typeof(RectTransform)).AddComponent<Image>();

            TipsUIController tip = Objects.Make<TipsUIController>("Tip", hud);
            Transform tipPanel = Widgets.Panel("Panel", tip);
            tip.Set("_panel", tipPanel.gameObject).Set("_tipText", Widgets.Label("Text", tipPanel));
            Objects.Make<TipsManager>("TipsManager").UIContoller = tip;

            ItemsLogManager log = Objects.Make<ItemsLogManager>("ItemsLogManager");
            log.root = Widgets.Panel("ItemsLog", hud);
            log.prefab = SlotPrefab("LogLine").gameObject;

            ContextMenuUIController context = Objects.Make<ContextMenuUIController>("ContextMenu");
            context.Set("_root", Widgets.Panel("Actions", context)).Set("_buttonPrefab", SlotPrefab("Action").gameObject)
                .Set("_disableComponents", new Behaviour[] { context.gameObject.AddComponent<Image>() });

            // One quick slot prefab, with only a drop module, serves both bars: the Hud's, with
            // IsUse true, and the inventory's, with IsUse false.
            SimpleUISlot quickSlot = SlotPrefab("QuickSlot", typeof(DropUIModule));
            quickSlots.Set("_uiController", QuickSlots("QuickSlots", hud, quickSlot, true));

            PlayerCanvasUIController playerCanvas = Objects.Make<PlayerCanvasUIController>("PlayerCanvas", canvas);
            PlayerTabsUIController tabs = playerCanvas.TabsPanel = Objects.Make<PlayerTabsUIController>("Tabs", playerCanvas);
            // The open-pack panel gets a scroll view, an animation and a text, all on one inner
            // panel.
            OpenPackUIController pack = playerCanvas.openPackPanel = Objects.Make<OpenPackUIController>("OpenPack", playerCanvas);
            pack.panel = Widgets.Panel("Panel", pack).gameObject;
            pack.ScrollRect = pack.panel.AddComponent<ScrollRect>();
            pack.anim = pack.panel.AddComponent<Animation>();
            pack.text = Widgets.Label("Text", pack.panel.transform);

            InventoryMenuUIController inventory = BuildInventory(playerCanvas, quickSlots, quickSlot);
            CraftingMenuUIController crafting = BuildCrafting(playerCanvas);
            // Inventory and crafting are the player canvas's two panels, and the tabs below switch
            // between them by game object.
            playerCanvas.UIControllers = new UIController[] { inventory, crafting };
            tabs.inventoryTab = Tab("InventoryTab", tabs, "Inventory", () => playerCanvas.SetActivePanel(inventory.gameObject));
            tabs.craftTab = Tab("CraftTab", tabs, "Craft", () => playerCanvas.SetActivePanel(crafting.gameObject));
            tabs.activeGroup = tabs.gameObject.AddComponent<GameButtonGroup>();
            // Close returns to the Hud through OpenHud.
            Widgets.Button("Close", playerCanvas, "Close", playerCanvas.OpenHud);
            // The player canvas is the first panel appended after pause and settings.
            ui.UIControllers = ui.UIControllers.Append(playerCanvas).ToArray();

            // This is a cooking workbench at (-10, 0, 20), with a collider 1 wide, 4 tall and 1
            // deep. Its save id of 1 is apart from the creatures' ids 100, 101, 102, 110 and 201.
            GameObject fire = Objects.Make("CookingFire", null, typeof(InstanceSave), typeof(BoxCollider));
            fire.transform.position = new Vector3(-10, 0, 20);
            fire.GetComponent<BoxCollider>().size = new Vector3(1, 4, 1);
            fire.GetComponent<InstanceSave>()._handlerId = 1;
            fire.AddComponent<GameWorkbench>();
        }

        // the player prefab: the body with its equipment, its level, the use trigger, the attacks and the game-over body
        static PlayerStats BuildPlayer()
        {
            // This is called only from the BuildAsset call in Build, so the player is built as the
            // PlayerSpawn's prefab.
            PlayerStats player = Objects.Make<PlayerStats>("Player");
            BuildPerson(player.gameObject);
            player.gameObject.AddComponent<PlayerEquipManager>();
            player.gameObject.AddComponent<PlayerLevelManager>();
            player.gameObject.AddComponent<InteractionTrigger>();
            BuildAttack(player);
            Objects.Make("Body", player, typeof(Animator));
            return player;
        }

        // the body a player moves and looks with, and its camera
        public static PersonController BuildPerson(GameObject body)
        {
            // This is shared with the cutscene's character. The controller's centre at y 1 and the
            // head at y 1.6 are measured from the body's origin.
            body.AddComponent<CharacterController>().Set("m_Center", new Vector3(0, 1, 0));
            PersonInput input = body.AddComponent<PersonInput>();
            PersonController controller = input._controller = body.AddComponent<PersonController>();
            Transform head = Objects.Make("Head", body.transform).transform;
            head.localPosition = new Vector3(0, 1.6f, 0);
            // The head serves as the target root and as the camera's follow point.
            controller._targetManager._targetRoot = head;
            // The water level sits at y -10, ten units under the ground's top at y 0.
            controller._swiming.WaterLevel = new Vector3(0, -10, 0);

            GameObject camera = Objects.Make("Main Camera", body.transform);
            // The camera is tagged MainCamera so Unity's Camera.main returns it.
            camera.tag = "MainCamera";
            FollowTarget follow = camera.AddComponent<FollowTarget>();
            follow.TargetTransform = head;
            // The first-person camera holds the camera, the follow as its origin, the follow again
            // and a LookAt.
            controller._firstPersonCamera.Set("_camera", camera.AddComponent<Camera>()).Set("_originFollow", follow);
            controller._firstPersonCamera._follow = follow;
            controller._firstPersonCamera._look = camera.AddComponent<LookAt>();
            return controller;
        }

        static InventoryMenuUIController BuildInventory(PlayerCanvasUIController playerCanvas, QuickSlotsManager quickSlots, SimpleUISlot quickSlot)
        {
            InventoryMenuUIController menu = Objects.Make<InventoryMenuUIController>("InventoryMenu", playerCanvas);
            InventoryUIController items = menu._InventoryUiController = Objects.Make<InventoryUIController>("Items", menu);
            Transform slots = Widgets.Panel("Slots", items);
            // Inventory slots take drops, drags and double clicks, and swap sprites on their own
            // button.
            SimpleUISlot slot = SlotPrefab("Slot", typeof(DropUIModule), typeof(DragUIModule), typeof(DoubleClickUIModule));
            slot.gameObject.AddComponent<GameButtonSpriteSwap>().Set("Button", slot._button).Set("TargetGraphic", slot._button.targetGraphic);
            items.Set("_rootTransform", slots).Set("_slotPrefab", slot.gameObject)
                .Set("_buttonGroup", slots.gameObject.AddComponent<GameButtonGroup>())
                .Set("_destroyButton", Widgets.Button("Destroy", items, "Destroy", items.DeleteButton));
            // The plus sprite is loaded by name through Resources.
            items.plusSprite = Resources.Load<Sprite>("plus");

            // The info slot's spawner module gets the Use slot prefab and its Actions panel as
            // root.
            SimpleUISlot info = SlotPrefab("Info", typeof(DescriptionUIModule), typeof(SpawnerUIModule));
            info.GetModule<DescriptionUIModule>().Description = Widgets.Label("Description", info);
            SpawnerUIModule use = info.GetModule<SpawnerUIModule>();
            use._root = Widgets.Panel("Actions", info);
            use._prefab = SlotPrefab("Use");
            // The info controller shares the Slots panel as its root and is given the info slot
            // and an Empty slot prefab.
            InventoryInfoUIController infoPanel = items._inventoryInfo = items.gameObject.AddComponent<InventoryInfoUIController>();
            infoPanel._rootTransform = slots;
            infoPanel.infoSlot = info.gameObject;
            infoPanel.emptySlot = SlotPrefab("Empty").gameObject;

            EquipSystemUIController equipment = Objects.Make<EquipSystemUIController>("Equipment", menu);
            // One wear slot is made for each EquipReference value except the first, which Skip(1)
            // leaves out. Each slot is made in the scene under the equipment panel, named after
            // its value plus Slot, with a durability fill image and a drop module.
            equipment.Set("_wearSlots", Enum.GetValues(typeof(EquipReference)).Cast<EquipReference>().Skip(1).Select(reference =>
            {
                SimpleUISlot wear = SceneSlot(reference + "Slot", equipment, typeof(ImageFillUIModule), typeof(DropUIModule));
                wear.GetModule<ImageFillUIModule>().Set("FillImage", Objects.Make("Durability", wear, typeof(RectTransform)).AddComponent<Image>());
                return new EquipSystemUIController.PairSimpleUISlotEquipReference { Reference = reference, Slot = wear };
            }).ToArray());
            menu.UIControllers = new UIController[] { equipment };
            BuildInventoryCamera();

            // This bar is made here, under the inventory menu, so it reaches the quick slots
            // manager as its inventory controller.
            quickSlots.Set("_inventoryController", QuickSlots("InventoryQuickSlots", menu, quickSlot, false));
            return menu;
        }

        static CraftingMenuUIController BuildCrafting(PlayerCanvasUIController playerCanvas)
        {
            CraftingMenuUIController menu = Objects.Make<CraftingMenuUIController>("CraftingMenu", playerCanvas);
            CraftRecepiesUIController recipes = Objects.Make<CraftRecepiesUIController>("Recipes", menu);
            SimpleUISlot recipe = SlotPrefab("Recipe");
            // Recipe buttons tint, and the Recipes object's button group is set alongside them.
            recipe.gameObject.AddComponent<GameButtonTint>().Set("Button", recipe._button);
            recipes._spawner = recipes.gameObject.AddComponent<SpawnerUIModule>();
            recipes._spawner._root = Widgets.Panel("List", recipes);
            recipes._spawner._prefab = recipe;
            recipes.Set("_group", recipes.gameObject.AddComponent<GameButtonGroup>());

            CraftPanelUIController panel = Objects.Make<CraftPanelUIController>("CraftPanel", menu);
            // One resource slot prefab is shared by the check list and the results list.
            GameObject resource = SlotPrefab("Resource").gameObject;
            CraftCheckUIController check = Objects.Make<CraftCheckUIController>("Check", panel);
            Transform notEnough = Widgets.Panel("NotEnough", check);
            check.Set("_resourcesRoot", Widgets.Panel("Resources", check)).Set("_resourcePrefab", resource)
                .Set("TimerText", Widgets.Label("Time", check)).Set("NotEnoughtPanel", notEnough.gameObject)
                .Set("NotEnoughtText", Widgets.Label("Text", notEnough))
                .Set("ActivateButton", Widgets.Button("Start", check, "Craft", panel.StartCraft).gameObject);
            // The - and + buttons change the craft multiplier by -1 and +1.
            Widgets.Button("Less", check, "-", () => check.ChangeMultiplier(-1));
            Widgets.Button("More", check, "+", () => check.ChangeMultiplier(1));
            CraftProgressUIConroller progress = panel.craftProgressController = Objects.Make<CraftProgressUIConroller>("Progress", panel);
            progress.ProgressText = Widgets.Label("Time", progress);
            progress.ProgressFill = Objects.Make("Fill", progress, typeof(RectTransform)).AddComponent<Image>();
            Widgets.Button("SpeedUp", progress, "Speed up", panel.AccelerateCraft);
            Widgets.Button("Cancel", progress, "Cancel", panel.CancelCraft);
            // Take is a button object that the panel holds as TakePanel and wires to TakeCrafted.
            panel.TakePanel = Widgets.Button("Take", panel, "Take", panel.TakeCrafted).gameObject;
            panel.Set("checkPanelController", check).Set("_resultsRoot", Widgets.Panel("Results", panel)).Set("_resourcePrefab", resource)
                .Set("PanelName", Widgets.Label("Name", panel)).Set("DescriptionText", Widgets.Label("Description", panel));
            // The check and progress panels are the craft panel's sub-controllers, just as recipes
            // and the panel are the menu's.
            panel.UIControllers = new UIController[] { check, progress };
            menu.UIControllers = new UIController[] { recipes, panel };

            // The craft manager is linked to both the recipe list and the craft panel.
            CraftManager manager = Objects.Make<CraftManager>("CraftManager");
            manager.RecepiesUiController = recipes;
            manager.PanelUiController = panel;
            return menu;
        }

        // a menu button with its badge
        static GameButtonIndicator Indicator(Button button)
        {
            // The badge starts inactive, with its count text inside it.
            GameButtonIndicator indicator = button.gameObject.AddComponent<GameButtonIndicator>();
            Transform badge = Widgets.Panel("Badge", button);
            indicator.Set("IndicatorBackground", badge.gameObject).Set("IndicatorField", Widgets.Label("Count", badge));
            badge.gameObject.SetActive(false);
            return indicator;
        }

        /// <summary>
        /// This is a tinted GameButton for a player-canvas tab, tinted the same way as the save
        /// slots in the first scene.
        /// </summary>
        static GameButton Tab(string name, Component parent, string caption, UnityAction onClick)
        {
            Button button = Widgets.Button(name, parent, caption, onClick);
            return button.gameObject.AddComponent<GameButtonTint>().Set("Button", button);
        }

        /// <summary>
        /// The bar spawns its slots straight under its own transform from the given prefab; use
        /// sets IsUse.
        /// </summary>
        static QuickSlotsUIController QuickSlots(string name, Component parent, SimpleUISlot prefab, bool use)
        {
            QuickSlotsUIController bar = Objects.Make<QuickSlotsUIController>(name, parent).Set("IsUse", use);
            SpawnerUIModule spawner = bar.gameObject.AddComponent<SpawnerUIModule>();
            spawner._root = bar.transform;
            spawner._prefab = prefab;
            return bar.Set("_spawner", spawner);
        }

        // a list slot prefab: a button with an icon and a text, its click wired to the slot, and its modules
        static SimpleUISlot SlotPrefab(string name, params Type[] modules)
        {
            // The slot is captured from inside the builder, so this relies on BuildAsset running
            // the builder before it returns; otherwise null comes back.
            SimpleUISlot slot = null;
            Engine.BuildAsset(() => (slot = SceneSlot(name, null, modules)).gameObject);
            return slot;
        }

        static SimpleUISlot SceneSlot(string name, Component parent, params Type[] modules)
        {
            // The caption is empty; the slot shows its own text through SlotText.
            Button button = Widgets.Button(name, parent, "");
            SimpleUISlot slot = button.gameObject.AddComponent<SimpleUISlot>();
            slot._button = button;
            slot.SlotImage = Objects.Make("Icon", button, typeof(RectTransform)).AddComponent<Image>();
            // Passing true includes inactive children when looking for the button's text.
            slot.Set("SlotText", button.GetComponentInChildren<Text>(true));
            // The listener is persistent, so unlike an AddListener delegate it is serialized and
            // carried into copies made from the prefab.
            button.onClick.AddPersistentListener(slot, "Click");
            slot.Modules = new List<SimpleUIModule>();
            foreach (Type type in modules)
            {
                // Each module is added to the button's object and pointed back at the slot before
                // it is listed.
                SimpleUIModule module = (SimpleUIModule)button.gameObject.AddComponent(type);
                module.Entity = slot;
                slot.Modules.Add(module);
            }
            return slot;
        }
    }
}
