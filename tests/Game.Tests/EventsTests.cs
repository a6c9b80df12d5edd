using System;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using Xunit;

public class EventsTests
{
    // The daily cage-mode challenge is open once per server day: collecting its reward closes it,
    // checking again the same day keeps it closed, and the next day opens it again.
    [Fact]
    public void DailyRewardIsClaimedOnceADay()
    {
        EngineLoop.Reset();
        DailyRewardManager daily = DailyRewardManager.Instance;
        Assert.True(daily.isDayChanged());

        daily.OnDailyRewardCollect();
        Assert.False(daily.isDayChanged());

        // The episode map checks the stored day each time it opens.
        daily.CheckLastStoredTime();
        Assert.False(daily.isDayChanged());

        // The claim stored as made the day before.
        string yesterday = IpAddressManager.Instance.GetCurrentServerTime().AddDays(-1).ToString("yyyy-MM-dd");
        PlayerPrefs.SetString("CageModeLastPlayedDate", yesterday);
        daily.CheckLastStoredTime();
        Assert.True(daily.isDayChanged());
    }

    // Starting a level spends a life, and a level failed as the player fails it (left from the
    // pause screen) does not give it back; the refill timer returns it when its countdown reaches
    // zero.
    [Fact]
    public void LifeLostOnFailedLevelIsRefilledByTheTimer()
    {
        Start.Level(3, 3);
        FlowTests.QuitTheLevel();
        LifeController lives = LifeController.Instance;
        Assert.Equal(lives.maxLivesCount - 1, lives.livesCount);
        Assert.True(lives.refillTimer > DateTime.Now.AddSeconds(lives.lifeRefillTime.TotalSeconds - 10));

        // The countdown reaches zero.
        lives.refillTimer = DateTime.Now;
        EngineLoop.Run(1.5f);
        Assert.Equal(lives.maxLivesCount, lives.livesCount);
    }

    // Each showing of the startup offer raises its show count, and the count (modulo 3) picks the
    // product on the buy button: the first gems pack, the second, then the bundle.
    [Fact]
    public void StartupOfferProductFollowsShowCount()
    {
        Start.NewInstall();
        Start.LevelScene();
        EngineLoop.Run(5f);

        var skus = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            StartupOfferController.Instance.ShowStartupOffer(true);
            StartupScreen screen = StackManager.Instance.PeekScreen().GetComponent<StartupScreen>();
            // The gems packs fill the button beside CoinsContent, the bundle the one beside BundleContent.
            string coinsSku = screen.CoinsContent.parent.Find("btn-buy").GetComponent<StoreSKU>().sku;
            string bundleSku = screen.BundleContent.parent.Find("btn-buy").GetComponent<StoreSKU>().sku;
            skus.Add(string.IsNullOrEmpty(coinsSku) ? bundleSku : coinsSku);
            StackManager.Instance.OnBackButtonPressed();
            EngineLoop.Run(0.5f);
        }

        Assert.Equal(3, StartupOfferController.Instance.GetOfferShowCount());
        Assert.Equal(new[]
        {
            "com.lannolin.gummy.paradise.startupoffergems1",
            "com.lannolin.gummy.paradise.startupoffergems2",
            "com.lannolin.gummy.paradise.startupofferbundle1",
        }, skus);
    }
}
