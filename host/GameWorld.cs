/*
 * Builds the gameplay half of the scene in code: the shop and wallet, the chest and pack roulette,
 * fishing and its water, the farm plot, seasonal tree and bed, the boat and global map, and the
 * day cycle, level bar, sound zones, water tiles and wrecks. BuildWorld looks up the player canvas
 * and inventory menu once and hands them to the builders that need them. The shop, fishing and map
 * canvases are appended to the GameUIManager's controller list. The chest and receiver panels are
 * appended to the inventory menu's list. The farm plot and the tree share one world-timer asset,
 * and every saved world object gets its own handler id (11, 12, 13, 15, 16).
 */
using System.Collections.Generic;
using System.Linq;
using CnControls;
using GALMEZA.Game.Boating;
using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.Chests;
using GALMEZA.Game.Chests.UI;
using GALMEZA.Game.Farm.UI;
using GALMEZA.Game.Fishing;
using GALMEZA.Game.GameOver;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Interact.Farm;
using GALMEZA.Game.Packs;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Level.UI;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Shop.UI;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using GALMEZA.Reusable.Scriptable;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    // ---- Gameplay: the shop and wallet, chest and packs, fishing, farm, seasonal tree and bed, the
    // boat and the global map, day and night, level, sound zones, the player's spawn and the decor ----
    public static partial class GameScene
    {
        static void BuildWorld(Transform canvas, GameCanvasUIController hud, GameUIManager ui)
        {
            // The true argument also finds inactive children, so hidden panels are still found. If
            // either is missing, the builders below throw a NullReferenceException on their first
            // use of it.
            PlayerCanvasUIController playerCanvas = canvas.GetComponentInChildren<PlayerCanvasUIController>(true);
            InventoryMenuUIController inventory = canvas.GetComponentInChildren<InventoryMenuUIController>(true);
            // Call order fixes the order of the appended controllers: ui.UIControllers gains the
            // shop, then fishing, then the map. inventory.UIControllers gains the chest panel,
            // then the receiver.
            BuildShop(canvas, hud, ui);
            BuildStorage(playerCanvas, inventory);
            BuildFishing(canvas, ui);
            BuildFarm(canvas, inventory);
            BuildBoat(canvas, ui);
            BuildWorldTime(hud);
        }

        // The shop canvas the Hud opens: its tabs, the offers with their confirmation, and the wallet.
        static void BuildShop(Transform canvas, GameCanvasUIController hud, GameUIManager ui)
        {
            ShopCanvasUIController shopCanvas = Objects.Make<ShopCanvasUIController>("ShopCanvas", canvas);
            ShopMenuUIController shop = Objects.Make<ShopMenuUIController>("ShopMenu", shopCanvas);
            shopCanvas.UIControllers = new UIController[] { shop };
            // Set returns its target, so the calls chain. Here the menu opens on the Popular tab,
            // and its slots are placed under a "Slots" panel.
            shop.Set("_defaultTab", ShopMenuUIController.ShopTabType.Popular).Set("_rootTransform", Widgets.Panel("Slots", shop));
            shop.GroupPrefab = Engine.BuildAsset(() => Objects.Make("Group", null, typeof(RectTransform)));
            // The factory builds a whole shop slot (name, Buy button, price, limit and description
            // labels) and returns its root object as the asset.
            shop._slotPrefab = Engine.BuildAsset(() =>
            {
                SimpleUISlot slot = Objects.Make<SimpleUISlot>("ShopSlot");
                slot.Set("SlotText", Widgets.Label("Name", slot));
                slot._button = Widgets.Button("Buy", slot, "Buy");
                // The Buy button is wired to the slot's "Click" method by name rather than by a
                // delegate.
                slot._button.onClick.AddPersistentListener(slot, "Click");
                ShopPriceUIModule price = slot.gameObject.AddComponent<ShopPriceUIModule>();
                price.Price = Widgets.Label("Price", slot);
                ShopLimitationUIModule limit = slot.gameObject.AddComponent<ShopLimitationUIModule>();
                limit._limitCount = Widgets.Label("Limit", slot);
                DescriptionUIModule description = slot.gameObject.AddComponent<DescriptionUIModule>();
                description.Description = Widgets.Label("Description", slot);
                // Modules are listed confirmation first, then description, price and limit.
                slot.Modules = new List<SimpleUIModule> { slot.gameObject.AddComponent<ConfirmationUIModule>(), description, price, limit };
                return slot.gameObject;
            });
            string[] tabs = { "PopularTab", "CoinsTab", "ConsumableTab", "ExchangeTab" };
            for (int i = 0; i < tabs.Length; i++)
            {
                // The loop variable i is shared by every iteration, so each lambda gets its own
                // copy. Capturing i directly would make every tab pass 5, the value after the loop
                // ends. With the copy, PopularTab passes 1, CoinsTab 2, ConsumableTab 3 and
                // ExchangeTab 4.
                int tab = i + 1;
                // The caption drops "Tab", so "CoinsTab" shows "Coins".
                Widgets.Button(tabs[i], shop, tabs[i].Replace("Tab", ""), () => shop.CreateSlots(tab));
            }
            ShopSaleUIController sale = Objects.Make<ShopSaleUIController>("Sale", shop);
            sale.Set("_timerText", Widgets.Label("Timer", sale)).Set("_percentsText", Widgets.Label("Percents", sale));
            // The sale manager sits on the sale panel's own object and points back at it.
            sale.gameObject.AddComponent<ShopSaleManager>()._uiController = sale;

            // The chained assignment stores the confirmation panel both in a local and on the shop
            // menu.
            ShopConfirmationUIController confirm = shop.ConfirmationUiController = Objects.Make<ShopConfirmationUIController>("Confirmation", shop);
            // SceneSlot is given the module types the slot needs. The GetModule calls below depend
            // on each of these four being present.
            SimpleUISlot item = confirm.ItemSlot = SceneSlot("Item", confirm, typeof(SpawnerUIModule), typeof(DescriptionUIModule), typeof(ShopPriceUIModule), typeof(ShopLimitationUIModule));
            SpawnerUIModule contents = item.GetModule<SpawnerUIModule>();
            contents._root = Widgets.Panel("Contents", confirm);
            contents._prefab = SlotPrefab("Content");
            // The content panel is the same object the spawner fills, so showing or hiding it
            // covers the spawned entries.
            confirm._contentPanel = contents._root.gameObject;
            item.GetModule<DescriptionUIModule>().Description = Widgets.Label("Description", confirm);
            item.GetModule<ShopPriceUIModule>().Price = Widgets.Label("Price", confirm);
            item.GetModule<ShopLimitationUIModule>()._limitCount = Widgets.Label("Limit", confirm);
            confirm.SingleBuyButton = Widgets.Button("BuyOne", confirm, "Buy", confirm.Buy);
            Widgets.Button("CancelBuy", confirm, "Cancel", confirm.Disable);
            // The confirmation starts hidden. Its Cancel button calls confirm.Disable, and BuyOne
            // calls confirm.Buy.
            confirm.gameObject.SetActive(false);

            Transform wallet = Widgets.Panel("Wallet", shopCanvas);
            // One label and one WalletUIController per key, three in all. Each controller is told
            // which key it shows.
            foreach (string currency in new[] { Wallet.GOLD_PREFS_NAME, Wallet.SOFT_PREFS_NAME, Wallet.SLOT_KEY })
            {
                Text amount = Widgets.Label(currency, wallet);
                amount.gameObject.AddComponent<WalletUIController>().Set("_currencyText", amount).Set("_currentCurrency", currency);
            }
            Widgets.Button("CloseShop", shopCanvas, "Close", shopCanvas.CloseShop);

            HudMenuUIContoller menu = hud.GetComponentInChildren<HudMenuUIContoller>(true);
            menu.Shop = Indicator(Widgets.Button("Shop", menu, "Shop", menu.OpenShopMenu));
            // The HUD gold button has an empty caption. Its child Text, found below, becomes the
            // controller's amount text.
            Button gold = Widgets.Button(Wallet.GOLD_PREFS_NAME, Widgets.Panel("Wallet", hud), "");
            WalletUIController hudGold = gold.gameObject.AddComponent<WalletUIController>()
                .Set("_currencyText", gold.GetComponentInChildren<Text>()).Set("_currentCurrency", Wallet.GOLD_PREFS_NAME);
            // Clicking the HUD gold amount opens the shop through the wallet controller.
            gold.onClick.AddListener(hudGold.OpenShop);
            // Arrays have a fixed length, so Append/ToArray builds a new one. The assignment is
            // what makes the manager see the shop canvas.
            ui.UIControllers = ui.UIControllers.Append(shopCanvas).ToArray();
        }

        // A chest to store items in, opened into the inventory menu, and the pack roulette's parts.
        static void BuildStorage(PlayerCanvasUIController playerCanvas, InventoryMenuUIController inventory)
        {
            ChestUIController panel = Objects.Make<ChestUIController>("ChestPanel", inventory);
            Transform slots = Widgets.Panel("ChestSlots", panel);
            // Chest slots accept drops, can be dragged and draw a border. The tint and button
            // group tie their buttons into one group.
            SimpleUISlot slot = SlotPrefab("ChestSlot", typeof(DropUIModule), typeof(DragUIModule), typeof(BorderUIModule));
            slot.gameObject.AddComponent<GameButtonTint>().Set("Button", slot._button);
            panel.Set("_rootTransform", slots).Set("_slotPrefab", slot.gameObject).Set("_buttonGroup", slots.gameObject.AddComponent<GameButtonGroup>());
            panel.toChest = Widgets.Button("ToChest", panel, "To chest", panel.MoveToChest);
            inventory.UIControllers = inventory.UIControllers.Append(panel).ToArray();
            // The ChestController is a separate scene object linked only to this panel.
            Objects.Make<ChestController>("ChestController").Set("_uiController", panel);
            // The world chest stands at (3,0,3) on the interactable layer. It saves under handler
            // 11 and holds 2 items.
            GameObject chest = Objects.Make("WoodenChest", null, typeof(InstanceSave), typeof(BoxCollider));
            chest.transform.position = new Vector3(3, 0, 3);
            chest.layer = (int)Layers.PhysicLayers.Interactable;
            chest.GetComponent<InstanceSave>()._handlerId = 11;
            chest.AddComponent<ChestBase>().Set("_canInteract", true).capacity = 2;

            OpenPackUIController pack = playerCanvas.openPackPanel;
            Transform panelT = pack.panel.transform;
            pack.name = Widgets.Label("Name", panelT);
            pack.icon = Objects.Make<Image>("Icon", panelT);
            // the roulette's slots stand in a row as wide as they need, each as wide as the slide's slot offset
            pack.root = Widgets.Panel("Roulette", panelT) as RectTransform;
            pack.root.gameObject.AddComponent<HorizontalLayoutGroup>();
            pack.root.gameObject.AddComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            pack.targetDot = Widgets.Panel("Target", panelT);
            pack.simpleUiSlot = SlotPrefab("PackSlot").gameObject;
            ((RectTransform)pack.simpleUiSlot.transform).sizeDelta = new Vector2(280, 280);
            pack.CountText = Widgets.Label("Count", panelT);
            Widgets.Button("OpenPack", panelT, "Open", pack.StartOpen);
            Widgets.Button("Faster", panelT, "Faster", pack.AddSpeed);
            // Take just disables the pack controller. It is kept as a GameObject for the
            // controller to show or hide.
            pack.takeButton = Widgets.Button("TakePack", panelT, "Take", pack.Disable).gameObject;
            // OpenPackManager gets no references here.
            Objects.Make<OpenPackManager>("OpenPackManager");
        }

        // The fishing panels (bite, pull, cancel), the fishing system and the water to cast into.
        static void BuildFishing(Transform canvas, GameUIManager ui)
        {
            FishingUIController fishing = Objects.Make<FishingUIController>("Fishing", canvas);
            fishing.Title = Widgets.Label("Title", fishing);
            FishingPullUIController pull = Objects.Make<FishingPullUIController>("PullPanel", fishing);
            pull.Set("_pullButton", Widgets.Button("Pull", pull, "Pull", pull.Pull))
                .Set("rotateImage", Widgets.Panel("Float", pull) as RectTransform).Set("tip", Widgets.Panel("PullTip", pull).gameObject);
            FishingSwipeUIController swipe = Objects.Make<FishingSwipeUIController>("SwipePanel", fishing);
            swipe.Set("_fillProgress", Objects.Make<Image>("Fill", swipe));
            // Pull and swipe are both the fishing controller's sub-controllers and its named pull
            // and swipe panels.
            fishing.UIControllers = new UIController[] { pull, swipe };
            fishing.Set("_panelPull", pull).Set("_panelSwipe", swipe)
                .Set("_breakButton", Widgets.Button("CancelFishing", fishing, "Cancel", fishing.Cancel).gameObject);
            Objects.Make<FishingSystem>("FishingSystem").UiController = fishing;
            ui.UIControllers = ui.UIControllers.Append(fishing).ToArray();

            // The water box is 300 by 1 by 100 centred at (0,-1,150). It spans x from -150 to 150
            // and z from 100 to 200, with its top face at y = -0.5. Casting finds it by the
            // "Water" tag and the water layer.
            GameObject water = Objects.Make("Water", null, typeof(BoxCollider));
            water.tag = "Water";
            water.layer = (int)Layers.PhysicLayers.Water;
            water.transform.position = new Vector3(0, -1, 150);
            water.GetComponent<BoxCollider>().size = new Vector3(300, 1, 100);
            water.AddComponent<DropBase>();
        }

        // The farm bed and the seasonal tree with their world timers, the item receiver panel, and the bed.
        static void BuildFarm(Transform canvas, InventoryMenuUIController inventory)
        {
            ItemTransferUIController receiver = Objects.Make<ItemTransferUIController>("Receiver", inventory);
            // The field name ReciverTipText is kept as declared.
            receiver.ReciverTipText = Widgets.Label("Tip", receiver);
            receiver.Set("_rootTransform", Widgets.Panel("ReceiverSlots", receiver))
                .Set("_slotPrefab", SlotPrefab("ReceiverSlot", typeof(DropUIModule)).gameObject);
            Widgets.Button("Place", receiver, "Place", receiver.MoveItem);
            inventory.UIControllers = inventory.UIControllers.Append(receiver).ToArray();

            // One timer asset is built and shared by the farm plot and the seasonal tree.
            GameObject timer = Engine.BuildAsset(() =>
            {
                SimpleWorldCanvas world = Objects.Make<SimpleWorldCanvas>("WorldTimer");
                return world.Set("_canvas", world.gameObject.AddComponent<Canvas>())
                    .Set("_fillImage", Objects.Make<Image>("Fill", world)).Set("_text", Widgets.Label("Time", world)).gameObject;
            });
            // The plot stands at (-5,0,5) and saves under handler 12.
            GameObject plot = WorldObject("FarmPlot", 12, new Vector3(-5, 0, 5));
            FarmInteractable farm = plot.AddComponent<FarmInteractable>().Set("_instanceSave", plot.GetComponent<InstanceSave>());
            farm.worldTimeCanvas = timer;
            farm._dropBase = plot.AddComponent<DropBase>();
            // The plot's state machine switches between the farm interactable and the drop on the
            // same object.
            plot.AddComponent<InteractableStateMachine>().allInteractable = new InteractableBase[] { farm, farm._dropBase };

            // the seasonal tree: its gift at the foot (the root, with the drop; on the interactable layer
            // once grown) and behind it the tree itself, which a use wakes
            GameObject root = WorldObject("XMassTree", 13, new Vector3(-8, 0, -8));
            // With the default 1-unit box, raising the centre by 0.5 makes the root's collider
            // span y from 0 to 1, resting on the ground.
            root.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
            GameObject tree = Objects.Make("Fir", root.transform, typeof(BoxCollider));
            tree.transform.localPosition = new Vector3(0, 0, 0.5f);
            // The tree's box is 1 by 4 by 1 centred 2 up, so it spans y from 0 to 4. It is offset
            // 0.5 in z behind the root.
            tree.GetComponent<BoxCollider>().size = new Vector3(1, 4, 1);
            tree.GetComponent<BoxCollider>().center = new Vector3(0, 2, 0);
            // The tree saves through the root's InstanceSave (handler 13), so one saved record
            // covers both objects.
            XMassInteractable xmas = tree.AddComponent<XMassInteractable>().Set("_instanceSave", root.GetComponent<InstanceSave>());
            xmas.worldTimeCanvas = timer;
            xmas.MaterialLerp = new Material(Shader.Find("Standard"));
            SimpleAudioEvent bells = ScriptableObject.CreateInstance<SimpleAudioEvent>();
            // The bells clip is one second long: 44100 mono samples at 44100 Hz.
            bells.Clips = new[] { AudioClip.Create("Bells", 44100, 1, 44100, false) };
            xmas._AudioEvent = bells;
            xmas._dropBase = root.AddComponent<DropBase>();

            // The bed stands at (6,0,-3) and saves under handler 15.
            WorldObject("Bed", 15, new Vector3(6, 0, -3)).AddComponent<SleepingPlaceInteractable>();
            OverlayManager overlay = Objects.Make<OverlayManager>("Overlay", canvas);
            overlay.FadeImage = Objects.Make<Image>("Fade", overlay);
            overlay.DamageImage = Objects.Make<Image>("Damage", overlay);
            // Only the fade image starts hidden. The damage image is left active.
            overlay.FadeImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Makes a root object with InstanceSave and BoxCollider, places it in world space and sets
        /// its save handler id. Callers add the behaviour, and each caller passes its own id.
        /// </summary>
        static GameObject WorldObject(string name, int handler, Vector3 position)
        {
            GameObject go = Objects.Make(name, null, typeof(InstanceSave), typeof(BoxCollider));
            go.transform.position = position;
            go.GetComponent<InstanceSave>()._handlerId = handler;
            return go;
        }

        // The boat, the global map's camera, panel and island info, and the travel to the chosen island.
        static void BuildBoat(Transform canvas, GameUIManager ui)
        {
            // The boat carries a Rigidbody, its box hull and a NavMeshAgent. The hull and agent
            // are handed to the BoatController.
            GameObject boat = Objects.Make("Boat", null, typeof(Rigidbody), typeof(BoxCollider), typeof(NavMeshAgent));
            boat.transform.position = new Vector3(30, 0, 30);
            boat.layer = (int)Layers.PhysicLayers.Interactable;
            BoxCollider hull = boat.GetComponent<BoxCollider>();
            hull.size = new Vector3(2, 1, 4);
            boat.AddComponent<BoatController>().Set("_boxCollider", hull)._agent = boat.GetComponent<NavMeshAgent>();
            // The BoatManager's pointer root is a FollowTarget object.
            Objects.Make<BoatManager>("BoatManager")._PointerRoot = Objects.Make<FollowTarget>("BoatPointer");
            Objects.Make<PathManager>("PathManager");

            GlobalMapUIController mapUi = Objects.Make<GlobalMapUIController>("GlobalMap", canvas);
            mapUi.Panel = Widgets.Panel("Panel", mapUi).gameObject;
            Widgets.Button("BackToGame", mapUi.Panel.transform, "Back", mapUi.BackToGame);
            Button touch = Widgets.Button("MapTouch", mapUi.Panel.transform, "");
            // Placed at the screen's centre in pixels, for example (960,540) on a 1920×1080
            // screen. Screen size is read once here, so it will not follow later resolution
            // changes.
            touch.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            touch.gameObject.AddComponent<SimpleButton>().ButtonName = "Map Screen Touch";
            InfoPanelUIController info = Objects.Make<InfoPanelUIController>("IslandInfo", mapUi.Panel.transform);
            info.NameText = Widgets.Label("Name", info);
            info.PvpText = Widgets.Label("Pvp", info);
            info.resourcesRoot = Widgets.Panel("IslandResources", info);
            info.prefab = SlotPrefab("IslandResource").gameObject;
            info._swimPanel = Widgets.Panel("SwimPanel", info).gameObject;
            // Sail and Drift call the same method: false sails, true drifts.
            info._swimButton = Widgets.Button("Sail", info._swimPanel.transform, "Sail", () => info.SwimButton(false)).gameObject;
            info.DriftButton = Widgets.Button("Drift", info._swimPanel.transform, "Drift", () => info.SwimButton(true)).gameObject;
            info._tipPanel = Widgets.Label("BoatTip", info, "Go to the boat to sail.").gameObject;
            Widgets.Button("CloseInfo", info, "Close", info.Close);
            // The island info panel starts hidden.
            info.gameObject.SetActive(false);
            ui.UIControllers = ui.UIControllers.Append(mapUi).ToArray();

            GlobalMapController map = Objects.Make<GlobalMapController>("GlobalMapController");
            map.UiController = mapUi;
            map.infoPanel = info;
            map.camera = Objects.Make<Camera>("MapCamera");
            // The map camera hangs 1000 units above (300,300). Its 90-degree pitch makes it look
            // straight down.
            map.camera.transform.position = new Vector3(300, 1000, 300);
            map.camera.transform.rotation = Quaternion.Euler(90, 0, 0);
            // The map view is built around this controller and the central touch button.
            BuildGlobalMapView(map, touch.gameObject);
        }

        // Day and night, the sky, the level UI, the sound zones, the player's spawn point and the decor.
        static void BuildWorldTime(GameCanvasUIController hud)
        {
            UnityEngine.Gradient ambient = new UnityEngine.Gradient();
            // The ambient light goes black, white, black over the cycle. Colours blend linearly,
            // so at 0.25 it is mid grey (0.5,0.5,0.5).
            ambient.colorKeys = new[] { new GradientColorKey(Color.black, 0f), new GradientColorKey(Color.white, 0.5f), new GradientColorKey(Color.black, 1f) };
            Objects.Make<DayCycleManager>("DayCycle").Set("_ambientGradient", ambient);
            Objects.Make<TOD_Sky>("Sky");

            PLayerLevelUIController level = Objects.Make<PLayerLevelUIController>("Level", hud);
            level.Set("_levelText", Widgets.Label("Text", level)).Set("_fillImage", Objects.Make<Image>("Fill", level))
                .Set("_bonusImage", Objects.Make<Image>("Bonus", level));

            GameSoundManager sound = Objects.Make<GameSoundManager>("Sound");
            // Ambient clips are named after the state alone, while additive ones add "Birds", as
            // in "OceanBirds".
            sound.AmbientStateMachine = SoundMachine("Ambient", sound, "");
            sound.AdditiveStateMachine = SoundMachine("Additive", sound, "Birds");
            SoundEventsListenet events = sound.gameObject.AddComponent<SoundEventsListenet>();
            events._source = sound.gameObject.AddComponent<AudioSource>();
            // Both event clips are one second long: 44100 mono samples at 44100 Hz.
            events._shopAudioClip = AudioClip.Create("Coins", 44100, 1, 44100, false);
            events._playerLevelUpClip = AudioClip.Create("LevelUp", 44100, 1, 44100, false);
            Objects.Make<SoundZoneManager>("SoundZones");
            // The zones are cubes of the given side. Ocean spans ±1000 around the origin, beach
            // ±30 and jungle x from 50 to 90. Beach and jungle both lie inside the ocean zone.
            SoundZone("OceanZone", AmbientSoundState.Ocean, Vector3.zero, 2000);
            SoundZone("BeachZone", AmbientSoundState.Beach, Vector3.zero, 60);
            SoundZone("JungleZone", AmbientSoundState.Jungle, new Vector3(70, 0, 0), 40);

            WaterManager water = Objects.Make<WaterManager>("WaterTiles");
            FollowTarget follow = Objects.Make<FollowTarget>("PlayerFollow");
            // The water tiles follow an object that tracks the player.
            follow.FollowPlayer = true;
            water.FollowTransform = follow.transform;
            water.WaterPrefab = Engine.BuildAsset(() => Objects.Make("WaterTile"));
            water.GroundPrefab = Engine.BuildAsset(() => Objects.Make("SeaBed"));
            ShipWreckGenerator wrecks = Objects.Make<ShipWreckGenerator>("ShipWreck");
            wrecks.transform.position = new Vector3(-60, 0, -60);
            wrecks.radius = 10;
            wrecks.saveModule = wrecks.gameObject.AddComponent<InstanceSave>();
            wrecks.saveModule._handlerId = 16;
            // The wreck site's island info sits at the generator's position, with size radius × 2
            // = 20.
            wrecks.info = GlobalMapScene.Island("WreckInfo", wrecks.transform.position, wrecks.radius * 2);
            // A single wreck kind with chance 1 and count 3.
            wrecks.data = new[] { new WreckData { obj = Engine.BuildAsset(() => Objects.Make("Wreck", null, typeof(BoxCollider))), chance = 1, count = 3 } };
        }

        /// <summary>
        /// Builds a crossfading sound machine with two sources, A active and B last. It holds one
        /// entry per AmbientSoundState value. Each entry has a FadingAudioEvent with one 30-second
        /// mono clip (44100 × 30 = 1,323,000 samples at 44100 Hz), named by the state plus kind.
        /// </summary>
        static SoundStateMachine SoundMachine(string name, Component parent, string kind)
        {
            SoundStateMachine machine = Objects.Make<SoundStateMachine>(name, parent);
            machine.ActiveAudioSource = Objects.Make<AudioSource>("SourceA", machine);
            machine.LastAudioSource = Objects.Make<AudioSource>("SourceB", machine);
            return machine.Set("possibleStates", System.Enum.GetValues(typeof(AmbientSoundState)).Cast<AmbientSoundState>().Select(state =>
            {
                FadingAudioEvent sound = ScriptableObject.CreateInstance<FadingAudioEvent>();
                sound.Clips = new[] { AudioClip.Create(state + kind, 44100 * 30, 1, 44100, false) };
                return new PairStateSound { state = state, AudioEvent = sound };
            }).ToArray());
        }

        /// <summary>
        /// Scale and Bounds both use size as the full side of a cube centred at center. Bounds
        /// holds half of it as extents, so size 60 at the origin spans -30 to 30 on every axis.
        /// </summary>
        static void SoundZone(string name, AmbientSoundState state, Vector3 center, float size)
        {
            SoundZone zone = Objects.Make<SoundZone>(name);
            zone.transform.position = center;
            zone.transform.localScale = Vector3.one * size;
            zone.state = state;
            zone.Bounds = new Bounds(center, Vector3.one * size);
        }
    }
}
