using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's play-services screens over the Google Play stand-in.
public class PlayServicesTests
{
    [Fact]
    public void SigningInShowsThePlayerOnTheConnectionIndicator()
    {
        TestWorld.Start();
        GPConnectionIndicator indicator = null;
        TestWorld.Scene("Menu", () =>
        {
            indicator = new GameObject("Indicator").AddComponent<GPConnectionIndicator>();
            indicator.icon = new GameObject("Icon").AddComponent<Image>();
            indicator.iconPanel = new GameObject("Panel");
        });
        TestWorld.Frames(2);
        Assert.False(indicator.iconPanel.activeSelf);

        Singleton<GooglePlayConnection>.Instance.Connect();
        TestWorld.Frames(2);
        Assert.True(indicator.iconPanel.activeSelf);
        Assert.NotNull(indicator.icon.sprite);

        Singleton<GooglePlayConnection>.Instance.Disconnect();
        TestWorld.Frames(2);
        Assert.False(indicator.iconPanel.activeSelf);
    }
}
