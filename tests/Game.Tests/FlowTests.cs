using System;
using LannoLin.Controllers;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// A player's way through a level and back: the level's end goes back to the map (shown, taking
// input, the result kept), the failed-level screen's back key reaches the map at once, the rescue
// comes back after the gem shop, the daily bonus offer opens on the map, and a screen opened
// inside the map leaves the map shown. A level started by Start.Level has no map beneath it, so the map
// that it goes back to is opened anew, as after the first level of a new install.
public class FlowTests : IDisposable
{
    public void Dispose()
    {
        Start.NewInstall();
    }

    static GameObject Top => StackManager.Instance.PeekScreen();

    // Level 2 played out of moves: the rescue is offered once input is back.
    static RescueScreen OutOfMoves()
    {
        GamePlay play = Start.Level(2, 2);
        play.targetScore = int.MaxValue;
        GamePlayUI.instance.moveCount = 1;
        LevelEndTests.PlayChain(play);
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<RescueScreen>() != null, 20f));
        EngineLoop.RunUntil(() => InputController.canInput, 5f);
        return Object.FindObjectOfType<RescueScreen>();
    }

    [Fact]
    public void ClosingTheLevelCompleteScreenGoesBackToTheMap()
    {
        LevelComplete screen = LevelEndTests.Win(Start.Level(2, 2), 1, int.MaxValue, int.MaxValue);

        screen.OnCloseButtonPressed(screen.transform);
        EngineLoop.Run(1f);

        Assert.Equal("EpisodeScreen", Top.name);
        Assert.True(Top.activeSelf);
        Assert.Null(GamePlayUI.instance);
        Assert.Equal(1, UserProfile.instance.GetLevelData(2).LevelStar);
        Assert.Equal(3, UserProfile.LastUnlokedLevel);
        Assert.True(EngineLoop.RunUntil(() => InputController.canInput, 5f));
    }

    // Declining the rescue fails the level: its screen comes up over the level, and one press of
    // the back key leaves both for the map.
    [Fact]
    public void TheFailedLevelScreenGoesBackToTheMapWithOnePress()
    {
        RescueScreen rescue = OutOfMoves();
        rescue.OnCloseButtonPress(rescue.transform);
        EngineLoop.Run(3f);
        Assert.NotNull(Top.GetComponent<LevelFail>());
        Assert.False(GamePlayUI.instance.isGameLoadedSuccessfully);

        Input.SetKey(KeyCode.Escape);
        EngineLoop.Run(1f);

        Assert.Equal("EpisodeScreen", Top.name);
        Assert.True(Top.activeSelf);
        Assert.Null(GamePlayUI.instance);
        Assert.Equal(4, LifeController.Instance.livesCount);
    }

    // Playing on without the gems it costs opens the gem shop; closing the shop offers the rescue
    // again (the level still over and paused beneath).
    [Fact]
    public void TheRescueIsOfferedAgainAfterTheGemShop()
    {
        RescueScreen rescue = OutOfMoves();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        rescue.OnPlayOnButtonPress(rescue.transform);
        EngineLoop.Run(3f);
        Assert.Equal("ShopScreen", Top.name);
        Assert.Null(Object.FindObjectOfType<RescueScreen>());

        StackManager.Instance.OnBackButtonPressed();
        EngineLoop.Run(1f);

        Assert.Equal("Rescue", Top.name);
        Assert.NotNull(Object.FindObjectOfType<RescueScreen>());
    }

    // The player, online and classified, claimed day 2 yesterday: back on the map from the
    // background, the map offers day 3 (100 coins), whose collect opens the reward popup.
    [Fact]
    public void TheMapOffersTheDueDailyBonus()
    {
        Start.Map();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        IpAddressManager.Instance.gameUserType = IpAddressManager.GameUser.Live;
        string yesterday = IpAddressManager.Instance.GetCurrentServerTime().AddDays(-1).ToString();
        PlayerPrefs.SetString("lastRewardTakenDate", yesterday);
        PlayerPrefs.SetString("LastOpenedDate", yesterday);
        PlayerPrefs.SetInt("currentRewardDay", 2);
        EngineLoop.Run(2f);

        EngineLoop.Broadcast("OnApplicationPause", true);
        EngineLoop.Broadcast("OnApplicationPause", false);
        EngineLoop.Run(3f);

        DailyRewards_New offer = Top.GetComponent<DailyRewards_New>();
        Assert.Equal("3", offer.txtDay.text);
        Assert.Equal("100", offer.txtReward.text);
        offer.OnCollectButtonPressed(offer.transform);
        EngineLoop.Run(1f);
        Assert.Equal("DailyRewardSuccess", Top.name);
    }

    // The map's side panel opens the settings inside itself: the map stays shown, with the settings
    // on it, until the panel closes them again.
    [Fact]
    public void SettingsOpenInsideTheMapWithoutHidingIt()
    {
        GameObject map = Start.Map();
        RightSide_Panel panel = map.transform.Find("right-side-panel-main").GetComponent<RightSide_Panel>();

        panel.SetPanelActive("settings");
        EngineLoop.Run(1f);

        Assert.Equal("settings-screen-content", Top.name);
        Assert.True(map.activeSelf);
        Assert.True(panel.SettingContent.gameObject.activeInHierarchy);

        panel.SetPanelActive("settings");
        EngineLoop.Run(1f);
        Assert.Same(map, Top);
        Assert.True(map.activeSelf);
        Assert.Null(panel.SettingContent);
    }
}
