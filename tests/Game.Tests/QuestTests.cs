using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Quests given, counted, claimed and kept as the player plays, and the journal in the QuestPanel scene.
public class QuestTests
{
    // a new game (or the next run of last's game), in the game scene
    internal static Player InGame(Player last = null)
    {
        var run = new Player(last == null ? null : last.Folder);
        if (last == null)
            run.ToMenu();
        else
        {
            run.Do("tap Connect");
            Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));
        }
        return run.ToGame().Do("wait 1");
    }

    internal static void Drop(string name, int count)
    {
        InventoryManager.Instance.AddInventoryRecords(new[] { new InventoryRecord { Id = DataBaseManager.ToId(name), Name = name, Count = count } }.ToList());
    }

    static QuestGameManager Quests
    {
        get { return Object.FindObjectOfType<QuestGameManager>(); }
    }

    static string Text(string path)
    {
        return Host.Commands.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void OpeningTheInventoryGivesTheFirstQuestWhichEatingCompletesAndItsRewardStartsTheNext()
    {
        var run = InGame();
        Assert.Empty(Quests.ActiveQuests);
        Drop("Fish", 3);
        Image badge = Host.Commands.Find("Quests/New").GetComponent<Image>();
        run.Do("tap Inventory");
        Assert.Equal(0, Quests.ActiveQuests.Single().ID);

        for (int i = 0; i < 3; i++)
            run.Do("tap Slots/Slot#1", "tap Info/Actions/Use", "wait 1");
        Assert.Equal(QuestState.Complete, Quests.ActiveQuests.Single().State);
        int gold = Wallet.GetCurrency("GOLD");

        run.Do("tap Close", "tap Quests");
        Assert.False(badge.enabled);
        Assert.Equal("A full stomach", Text("QuestInfo/Info/Name"));
        Assert.Equal("3/3", Text("QuestInfo/Info/Condition/Count"));
        Assert.NotNull(GameObject.Find("Done"));
        run.Do("tap TakeReward");
        Assert.Equal(gold + 10, Wallet.GetCurrency("GOLD"));
        Assert.Equal(1, Quests.ActiveQuests.Single().ID);
        Assert.True(badge.enabled);
        Assert.Equal("First workshop", Text("QuestInfo/Info/Name"));

        run.Do("tap CloseQuests", "tap Craft", "tap Close");
        Drop("Wood", 4);
        run.Do("tap Quests", "tap TakeReward");
        Assert.Empty(Quests.ActiveQuests);
        Assert.Equal(6, DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Name == "Wood").Count);
        run.Do("tap CompletedTab");
        Assert.Equal(2, GameObject.Find("QuestViews").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
    }

    [Fact]
    public void QuestsTheirProgressAndTheEventsSeenAreKeptForTheNextRun()
    {
        var run = InGame();
        Drop("Fish", 3);
        run.Do("tap Inventory", "tap Slots/Slot#1", "tap Info/Actions/Use", "tap Close", "tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));

        run = InGame(run);
        QuestUnit quest = Quests.ActiveQuests.Single();
        Assert.Equal(0, quest.ID);
        Assert.Equal("1/3", quest.Conditions[0].GetProgress());
        var events = Object.FindObjectOfType<Zenject.SceneContext>().Container.Resolve<EventAggregator>();
        Assert.True(events.IsEventRecived("OpenMenuInventory"));
        Assert.Equal("14000001", events.GetEventValue("Eat"));
    }
}
