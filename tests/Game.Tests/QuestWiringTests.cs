using System.Reflection;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.QuestSystem.Tests;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine;
using Xunit;
using Zenject;

// The game scene's Zenject context: GameSceneInstaller and QuestInstaller wire the signals, the
// EventAggregator and the save observers.
public class QuestWiringTests
{
    static SceneContext BuildGameScene()
    {
        SceneContext context = null;
        TestWorld.Scene("GameScene", () =>
        {
            var root = new GameObject("SceneContext");
            context = root.AddComponent<SceneContext>();
            var game = root.AddComponent<GameSceneInstaller>();
            TestWorld.Set(game, "_installSave", true);
            var quests = root.AddComponent<QuestInstaller>();
            TestWorld.Set(quests, "_loadUIScene", false);
            context.Installers = new MonoInstallerBase[] { game, quests };
            new GameObject("Save").AddComponent<SaveController>();
            new GameObject("Reporter").AddComponent<QuestUIReporter>();
            new GameObject("Tester").AddComponent<QuestTester>();
        });
        TestWorld.Frames(2);
        return context;
    }

    [Fact]
    public void SignalsReachTheAggregatorAndItsSaveObserver()
    {
        TestWorld.Start();
        SaveController.GlobalSaveId = 1;
        var context = BuildGameScene();
        var aggregator = context.Container.Resolve<EventAggregator>();
        var quests = context.Container.Resolve<QuestGameManager>();

        // Opening the inventory is the giver's trigger of quest 0.
        Object.FindObjectOfType<QuestUIReporter>().ReportUIEvent("Inventory");
        Assert.True(aggregator.IsEventRecived("OpenMenuInventory"));
        Assert.Contains(quests.ActiveQuests, q => q.ID == 0);

        // The quest debug driver fires the player's Eat signal for each open condition.
        typeof(QuestTester).GetMethod("CompleteActiveQuests", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(Object.FindObjectOfType<QuestTester>(), null);
        Assert.Equal("10000001", aggregator.GetEventValue("Eat"));

        SaveController.Instance.SaveAll(1);
        string saved = SaveController.GetKey<string>("EAGGR", 1);
        Assert.Contains("OpenMenuInventory", saved);
        Assert.Contains("\"Eat\":\"10000001\"", saved);
    }
}
