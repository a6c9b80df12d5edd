using System;
using UnityEngine;
using Xunit;

// The player's progress: kept by UserProfile in its XML files (and lives in PlayerPrefs), and synced
// with the server stand-in (DynamoDB tables on disk) through DataBaseManager.
public class ProfileTests : IDisposable
{
    const string PlayerId = "us-east-1:profile-test";

    // The next test finds a new install and the default settings.
    public void Dispose()
    {
        Start.NewInstall();
        Constants.AWSSync = true;
        UserProfile.uniqueId = string.Empty;
    }

    // The profile as the main scene starts it, its loader and the start's sign-in settled.
    static UserProfile StartProfile()
    {
        Start.LevelScene();
        EngineLoop.Run(5f);
        return UserProfile.instance;
    }

    // A level won as LevelComplete records it: the profile keeps it and, with sync on, the server
    // gets the row.
    static void WinLevel(UserProfile profile, int levelNo, int stars, int score)
    {
        profile.CreatenodeWithDefaultValue(levelNo);
        LevelData level = profile.GetLevelData(levelNo);
        level.LevelStar = stars;
        level.LevelScore = score;
        profile.UpdateLevelData(level);
        DataBaseManager.Instance.UpdateUserLevelData(level);
    }

    [Fact]
    public void StarsScoreCoinsAndLivesAreReadBackAfterARestart()
    {
        Start.NewInstall();
        Constants.AWSSync = false;
        UserProfile profile = StartProfile();
        WinLevel(profile, 1, 3, 4200);
        profile.CreatenodeWithDefaultValue(2);
        UserProfile.AddCurrency(25, false, "Free");
        LifeController.Instance.Init();
        LifeController.Instance.ReduceLife();

        // The balance is forgotten in memory only, so the restarted profile has to read the file.
        UserProfile.ResetCurrency(0, false);
        Start.Relaunch();
        EngineLoop.Run(2f);
        profile = UserProfile.instance;
        LifeController.Instance.Init();

        Assert.Equal(3, profile.GetLevelData(1).LevelStar);
        Assert.Equal(4200, profile.GetLevelData(1).LevelScore);
        Assert.Equal(0, profile.GetLevelData(2).LevelScore);
        Assert.Equal(2, UserProfile.LastUnlokedLevel);
        Assert.Equal(25, UserProfile.CurrencyBalance);
        Assert.Equal(25, UserProfile.GetFreeGold());
        Assert.Equal(4, LifeController.Instance.livesCount);
    }

    // Device and server each have something the other lacks: the sync keeps the better score on
    // both sides and brings down the level the device never played.
    [Fact]
    public void SyncKeepsTheBetterScoreOnBothSides()
    {
        Start.NewInstall();
        PlayerPrefs.SetString("UserUniqueId", PlayerId);
        UserProfile profile = StartProfile();
        WinLevel(profile, 1, 1, 1000);
        WinLevel(profile, 2, 2, 2500);

        Start.NewInstall(keepServer: true);
        PlayerPrefs.SetString("UserUniqueId", PlayerId);
        // Offline, the reinstalled game's start does not sync; the fetch below, back online, does.
        Application.internetReachability = NetworkReachability.NotReachable;
        profile = StartProfile();
        Constants.AWSSync = false;
        WinLevel(profile, 1, 3, 5000);
        Constants.AWSSync = true;

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        DataBaseManager.Instance.GetUserProfileData(UserProfile.uniqueId);
        EngineLoop.Tick(0.1f);

        Assert.Equal(5000, profile.GetLevelData(1).LevelScore);
        Assert.Equal(3, profile.GetLevelData(1).LevelStar);
        Assert.Equal(2500, profile.GetLevelData(2).LevelScore);
        Assert.Equal(2, UserProfile.LastUnlokedLevel);
        int serverScore = 0;
        DataBaseManager.Instance.Context.LoadAsync<LevelData>(PlayerId, 1, result => serverScore = result.Result.LevelScore);
        EngineLoop.Tick(0.1f);
        Assert.Equal(5000, serverScore);
    }

    // A known player who reached level 3 reinstalls: the launch's sync sends the profile back
    // before the server's level rows are merged, and the server keeps the furthest level.
    [Fact]
    public void AReinstallsSyncKeepsTheFurthestLevelOnTheServer()
    {
        Start.NewInstall();
        PlayerPrefs.SetString("UserUniqueId", PlayerId);
        UserProfile profile = StartProfile();
        WinLevel(profile, 1, 3, 4000);
        WinLevel(profile, 2, 3, 4000);
        profile.CreatenodeWithDefaultValue(3);
        profile.LoadLevelData();
        DataBaseManager.Instance.UpdateUserProfileData(false);
        EngineLoop.Tick(0.1f);

        Start.NewInstall(keepServer: true);
        PlayerPrefs.SetString("UserUniqueId", PlayerId);
        StartProfile();

        int level = 0;
        DataBaseManager.Instance.Context.LoadAsync<UsersProfileData>(PlayerId, result => level = result.Result.LastUnlockedLevel);
        EngineLoop.Tick(0.1f);
        Assert.Equal(3, level);
    }
}
