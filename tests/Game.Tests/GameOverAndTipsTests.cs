/*
 * Plays the game scene and checks its screens by the texts and images they show: the game-over
 * window after a lethal hit, the tip panel's queue, and the Hud's stat bars and compass. Each test
 * starts a new game through GameplayTests.InGame and reads UI objects through Host.Commands.Find,
 * as a tap finds them.
 */
using GALMEZA.Game.GameOver;
using GALMEZA.Game.Person;
using GALMEZA.Game.Tips;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Game over with its respawn, the toast tips and the Hud's survival bars and compass in the game scene.
public class GameOverAndTipsTests
{
    static string Text(string path)
    {
        return Host.Commands.Find(path).GetComponent<Text>().text;
    }

    static bool Shown(string name)
    {
        // GameObject.Find returns only active objects, so this tells whether the window is on
        // screen.
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void DeathShowsTheRespawnTimerAndCrystalsBuyAnEarlyRespawn()
    {
        var run = GameplayTests.InGame();
        // Ten thousand damage kills the player whatever its health, and the stats stop ticking
        // while dead.
        PlayerStats.Instance.GetDamage(10000);
        run.Do("wait 1");
        GameOverUIConroller window = GameOverManager.Instance.GameOverUIConroller;
        // A second after death, the two-minute timer shows 1:58 left, and an early respawn costs
        // 59 crystals.
        Assert.Equal("Respanw in: 00:01:58", window._TimerText.text);
        Assert.Equal("59", window._crystalText.text);
        Assert.False(PlayerStats.Instance.IsStatsTick);

        // Without enough crystals the tap leaves the game-over window open.
        run.Do("tap RespawnNow");
        Assert.True(Shown("GameOver"));
        Wallet.AddCurrency("SOFT", 100);
        int crystals = Wallet.GetCurrency("SOFT");
        run.Do("tap RespawnNow");
        Assert.Equal(crystals - 47, Wallet.GetCurrency("SOFT"));
        Assert.False(Shown("GameOver"));
        // The player comes back at (0, 0, 5) with a quarter of its health.
        Assert.True(Vector3.Distance(new Vector3(0, 0, 5), PersonInput.Instance.transform.position) < 0.01f);
        Assert.Equal(0.25f, PlayerStats.Instance.Health.Percents, 2);
    }

    [Fact]
    public void AfterTwoMinutesTheRespawnIsFree()
    {
        var run = GameplayTests.InGame();
        PlayerStats.Instance.GetDamage(10000);
        run.Do("wait 121");
        // After 121 s, past the two minutes, the timer text is empty and a tap respawns without
        // taking crystals.
        Assert.Equal("", GameOverManager.Instance.GameOverUIConroller._TimerText.text);
        int crystals = Wallet.GetCurrency("SOFT");
        run.Do("tap RespawnNow");
        Assert.False(Shown("GameOver"));
        Assert.Equal(crystals, Wallet.GetCurrency("SOFT"));
    }

    [Fact]
    public void TipsShowOneAtATimeByPriorityUntilTheyExpire()
    {
        var run = GameplayTests.InGame();
        TipsManager tips = TipsManager.Instance;
        tips.AddTip("Too far", 2f, 1);
        // The second tip with the same text is not queued, so three tips remain.
        tips.AddTip("Too far", 2f, 1);
        tips.AddTip("Keep warm", 10f, 0);
        tips.AddTip("Night is coming", 4f, 1);
        Assert.Equal(3, tips._tips.Count);
        // Higher priority goes first and equal priority keeps the order added: "Too far" shows at
        // 0.1 s, "Night is coming" after its 2 s at 2.1 s, and "Keep warm" after that one's 2 s
        // more at 4.1 s.
        run.Do("wait 0.1");
        Assert.Equal("Too far", Text("Tip/Panel/Text"));
        run.Do("wait 2");
        Assert.Equal("Night is coming", Text("Tip/Panel/Text"));
        run.Do("wait 2");
        Assert.Equal("Keep warm", Text("Tip/Panel/Text"));
    }

    [Fact]
    public void TheHudsBarsShowTheStatsAndFollowADamage()
    {
        var run = GameplayTests.InGame();
        // A new game starts at 67 % health and 23 % thirst.
        Assert.Equal("67", Text("Stats/Health/Value"));
        Assert.Equal("23", Text("Stats/Thirst/Value"));
        PlayerStats.Instance.GetDamage(150);
        // the bars follow on the stats' next tick, a second at most, which also regenerates
        run.Do("wait 1");
        float health = PlayerStats.Instance.Health.Percents;
        // The 150 damage takes about 25 points off the 67 %, putting health near 42 %, and the
        // range allows for the tick's regeneration.
        Assert.InRange(health, 0.41f, 0.43f);
        Assert.Equal(Mathf.Round(health * 100).ToString(), Text("Stats/Health/Value"));
        // The label shows the rounded percent and the bar's fill amount equals the fraction, to
        // three places.
        Assert.Equal(health, Host.Commands.Find("Stats/Health").GetComponent<Image>().fillAmount, 3);
    }

    [Fact]
    public void TheHudsCompassStripMovesWithTheLook()
    {
        var run = GameplayTests.InGame();
        Transform strip = Host.Commands.Find("Compass/Strip").transform, head = PersonInput.Instance._controller._targetManager._targetRoot;
        run.Do("swipe TouchPad 300 0", "wait 0.5");
        // Maps the yaw to -180..180 so a turn to the left reads negative.
        float yaw = head.eulerAngles.y > 180 ? head.eulerAngles.y - 360 : head.eulerAngles.y;
        Assert.InRange(Mathf.Abs(yaw), 10f, 180f);
        // The strip moves 1.6 units against each degree of yaw: a yaw of 30 puts it at x = -48.
        Assert.Equal(-yaw * 1.6f, strip.localPosition.x, 1);
    }
}
