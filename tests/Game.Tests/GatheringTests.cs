/*
 * Plays gathering, combat, interaction and building through a Player run of the game scene and
 * checks what each action leaves behind. Stand and Face write the player's position and the
 * camera's pitch directly and then wait one second, so each Tap lands on whatever the player now
 * looks at. Tap and Swing only wait fixed game times, so each Tap needs a Swing before the next
 * tap. World finds objects by name for most checks, and it measures from the player, so it needs a
 * loaded game scene with PlayerStats. Tests read tree health, item counts and durability, UI text
 * and the build matrix after each step.
 */
using System.Linq;
using GALMEZA.Game.Build;
using GALMEZA.Game.Chests;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.Person.Equip;
using GALMEZA.Game.Shop;
using GALMEZA.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameplayTests;

// Gathering and combat, interaction and building in the game scene, the player facing what they tap.
public class GatheringTests
{
    // the player stands at position, facing north (or yaw degrees from it), looking pitch degrees down, and the camera catches up
    internal static void Stand(Player run, Vector3 position, float pitch = 0, float yaw = 0)
    {
        // The body gets only the position and yaw; the pitch goes to the controller's target
        // rotation, and the one-second wait lets the camera reach it.
        Transform body = PersonInput.Instance.transform;
        body.position = position;
        body.rotation = Quaternion.Euler(0, yaw, 0);
        PersonInput.Instance._controller._targetManager._targetRotation = new Vector3(pitch, 0, 0);
        run.Do("wait 1");
    }

    // the world object so named (a pool's holder has the name too, but no collider)
    internal static GameObject World(string name)
    {
        // Objects with a disabled collider are skipped, so a felled or broken object counts as
        // gone and FirstOrDefault gives null. Sorting by squared distance to the player picks the
        // nearest of several same-named objects.
        return Object.FindObjectsOfType<Collider>().Select(c => c.gameObject).Where(g => g.name == name && g.GetComponent<Collider>().enabled)
            .OrderBy(g => (g.transform.position - PlayerStats.Instance.transform.position).sqrMagnitude).FirstOrDefault();
    }

    // distance metres south of the object, facing it, looking pitch degrees down
    internal static void Face(Player run, string name, float distance = 1.5f, float pitch = 0)
    {
        // World gives null when no such object is left, so Face then throws instead of moving the
        // player.
        Vector3 at = World(name).transform.position;
        // With yaw 0 the player faces +z, towards the object: an object at z 5 with distance 1.5
        // puts the player at z 3.5, level with the ground at y 0.
        Stand(run, new Vector3(at.x, 0, at.z - distance), pitch);
    }

    // a tap on the world through the touch pad
    internal static void Tap(Player run)
    {
        run.Do("tap TouchPad", "wait 0.1");
    }

    // the swing's clips play out (the hit lands at their peak) and the attack layer is back in Default
    internal static void Swing(Player run)
    {
        run.Do("wait 0.7");
    }

    // the pieces chosen in the build menu, each placed where the player looks from the build spot
    internal static void Build(Player run, params int[] pieces)
    {
        foreach (int piece in pieces)
        {
            // Each piece is chosen in the menu before the player moves, and it is placed only by
            // Accept at the build spot.
            run.Do("tap Build", "tap Pieces/Piece#" + piece);
            // From z -20, looking 40 degrees down puts the piece about two metres ahead (z near
            // -18, as a later test asserts).
            Stand(run, new Vector3(0, 0, -20), 40);
            run.Do("tap BuildPanel/Accept");
        }
    }

    internal static void Equip(params (string name, int count)[] items)
    {
        // The items, counts included, go to Drop first; Equip then looks each one up by name, so
        // the count matters only to Drop.
        Drop(items);
        foreach (var item in items)
            PlayerEquipManager.Instance.Equip(Item(item.name));
    }

    static float Health(string name)
    {
        // This reads the nearest enabled object of that name, and it throws if there is none.
        return World(name).GetComponent<EnvironmentObject>().Health.CurrentValue;
    }

    static bool Attacking()
    {
        return PlayerAttack.Instance.Animator.GetBool("IsAttack");
    }

    [Fact]
    public void AnAxeFellsATreeForItsWoodAndTheTreeGrowsBackAfterItsRespawnTime()
    {
        var run = InGame();
        Equip(("StoneAxe", 1));
        Face(run, "Tree");
        // Nine swings each take 10 health from the tree: it starts at 100 (the health it regrows
        // to below), so it has 10 left.
        for (int i = 0; i < 9; i++)
        {
            Tap(run);
            Assert.True(Attacking());
            Swing(run);
        }
        Assert.Equal(10f, Health("Tree"));
        Assert.Equal("Tree", Text("TargetInfo/Panel/Name"));
        Assert.Equal(6, Item("Wood").Count);
        // The axe loses durability on each hit; the check pins the value after nine hits.
        Assert.Equal(41, Item("StoneAxe").Durability);
        // The tenth hit takes the last 10 health: the tree goes and its wood rises from 6 to 8.
        Tap(run);
        Swing(run);
        Assert.Null(World("Tree"));
        Assert.Equal(8, Item("Wood").Count);

        // Leaving for the menu and playing again shows that the felled tree is saved, not
        // respawned.
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        run.Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        run.Do("wait 1");
        Assert.Null(World("Tree"));
        // The admin panel moves time on by 11 minutes; after the next reload the tree is back at
        // full health, so its respawn time falls within that span.
        run.Do("tap OpenAdmin", "type Minutes 11", "tap AddTime", "tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        run.Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        run.Do("wait 1");
        Assert.Equal(100f, Health("Tree"));
    }

    [Fact]
    public void BowCrossbowAndGunShootFromAfarSpendingTheirSupplyAndASpearStabsFromItsReach()
    {
        var run = InGame();
        // Each entry gives the weapon, its supply (null for the spear, which needs none), the
        // distance from the tree and the damage one hit deals.
        foreach (var (weapon, supply, distance, damage) in new[] { ("HuntingBow", "Arrow", 6f, 15f), ("HeavyCrossbow", "Bolt", 6f, 25f), ("Pistol", "Bullet", 6f, 30f), ("StoneSpear", null, 2.5f, 12f) })
        {
            // The weapon gets three of its supply, so a count of 2 afterwards means exactly one
            // was spent.
            Equip(supply == null ? new[] { (weapon, 1) } : new[] { (weapon, 1), (supply, 3) });
            Face(run, "Tree", distance);
            float health = Health("Tree");
            Tap(run);
            Swing(run);
            // The extra two seconds give a projectile time to reach the tree before the health is
            // read.
            run.Do("wait 2");
            Assert.Equal(health - damage, Health("Tree"));
            if (supply != null)
                Assert.Equal(2, Item(supply).Count);
        }

        // a shot that hits nothing spends its bullet and wears the gun too
        Equip(("Pistol", 1), ("Bullet", 1));
        int bullets = Item("Bullet").Count, durability = Item("Pistol").Durability;
        // A yaw of 180 turns the player south, away from the objects, at z -30.
        Stand(run, new Vector3(0, 0, -30), 0, 180);
        Tap(run);
        Swing(run);
        run.Do("wait 2");
        Assert.Equal(bullets - 1, Item("Bullet").Count);
        Assert.Equal(durability - 1, Item("Pistol").Durability);
    }

    [Fact]
    public void ABucketScoopsWaterFromTheSpring()
    {
        var run = InGame();
        Equip(("Bucket", 1));
        // The spring is faced from 3.5 metres, further than the default 1.5.
        Face(run, "Water", 3.5f);
        Tap(run);
        Swing(run);
        Assert.Equal(1, Item("FreshWater").Count);
        Assert.Equal(9, Item("Bucket").Durability);
    }

    [Fact]
    public void AnAttackNeedsSevenStaminaAndABowItsArrows()
    {
        var run = InGame();
        Equip(("StoneAxe", 1));
        Face(run, "Tree");
        // After drawing 94 stamina the tap starts no attack; the two-second wait lets stamina
        // refill enough for the next tap to swing.
        PlayerAttack.Instance.StaminaManager.DrowStamina(94);
        Tap(run);
        Assert.False(Attacking());
        run.Do("wait 2");
        Tap(run);
        Assert.True(Attacking());
        Swing(run);

        Equip(("HuntingBow", 1));
        // The wait lets stamina refill, so the refused shot comes only from the missing arrows.
        run.Do("wait 2");
        Tap(run);
        Assert.False(Attacking());
        Assert.Equal("No arrows equipped.", Text("Tip/Panel"));

        // swimming draws stamina instead of refilling it
        Image stamina = GameObject.Find("Stamina").transform.Find("Bar/Fill").GetComponent<Image>();
        // Only y changes: the player is put 12 metres down at the origin, where the stamina bar is
        // then watched for two seconds.
        Stand(run, new Vector3(0, -12, 0));
        float before = stamina.fillAmount;
        run.Do("wait 2");
        Assert.True(stamina.fillAmount < before);
    }

    [Fact]
    public void DropChancesReadACommaOrAPointAsTheDecimalMark()
    {
        InGame();
        // GameObject.Find takes the first active object of that name, not the nearest; the rates
        // read are 1 and 0.5 for the tree's drop and 1 and 0.25 for the bush's.
        Assert.Equal(new[] { 1f, 0.5f }, GameObject.Find("Tree").GetComponent<EnvironmentObject>().Drop.items.Select(i => i.rate));
        Assert.Equal(new[] { 1f, 0.25f }, GameObject.Find("Bush").GetComponent<DropBase>().items.Select(i => i.rate));
    }

    [Fact]
    public void ABushIsGatheredByHandAndWhatDoesNotFitIsLeftInASackToPickUpLater()
    {
        var run = InGame();
        // Eleven different items leave no room for the bush's fiber.
        Drop(new[] { "Wood", "Stone", "LeatherVest", "StoneAxe", "FishingRod", "Fish", "FreshWater", "CookedFish", "WoodenFoundation", "StoneFoundation", "Bait" }
            .Select(name => (name, 1)).ToArray());
        Face(run, "Bush");
        Tap(run);
        // Right after the tap the bush is still there; it goes only after its use time, which the
        // one-second wait covers.
        Assert.NotNull(World("Bush"));
        run.Do("wait 1");
        Assert.Null(World("Bush"));
        Assert.Null(Item("Fiber"));
        Assert.Equal("Inventory is full!", Text("Tip/Panel"));

        // With two more of the SLOT currency the sack's two fiber fit, and picking it up removes
        // the sack.
        Wallet.AddCurrency("SLOT", 2);
        Face(run, "Sack");
        Tap(run);
        run.Do("wait 1");
        Assert.Equal(2, Item("Fiber").Count);
        Assert.Null(World("Sack"));
    }

    [Fact]
    public void AWorldObjectIsUsedAfterItsUseTimeUnlessThePlayerWalksAway()
    {
        var run = InGame();
        ChestBase opened = null;
        // The static event's handler keeps the last chest opened, so opened stays null unless a
        // use finishes.
        ChestBase.OnChestOpen += chest => opened = chest;
        Face(run, "Chest");
        Tap(run);
        Image progress = Host.Commands.Find("Use/Progress").GetComponent<Image>();
        Assert.True(progress.enabled);
        // 0.1 seconds after the tap the use bar is shown partly filled, so the use is still
        // running.
        Assert.InRange(progress.fillAmount, 0.1f, 0.9f);
        // Standing five metres from the bed takes the player away from the chest, and the use does
        // not finish.
        Face(run, "Bed", 5);
        run.Do("wait 1");
        Assert.Null(opened);

        Face(run, "Chest");
        Tap(run);
        run.Do("wait 1");
        Assert.Equal(World("Chest"), opened.gameObject);
        run.Do("tap Close");

        Face(run, "CookingFire");
        Tap(run);
        run.Do("wait 1");
        // The cooking fire's use opens a recipe list whose first entry is CookedFish.
        Assert.Equal("CookedFish", Text("List/Recipe#1"));
    }

    [Fact]
    public void APieceChosenInTheBuildMenuIsPlacedWhereThePlayerLooksWithItsResourcesTaken()
    {
        var run = InGame();
        Drop(("Wood", 12));
        run.Do("tap Build");
        // The label shows wood held against wood needed: 12 held, 5 needed.
        Assert.Equal("12/5", Text("Pieces/Piece#1/Resources/Resource"));
        // Choosing the piece takes its 5 wood at once (12 to 7) and closes the menu.
        run.Do("tap Pieces/Piece#1");
        Assert.Equal(7, Item("Wood").Count);
        Assert.Null(Host.Commands.Find("BuildMenu"));
        Stand(run, new Vector3(0, 0, -20), 40);
        run.Do("tap BuildPanel/Accept");
        Assert.InRange(World("WoodenFoundation").transform.position.z, -18.5f, -17.5f);
        Assert.Single(Singleton<MatrixManager>.Instance.MatrixList);
        // Accept places the piece and takes the next 5 wood for another of the same piece (7 to
        // 2). Cancel then gives those back and closes the panel.
        Assert.Equal(2, Item("Wood").Count);
        run.Do("tap BuildPanel/Cancel");
        Assert.Equal(7, Item("Wood").Count);
        Assert.Null(Host.Commands.Find("BuildPanel"));

        // a foundation built from the inventory while a piece is chosen gives the piece's resources back
        Drop(("WoodenFoundation", 1));
        // Slot 2 holds the dropped foundation; using it while the piece is chosen returns the
        // piece's 5 wood (back to 7).
        run.Do("tap Build", "tap Pieces/Piece#1", "tap Inventory", "tap Slots/Slot#2", "tap Info/Actions/Use");
        Assert.Equal(7, Item("Wood").Count);
        Stand(run, new Vector3(0, 0, -10), 40);
        run.Do("tap BuildPanel/Accept");
        Assert.Equal(7, Item("Wood").Count);
        // The inventory foundation is spent on Accept; its entry stays with a count of 0 rather
        // than going null.
        Assert.Equal(0, Item("WoodenFoundation").Count);
    }

    [Fact]
    public void APieceNeedsItsResourcesAndGroundToStandOnAndAWallSnapsToItsFoundation()
    {
        var run = InGame();
        Drop(("Wood", 3));
        run.Do("tap Build", "tap Pieces/Piece#1");
        // Three wood is short of the piece's five, so the menu refuses it with a tip.
        Assert.Equal("Not enough resources!", Text("Tip/Panel"));
        Drop(("Wood", 5));
        run.Do("wait 4", "tap Pieces/Piece#1");
        // Looking 60 degrees up finds no ground to stand on, so Accept places nothing.
        Stand(run, new Vector3(0, 0, -20), -60);
        run.Do("tap BuildPanel/Accept");
        Assert.Equal("You can't place it here.", Text("Tip/Panel"));
        Assert.Null(World("WoodenFoundation"));

        Stand(run, new Vector3(0, 0, -20), 40);
        run.Do("tap BuildPanel/Accept");
        Drop(("Wood", 3));
        run.Do("tap Build", "tap Pieces/Piece#2");
        Stand(run, new Vector3(0, 0, -20), 40);
        run.Do("tap BuildPanel/Rotate", "tap BuildPanel/Accept");
        Transform foundation = World("WoodenFoundation").transform, wall = World("WoodenWall").transform;
        // The wall snaps 1.5 metres along +x and 0.5 up from the foundation's position, onto its
        // edge.
        Assert.Equal(foundation.position + new Vector3(1.5f, 0.5f, 0), wall.position);
        // the foundation's edge turns it a quarter, and Rotate another
        Assert.Equal(180f, wall.eulerAngles.y, 3);
        // The wall's BuildObject keeps the foundation as its parent, which ties the wall to the
        // foundation.
        Assert.Equal(foundation, wall.GetComponent<BuildObject>().Parent.transform);
    }

    [Fact]
    public void WhenAFoundationIsDestroyedTheWallOnItFalls()
    {
        var run = InGame();
        Drop(("Wood", 8));
        Build(run, 1, 2);
        Transform foundation = World("WoodenFoundation").transform, wall = World("WoodenWall").transform;
        float height = wall.position.y;
        Equip(("StoneAxe", 1));
        // The player still stands at the build spot looking at the foundation, so two axe hits
        // break it.
        for (int i = 0; i < 2; i++)
        {
            Tap(run);
            Swing(run);
        }
        Assert.False(foundation.gameObject.activeSelf);
        // The wall whose foundation is gone drops 4 metres.
        Assert.Equal(height - 4, wall.position.y);
        // The matrix keeps its elements in nested collections; the two SelectMany calls flatten
        // them to check that no cell holds the broken foundation.
        Assert.DoesNotContain(foundation.GetComponent<BuildObject>(), Singleton<MatrixManager>.Instance.MatrixList[0].Elements.SelectMany(x => x).SelectMany(x => x));
    }

    [Fact]
    public void BuildingsAreSavedWithTheGameAndBuiltAgainInTheNextRun()
    {
        var run = InGame();
        Drop(("Wood", 8));
        Build(run, 1, 2);
        Vector3 foundation = World("WoodenFoundation").transform.position, wall = World("WoodenWall").transform.position;
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => !Player.Loaded("GameScene")));

        InGame(run);
        // Reloaded pieces must come back within a millimetre of where they stood, in one matrix,
        // with the parent link restored.
        Assert.InRange(Vector3.Distance(foundation, World("WoodenFoundation").transform.position), 0f, 0.001f);
        Assert.InRange(Vector3.Distance(wall, World("WoodenWall").transform.position), 0f, 0.001f);
        Assert.Single(Singleton<MatrixManager>.Instance.MatrixList);
        Assert.Equal(World("WoodenFoundation"), World("WoodenWall").GetComponent<BuildObject>().Parent.gameObject);

        // with its buildings broken, the next run builds none
        Equip(("StoneAxe", 1));
        Face(run, "WoodenWall");
        // Face puts the player 1.5 metres south of the wall for the first two hits; from the third
        // the player moves back to the build spot to hit the foundation.
        for (int i = 0; i < 4; i++)
        {
            if (i == 2)
                Stand(run, new Vector3(0, 0, -20), 40);
            Tap(run);
            Swing(run);
        }
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => !Player.Loaded("GameScene")));
        InGame(run);
        Assert.Null(World("WoodenFoundation"));
        Assert.Null(World("WoodenWall"));
    }

    [Fact]
    public void AFoundationIsUpgradedToStoneOnlyWithStoneEnough()
    {
        var run = InGame();
        Drop(("Wood", 5));
        Build(run, 1);
        Vector3 at = World("WoodenFoundation").transform.position;
        // Tapping the foundation from the build spot opens its upgrade panel; with no stone it
        // reads 0/5 and shows no Upgrade button.
        Tap(run);
        run.Do("wait 0.5");
        Assert.Equal("0/5", Text("Requirements/Resource"));
        Assert.Null(Host.Commands.Find("Upgrade/Panel/Upgrade"));
        // Calling the button handler directly still leaves the wooden foundation in place while
        // the stone is short.
        Object.FindObjectOfType<BuildingUpgradeUIController>().UpgradeButton(true);
        Assert.NotNull(World("WoodenFoundation"));

        Drop(("Stone", 5));
        Tap(run);
        run.Do("wait 0.5");
        Assert.Equal("5/5", Text("Requirements/Resource"));
        run.Do("tap Upgrade/Panel/Upgrade");
        Assert.Null(World("WoodenFoundation"));
        // The stone foundation takes the wooden one's exact position, and all five stones are
        // spent.
        Assert.Equal(at, World("StoneFoundation").transform.position);
        Assert.Equal(0, Item("Stone").Count);
    }
}
