using System;
using UnityEngine;
using Xunit;

// The rules of the player's stock: lives (LifeController: offline refill, the cap, infinite lives,
// spending), coins and gems (UserProfile: a spend beyond the balance is refused), powers, and play
// sessions (SessionManager), each kept across a restart in the profile's XML files or PlayerPrefs.
public class ProfileRulesTests : IDisposable
{
    public ProfileRulesTests()
    {
        Start.NewInstall();
        Constants.AWSSync = false;
    }

    public void Dispose()
    {
        Start.NewInstall();
        Constants.AWSSync = true;
    }

    // The profile as the main scene starts it, its loader and the start's sign-in settled.
    static UserProfile StartProfile()
    {
        Start.LevelScene();
        EngineLoop.Run(5f);
        return UserProfile.instance;
    }

    // The game closed and started again: its objects go, PlayerPrefs and the files stay.
    static UserProfile Restart()
    {
        Start.Relaunch();
        EngineLoop.Run(2f);
        return UserProfile.instance;
    }

    static LifeController StartLives()
    {
        LifeController lives = LifeController.Instance;
        lives.Init();
        return lives;
    }

    static void AssertAbout(DateTime expected, DateTime actual)
    {
        Assert.InRange(actual, expected.AddSeconds(-5), expected.AddSeconds(5));
    }

    // Lives come back for the time the game was closed, one per refill interval: the part of an
    // interval already waited counts towards the next life, also after the next return from the
    // background, and no more than the maximum is given.
    [Theory]
    [InlineData(4000, 4)]
    [InlineData(20000, 5)]
    public void LivesRefillWhileTheGameIsClosed(int secondsAway, int livesAfter)
    {
        PlayerPrefs.SetInt("StoredLivesCount", 2);
        PlayerPrefs.SetString("LastLifeRefillTime", DateTime.Now.AddSeconds(-secondsAway).ToBinary().ToString());

        LifeController lives = StartLives();

        Assert.Equal(livesAfter, lives.livesCount);
        if (livesAfter < lives.maxLivesCount)
        {
            double interval = lives.lifeRefillTime.TotalSeconds;
            AssertAbout(DateTime.Now.AddSeconds(interval - secondsAway % interval), lives.refillTimer);
            // Back from the background, the next life is due when it was.
            EngineLoop.Run(3f);
            EngineLoop.Broadcast("OnApplicationPause", true);
            EngineLoop.Broadcast("OnApplicationPause", false);
            EngineLoop.Run(1f);
            AssertAbout(DateTime.Now.AddSeconds(interval - secondsAway % interval), lives.refillTimer);
        }
        else
        {
            EngineLoop.Run(1.5f);
            Assert.Equal(livesAfter, lives.livesCount);
        }
    }

    // A level that needs more lives than are left cannot be started: nothing is spent, and the
    // count never goes below zero.
    [Fact]
    public void ASpendBeyondTheLivesLeftIsRefused()
    {
        PlayerPrefs.SetInt("StoredLivesCount", 1);
        LifeController lives = StartLives();

        lives.ReduceLife(2);
        Assert.Equal(1, lives.livesCount);
        lives.ReduceLife();
        lives.ReduceLife();
        Assert.Equal(0, lives.livesCount);
        Assert.Equal(0, PlayerPrefs.GetInt("StoredLivesCount", -1));
    }

    // Infinite lives fill the lives and spend none while they last; a second grant adds to the time
    // left; the window survives a restart, and when it ends lives are spent again.
    [Fact]
    public void InfiniteLivesSpendNothingUntilTheyEnd()
    {
        LifeController lives = StartLives();
        lives.ReduceLife(2);

        lives.StartInfiniteTimer(3600);
        Assert.Equal(5, lives.livesCount);
        lives.ReduceLife();
        Assert.Equal(5, lives.livesCount);
        lives.StartInfiniteTimer(300);
        AssertAbout(DateTime.Now.AddSeconds(3900), lives.refillTimer);

        UnityEngine.Object.Destroy(lives.gameObject);
        EngineLoop.Tick(0.1f);
        lives = StartLives();
        Assert.True(lives.isInfiniteTimer);
        AssertAbout(DateTime.Now.AddSeconds(3900), lives.refillTimer);
        lives.ReduceLife();
        Assert.Equal(5, lives.livesCount);

        lives.refillTimer = DateTime.Now;
        EngineLoop.Run(1.5f);
        Assert.False(lives.isInfiniteTimer);
        lives.ReduceLife();
        Assert.Equal(4, lives.livesCount);
    }

    // Coins and gems: a spend beyond the balance is refused and changes nothing; a spend within it
    // lowers the balance and is counted as spent (overall, on the level played, in the session),
    // and the balances are read back after a restart.
    [Fact]
    public void SpendingMoreThanTheBalanceIsRefused()
    {
        UserProfile profile = StartProfile();
        SessionManager session = SessionManager.Instance;
        EngineLoop.Tick(0.1f);
        UserProfile.SetCurrentLevel(1);
        profile.CreatenodeWithDefaultValue(1);
        UserProfile.AddCurrency(25, false, "Free");
        UserProfile.AddGems(5, false, "Free");

        Assert.False(UserProfile.DeductCurrency(30, false));
        Assert.False(UserProfile.DeductGems(6, false));
        Assert.Equal(25, UserProfile.CurrencyBalance);
        Assert.Equal(5, UserProfile.GemsBalance);
        Assert.Equal(0, UserProfile.GetSpentGold());
        Assert.Equal(0, UserProfile.GetSpentGems());

        Assert.True(UserProfile.DeductCurrency(10, false));
        Assert.True(UserProfile.DeductGems(5, false));
        Assert.Equal(10, UserProfile.GetSpentGold());
        Assert.Equal(5, UserProfile.GetSpentGems());
        Assert.Equal(10, profile.GetLevelData(1).TotalSpentCoin);
        Assert.Equal(5, profile.GetLevelData(1).TotalSpentGems);
        Assert.Equal(10, profile.GetSessionData(session.SessionCount).TotalSpentCoins);
        Assert.Equal(5, profile.GetSessionData(session.SessionCount).TotalSpentGems);

        UserProfile.ResetCurrency(0, false);
        UserProfile.ResetGems(0, false);
        profile = Restart();
        Assert.Equal(15, UserProfile.CurrencyBalance);
        Assert.Equal(0, UserProfile.GemsBalance);
        Assert.Equal(10, profile.GetLevelData(1).TotalSpentCoin);
    }

    // A power's stock is kept across a restart and a use of it is counted; a power the game does not
    // know is not stocked.
    [Fact]
    public void PowerStockIsKeptAndItsUseCounted()
    {
        UserProfile profile = StartProfile();
        profile.SetPowerCount(1, 3);
        profile.SetPowerCount(1, 2, true);
        profile.SetPowerCount(5, 4);

        profile = Restart();
        Assert.Equal(2, profile.GetPowerCount(1));
        Assert.Equal(0, profile.GetPowerCount(2));
        Assert.Equal(0, profile.GetPowerCount(5));
        Assert.Equal(1, PlayerPrefs.GetInt("TotalPower1Used", 0));
    }

    // A session starts with the game and again on each return from the background: the count goes
    // up, each session gets its record (its length written when it goes to the background, the gap
    // since the last one when the next starts), and the records are read back after a restart.
    [Fact]
    public void EachReturnFromTheBackgroundStartsASession()
    {
        const string Format = "yyyy-MM-dd HH':'mm':'ss";
        UserProfile profile = StartProfile();
        int counted = 0;
        Action<int> onCount = count => counted = count;
        SessionManager.OnSessionCountUpdate += onCount;
        try
        {
            SessionManager sessions = SessionManager.Instance;
            EngineLoop.Tick(0.1f);
            Assert.Equal(1, sessions.SessionCount);
            DateTime now = IpAddressManager.Instance.GetCurrentServerTime();
            profile.GetSessionData(1).StartTime = now.AddSeconds(-90).ToString(Format);

            EngineLoop.Broadcast("OnApplicationPause", true);
            Assert.Equal(1, sessions.SessionCount);
            Assert.Equal("00:01:30", profile.GetSessionData(1).SessionDuration);
            PlayerPrefs.SetString("LastSessionEndTime", now.AddSeconds(-3723).ToString(Format));
            EngineLoop.Broadcast("OnApplicationPause", false);
            Assert.Equal(2, sessions.SessionCount);
            Assert.Equal(2, counted);
        }
        finally
        {
            SessionManager.OnSessionCountUpdate -= onCount;
        }

        profile = Restart();
        Assert.Equal(new[] { 1, 2 }, UserProfile.SessionDetails.ConvertAll(s => s.SessionId));
        Assert.Equal("00:01:30", UserProfile.SessionDetails[0].SessionDuration);
        Assert.Equal("01:02:03", UserProfile.SessionDetails[1].InterSessionTime);
        Assert.Equal(2, PlayerPrefs.GetInt("MaxSessionCount", 0));
    }
}
