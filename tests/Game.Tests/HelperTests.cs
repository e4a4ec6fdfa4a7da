using GALMEZA.Game.Cutscenes;
using GALMEZA.Game.HelperSystem;
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameplayTests;

// The tutorial helper in the game scene: hints on their conditions in the HelperInterface scene, the
// events it collects, a hint over a live slot, the new-game cutscene whose tutorial phases wait for the
// player, its switch in the settings with the hints shown kept for the next run, and a second game in one run.
public class HelperTests
{
    static HelperController Helper
    {
        get { return AutoSingletonMonoBehaviour<HelperController>.Instance; }
    }

    // the text of the hint shown at position (the top by default), or null
    static string Hint(Player run, string position = "TopCenter")
    {
        run.Do("wait 2");
        GameObject message = Host.Commands.Find("Hint" + position + "/Message");
        return message == null ? null : message.GetComponent<Text>().text;
    }

    // a game whose tutorial is done: the next run of a new game
    static Player Played()
    {
        var run = GameplayTests.InGame();
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => !Player.Loaded("GameScene")));
        return GameplayTests.InGame(run);
    }

    [Fact]
    public void AHintShowsOnItsEventOnceTheTutorialIsDone()
    {
        var run = GameplayTests.InGame();
        run.Do("tap Run");
        Assert.True(Helper.EventListener.IsRecieved(HelperEventType.Run));
        Assert.Null(Hint(run));

        run = Played();
        Assert.True(Helper.IsTutorialComplete());
        run.Do("tap Run");
        Assert.Equal("Tap again to stop running.", Hint(run));
        run.Do("tap CloseHint");
        Assert.Null(Hint(run));
    }

    [Fact]
    public void TheEquipHintHighlightsTheWeaponsSlotAndTappingItClosesTheHint()
    {
        var run = Played();
        Drop(("Fish", 1), ("StoneAxe", 1));
        run.Do("tap Inventory");
        Assert.Equal("Tap the item to equip it.", Hint(run));
        // the weapon's slot stands above the hint, on the helper's canvas, until it is tapped
        GameObject fish = Host.Commands.Find("Slots/Slot#1"), axe = Host.Commands.Find("External/Slot");
        Transform slots = fish.transform.parent;
        Assert.Equal("StoneAxe", ((GALMEZA.Game.DataBase.InventoryRecord)axe.GetComponent<GALMEZA.Portable.UI.SimpleUISlot>().OnClickData).Name);
        Assert.NotNull(axe.GetComponent<UnityEngine.EventSystems.EventTrigger>());
        Assert.Null(fish.GetComponent<UnityEngine.EventSystems.EventTrigger>());
        Assert.Equal(axe.transform.position, GameObject.Find("Highlight").transform.position);
        run.Do("tap External/Slot");
        Assert.Null(Hint(run));
        Assert.Null(axe.GetComponent<UnityEngine.EventSystems.EventTrigger>());
        Assert.Equal(slots, axe.transform.parent);
    }

    [Fact]
    public void CraftingHintsTheStartOnceARecipeIsChosenAndTheTakeOnceTheItemIsDone()
    {
        var run = Played();
        Drop(("Wood", 3), ("Stone", 2));
        run.Do("tap Craft", "tap List/Recipe#1");
        Assert.Equal("Tap Start to craft the item.", Hint(run));
        run.Do("tap CloseHint", "tap Start", "wait 4");
        Assert.Equal("Your item is ready: take it.", Hint(run));
    }

    [Fact]
    public void ASecondGameInOneRunHasTheScenesHelperWithItsListener()
    {
        var run = GameplayTests.InGame();
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        run.ToGame().Do("wait 1", "tap Run");
        Assert.True(Helper.EventListener.IsRecieved(HelperEventType.Run));
    }

    // A first run: the new-game cutscene, each tutorial phase's hint waiting for what it asks, then the player
    [Fact]
    public void TheNewGameCutsceneTeachesToLookCrawlToTheChestAndOpenItThenSpawnsThePlayer()
    {
        var run = new Player();
        NewGameCutscene.IsDone = false;
        run.ToMenu().ToGame();
        Assert.True(run.WaitFor(() => Player.Loaded("NewGameCutscene")));
        Assert.Equal("Swipe the screen to look around.", Hint(run));
        Assert.Null(GameObject.Find("Stats"));
        run.Do("wait 5", "swipe TouchPad 60 0");
        Assert.Equal("Swipe the screen to look around.", Hint(run));
        run.Do("swipe TouchPad 300 0");
        Assert.Equal("Use the joystick to walk to the chest.", Hint(run, "BottomLeft"));
        run.Do("hold Joystick 0 50");
        Assert.True(run.WaitFor(() => PersonInput.Instance.ForceState == PersonInput.PersonMoveState.Crouch, 10));
        run.Do("release Joystick");
        Assert.True(run.WaitFor(() => Hint(run) == "Tap the hand to open the chest."));
        run.Do("hold UseStick 0 30", "wait 1", "release UseStick");

        Assert.True(run.WaitFor(() => NewGameCutscene.IsDone && PlayerStats.Instance != null));
        // the Hud's menu is back: its goal is crafting
        Assert.Equal("Open the crafting menu to make tools.", Hint(run));
        Assert.Null(GameObject.Find("Character"));
        Assert.Equal("Player(Clone)", PersonInput.Instance.name);
        Assert.InRange(PersonInput.Instance.transform.position.z, -0.4f, 0.4f);
        Assert.Equal(3, Item("Wood").Count);
        Assert.NotNull(GameObject.Find("Stats"));
        Assert.True(Helper.IsTutorialComplete());
        Assert.False(GlobalGameManager.IsNewGame);
    }

    [Fact]
    public void TheHelperSwitchedOffShowsNoHintsAndTheHintsShownAreKeptForTheNextRun()
    {
        var run = Played();
        run.Do("tap Run");
        Assert.NotNull(Hint(run));
        run.Do("tap CloseHint", "tap Pause", "tap Settings", "tap Hints", "tap Back", "tap Resume", "tap Crouch");
        Assert.Null(Hint(run));
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => !Player.Loaded("GameScene")));

        run = GameplayTests.InGame(run);
        run.Do("tap Pause", "tap Settings");
        Assert.False(GameObject.Find("Hints").GetComponent<Toggle>().isOn);
        run.Do("tap Hints", "tap Back", "tap Resume", "tap Run");
        Assert.Null(Hint(run));
        run.Do("tap Crouch");
        Assert.Equal("Crouch to sneak up on animals.", Hint(run));
    }
}
