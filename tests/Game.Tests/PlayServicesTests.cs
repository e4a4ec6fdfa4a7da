using System;
using GALMEZA.Billing.Verification;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Shop;
using GALMEZA.Plugins.Advertise.Appodeal;
using GALMEZA.Plugins.Advertise.Common;
using GALMEZA.Services.Billings;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's platform services (sign-in, cloud saves, purchases, ads) over the SDK stand-ins.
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

    [Fact]
    public void CloudSaveIsLoadedBackInTheNextRun()
    {
        string dir = TestWorld.Start();
        TestWorld.Scene("Menu", () => new GameObject("Cloud").AddComponent<CloudServicesManager>());
        CloudServicesManager.Instance.SaveData("progress", "level 7");   // not signed in: nothing is saved
        Singleton<GooglePlayConnection>.Instance.Connect();
        CloudServicesManager.Instance.SaveData("progress", "level 8");
        TestWorld.Frames(2);

        Engine.Reset();
        Engine.SetPaths(dir, dir);
        TestWorld.Scene("Menu", () => new GameObject("Cloud").AddComponent<CloudServicesManager>());
        Singleton<GooglePlayConnection>.Instance.Connect();
        string loaded = null;
        CloudServicesManager.Instance.LoadData("progress", snapshot => loaded = System.Text.Encoding.Default.GetString(snapshot.bytes));
        TestWorld.Frames(3);
        Assert.Equal("level 8", loaded);
        Assert.False(CloudServicesManager.Instance.IsActive);
    }

    [Fact]
    public void StorePurchaseIsRefusedAndGrantsNothing()
    {
        TestWorld.Start();
        TestWorld.Scene("Menu", () =>
        {
            var billing = new GameObject("Billing");
            TestWorld.Set(billing.AddComponent<BillingManager>(), "_verificator", billing.AddComponent<BillingVerificator>());
            billing.AddComponent<InAppListener>();
        });
        bool connected = false;
        BillingManager.Instance.Connect(() => connected = true);
        Assert.True(connected);

        int processed = 0;
        Action<UM_PurchaseResult> onProcessed = result => processed++;
        InAppListener.OnProductProcessed += onProcessed;
        try
        {
            int gold = Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME);
            UM_InAppPurchaseManager.Client.Purchase("gold_pack");
            TestWorld.Frames(2);
            Assert.Equal(0, processed);
            Assert.Equal(gold, Wallet.GetCurrency(Wallet.GOLD_PREFS_NAME));
            Assert.Empty(DataBaseManager.GameDataBase.GetCachedTableOrCreate<ShopHistoryData>());

            // Only a paid purchase reaches the grant.
            UM_InAppPurchaseManager.TestPaid = true;
            UM_InAppPurchaseManager.Client.Purchase("gold_pack");
            Assert.Equal(1, processed);
        }
        finally
        {
            InAppListener.OnProductProcessed -= onProcessed;
        }
    }

    [Fact]
    public void WatchedRewardedVideoGrantsFreeCrystals()
    {
        TestWorld.Start();
        DataBaseManager.BalanceDataBase.Rewrite(new[] { new ShopPivot { ShopId = 7, ShopName = "FreeCrystals" } });
        DataBaseManager.BalanceDataBase.Rewrite(new[] { new ShopBalance { ShopId = 7, ItemName = "Crystals", ItemCount = 5 } });
        AdvertiseCaller caller = null;
        TestWorld.Scene("Menu", () =>
        {
            new GameObject("Ads").AddComponent<AppodealAdvertiseManager>();
            caller = new GameObject("Free crystals").AddComponent<AdvertiseCaller>();
            TestWorld.Set(caller, "_avalible", new[] { AdvertiseTypes.REWARDED_VIDEO });
        });
        TestWorld.Frames(2);
        int soft = Wallet.GetCurrency(Wallet.SOFT_PREFS_NAME);

        caller.Call();
        TestWorld.Frames(3);
        Assert.Equal(soft + 5, Wallet.GetCurrency(Wallet.SOFT_PREFS_NAME));
    }
}
