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

    // Level 1 opens with its video tutorial, whose play button gives the board to the player.
    static void CloseTheVideoTutorial()
    {
        Help video = GamePlayUI.instance.videoHelp.GetComponent<Help>();
        Assert.True(EngineLoop.RunUntil(() => video.gameObject.activeSelf && InputController.canInput, 20f));
        video.onPlay(null);
        Assert.True(EngineLoop.RunUntil(() => InputController.canInput && !GamePlayUI.instance.isHelpOnScreen, 20f));
    }

    // The level left from the pause screen (back key, exit, quit): it counts as failed.
    static LevelFail QuitTheLevel()
    {
        EngineLoop.RunUntil(() => GamePlayUI.instance.isGameLoadedSuccessfully, 5f);
        Input.SetKey(KeyCode.Escape);
        EngineLoop.Run(1.5f);
        Top.GetComponent<GamePaused>().OnExitButtonPressed(null);
        EngineLoop.Run(1.5f);
        EngineLoop.RunUntil(() => InputController.canInput, 5f);
        Top.GetComponent<QuitConfirmLevel>().OnQuitButtonPressed(null);
        Assert.True(EngineLoop.RunUntil(() => Top.name == "LevelFail" && InputController.canInput, 5f));
        return Top.GetComponent<LevelFail>();
    }

    // A new install: play shows the first story, whose last clip starts level 1 (a life spent);
    // its video tutorial closes with its play button, chains are played until the target, and the
    // level complete screen's close goes back to the map (under the startup offer that it shows
    // after a level), where level 2 is open.
    [Fact]
    public void ANewInstallPlaysTheStoryThenLevelOneAndGoesBackToTheMap()
    {
        Start.Game().btnPlay.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => Top.name == "StoryBoard1", 5f));
        Assert.True(EngineLoop.RunUntil(() => Top.name == "GamePlay", 5f));
        Assert.Equal(4, LifeController.Instance.livesCount);
        CloseTheVideoTutorial();

        while (Object.FindObjectOfType<LevelComplete>() == null)
        {
            LevelEndTests.PlayChain(GamePlay.instance);
            EngineLoop.RunUntil(() => InputController.canInput || Object.FindObjectOfType<LevelComplete>() != null, 20f);
        }
        EngineLoop.Run(5f);
        LevelComplete screen = Object.FindObjectOfType<LevelComplete>();
        screen.OnCloseButtonPressed(screen.transform);
        Assert.True(EngineLoop.RunUntil(() => Top.name == "StartupScreen" && InputController.canInput, 10f));
        Top.GetComponent<StartupScreen>().OnCloseButtonPressed(Top.transform);
        Assert.True(EngineLoop.RunUntil(() => InputController.canInput, 5f));

        Assert.Equal("EpisodeScreen", Top.name);
        Assert.True(Top.activeSelf);
        Assert.True(UserProfile.instance.GetLevelData(1).LevelStar > 0);
        EpisodeScreen.instance.OnLevelButtonPressed(EpisodeScreenManager.instance._container_episodeLevel.Find("Level-2"));
        EngineLoop.Run(1f);
        Assert.Equal("GamePlay", Top.name);
        Assert.Equal(2, UserProfile.CurrentLevel);
    }

    // A new install leaves level 1 from the pause screen: the failed-level screen's retry opens
    // level 1 again (its retry counted), and its close goes back to the map.
    [Fact]
    public void AFailedLevelIsRetriedOrLeftForTheMap()
    {
        Start.Game().btnPlay.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => Top.name == "GamePlay", 10f));
        CloseTheVideoTutorial();

        LevelFail fail = QuitTheLevel();
        fail.OnReplayButtonPressed(fail.transform);
        Assert.True(EngineLoop.RunUntil(() => Top.name == "GamePlay" && GamePlay.instance != null, 20f));
        Assert.Equal(1, UserProfile.CurrentLevel);
        Assert.Equal(1, UserProfile.instance.GetLevelData(1).TotalLevelRetry);
        CloseTheVideoTutorial();

        fail = QuitTheLevel();
        fail.OnCloseButtonPressed(fail.transform);
        EngineLoop.Run(1f);
        Assert.Equal("EpisodeScreen", Top.name);
        Assert.True(Top.activeSelf);
        Assert.Null(GamePlayUI.instance);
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
