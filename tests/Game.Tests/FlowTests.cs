using System;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// A player's way from the program's start through a level and back, with taps, keys and the engine
// loop: the story and level 1 of a new install, a failed level retried or left, the daily bonus of
// a later launch, the episode chest, level 7's swap tutorial, the tutorials of levels 4, 9, 10 and
// 20; the rescue of a level played out of moves, bought with gems or coming back after the gem
// shop; the daily fairy level, won or lost in cage mode; the next episode opened by the first's
// last level; and a screen opened inside the map that leaves the map shown.
public class FlowTests : IDisposable
{
    public void Dispose()
    {
        Start.NewInstall();
    }

    internal static GameObject Top => StackManager.Instance.PeekScreen();

    // Level 40, whose target asks for more than chains of three give in its moves, played out of
    // moves with chains of three: the rescue is offered once input is back.
    internal static RescueScreen OutOfMoves()
    {
        GamePlay play = Start.Level(40, 40);
        for (int i = 0; i < 100 && Object.FindObjectOfType<RescueScreen>() == null; i++)
        {
            LevelEndTests.PlayChain(play);
            EngineLoop.Run(1f);
        }
        Assert.NotNull(Object.FindObjectOfType<RescueScreen>());
        Assert.Equal(0, GamePlayUI.instance.moveCount);
        Assert.True(play.levelScore < play.targetScore);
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
    internal static LevelFail QuitTheLevel()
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

        LevelComplete screen = LevelEndTests.Win(GamePlay.instance);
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

    // Level 2 left from the pause screen: the failed-level screen's retry opens level 2 again (its
    // retry counted). Left again, its board goes, and the butterflies that fly to its blocks every
    // 15 s stop with it (nothing is thrown while the failed-level screen waits); its close goes
    // back to the map.
    [Fact]
    public void AFailedLevelIsRetriedOrLeftForTheMap()
    {
        Start.Level(2, 2);
        LevelFail fail = QuitTheLevel();
        fail.OnReplayButtonPressed(fail.transform);
        Assert.True(EngineLoop.RunUntil(() => Top.name == "GamePlay" && GamePlay.instance != null && InputController.canInput, 20f));
        Assert.Equal(2, UserProfile.CurrentLevel);
        Assert.Equal(1, UserProfile.instance.GetLevelData(2).TotalLevelRetry);

        string log = DeviceTests.Logged(() => { fail = QuitTheLevel(); EngineLoop.Run(20f); });
        Assert.DoesNotContain("Exception", log);
        fail.OnCloseButtonPressed(fail.transform);
        EngineLoop.Run(1f);
        Assert.Equal("EpisodeScreen", Top.name);
        Assert.True(Top.activeSelf);
        Assert.Null(GamePlayUI.instance);
    }

    // Out of moves (OutOfMoves), online, with the gems given: the rescue's play on is pressed.
    static void PlayOnWithGems(int gems)
    {
        RescueScreen rescue = OutOfMoves();
        UserProfile.AddGems(gems, false, "Free");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        rescue.OnPlayOnButtonPress(rescue.transform);
    }

    // Playing on with fewer gems than it costs (12) opens the gem shop and takes nothing;
    // closing the shop offers the rescue again (the level still over and paused beneath).
    [Fact]
    public void TheRescueIsOfferedAgainAfterTheGemShop()
    {
        PlayOnWithGems(11);
        EngineLoop.Run(3f);
        Assert.Equal("ShopScreen", Top.name);
        Assert.Null(Object.FindObjectOfType<RescueScreen>());
        Assert.Equal((11, 0), (UserProfile.GemsBalance, GamePlayUI.instance.moveCount));

        StackManager.Instance.OnBackButtonPressed();
        EngineLoop.Run(1f);

        Assert.Equal("Rescue", Top.name);
        Assert.NotNull(Object.FindObjectOfType<RescueScreen>());
    }

    // Playing on with the gems it costs takes them once and gives five moves, and the board
    // takes the next chain.
    [Fact]
    public void PlayingOnWithEnoughGemsBuysFiveMoves()
    {
        PlayOnWithGems(20);
        Assert.True(EngineLoop.RunUntil(() => Top.name == "GamePlay" && InputController.canInput, 20f));
        EngineLoop.Run(5f);
        Assert.Equal((8, 5), (UserProfile.GemsBalance, GamePlayUI.instance.moveCount));

        LevelEndTests.PlayChain(GamePlay.instance);
        EngineLoop.Run(2f);
        Assert.Equal(4, GamePlayUI.instance.moveCount);
    }

    // The map's daily reward button offers the day's fairy level (level 11, a boss level, the
    // day's pick that the device keeps); its start plays it in cage mode, no boss fight: the caged
    // rabbit and cat (the cage the quest's boss drops), the fairy's help (closed with its OK) and
    // the fairy's stick under the board's middle column. Chains of a boss colour that empty that
    // column let the stick climb to the top row, throwing nothing, which opens the cage: the day's
    // fairy rewards are paid once, and back on the map (the back key closes them) the day is over:
    // the button offers the fairy level no more.
    [Fact]
    public void TheDailyFairyLevelIsWonByTheFairysStickAndPaysOnce()
    {
        GamePlay play = Start.FairyLevel(11, 12);
        Assert.Equal((11, ObjectiveMode.QuestMode), (UserProfile.CurrentLevel, GamePlayUI.instance.thisLevelObjective));
        Assert.Equal("Rabbit_cat_cage", GamePlayUI.instance.Rabbit_Cat_Character.name);
        Assert.NotNull(GamePlayUI.instance.TopPanel.transform.Find("cage"));
        Assert.Equal((8, 4), (play.GetGhost.ghost._RowID, play.GetGhost.ghost._ColumnID));

        string log = DeviceTests.Logged(() =>
        {
            for (int i = 0; i < 2; i++)
                BoardTests.Play(play, play._BlockList[5][4], play._BlockList[6][4], play._BlockList[7][4]);
            for (int i = 0; i < 2; i++)
                BoardTests.Play(play, play._BlockList[7][3], play._BlockList[7][4], play._BlockList[7][5]);
            Assert.Equal(0, play.GetGhost.ghost._RowID);
            Assert.True(EngineLoop.RunUntil(() => Top.name == "CageModeRewardsPopup" && InputController.canInput, 30f));
        });
        Assert.DoesNotContain("Exception", log);
        int coins = Singleton<DailyRewardManager>.Instance.GetRewardsForCurrentDay(true).Coin;
        Assert.Equal(coins, UserProfile.CurrencyBalance);

        Input.SetKey(KeyCode.Escape);
        Assert.True(EngineLoop.RunUntil(() => Top.name == "EpisodeScreen" && InputController.canInput, 10f));
        EpisodeScreen.instance.OnDailyRewardButtonTap();
        EngineLoop.Run(2f);
        Assert.Equal("EpisodeScreen", Top.name);
        Assert.Equal(coins, UserProfile.CurrencyBalance);
    }

    // The day's fairy level lost: level 6, nine columns of nine, played out of moves by chains
    // that keep candies above the stick and beside it (the board takes no new candies in cage
    // mode), so it never climbs; the rescue's close ends the day's level with the failed popup over
    // the board, whose back key takes the board away and goes back to the map, throwing nothing.
    [Fact]
    public void TheDailyFairyLevelLostGoesBackToTheMap()
    {
        GamePlay play = Start.FairyLevel(6, 7);
        var L = play._BlockList;
        for (int i = 0; i < 9; i++)
        {
            BoardTests.Play(play, L[8][0], L[8][1], L[8][2]);
            BoardTests.Play(play, L[8][6], L[8][7], L[8][8]);
        }
        for (int i = 0; i < 7; i++)
            BoardTests.Play(play, L[6][3], L[6][4], L[6][5]);
        Assert.True(EngineLoop.RunUntil(() => Top.name == "Rescue" && InputController.canInput, 10f));

        string log = DeviceTests.Logged(() =>
        {
            Top.GetComponent<RescueScreen>().OnCloseButtonPress(Top.transform);
            Assert.True(EngineLoop.RunUntil(() => Top.name == "DailyRewardFailed" && InputController.canInput, 20f));
            Input.SetKey(KeyCode.Escape);
            Assert.True(EngineLoop.RunUntil(() => Top.name == "EpisodeScreen" && InputController.canInput, 10f));
        });
        Assert.DoesNotContain("Exception", log);
        Assert.Null(GamePlayUI.instance);
    }

    // A later launch the day after the first (the player has been on the map before): online and
    // classified, the map offers day 1 of the daily bonus (50 coins); collect opens the reward
    // popup, which credits it, and back on the map, even from the background, it is not offered
    // again that day.
    [Fact]
    public void TheDailyBonusDueOnALaterLaunchIsClaimedOnce()
    {
        Start.NewInstall();
        string yesterday = DateTime.UtcNow.AddDays(-1).ToString();
        foreach (string key in new[] { "InstalledDateString", "LastOpenedDate", "lastRewardTakenDate" })
            PlayerPrefs.SetString(key, yesterday);
        PlayerPrefs.SetInt("FirstLevelOnLaunch", 2);
        PlayerPrefs.SetInt("systemLanguageOnLaunch", 1);
        Start.Launch().btnPlay.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => Top.name == "DailyRewards_New" && InputController.canInput, 20f));

        DailyRewards_New offer = Top.GetComponent<DailyRewards_New>();
        Assert.Equal("1", offer.txtDay.text);
        offer.OnCollectButtonPressed(offer.transform);
        EngineLoop.Run(1f);
        DailyBonusSuccess success = Top.GetComponent<DailyBonusSuccess>();
        Assert.Equal(50, UserProfile.CurrencyBalance);
        EngineLoop.RunUntil(() => InputController.canInput, 5f);
        success.OnGreatButtonPressed(success.transform);
        EngineLoop.Run(1f);
        EngineLoop.Broadcast("OnApplicationPause", true);
        EngineLoop.Broadcast("OnApplicationPause", false);
        EngineLoop.Run(5f);

        Assert.Equal("EpisodeScreen", Top.name);
        Assert.False(DayManager_DailyBonus.Instance.isRewardAvailableForDay());
        Assert.Equal(50, UserProfile.CurrencyBalance);
    }

    // The map, back on episode 1 from the later episode that it shows: its chest.
    static EpisodeTreasureDetails FirstEpisodesChest()
    {
        EpisodeScreen.instance.OnPreviousbuttonPressed(EpisodeScreenManager.instance.PreviousButtonPress);
        EngineLoop.Run(3f);
        Assert.True(EngineLoop.RunUntil(() => InputController.canInput, 10f));
        return EpisodeScreenManager.instance._container_episodeLevel.Find("TreasureBox").GetComponent<EpisodeTreasureDetails>();
    }

    // A player on level 45 who left episode 1's gold chest unclaimed: on the map, back on episode
    // 1, the chest's claim opens the box, whose reward (300 coins, 10 gems) is granted; after the
    // reward screen has closed, the map is back on episode 2, and on episode 1 again the chest is
    // gone and a tap on it grants nothing.
    [Fact]
    public void TheEpisodeChestGrantsItsRewardOnce()
    {
        Start.MapAt(45);
        PlayerPrefs.SetInt("EpisdoeCompleteReward_1_RewardType", (int)treasureType.gold);

        FirstEpisodesChest().OnTreasureBoxTap();
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<EpisodeRewardsCollect>() != null, 5f));
        EngineLoop.Run(3f);
        Assert.Equal((300, 10), (UserProfile.CurrencyBalance, UserProfile.GemsBalance));
        Object.FindObjectOfType<EpisodeRewardsCollect>().OnCloseButtonClick(null);
        Assert.True(EngineLoop.RunUntil(() => EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber == 2 && InputController.canInput, 10f));
        EpisodeTreasureDetails chest = FirstEpisodesChest();
        Assert.False(chest.transform.Find("Gold").gameObject.activeSelf);
        chest.OnTreasureBoxTap();
        EngineLoop.Run(5f);

        Assert.Null(Object.FindObjectOfType<EpisodeRewardsCollect>());
        Assert.Equal((300, 10), (UserProfile.CurrencyBalance, UserProfile.GemsBalance));
    }

    // A player on level 12 back after five days, three seconds before episode 1's silver chest runs
    // out: its countdown ends on the map, which then shows the wood chest.
    [Fact]
    public void TheChestsLastCountdownEndsOnTheWoodChest()
    {
        Start.MapAt(12);
        PlayerPrefs.SetString("Episode_1_StartTime", UnbiasedTime.Instance.Now().AddHours(-120).AddSeconds(3).ToBinary().ToString());
        EngineLoop.Broadcast("OnApplicationPause", true);
        EngineLoop.Broadcast("OnApplicationPause", false);
        EngineLoop.Run(5f);
        Transform chest = EpisodeScreenManager.instance._container_episodeLevel.Find("TreasureBox");
        Assert.True(chest.Find("Silver").gameObject.activeSelf);

        System.Threading.Thread.Sleep(3000);
        EngineLoop.Run(5f);
        Assert.True(chest.Find("Wood").gameObject.activeSelf);
    }

    // Level 40, the first episode's last, won: back on the map the episode's end (its reward, the
    // next episode's unlock and chest, each closed) takes the map to episode 2, where the ship
    // lands at the start gate and the first button reads 41 with its open face; nothing is thrown.
    [Fact]
    public void AWonEpisodesLastLevelOpensTheNextEpisodesFirstButton()
    {
        LevelComplete complete = LevelEndTests.Win(Start.Level(40, 40));
        string log = DeviceTests.Logged(() =>
        {
            complete.OnCloseButtonPressed(complete.transform);
            Assert.True(EngineLoop.RunUntil(() => Top.name == "EpisodeUnlockReward_Final" && InputController.canInput, 20f));
            Top.GetComponent<EpisodeRewardsCollect>().OnCloseButtonClick(null);
            Assert.True(EngineLoop.RunUntil(() => Top.name == "EpisodeUnlockPopup" && InputController.canInput, 20f));
            Top.GetComponent<EpisodeUnlock>().OnCloseButtonPressed(Top.transform);
            Assert.True(EngineLoop.RunUntil(() => Top.name == "EpisodeUnlockRewards_text" && InputController.canInput, 20f));
            Top.GetComponent<EpisodeRewardManager>().OnCloseButtonPressed(null);
            Assert.True(EngineLoop.RunUntil(() => Top.name == "StartupScreen" && InputController.canInput, 20f));
            Top.GetComponent<StartupScreen>().OnCloseButtonPressed(Top.transform);
            EngineLoop.Run(10f);
        });
        Assert.DoesNotContain("Exception", log);
        Transform first = EpisodeScreenManager.instance._container_episodeLevel.Find("Level-1");
        Assert.Equal((2, "41"), (EpisodeScreenManager.instance.EpisodeData._currentEpisodeNumber, first.Find("txt-level-1").GetComponent<UnityEngine.UI.Text>().text));
        Assert.True(first.Find("enable").gameObject.activeSelf);
        Assert.False(first.Find("disable").gameObject.activeSelf);
    }

    internal static void Tap(Camera cam, Vector3 world)
    {
        Input.SetMouse(Start.ScreenPoint(world, cam), true);
        EngineLoop.Tick(1 / 30f);
        Input.SetMouse(Start.ScreenPoint(world, cam), false);
        EngineLoop.Run(1f);
    }

    // A player who has reached level 7 starts it from the map and its boost screen: the swap
    // booster's tutorial points at the booster, then at two candies, which the booster swaps; its
    // OK button ends it, and the board plays on (a chain takes a move).
    [Fact]
    public void LevelSevensSwapTutorialEndsAndPlayGoesOn()
    {
        Start.Level(7, 7, true);
        Assert.True(EngineLoop.RunUntil(() => GamePlay.instance.helpSwapPowerStage == 1 && GameObject.Find("HelpSwapPower") != null && InputController.canInput, 20f));
        GamePlay play = GamePlay.instance;
        Camera board = GameProcess.instance.boardCam;

        GamePlayUI.instance.OnPowerSelected(GamePlayUI.instance.PowerPanel.transform.Find("Power-2"));
        EngineLoop.Run(1f);
        Tap(board, play._BlockList[4][2]._Block.position);
        Tap(board, play._BlockList[4][3]._Block.position);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("btnPurple(Clone)") != null, 5f));
        EngineLoop.Run(1f);
        Tap(board, GameObject.Find("btnPurple(Clone)").transform.position);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("HelpSwapPower") == null && InputController.canInput, 5f));
        Assert.Equal(0, play.helpSwapPowerStage);

        Assert.False(GamePlayUI.instance.isHelpOnScreen);
        int moves = GamePlayUI.instance.moveCount;
        LevelEndTests.PlayChain(play);
        EngineLoop.Run(2f);
        Assert.Equal(moves - 1, GamePlayUI.instance.moveCount);
        Assert.True(play.levelScore > 0);
    }

    // Levels 4, 9 and 20 open with a tutorial: level 4's after its video (closed with its play
    // button), level 9's after the on-fire popup (closed with OK; a player who has reached level
    // 10, as one who has reached 9 is first shown the episode chest).
    static GamePlay Tutorial(int level, int reached)
    {
        GamePlay play = Start.Level(level, reached, true);
        if (level == 4)
            GamePlayUI.instance.videoHelp.GetComponent<Help>().onPlay(null);
        if (level == 9)
        {
            Assert.True(EngineLoop.RunUntil(() => Top.name == "OnfireHelp" && InputController.canInput, 10f));
            Top.GetComponent<OnFireHelp>().OnOkButtonPressed(null);
        }
        return play;
    }

    // A tap on the tutorial's skip button ends it, and the board takes the next chain.
    [Theory]
    [InlineData(4, 4)]
    [InlineData(9, 10)]
    [InlineData(20, 20)]
    public void ATutorialEndsByItsSkipButtonAndPlayGoesOn(int level, int reached)
    {
        GamePlay play = Tutorial(level, reached);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("SkipBtn") != null && InputController.canInput, 10f));

        Tap(GameProcess.instance.boardCam, GameObject.Find("SkipBtn").transform.position);
        Assert.True(EngineLoop.RunUntil(() => !GamePlayUI.instance.isHelpOnScreen && InputController.canInput, 5f));

        TheNextChainTakesAMove(play);
    }

    // Followed as its hand shows (the chains and candies it points at, then its OK), the tutorial
    // ends as the level's data lets it: level 4's chain of ten leaves the rainbow that its next
    // steps tap and link, level 9's two striped candies fill the on-fire bar, whose blast between
    // the edge cells brings its last step, level 20's chain of four leaves the striped candy that
    // its next chain sets off. The level asks more than the help scores: the board takes the next
    // chain.
    [Theory]
    [InlineData(4, 4)]
    [InlineData(9, 10)]
    [InlineData(20, 20)]
    public void ATutorialFollowedAsItsHandShowsEndsAndPlayGoesOn(int level, int reached)
    {
        GamePlay play = Tutorial(level, reached);
        BoardTests.EndTheHelp(false);
        TheNextChainTakesAMove(play);
    }

    // On level 10 two striped candies side by side (left by two chains of four) open the power
    // combination tutorial, which ends when the player links them, logging nothing; the board takes
    // the next chain.
    [Fact]
    public void LevelTensPowerCombinationTutorialEndsWhenThePlayerLinksTheTwoPowers()
    {
        GamePlay play = Start.Level(10, 10);
        BoardTests.Play(play, BoardTests.Row(play, 5, 4));
        BoardTests.Play(play, BoardTests.Row(play, 6, 4));
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("SkipBtn") != null && InputController.canInput, 10f));
        Assert.NotNull(GameObject.Find("HelpMatchPowerComb"));

        string log = DeviceTests.Logged(() => { BoardTests.Play(play, play._BlockList[5][3], play._BlockList[6][3]); EngineLoop.Run(2f); });
        Assert.DoesNotContain("Exception", log);
        Assert.Null(GameObject.Find("HelpMatchPowerComb"));
        Assert.False(GamePlayUI.instance.isHelpOnScreen);
        TheNextChainTakesAMove(play);
    }

    static void TheNextChainTakesAMove(GamePlay play)
    {
        int moves = GamePlayUI.instance.moveCount;
        LevelEndTests.PlayChain(play);
        EngineLoop.Run(2f);
        Assert.Equal(moves - 1, GamePlayUI.instance.moveCount);
    }

    // The map's side panel opens the settings inside itself: the map stays shown, with the settings
    // on it, until the panel closes them again. Their notifications button switches the
    // notifications off and on again, each kept in the prefs, its checkmark following.
    [Fact]
    public void SettingsOpenInsideTheMapWithoutHidingIt()
    {
        GameObject map = Start.Map();
        SettingsScreen settings = Start.Settings(map);
        RightSide_Panel panel = settings.transform.parent.GetComponent<RightSide_Panel>();

        Assert.Equal("settings-screen-content", Top.name);
        Assert.True(map.activeSelf);
        Assert.True(settings.gameObject.activeInHierarchy);
        Transform notifications = settings.notificationContainer.transform;
        foreach (int on in new[] { 0, 1 })
        {
            settings.OnNotificationPressed(notifications);
            EngineLoop.Run(0.6f);
            Assert.Equal(on, PlayerPrefs.GetInt("notificationsEnabled"));
            Assert.Equal(on == 1, notifications.Find("Image-icon-1/img-checkmark").gameObject.activeSelf);
        }

        panel.SetPanelActive("settings");
        EngineLoop.Run(1f);
        Assert.Same(map, Top);
        Assert.True(map.activeSelf);
        Assert.Null(panel.SettingContent);
    }
}
