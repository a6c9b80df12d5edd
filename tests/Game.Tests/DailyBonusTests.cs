using LannoLin.Controllers;
using UnityEngine;
using Xunit;

public class DailyBonusTests
{
    // The consecutive-day bonus (DayManager_DailyBonus, rewards from Resources/Scriptables/
    // DailyBonus_sequenceDetails): the day after a claim the next day's reward is offered; the popup
    // (DailyBonusSuccess) grants it and stores the day; checking again the same day offers nothing.
    [Fact]
    public void DailyBonusIsClaimedOnceADay()
    {
        Start.NewInstall();
        // Online, and the IP lookup has answered: the test enters MainScene without the loading
        // scene that asks the lookup, and whatever the machine's network, so it sets both.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        IpAddressManager.Instance.gameUserType = IpAddressManager.GameUser.Live;
        // Day 2 was claimed yesterday.
        string yesterday = IpAddressManager.Instance.GetCurrentServerTime().AddDays(-1).ToString();
        PlayerPrefs.SetString("lastRewardTakenDate", yesterday);
        PlayerPrefs.SetString("LastOpenedDate", yesterday);
        PlayerPrefs.SetInt("currentRewardDay", 2);
        Start.LevelScene();
        EngineLoop.Run(5f);
        int coins = UserProfile.CurrencyBalance;

        DayManager_DailyBonus bonus = DayManager_DailyBonus.Instance;
        Assert.True(bonus.isRewardAvailableForDay());
        Assert.Equal(3, bonus.GetRewardDay());

        // Day 3 of sequence 1 is 100 coins.
        StackManager.Instance.SpawnUIScreen("DailyRewardSuccess", false, true).GetComponent<DailyBonusSuccess>();
        EngineLoop.Tick(0.1f);
        Assert.Equal(coins + 100, UserProfile.CurrencyBalance);
        Assert.Equal(3, PlayerPrefs.GetInt("currentRewardDay", 0));
        Assert.False(bonus.isRewardAvailableForDay());

        // Back from the background the same day: the date is checked again and nothing is offered.
        EngineLoop.Broadcast("OnApplicationPause", true);
        EngineLoop.Broadcast("OnApplicationPause", false);
        EngineLoop.Run(1f);
        Assert.False(bonus.isRewardAvailableForDay());
        Assert.Equal(0, bonus.GetRewardDay());
    }
}
