using GALMEZA.Localization;
using UnityEngine;
using Xunit;

// LocalizationManager over the SmartLocalization stand-in and the language files in Resources.
public class LocalizationTests
{
    [Fact]
    public void TextsFollowTheChosenLanguageAndFallBackToTheKey()
    {
        TestWorld.Start();
        TestWorld.Scene("Menu", () => new GameObject("Localization").AddComponent<LocalizationManager>());
        TestWorld.Frames(1);

        Assert.Equal("en-GB", LocalizationManager.GetCultureCode());
        Assert.Equal("No arrows equipped.", LocalizationManager.GetTip("There is no Arrows equiped."));

        string changedTo = null;
        LocalizationManager.OnLocalizationChanged += code => changedTo = code;
        LocalizationManager.Instance.SetLocale("ja-JP");
        Assert.Equal("ja-JP", changedTo);
        Assert.Equal("矢が装備されていません。", LocalizationManager.GetTip("There is no Arrows equiped."));
        Assert.True(LocalizationManager.IsHieroglyphLanguageActive());

        Assert.Equal("Not a key", LocalizationManager.GetTip("Not a key"));
    }
}
