using GALMEZA.Game.DataBase;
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
        }
    }
}
