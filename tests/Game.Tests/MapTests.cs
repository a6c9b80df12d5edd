using LannoLin.Controllers;
using UnityEngine;
using Xunit;

// The map of episodes: play on the main menu (a first launch, so the package name check of later
// launches is not reached) opens EpisodeScreen on the episode of the player's last unlocked level;
// a level button opens that level's BoostScreen. The map is the shipped one: five episodes of 40
// levels.
public class MapTests : System.IDisposable
{
    // The next test finds a new install (the profile files hold the levels given here).
    public void Dispose()
    {
        Start.NewInstall();
    }

    // The player's profile holds levels 1 to lastUnlocked; the map opens from the main menu and
    // settles (the frame moves to the last unlocked level, input comes back).
    static EpisodeScreenManager OpenMap(int lastUnlocked)
    {
        Start.MapAt(lastUnlocked);
        return EpisodeScreenManager.instance;
    }

    // The tap is checked as it lands, before the boost screen goes on to read the level's XML.
    static void Tap(EpisodeScreenManager map, string button)
    {
        EpisodeScreen.instance.OnLevelButtonPressed(map._container_episodeLevel.Find(button));
    }

    // Level 45 is in episode 2: the map shows episode 2 with the current level marker on its 5th
    // button, and button 3 there is level 43, whose boost screen opens.
    [Fact]
    public void TapOnAnUnlockedLevelOpensItsBoostScreen()
    {
        EpisodeScreenManager map = OpenMap(45);

        Assert.Equal(2, map.EpisodeData._currentEpisodeNumber);
        Assert.Equal("EpisodeScreen-Content-2", map._container_episodeContent.name);
        Assert.Same(map._container_episodeLevel.Find("Level-5/enable"), map.p_currentLevel.parent);
        Assert.True(map._container_episodeLevel.Find("Level-6/disable").gameObject.activeSelf);

        Tap(map, "Level-3");

        Assert.Equal("BoostScreen", StackManager.Instance.PeekScreen().name);
        Assert.Equal(43, UserProfile.CurrentLevel);
    }

    // A locked level starts nothing of its own: the boost screen comes up for the last unlocked
    // level. Without lives a tap opens the life refill instead and picks no level.
    [Theory]
    [InlineData(false, "Level-12", "BoostScreen", 8)]
    [InlineData(true, "Level-3", "Life-Refill", 0)]
    public void ALockedLevelOrNoLivesDoesNotOpenTheTappedLevel(bool noLives, string button, string screen, int level)
    {
        EpisodeScreenManager map = OpenMap(8);
        if (noLives) LifeController.Instance.ReduceLife(LifeController.Instance.livesCount);

        Tap(map, button);

        Assert.Equal(screen, StackManager.Instance.PeekScreen().name);
        Assert.Equal(level, UserProfile.CurrentLevel);
    }

    // Up to level 6 the map skips the boost screen and starts the level itself, spending a life.
    [Fact]
    public void EarlyLevelsStartWithoutTheBoostScreen()
    {
        EpisodeScreenManager map = OpenMap(4);
        int lives = LifeController.Instance.livesCount;

        Tap(map, "Level-3");
        EngineLoop.Run(1f);

        Assert.Equal("GamePlay", StackManager.Instance.PeekScreen().name);
        Assert.Equal(3, UserProfile.CurrentLevel);
        Assert.Equal(lives - 1, LifeController.Instance.livesCount);
    }

    // A level belongs to the first episode whose last level is at or above it; past the last
    // episode it is the next one (coming soon); tournament levels count as episode 1.
    [Theory]
    [InlineData(40, false, 1)]
    [InlineData(201, false, 6)]
    [InlineData(45, true, 1)]
    public void LevelsMapToTheirEpisode(int level, bool special, int episode)
    {
        Start.NewInstall();
        Start.LevelScene();

        Assert.Equal(episode, UserProfile.instance.GetEpisodeNumberFromLevelNumber(level, special));
    }
}
