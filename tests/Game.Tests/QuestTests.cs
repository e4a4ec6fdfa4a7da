/*
 * Plays quests end to end: items are dropped into the inventory, the UI is tapped, and the quest
 * manager found in the loaded scene is checked for its active quests, their conditions' progress,
 * their state and the rewards they pay. The helpers look scene objects up on every call, so each
 * result reflects the scene loaded at that moment. The last test builds QuestCondition and
 * QuestUnit objects by hand and adds them to the manager, to check how a single attack or a held
 * item is counted.
 */
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.QuestSystem.Configuration;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Quests given, counted, claimed and kept as the player plays, and the journal in the QuestPanel scene.
public class QuestTests
{
    /// <summary>
    /// Adds count of the named item as one record through the inventory manager, with its id looked
    /// up from the name, as if the player had picked it up.
    /// </summary>
    internal static void Drop(string name, int count)
    {
        InventoryManager.Instance.AddInventoryRecords(new[] { new InventoryRecord { Id = DataBaseManager.ToId(name), Name = name, Count = count } }.ToList());
    }

    /// <summary>
    /// Found again on each access rather than kept, because each test loads its own game scene.
    /// </summary>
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
        var run = GameplayTests.InGame();
        Assert.Empty(Quests.ActiveQuests);
        Drop("Fish", 3);
        // The same Image is held from before any tap, so it can be checked once the quest has been
        // seen and again when a new quest arrives.
        Image badge = Host.Commands.Find("Quests/New").GetComponent<Image>();
        run.Do("tap Inventory");
        Assert.Equal(0, Quests.ActiveQuests.Single().ID);

        // Three uses of the first slot eat the three fish dropped above, which the journal then
        // shows as 3/3.
        for (int i = 0; i < 3; i++)
            run.Do("tap Slots/Slot#1", "tap Info/Actions/Use", "wait 1");
        Assert.Equal(QuestState.Complete, Quests.ActiveQuests.Single().State);
        // Gold is read before the reward, so exactly 10 more is expected after TakeReward.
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
        // 4 Wood are dropped here; the assertion below expects 6 in all once the reward has been
        // taken.
        Drop("Wood", 4);
        run.Do("tap Quests", "tap TakeReward");
        Assert.Equal(2, Quests.ActiveQuests.Single().ID);
        Assert.Equal(6, DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Name == "Wood").Count);
        run.Do("tap CompletedTab");
        // The Completed tab lists quests 0 and 1, so two quest views are active.
        Assert.Equal(2, GameObject.Find("QuestViews").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
    }

    static T Resolve<T>()
    {
        // Resolves a service from the container of the SceneContext in the loaded scene.
        return Object.FindObjectOfType<Zenject.SceneContext>().Container.Resolve<T>();
    }

    // each condition's progress as the journal shows it
    static string[] Progress(QuestUnit quest)
    {
        // A complete condition reads "done" whatever its progress text, so a finished step looks
        // the same in every journal row.
        return quest.Conditions.Select(c => quest.IsComplete(c) ? "done" : c.GetProgress()).ToArray();
    }

    [Fact]
    public void HittingATreePlacingPiecesSleepingTamingAndFeedingCountForTheirConditions()
    {
        var run = GameplayTests.InGame();
        // quest 1's reward gives it
        Quests.AddQuest(Resolve<QuestTracker>().GetQuest(2));
        QuestUnit quest = Quests.ActiveQuests.Single();
        // The first condition reports empty progress text until it is complete; the other four
        // start at zero of their targets.
        Assert.Equal(new[] { "", "0/2", "0/1", "0/1", "0/1" }, Progress(quest));
        // the journal shows all five, tame and feed too
        run.Do("tap Quests");
        // Only the last two journal rows are read, by their Condition#4 and Condition#5 paths.
        Assert.Equal(new[] { "0/1", "0/1" }, new[] { 4, 5 }.Select(i => Text("QuestInfo/Info/Condition#" + i + "/Count")));
        run.Do("tap CloseQuests");

        GatheringTests.Equip(("StoneAxe", 1));
        GatheringTests.Face(run, "Tree");
        GatheringTests.Tap(run);
        GatheringTests.Swing(run);
        Drop("Wood", 8);
        GatheringTests.Build(run, 1);
        // One hit on the tree finishes the first condition; one built piece gives 1 of the 2
        // needed.
        Assert.Equal(new[] { "done", "1/2", "0/1", "0/1", "0/1" }, Progress(quest));
        GatheringTests.Build(run, 2);
        // Using the sleeping place and waiting 3 seconds completes the third condition.
        Object.FindObjectOfType<SleepingPlaceInteractable>().Use();
        run.Do("wait 3");
        Assert.Equal(new[] { "done", "done", "done", "0/1", "0/1" }, Progress(quest));

        GALMEZA.Game.AI.SmartAI deer = CreatureTests.TameTheDeer(run);
        // Taming alone leaves the quest in progress; only feeding the tamed deer moves the last
        // condition to 1/1 and completes the quest.
        Assert.Equal(QuestState.InProgress, quest.State);
        Assert.Equal("0/1", quest.Conditions[4].GetProgress());
        deer.GetComponent<GALMEZA.Game.AI.Tame.FeedTameState>().Use();
        Assert.Equal("1/1", quest.Conditions[4].GetProgress());
        Assert.Equal(QuestState.Complete, quest.State);
    }

    [Fact]
    public void QuestsTheirProgressAndTheEventsSeenAreKeptForTheNextRun()
    {
        var run = GameplayTests.InGame();
        Drop("Fish", 3);
        run.Do("tap Inventory", "tap Slots/Slot#1", "tap Info/Actions/Use", "tap Close", "tap Pause", "tap Exit");
        // Exit from the pause menu returns to the menu; WaitFor polls until the menu scene is
        // loaded.
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));

        // InGame is given the previous run, and the checks below expect its quest, its 1/3
        // progress and its received events to come back.
        run = GameplayTests.InGame(run);
        QuestUnit quest = Quests.ActiveQuests.Single();
        Assert.Equal(0, quest.ID);
        Assert.Equal("1/3", quest.Conditions[0].GetProgress());
        var events = Object.FindObjectOfType<Zenject.SceneContext>().Container.Resolve<EventAggregator>();
        // Events seen in the first run are still reported as received, and the Eat event's value
        // comes back as a string.
        Assert.True(events.IsEventRecived("OpenMenuInventory"));
        Assert.Equal("14000001", events.GetEventValue("Eat"));
    }

    // ---- the counting rules ----

    static QuestCondition Condition(ActionType action, int id, string count = null)
    {
        var data = new System.Collections.Generic.Dictionary<string, string>();
        // Count goes into AdditionalData only when given, so the Attack condition carries no count
        // entry at all.
        if (count != null)
            data["Count"] = count;
        return new QuestCondition { QuestAction = action, ObjectIDs = new System.Collections.Generic.List<int> { id }, AdditionalData = data };
    }

    [Fact]
    public void AnAttackCountsOnlyWithItsWeaponListedAndHavingAnItemCountsWhatIsHeld()
    {
        var run = GameplayTests.InGame();
        Drop("Fish", 2);
        var quest = new QuestUnit(new QuestConfig { ID = 90, Conditions = new System.Collections.Generic.List<QuestCondition> { Condition(ActionType.Attack, 1), Condition(ActionType.HasItem, 14000001, "6") } });
        Quests.AddQuest(quest);
        // HasItem reads 2/6 right after the quest is added, so it counts what is already held, not
        // only what arrives later.
        Assert.Equal("2/6", quest.Conditions[1].GetProgress());

        // the tree (1) is listed, the stone axe (13000001) is not
        GatheringTests.Equip(("StoneAxe", 1));
        GatheringTests.Face(run, "Tree");
        GatheringTests.Tap(run);
        GatheringTests.Swing(run);
        // The attack condition stays open after the swing.
        Assert.False(quest.IsComplete(quest.Conditions[0]));

        // 3 fish held
        Drop("Fish", 1);
        Assert.Equal("3/6", quest.Conditions[1].GetProgress());
    }
}
