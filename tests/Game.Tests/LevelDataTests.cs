using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The shipped levels and episodes: the episode table that the profile loads on start holds five
// episodes of 40 levels, each level of them ships as XML, and the last one ends the game: winning
// it unlocks nothing further (no level past the shipped ones is recorded or read) and the level
// complete screen offers no next level.
public class LevelDataTests : IDisposable
{
    public void Dispose()
    {
        Start.NewInstall();
    }

    [Fact]
    public void TheLastShippedLevelEndsTheGame()
    {
        GamePlay play = Start.Level(200, 200);

        Assert.Equal(5, UserProfile.instance.InGameEpisodes);
        Assert.Equal(200, UserProfile.TotalLevels);
        Assert.All(Enumerable.Range(1, UserProfile.TotalLevels), n => Assert.NotNull(Resources.Load("Xmls/Levels/Level-" + n)));

        LevelComplete screen = LevelEndTests.Win(play);

        Assert.Equal(200, UserProfile.LastUnlokedLevel);
        Assert.Null(UserProfile.instance.GetLevelData(201));
        Assert.Equal(200, PlayerPrefs.GetInt("gameComplete", 0));
        Transform buttons = screen.transform.Find("LevelComplete-Content/MainContent/Bottom-Panel");
        Assert.False(buttons.Find("btn-next").gameObject.activeSelf);
    }
}
