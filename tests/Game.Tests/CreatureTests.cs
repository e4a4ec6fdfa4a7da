/*
 * Drives a Player run through the game scene frame by frame, finds creatures by their object names
 * and checks their state machine states, targets, health, animator flags and save records. Each
 * test starts its own run through GameplayTests.InGame, and the island tests first wait for the
 * Island scene, whose deer don't exist before it loads. The helpers either act as the player does
 * (standing, tapping, swinging, holding the use stick) or call the creature directly, as GetDamage
 * with the stone axe's values. The save tests exit to the menu and start the next run on the same
 * folder, then look the creatures up again.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.AI;
using GALMEZA.Game.AI.Tame;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Inventory;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Attack;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Creatures in the game scene over frames: the wolf pack, the humanoid NPC, the island's deer that is
// tamed, ordered, fed and kept; the player moves by standing elsewhere and hits as the weapons do.
public class CreatureTests
{
    /// <summary>
    /// Ordering by the save's handler id keeps the indexes stable, so wolves[0] is the same wolf in
    /// every test and, as the pack test asserts, the pack's leader.
    /// </summary>
    static SmartAI[] Named(string name)
    {
        return Object.FindObjectsOfType<SmartAI>().Where(x => x.name == name).OrderBy(x => x.InstanceSave.HandlerId).ToArray();
    }

    /// <summary>
    /// The player's stats object: tests move the player by setting its transform's position
    /// directly.
    /// </summary>
    static PlayerStats Me
    {
        get { return PlayerStats.Instance; }
    }

    // the player steps up to the creature from the south (from the north for a positive side), facing it, and swings the equipped weapon
    static void Strike(Player run, SmartAI creature, float side = -1.2f)
    {
        // With a positive side the player stands north of the creature, so the yaw of 180 turns it
        // back to face south toward the creature.
        GatheringTests.Stand(run, creature.transform.position + new Vector3(0, 0, side), 0, side > 0 ? 180 : 0);
        GatheringTests.Tap(run);
        GatheringTests.Swing(run);
    }

    // the player keeps up with the creature for a second, using it with the use stick
    static void Use(Player run, SmartAI creature)
    {
        // The player is put back beside the creature on each step because the creature may move;
        // the stick is pressed on the fourth step and released after the 30 steps.
        for (int i = 0; i < 30; i++)
        {
            Me.transform.position = creature.transform.position - new Vector3(0, 0, 1.2f);
            run.Do(i == 3 ? "hold UseStick 0 30" : "wait 0.03");
        }
        run.Do("release UseStick");
    }

    // the player's melee hit with the stone axe (its Damage 10, DefensePenetration 20), as a weapon lands it
    static void Hit(SmartAI creature, int times = 1)
    {
        // Called on the creature itself, so nothing needs to be in reach and the player's position
        // plays no part in it.
        for (int i = 0; i < times; i++)
            creature.GetDamage(10, 20, PlayerAttack.Instance.transform);
    }

    static States State(SmartAI creature)
    {
        return creature._Behaviour.StateMachine.GetCurrentState();
    }

    static float Distance(Component a, Component b)
    {
        return Vector3.Distance(a.transform.position, b.transform.position);
    }

    static int Count(string item)
    {
        InventoryRecord record = DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Name == item);
        return record == null ? 0 : record.Count;
    }

    // beaten down below 5 % and given animal feed from the inventory through the tame panel
    internal static SmartAI TameTheDeer(Player run)
    {
        // The deer lives in the Island scene, so Named finds it only after that scene has loaded.
        Assert.True(run.WaitFor(() => Player.Loaded("Island")));
        InventoryManager.Instance.AddInventoryRecords(new List<InventoryRecord> { new InventoryRecord { Id = DataBaseManager.ToId("AnimalFeed"), Name = "AnimalFeed", Count = 2 } });
        SmartAI deer = Named("Deer")[0];
        // Seven hits bring the wild deer below 5 %: in the wounded-deer test six are not enough
        // and the Receiver panel only opens after the seventh.
        Hit(deer, 7);
        Use(run, deer);
        // it comes to a stop beside the player
        run.Do("drag Slots/Slot#1 ReceiverSlots/ReceiverSlot#1", "tap Close", "wait 3");
        return deer;
    }

    [Fact]
    public void TheWolfPackIdlesAndPatrolsAroundItsLeaderThenChasesAndBitesThePlayerWhoComesNear()
    {
        var run = GameplayTests.InGame();
        SmartAI[] wolves = Named("Wolf");
        SmartAIGroup pack = wolves[0].Group;
        Assert.Same(wolves[0].transform, pack.Leader);
        // The states follow the handler-id order: the first wolf leads and the second belongs to
        // its group.
        Assert.Equal(new[] { SmartAI.SmartAiState.GroupLeader, SmartAI.SmartAiState.GroupPart }, wolves.Select(w => w.State));
        Assert.All(wolves, w => Assert.Equal(States.Idle, State(w)));
        Vector3 start = wolves[0].transform.position;
        // The leader leaves its start within 15 s, once the idle wait gives way to patrolling, and
        // stays within 15 units of the group's position.
        Assert.True(run.WaitFor(() => wolves[0].transform.position != start, 15));
        Assert.InRange(Vector3.Distance(wolves[0].transform.position, pack.transform.position), 0f, 15f);

        // Six units off the leader, the player is near enough for both wolves to target it within
        // 2 s and to bite away more than 30 health within 10 s.
        Me.transform.position = wolves[0].transform.position + new Vector3(6, 0, 0);
        float health = Me.Health.CurrentValue;
        Assert.True(run.WaitFor(() => wolves.All(w => w.TargetObject == Me), 2));
        Assert.True(run.WaitFor(() => Me.Health.CurrentValue < health - 30, 10));
        Assert.All(wolves, w => Assert.InRange(Distance(w, Me), 0f, 3f));
    }

    [Fact]
    public void AWolfKilledByThePlayerLiesDeadToBeLootedAndStaysAwayUntilItsRespawnTime()
    {
        var run = GameplayTests.InGame();
        run.Do("tap OpenAdmin", "tap Immortal");
        GatheringTests.Equip(("StoneAxe", 1));
        SmartAI[] wolves = Named("Wolf");
        // Swings go on until either wolf dies, at most 30 times.
        for (int i = 0; i < 30 && wolves.All(w => w.Health.CurrentValue > 0); i++)
            Strike(run, wolves[0]);
        run.Do("wait 1");
        // the swing lands on the wolf it reaches last
        SmartAI wolf = Assert.Single(wolves, w => State(w) == States.Die);
        int id = wolf.InstanceSave.HandlerId;
        Assert.True(wolf.Animator.GetBool("IsDead"));
        // The body is put on the Interactable layer so a tap on it can loot it, and the dead wolf
        // leaves its group.
        Assert.Equal((int)Layers.PhysicLayers.Interactable, wolf.gameObject.layer);
        Assert.Null(wolf.Group);
        // Last takes the newest save record of that handler id, which carries the respawn time.
        SmartAISaveData record = DataBaseManager.GameDataBase.GetRecords<SmartAISaveData, SmartAISaveData>(x => x.HandlerId == id).Last();
        // The respawn time lies about 300 s, five minutes, after the death; the range allows for
        // the seconds already passed since then.
        Assert.InRange((System.DateTime.Parse(record.RespawnTime) - TimeManager.CurrentDateTime).TotalSeconds, 290, 300);

        // The kill brings raw meat to 4, and the tap on the body adds 2 more.
        Assert.Equal(4, Count("RawMeat"));
        // looking down at the body lying there
        GatheringTests.Stand(run, wolf.transform.position - new Vector3(0, 0, 1.2f), 40);
        GatheringTests.Tap(run);
        run.Do("wait 1.5");
        Assert.Equal(6, Count("RawMeat"));

        run.Do("tap Pause", "tap Exit");
        run.WaitFor(() => !Player.Loaded("GameScene"));
        run.ToGame().Do("wait 1");
        // The ids are 101 and 102, which sum to 203, so 203 - id is the wolf still alive: if 101
        // died, only 102 comes back.
        Assert.Equal(new[] { 203 - id }, Named("Wolf").Select(w => w.InstanceSave.HandlerId));
        // Six added minutes pass the five-minute respawn time, so on the next load both wolves are
        // back, at 100 health.
        run.Do("tap OpenAdmin", "type Minutes 6", "tap AddTime", "tap Pause", "tap Exit");
        run.WaitFor(() => !Player.Loaded("GameScene"));
        run.ToGame().Do("wait 1");
        Assert.Equal(new[] { 101, 102 }, Named("Wolf").Select(w => w.InstanceSave.HandlerId));
        Assert.Equal(100, Named("Wolf")[0].Health.CurrentValue);
    }

    [Fact]
    public void WhenThePlayerKillsTheLeaderTheOtherWolfLivesOnAndLeadsThePack()
    {
        var run = GameplayTests.InGame();
        run.Do("tap OpenAdmin", "tap Immortal");
        GatheringTests.Equip(("StoneAxe", 1));
        SmartAI[] wolves = Named("Wolf");
        SmartAIGroup pack = wolves[0].Group;
        // struck from beyond the other wolf, the swing reaches the leader last
        for (int i = 0; i < 30 && wolves[0].Health.CurrentValue > 0; i++)
            Strike(run, wolves[0], 1.2f);
        Assert.Equal(States.Die, State(wolves[0]));
        // A minute is enough for the surviving wolf to be back at 100 and to take over as leader
        // of the same group.
        run.Do("wait 60");
        Assert.Equal(100, wolves[1].Health.CurrentValue);
        Assert.Same(wolves[1].transform, pack.Leader);
        Assert.Equal(SmartAI.SmartAiState.GroupLeader, wolves[1].State);
    }

    [Fact]
    public void AWolfHitFromAfarCallsItsLeaderAndThePackHuntsThePlayerUntilItForgetsAfterFifteenSeconds()
    {
        var run = GameplayTests.InGame();
        SmartAI[] wolves = Named("Wolf");
        // Twenty units away, outside what the wolves notice, so neither has a target after a
        // second.
        Me.transform.position = wolves[1].transform.position + new Vector3(20, 0, 0);
        run.Do("wait 1");
        Assert.All(wolves, w => Assert.Null(w.TargetObject));
        // The hit alone, from the player's attack transform, makes both wolves target the player
        // and puts at least one in pursuit.
        Hit(wolves[1]);
        run.Do("wait 1");
        Assert.All(wolves, w => Assert.Same(Me, w.TargetObject));
        Assert.Contains(States.Purscue, wolves.Select(State));

        // Counting from the hit, 1 + 13 = 14 s later the leader still targets the player far away,
        // while at 17 s both have forgotten it.
        Me.transform.position = new Vector3(-100, 0, -100);
        run.Do("wait 13");
        Assert.Same(Me, wolves[0].TargetObject);
        run.Do("wait 3");
        Assert.All(wolves, w => Assert.Null(w.TargetObject));
    }

    [Fact]
    public void TheSavageWalksItsBodyToThePlayerAndStrikes()
    {
        var run = GameplayTests.InGame();
        SmartAI savage = Named("Savage")[0];
        Me.transform.position = savage.transform.position + new Vector3(8, 0, 0);
        float health = Me.Health.CurrentValue;
        // Eight units away, the savage turns to pursuit within 2 s and walks there, with a Speed
        // above 0 on its animator.
        Assert.True(run.WaitFor(() => State(savage) == States.Purscue, 2));
        run.Do("wait 0.5");
        Assert.True(savage.Animator.GetFloat("Speed") > 0);
        Assert.True(run.WaitFor(() => savage.Animator.GetBool("IsAttack"), 5));
        // It attacks only once it is within 1.25 units, and the blow takes more than 10 health
        // within 3 s.
        Assert.InRange(Distance(savage, Me), 0f, 1.25f);
        Assert.True(run.WaitFor(() => Me.Health.CurrentValue < health - 10, 3));
    }

    [Fact]
    public void AWoundedDeerFleesAndBelowFivePercentIsTamedWithAnimalFeedThenFollowsThePlayer()
    {
        var run = GameplayTests.InGame();
        Assert.True(run.WaitFor(() => Player.Loaded("Island")));
        SmartAI deer = Named("Deer")[0];
        Me.transform.position = deer.transform.position + new Vector3(3, 0, 0);
        Hit(deer);
        // the flight goes to a random point: one that lies at the deer's feet idles it a while before it flees again
        Assert.True(run.WaitFor(() => State(deer) == States.Escape && Distance(deer, Me) > 8, 12));
        TameState tame = deer.GetComponent<TameState>();
        // Six hits in all leave the deer at or above 5 %, so using it opens no Receiver panel; the
        // seventh hit below brings the panel up.
        Hit(deer, 5);
        GameplayTests.Drop(("AnimalFeed", 2));
        Use(run, deer);
        Assert.Null(GameObject.Find("Receiver"));
        Hit(deer);
        Use(run, deer);
        Assert.Equal("Place  Animal Feed here.", Host.Commands.Find("Receiver/Tip").GetComponent<Text>().text);
        run.Do("drag Slots/Slot#2 ReceiverSlots/ReceiverSlot#1", "tap Close");
        // Taming takes one of the two feeds, leaves the deer at 72 health, ends the tame action
        // and adds a TameCanvas under the deer.
        Assert.Equal(1, Count("AnimalFeed"));
        Assert.True(deer.SmartAiTame.IsTamed);
        Assert.False(tame.IsActive);
        Assert.Equal(72, deer.Health.CurrentValue);
        Assert.NotNull(deer.transform.Find("TameCanvas"));

        // Forty units away, the tamed deer comes within 10 units in 20 s on its own.
        Me.transform.position = deer.transform.position + new Vector3(40, 0, 0);
        Assert.True(run.WaitFor(() => Distance(deer, Me) < 10, 20));
    }

    [Fact]
    public void ATamedAnimalStaysOnOrderComesBackOnDefaultTellsWhenHungryAndIsFed()
    {
        var run = GameplayTests.InGame();
        SmartAI deer = TameTheDeer(run);
        OrderStayTameState stay = deer.GetComponent<OrderStayTameState>();
        OrderDefaultTameState free = deer.GetComponent<OrderDefaultTameState>();
        // The default order is not offered while the deer follows; it becomes available only once
        // it is told to stay.
        Assert.False(free.IsActive);
        stay.Use();
        Assert.Equal(States.Stay, State(deer));
        Vector3 spot = deer.transform.position;
        Me.transform.position = spot + new Vector3(40, 0, 0);
        run.Do("wait 15");
        // Fifteen seconds with the player 40 units away move it less than a unit.
        Assert.InRange(Vector3.Distance(spot, deer.transform.position), 0f, 1f);
        Assert.True(free.IsActive);
        free.Use();
        Assert.True(run.WaitFor(() => Distance(deer, Me) < 10, 20));

        FeedTameState feed = deer.GetComponent<FeedTameState>();
        // Hunger falls over time until the game prints the hungry message, which takes up to 90 s;
        // by then hunger is below 15 and feeding is offered.
        Assert.True(run.WaitFor(() => run.Print().Contains("Your animal Deer is hungry"), 90));
        Assert.True(deer.SmartAiTame.Hunger.CurrentValue < 15);
        Assert.True(feed.IsActive);
        feed.Use();
        // Feeding fills hunger to 100 and takes the feed action away again.
        Assert.Equal(100, deer.SmartAiTame.Hunger.CurrentValue);
        Assert.False(feed.IsActive);
    }

    [Fact]
    public void TamedAnimalsAreSavedWithTheirIslandAndComeBackWhenItLoadsInTheNextRun()
    {
        var run = GameplayTests.InGame();
        SmartAI deer = TameTheDeer(run);
        // Ten seconds let hunger fall, so the saved value differs from the start.
        run.Do("wait 10");
        float hunger = deer.SmartAiTame.Hunger.CurrentValue;
        run.Do("tap Pause", "tap Exit");
        run.WaitFor(() => !Player.Loaded("GameScene"));
        // Leaving the game saves exactly one tamed animal, tied to the Island scene.
        TamedAnimalState saved = Assert.Single(DataBaseManager.GameDataBase.GetRecords<TamedAnimalState, TamedAnimalState>(x => true));
        Assert.Equal("Island", saved.Scene);

        // The next run uses the same folder, so the tamed deer is loaded back from the save.
        GameplayTests.InGame(run);
        SmartAI back = Assert.Single(Named("Deer"), d => d.SmartAiTame.IsTamed);
        Assert.Equal(201, back.InstanceSave.HandlerId);
        // Hunger comes back within 3 of the value taken before exit, which allows for the time
        // spent leaving, and the deer rejoins as a group part.
        Assert.InRange(back.SmartAiTame.Hunger.CurrentValue, hunger - 3, hunger);
        Assert.Equal(SmartAI.SmartAiState.GroupPart, back.State);
    }

    // ---- the rules the behaviour rests on ----

    [Fact]
    public void ACreatureIsStrongerOnlyOverWhatItCanHurtAndIsNotBelowInTheFoodChain()
    {
        Assert.True(GameplayTests.InGame().WaitFor(() => Player.Loaded("Island")));
        SmartAI wolf = Named("Wolf")[0], deer = Named("Deer")[0], savage = Named("Savage")[0];
        // A null target counts as weaker, and the wolf is stronger than the player and the deer,
        // but the savage is not stronger than the wolf.
        Assert.True(wolf.IsPowerGreater(null));
        Assert.True(wolf.IsPowerGreater(Me));
        Assert.True(wolf.IsPowerGreater(deer));
        Assert.False(savage.IsPowerGreater(wolf));
        Assert.False(deer.IsPowerGreater(Me));
        Assert.False(wolf.ShouldAttack());
        // With the player's inside flag set, the deer, weaker than the player before, now counts
        // as stronger.
        Me.IsInside = true;
        Assert.True(deer.IsPowerGreater(Me));
    }

    [Fact]
    public void AStateIsLeftOnlyWhenItMayEndAndTheBiteLandsWhenTheWindupEnds()
    {
        var run = GameplayTests.InGame();
        SmartAI[] wolves = Named("Wolf");
        // an idle wait is 5 to 10 s long, and the game scene started a second or two ago
        run.Do("wait 1.5");
        Assert.All(wolves, w => Assert.Equal(States.Idle, State(w)));

        Me.transform.position = wolves[0].transform.position + new Vector3(4, 0, 0);
        float health = Me.Health.CurrentValue;
        // Polls every 0.1 s, for at most 6 s, until a wolf enters its attack state.
        for (int i = 0; i < 60 && !wolves.Any(w => State(w) == States.Attack); i++)
            run.Do("wait 0.1");
        // When the attack state begins no bite has landed yet; the range lets a point of
        // regeneration through.
        Assert.InRange(Me.Health.CurrentValue, health, health + 1);
        run.Do("wait 1.2");
        // The bite lands once the windup ends, so 1.2 s later the player has lost between 19 and
        // 40 health.
        Assert.InRange(Me.Health.CurrentValue, health - 40, health - 19);
    }

    [Fact]
    public void AnAnimalOrderedToStayStaysEvenNearDeathAndDiesOnlyAtZeroHealth()
    {
        var run = GameplayTests.InGame();
        SmartAI deer = TameTheDeer(run);
        // The stay order holds the deer in place however low its health falls.
        deer.GetComponent<OrderStayTameState>().Use();
        Hit(deer, 7);
        run.Do("wait 1");
        // Seven hits of 10 leave it at 2 health, below 5 %, still in its stay state.
        Assert.Equal(2, deer.Health.CurrentValue);
        Assert.Equal(States.Stay, State(deer));
        Hit(deer);
        run.Do("wait 1");
        // The next hit takes it to zero: it dies and is no longer tamed.
        Assert.Equal(States.Die, State(deer));
        Assert.False(deer.SmartAiTame.IsTamed);
    }
}
