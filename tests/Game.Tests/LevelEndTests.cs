using System;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The end of a level: reaching the target runs the sugar crush and opens the level complete screen,
// which flies in the stars the score earned, pays coins for new stars, unlocks the next level and
// gives back the life the start took; running out of moves offers the rescue, and declining it
// fails the level.
public class LevelEndTests : IDisposable
{
    // The next test finds a new install and the tutorials on.
    public void Dispose()
    {
        Constants.showHelp = true;
        Start.NewInstall();
    }

    // Paints the board so that only a chain of three in row 5 matches, and drags across it.
    internal static void PlayChain(GamePlay play)
    {
        BoardTests.Chain(play, BoardTests.Row(play, 5, 3));
    }

    // Plays chains of five in row 5 until the level is won, and waits until the level complete
    // screen has run its stars, count-up and popups. The moves left give the sugar crush, which
    // scores past the third star.
    internal static LevelComplete Win(GamePlay play)
    {
        for (int i = 0; i < 25 && Object.FindObjectOfType<LevelComplete>() == null; i++)
            BoardTests.Play(play, BoardTests.Row(play, 5, 5));
        EngineLoop.Run(5f);
        return Object.FindObjectOfType<LevelComplete>();
    }

    static bool StarShown(Transform star) => star.Find("star-active").gameObject.activeSelf;

    static string Reward(LevelComplete screen) => screen.ScoreTitleText.transform.parent.Find("Text-Reward").GetComponent<Text>().text;

    [Fact]
    public void ReachingTheTargetShowsTheStarsRecordsThemAndUnlocksTheNextLevel()
    {
        LevelComplete screen = Win(Start.Level(2, 2));

        Assert.Same(screen.gameObject, Singleton<StackManager>.Instance.PeekScreen());
        Assert.True(StarShown(screen.star1) && StarShown(screen.star2) && StarShown(screen.star3));
        LevelData level = UserProfile.instance.GetLevelData(2);
        Assert.Equal(3, level.LevelStar);
        Assert.True(level.LevelScore > 0);
        Assert.Equal(level.LevelScore.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture), screen.ScoreText.text);
        Assert.Equal(3, UserProfile.LastUnlokedLevel);
        Assert.NotNull(UserProfile.instance.GetLevelData(3));
        // Three new stars pay 36 to 45 coins; the life the start took is given back.
        Assert.InRange(int.Parse(Reward(screen)), 36, 45);
        Assert.Equal(int.Parse(Reward(screen)), UserProfile.CurrencyBalance);
        Assert.Equal(5, LifeController.Instance.livesCount);
    }

    // The back key on the level complete screen: the map comes back with the startup offer on top,
    // whose close works, and the map then takes input.
    static void BackToTheMap()
    {
        Input.SetKey(KeyCode.Escape);
        Assert.True(EngineLoop.RunUntil(() => FlowTests.Top.name == "StartupScreen" && InputController.canInput, 10f));
        FlowTests.Top.GetComponent<StartupScreen>().OnCloseButtonPressed(FlowTests.Top.transform);
        Assert.True(EngineLoop.RunUntil(() => FlowTests.Top.name == "EpisodeScreen" && InputController.canInput, 10f));
    }

    // Levels 2 and 3 won one after the other from the map, each level complete screen closed by
    // the back key, back to the map, where the next level's button starts it (level 4 with its
    // tutorial).
    [Fact]
    public void TheBackKeyOnTheLevelCompleteScreenGoesBackToTheMapWithInput()
    {
        GamePlay play = Start.Level(2, 2);
        for (int level = 3; level <= 4; level++)
        {
            Win(play);
            BackToTheMap();
            play = Start.PlayButton(Start.LevelButton(level), level == 4);
            Assert.Equal(level, UserProfile.CurrentLevel);
        }
    }

    // Level 10 won asks for a review (online); its yes rates the game (the store page opens), and
    // level 10 won again asks no more. Its tutorial is switched off.
    [Fact]
    public void ARatedGameIsNotAskedForAReviewAgain()
    {
        Constants.showHelp = false;
        Win(Start.Level(10, 10));
        Assert.True(EngineLoop.RunUntil(() => FlowTests.Top.name == "ReviewGame" && InputController.canInput, 10f));
        FlowTests.Top.GetComponent<ReviewScreen>().OnYesClick(null);
        Assert.True(EngineLoop.RunUntil(() => FlowTests.Top.name == "LevelComplete" && InputController.canInput, 10f));
        BackToTheMap();

        Win(Start.PlayButton(Start.LevelButton(10)));
        EngineLoop.Run(10f);
        Assert.Equal("LevelComplete", FlowTests.Top.name);
    }

    [Fact]
    public void RunningOutOfMovesAndDecliningTheRescueFailsTheLevel()
    {
        RescueScreen rescue = FlowTests.OutOfMoves();

        rescue.OnCloseButtonPress(rescue.transform);
        EngineLoop.Run(3f);

        Assert.Equal("LevelFail", Singleton<StackManager>.Instance.PeekScreen().name);
        Assert.Null(Object.FindObjectOfType<LevelComplete>());
        Assert.Equal(0, UserProfile.instance.GetLevelData(40).LevelStar);
        Assert.Equal(0, UserProfile.instance.GetLevelData(40).LevelScore);
        Assert.Equal(40, UserProfile.LastUnlokedLevel);
        Assert.Equal(4, LifeController.Instance.livesCount);
    }

    // Replaying an earlier level with a lower score keeps the level's best score, shows this
    // result's score, pays no coins (no new star), and unlocks nothing: only the furthest level
    // unlocks the next one. Level 1's video tutorial is switched off.
    [Fact]
    public void ReplayingAnEarlierLevelKeepsItsBestAndUnlocksNothing()
    {
        Constants.showHelp = false;
        GamePlay play = Start.Level(1, 3);
        LevelData best = UserProfile.instance.GetLevelData(1);
        best.LevelStar = 3;
        best.LevelScore = 1000000000;
        UserProfile.instance.UpdateLevelData(best);

        LevelComplete screen = Win(play);

        Assert.Equal(3, UserProfile.instance.GetLevelData(1).LevelStar);
        Assert.Equal(1000000000, UserProfile.instance.GetLevelData(1).LevelScore);
        Assert.Equal(play.levelScore.ToString("##,#", System.Globalization.CultureInfo.InvariantCulture), screen.ScoreText.text);
        Assert.Equal("0", Reward(screen));
        Assert.Equal(0, UserProfile.CurrencyBalance);
        Assert.Equal(3, UserProfile.LastUnlokedLevel);
    }

    // The back key in a level opens the pause screen, which holds the game: a chain played under it
    // scores nothing, and 5 s on the game is still paused. Back again closes it, and the board plays.
    [Fact]
    public void ThePauseScreenHoldsTheGameUntilBackClosesIt()
    {
        GamePlay play = Start.Level(3, 3);
        EngineLoop.RunUntil(() => GamePlayUI.instance.isGameLoadedSuccessfully, 5f);
        Input.SetKey(KeyCode.Escape);
        EngineLoop.Run(1.5f);

        PlayChain(play);
        EngineLoop.Run(5f);
        Assert.Equal("GamePauseScreen", Singleton<StackManager>.Instance.PeekScreen().name);
        Assert.True(GamePlayUI.instance.isGamePaused);
        Assert.Equal(0, play.levelScore);

        Input.SetKey(KeyCode.Escape);
        Assert.True(EngineLoop.RunUntil(() => Singleton<StackManager>.Instance.PeekScreen().name == "GamePlay" && InputController.canInput, 5f));
        Assert.False(GamePlayUI.instance.isGamePaused);
        PlayChain(play);
        EngineLoop.Run(2f);
        Assert.True(play.levelScore > 0);
    }

    // The back key in a level opens the pause screen, which pauses the board; its exit asks before
    // the level is left, with a heart for each life left and one more, and keep playing goes back
    // to the board.
    [Fact]
    public void LeavingFromThePauseScreenAsksFirst()
    {
        Start.Level(3, 3);
        LifeController.Instance.ReduceLife(2);
        EngineLoop.RunUntil(() => GamePlayUI.instance.isGameLoadedSuccessfully, 5f);

        Input.SetKey(KeyCode.Escape);
        EngineLoop.Run(1.5f);
        GameObject pause = Singleton<StackManager>.Instance.PeekScreen();
        Assert.Equal("GamePauseScreen", pause.name);
        Assert.True(GamePlayUI.instance.isGamePaused);
        pause.GetComponents<GamePaused>().Single().OnExitButtonPressed(pause.transform.Find("btn-exit").GetComponent<Button>());
        EngineLoop.Run(1.5f);
        EngineLoop.RunUntil(() => InputController.canInput, 5f);

        GameObject quit = Singleton<StackManager>.Instance.PeekScreen();
        Assert.Equal("QuitConfirm-Level", quit.name);
        Assert.Equal(3, quit.transform.Find("MainContent/Content/Image-Hearts").Cast<Transform>().Count(h => h.gameObject.activeSelf));
        quit.GetComponents<QuitConfirmLevel>().Single().OnKeepPlayingButtonPressed(quit.transform.Find("btn-keep").GetComponent<Button>());
        EngineLoop.Run(1f);

        Assert.Equal("GamePlay", Singleton<StackManager>.Instance.PeekScreen().name);
        Assert.False(GamePlayUI.instance.isGamePaused);
        Assert.Equal(2, LifeController.Instance.livesCount);
    }
}
