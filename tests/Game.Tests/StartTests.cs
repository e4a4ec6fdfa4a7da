using GALMEZA.Game.Person;
using Xunit;

// The start as the host runs it: the licence check, the slot choice, the downloads, the privacy
// policy, the menu and the game.
public class StartTests
{
    [Fact]
    public void FromTheSlotChoiceToTheGameAndBackThenTheNextRunContinues()
    {
        var run = new Player();
        run.Do("tap Slot2", "tap Connect");
        Assert.True(run.WaitFor(() => UnityEngine.GameObject.Find("Read") != null));
        run.Do("tap Read", "tap Close");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene")));
        run.Do("tap Play");
        Assert.True(run.WaitFor(() => Player.Loaded("GameScene")));
        PlayerStats.Instance.Health.CurrentValue = 42;
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));

        var next = new Player(run.Folder);
        next.Do("tap Connect");
        Assert.True(next.WaitFor(() => Player.Loaded("MenuScene")));
        next.Do("tap Play");
        Assert.True(next.WaitFor(() => Player.Loaded("GameScene")));
        next.Do("wait 1");
        Assert.InRange(PlayerStats.Instance.Health.CurrentValue, 42f, 44f);
    }
}
