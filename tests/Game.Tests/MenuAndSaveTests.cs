/*
 * Checks the menu's profile and language, the pause menu's settings, saving, and the currency
 * prefs from a fresh Player run each time. A new Player on the same run.Folder stands for a
 * restart of the program on the same data, and it checks what PlayerPrefs and the files in
 * persistentDataPath kept.
 */
using System.IO;
using GALMEZA.Game.Person;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Localization;
using SmartLocalization;
using UnityEngine;
using Xunit;

// The menu's profile and language, the game's settings, its saves and the tamper-checked prefs, each
// from the start as the host runs it.
public class MenuAndSaveTests
{
    [Fact]
    public void GenderAndNameAreKeptAndAWrongNameIsRefused()
    {
        var run = new Player().ToMenu();
        Assert.NotNull(GameObject.Find("Female"));
        // Choosing Female stores 1 under the gender key and hides the choice; the name is stored
        // as typed.
        run.Do("tap Female", "type Name Robinson");
        Assert.Equal(1, PlayerPrefs.GetInt(GenderChooseUIContoller.GENDER_KEY));
        Assert.Null(GameObject.Find("Female"));
        Assert.Equal("Robinson", PlayerPrefs.GetString(PlayerNameManager.NAME_KEY));

        // A name with a space is refused with WRONG INPUT, and the stored name stays Robinson.
        run.Do("type Name Robinson Crusoe");
        Assert.Contains("WRONG INPUT", run.Print());
        Assert.Equal("Robinson", PlayerPrefs.GetString(PlayerNameManager.NAME_KEY));

        // A restart on the same folder skips the gender choice, because one is already stored.
        new Player(run.Folder).Do("tap Connect");
        Assert.Null(GameObject.Find("Female"));
    }

    [Fact]
    public void TheLanguageSwitchRelabelsTheMenuLoadsTheChosenCultureAndKeepsIt()
    {
        var run = new Player().ToMenu();
        Assert.Contains("MenuCanvas/MainMenu/Play/Text: Play", run.Print());
        // Print lists each shown text as path and label, so the checks below find the relabelled
        // menu entries in one dump.
        run.Do("pick Dropdown ja-JP");
        string screen = run.Print();
        foreach (string label in new[] { "MainMenu/Play/Text: プレイ", "Panel/Female/Text: 女性", "MenuCanvas/NoAds/Text: 広告を削除", "MenuCanvas/Site/Text: その他のゲーム" })
            Assert.Contains(label, screen);
        Assert.Equal("ja-JP", PlayerPrefs.GetString("Language"));
        Assert.Equal("ja-JP", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        Assert.Equal("データを受信しました！", LocalizationManager.GetGameLane("Data Recived!"));
        // A key with no translation comes back unchanged and is logged to the missed-keys file
        // with a Game. prefix.
        Assert.Equal("No such text", LocalizationManager.GetGameLane("No such text"));
        Assert.Contains("Game.No such text", File.ReadAllText(Application.persistentDataPath + "/missedLocalizationKeys.txt"));

        new Player(run.Folder).Do("wait 1");
        Assert.Equal("ja-JP", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
    }

    [Fact]
    public void SettingsChangedInThePauseMenuAreSavedOnBack()
    {
        var run = new Player().ToMenu().ToGame();
        // Back writes settings.xml: Sound goes off, the sliders' values are kept, and graphics
        // level 3 is stored with a shader LOD of 300.
        run.Do("tap Pause", "tap Settings", "tap Sound", "slide Sensitivity 0.8", "slide Graphics 3", "tap Back");
        Assert.NotNull(GameObject.Find("Hud"));
        string settings = File.ReadAllText(Application.persistentDataPath + "/settings.xml");
        Assert.Contains("<Sound>false</Sound>", settings);
        Assert.Contains("<Sensitivity>0.8</Sensitivity>", settings);
        Assert.Contains("<GraphicsQuality>3</GraphicsQuality>", settings);
        Assert.Contains("<ShaderLod>300</ShaderLod>", settings);
    }

    // a new game on a fresh slot, the new-game cutscene seen in an earlier run
    [Fact]
    public void ANewGameLeftAndPlayedAgainInTheSameRunContinues()
    {
        var run = new Player().ToMenu().ToGame();
        PlayerStats.Instance.Health.CurrentValue = 42;
        run.Do("tap Pause", "tap Exit");
        Assert.True(run.WaitFor(() => Player.Loaded("MenuScene") && !Player.Loaded("GameScene")));
        run.ToGame().Do("wait 1");
        // The health set before leaving comes back after Play in the same run; the range allows it
        // to rise a little during the wait.
        Assert.InRange(PlayerStats.Instance.Health.CurrentValue, 42f, 44f);
    }

    [Fact]
    public void TheGameSavesItselfEveryTwoMinutesAndDeletedKeysStartTheSlotAnew()
    {
        var run = new Player().ToMenu().ToGame();
        // No save exists on slot 2 after 115 seconds, and one exists after 125 seconds, so the
        // autosave falls in between.
        run.Do("wait 115");
        Assert.False(SaveController.IsSaveExist(2));
        run.Do("wait 10");
        Assert.True(SaveController.IsSaveExist(2));
        Assert.True(SaveController.Instance.IsSessionSaved);

        // the admin panel's Clear and Save, Clear again, then the player quits
        run.Do("tap OpenAdmin", "tap SaveAdmin/Clear");
        Assert.False(SaveController.IsSaveExist(2));
        run.Do("tap SaveAdmin/Save");
        Assert.True(SaveController.IsSaveExist(2));
        run.Do("tap SaveAdmin/Clear");
        Assert.False(SaveController.IsSaveExist(2));
        // Quitting after the last Clear leaves no save, so the restart below begins a new game on
        // slot 2.
        run.Do("quit");
        new Player(run.Folder).Do("tap Connect");
        Assert.True(GlobalGameManager.IsNewGame);
    }

    [Fact]
    public void CurrencyPrefsSurviveARestartButNotATamperedValue()
    {
        var run = new Player().ToMenu();
        Wallet.AddCurrency(Wallet.GOLD_PREFS_NAME, 50);
        Wallet.AddCurrency(Wallet.SOFT_PREFS_NAME, 5);
        PlayerPrefs.Save();

        // The restart reads the saved gold, 50; soft currency written straight to PlayerPrefs, not
        // through Wallet, reads back as 0.
        new Player(run.Folder);
        Assert.Equal(50, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
        PlayerPrefs.SetInt(Wallet.SOFT_PREFS_NAME, 500);
        Assert.Equal(0, Wallet.GetCurrency(Wallet.SOFT_PREFS_NAME));
    }
}
