using System.Linq;
using CnControls;
using GALMEZA.Game.Build;
using GALMEZA.Game.Chests;
using GALMEZA.Game.CrossHair;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Interact.Farm;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.AnimatorEvents;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.UI;
using GALMEZA.Plugins.Splunk;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using GALMEZA.Reusable.Scriptable;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    // ---- World: gathering and combat, interaction, building ----
    // The player's attack (animator, weapons' attacks, stamina, hands), the screen touch that taps the
    // world, the crosshair and target info; the sources (a tree, a rock, a bush, water); one interactable
    // world object per kind; the build menu, the build controller and matrix, the upgrade dialog.
    // The world stands north of the player's start, one object each 10 m along x.
    public static partial class GameScene
    {
        static void BuildGathering(Transform canvas, GameCanvasUIController hud)
        {
            Objects.Make<SplunkController>("Splunk");
            Objects.Make<UserControl>("UserControl");
            Objects.Make<ScreenUseController>("ScreenUseController");
            BuildControls(hud);
            BuildSources();
            BuildInteractables();
            BuildBuilding(canvas, hud);
            Prefabs.Register();
        }

        static void BuildAttack(PlayerStats player)
        {
            GameObject body = player.gameObject;
            Animator animator = body.AddComponent<Animator>();
            animator.runtimeAnimatorController = AttackLayer();
            animator.Play("Default", 2);
            PlayerStaminaManager stamina = player.staminaManager = body.AddComponent<PlayerStaminaManager>();
            Transform hand = Objects.Make("RightHand", player).transform;
            hand.localPosition = new Vector3(0.3f, 1.4f, 0.3f);

            EquipVisualController visual = body.AddComponent<EquipVisualController>();
            visual.Animator = animator;
            visual.RightHand = hand;
            visual._IkManager = body.AddComponent<HandsIKManager>();
            body.GetComponent<PlayerEquipManager>().EquipVisualManager = visual;

            PlayerAttack attack = body.AddComponent<PlayerAttack>();
            attack.StaminaManager = stamina;
            body.AddComponent<AttackWeapon>();
            BowAttack bow = body.AddComponent<BowAttack>();
            bow.ArrowDot = bow.ArrowTarget = hand;
            body.AddComponent<CrossBowAttack>().ArrowDot = hand;
            body.AddComponent<ShotAttack>()._shootAudio = Sound();
            body.AddComponent<SpearAttack>();
            body.AddComponent<BucketAttack>();
            body.AddComponent<FishingAttack>().Set("_fishingRodSpawnDot", hand)
                .Set("_corkPrefab", Engine.BuildAsset(() => Objects.Make<ArrowScript>("Cork").gameObject));
            attack.Set("attacks", body.GetComponents<AttackWeapon>()).Set("_animator", animator);
            AttackComboListener listener = body.AddComponent<AttackComboListener>();
            listener._playerAttack = attack;
            listener._staminaManager = stamina;
        }

        // The player's animator controller, its attack layer (2): IsAttack starts the swing (its clip's
        // begin and peak events), which goes on into the follow-through (the end event) unless
        // IsAttackPaused holds it (a bow kept drawn, a line cast), then back to Default.
        static RuntimeAnimatorController AttackLayer()
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.AddState(2, "Default", null, ScriptableObject.CreateInstance<AttackAnimatorEvents>());
            controller.AddState(2, "Attack", new AnimationClip(0.4f, Event(0.1f, "OnAttackBegin"), Event(0.25f, "OnAttackPeak")));
            controller.AddState(2, "AttackEnd", new AnimationClip(0.3f, Event(0.1f, "OnAttackEnd")));
            controller.AddTransition(2, "Default", "Attack", "IsAttack");
            controller.AddTransition(2, "Attack", "AttackEnd", "IsAttackPaused", false, true);
            controller.AddTransition(2, "AttackEnd", "Default", atEnd: true);
            return controller;
        }

        static AnimationEvent Event(float time, string function)
        {
            return new AnimationEvent { time = time, functionName = function };
        }

        // the touch pad over the screen that taps and looks, the attack and use buttons, the crosshair,
        // the target's info and the stamina bar
        static void BuildControls(GameCanvasUIController hud)
        {
            Vector3 middle = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            PlayerControllsUIController controls = hud.UserControlls;
            controls.ControllsPanel = Widgets.Panel("Controlls", controls).gameObject;
            controls.TouchPad = Widgets.Panel("TouchPad", controls.ControllsPanel.transform).gameObject;
            controls.TouchPad.transform.position = middle;
            controls.TouchPad.AddComponent<SimpleButton>().ButtonName = UserControl.ScreenTouchButtonName;
            Touchpad look = controls.TouchPad.AddComponent<Touchpad>();
            look.HorizontalAxisName = "Screen Touch X";
            look.VerticalAxisName = "Screen Touch Y";
            controls.Joystick = Objects.Make("Joystick", controls.ControllsPanel.transform, typeof(RectTransform)).AddComponent<SimpleJoystick>();
            controls.AttackPanel = Widgets.Panel("AttackPanel", controls.ControllsPanel.transform).gameObject;
            controls.AttackButton = Widgets.Button("Attack", controls.AttackPanel.transform, "Attack", () => PlayerAttack.Instance.Attack()).gameObject;
            // the use stick: pressed and moved, it uses what is near (or offers its choices)
            SimpleJoystick useStick = Objects.Make("UseStick", controls.AttackPanel.transform, typeof(RectTransform)).AddComponent<SimpleJoystick>();
            useStick.HorizontalAxisName = "Use X Axis";
            useStick.VerticalAxisName = "Use Y Axis";
            SmartUseUIController options = Objects.Make<SmartUseUIController>("UseOptions", useStick);
            options.Set("_backgroundsRoot", Widgets.Panel("Backgrounds", options)).Set("_optionsRoot", Widgets.Panel("Options", options))
                .Set("_backgroundPrefab", SlotPrefab("UseOption")).Set("_optionPrefab", Engine.BuildAsset(() => Widgets.Label("Option", null).gameObject).GetComponent<Text>());
            Objects.Make<SmartUseController>("SmartUse").Set("_uiController", options);
            controls.UseButton = Widgets.Panel("Use", controls.ControllsPanel.transform).gameObject;
            controls.UseProgress = Objects.Make("Progress", controls.UseButton.transform, typeof(RectTransform)).AddComponent<Image>();
            controls.BuildPanel = Widgets.Panel("BuildPanel", controls).gameObject;
            Widgets.Button("Accept", controls.BuildPanel.transform, "Place", controls.Accept);
            Widgets.Button("Rotate", controls.BuildPanel.transform, "Rotate", controls.Rotate);
            Widgets.Button("Cancel", controls.BuildPanel.transform, "Cancel", controls.Cansel);

            CrossHairUIController crossHair = Objects.Make<CrossHairUIController>("CrossHair", hud);
            crossHair.transform.position = middle;
            Transform root = Widgets.Panel("Root", crossHair);
            crossHair.arrayAttackTypes = new CrossHairUIController.PairSpriteAttackType[0];
            crossHair.Set("_image", Objects.Make("Image", root, typeof(RectTransform)).AddComponent<Image>()).Set("root", root)
                .Set("_damageIndicator", Objects.Make("Damage", root, typeof(RectTransform)).AddComponent<Image>());

            TargetInfoUIController target = Objects.Make<TargetInfoUIController>("TargetInfo", hud);
            Transform panel = Widgets.Panel("Panel", target);
            target.Set("_panel", panel.gameObject).Set("_targetName", Widgets.Label("Name", panel))
                .Set("_fillBar", Objects.Make("Health", panel, typeof(RectTransform)).AddComponent<Image>());

            StaminaUIController stamina = Objects.Make<StaminaUIController>("Stamina", hud);
            Transform bar = Widgets.Panel("Bar", stamina);
            stamina.Set("_panel", bar.gameObject).Set("_fillImage", Objects.Make("Fill", bar, typeof(RectTransform)).AddComponent<Image>());
            stamina.tintImage = bar.gameObject.AddComponent<Image>();
        }

        // sources named as their SourceBalance rows; each comes back after its respawn time
        static void BuildSources()
        {
            Source("Tree", 10, new Vector3(1, 4, 1)).AddComponent<EnvironmentObject>();
            Source("Rock", 20, new Vector3(1.5f, 2, 1.5f)).AddComponent<EnvironmentObject>();
            DropBase bush = Source("Bush", 30, new Vector3(1, 2, 1)).AddComponent<DropBase>();
            bush.GetComponent<RespawnModule>().RespawnTime = 300;
            bush.InitOnStart = bush.IsPickupAble = true;
            DropBase water = WorldPiece("Water", 40, new Vector3(2, 2, 2)).AddComponent<DropBase>();
            water.GetComponent<BoxCollider>().isTrigger = true;
            water.InitOnStart = water.IsPickupAble = water.DontDestroyOnUse = true;
        }

        static GameObject Source(string name, float x, Vector3 size)
        {
            GameObject source = WorldPiece(name, x, size);
            RespawnModule respawn = source.AddComponent<RespawnModule>();
            respawn.Respawn = true;
            respawn._handlerId = 1300 + (int)x;
            respawn.Scene = Name;
            return source;
        }

        static GameObject WorldPiece(string name, float x, Vector3 size, float z = 10)
        {
            GameObject go = Objects.Make(name, null, typeof(BoxCollider));
            go.transform.position = new Vector3(x, 0, z);
            BoxCollider box = go.GetComponent<BoxCollider>();
            box.size = size;
            box.center = new Vector3(0, size.y / 2, 0);
            return go;
        }

        // one object a kind for a timed use (the workbench is the cooking fire); what they open beyond
        // the use is their own parts'
        static void BuildInteractables()
        {
            ChestBase chest = WorldPiece("Chest", 0, new Vector3(1, 2, 1), 20).AddComponent<ChestBase>().Set("_canInteract", true);
            chest.gameObject.layer = (int)Layers.PhysicLayers.Interactable;
            chest.InstanceSave._handlerId = 1320;
        }

        // the build menu the Hud opens, the controller that places the chosen piece on the matrix, the
        // upgrade dialog of a placed piece
        static void BuildBuilding(Transform canvas, GameCanvasUIController hud)
        {
            BuildController builder = Objects.Make<BuildController>("BuildController");
            builder.CarcassData = ScriptableObject.CreateInstance<CarcassData>();
            // a quarter turn a Rotate for each kind of piece
            builder.CarcassData.RotationSteps = System.Enum.GetValues(typeof(BuildType)).Cast<BuildType>()
                .Select(type => new CarcassRotationStep { BuildType = type, Name = type.ToString() }.Set("_rotationStep", new Vector3(0, 90, 0))).ToArray();
            builder.AudioEvent = Sound();
            builder.BuildEffector = builder.gameObject.AddComponent<MaterialSwapEffector>();
            Objects.Make<MatrixManager>("MatrixManager");

            BuildMenuUIController menu = Objects.Make<BuildMenuUIController>("BuildMenu", hud);
            BuildRecepiesUIController recipes = menu.buildRecepiesUIController = Objects.Make<BuildRecepiesUIController>("Recipes", menu);
            menu.UIControllers = new UIController[] { recipes };
            recipes.Spawner = recipes.gameObject.AddComponent<SpawnerUIModule>();
            recipes.Spawner._root = Widgets.Panel("Pieces", recipes);
            SimpleUISlot resource = SlotPrefab("Resource");
            SimpleUISlot recipe = null;
            Engine.BuildAsset(() =>
            {
                recipe = SceneSlot("Piece", null, typeof(SpawnerUIModule));
                recipe.GetModule<SpawnerUIModule>()._root = Widgets.Panel("Resources", recipe);
                recipe.GetModule<SpawnerUIModule>()._prefab = resource;
                return recipe.gameObject;
            });
            recipes.Spawner._prefab = recipes._slot = recipe;
            Widgets.Button("Close", menu, "Close", menu.Disable);
            hud.UIControllers = hud.UIControllers.Append(menu).ToArray();
            HudMenuUIContoller hudMenu = hud.GetController<HudMenuUIContoller>();
            Widgets.Button("Build", hudMenu, "Build", hudMenu.OpenBuildMenu);

            BuildingUpgradeUIController upgrade = Objects.Make<BuildingUpgradeUIController>("Upgrade", canvas);
            upgrade.Panel = Widgets.Panel("Panel", upgrade).gameObject;
            SpawnerUIModule requirements = upgrade.gameObject.AddComponent<SpawnerUIModule>();
            requirements._root = Widgets.Panel("Requirements", upgrade.Panel.transform);
            requirements._prefab = resource;
            upgrade.Set("_spawner", requirements);
            upgrade._upgradeButton = Widgets.Button("Upgrade", upgrade.Panel.transform, "Upgrade", () => upgrade.UpgradeButton(true)).gameObject;
            upgrade.CloseButton = Widgets.Button("Close", upgrade.Panel.transform, "Close", () => upgrade.UpgradeButton(false)).gameObject;
            Objects.Make<BuildingUpgradeManager>("BuildingUpgradeManager")._uiController = upgrade;
        }

        static SimpleAudioEvent Sound()
        {
            SimpleAudioEvent sound = ScriptableObject.CreateInstance<SimpleAudioEvent>();
            sound.Clips = new AudioClip[0];
            return sound;
        }
    }
}
