using System;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using Xunit;

// Level tournaments (5 or 10 levels against the clock): the server's event details start one, its
// start popup starts its levels, the tournament timer counts to its end and closes it.
public class TournamentTests
{
    // The game opened on the episode map (Start.Map), for a player past level 20.
    static void StartOnTheMap()
    {
        Start.Map();
        UserProfile.SetLastUnlokedLevel(25);
    }

    // The event details as the server's tournament table (gp_level_tournament) hands them over.
    static LevelTournamentDetails Event(string type, double hoursLeft, string rewards = "1_100,2_5")
    {
        DateTime now = IpAddressManager.Instance.GetCurrentServerTime();
        return new LevelTournamentDetails
        {
            Id = 7,
            EventType = type,
            StartDate = now.ToString(),
            EndDate = now.AddHours(hoursLeft).ToString(),
            Rewards = rewards,
        };
    }

    static T Spawn<T>(string name) where T : Component
    {
        return StackManager.Instance.SpawnUIScreen(name, true, 0f, false).GetComponent<T>();
    }

    [Fact]
    public void LevelTournamentStartsRunsItsLevelsAndClosesAtTheEnd()
    {
        StartOnTheMap();
        LevelTournamentManager manager = LevelTournamentManager.Instance;
        manager.StartLevelTournament(Event("Level_5", 3));

        Assert.True(manager.IsTournamentActivated);
        Assert.Contains(TournamentTypes.Level_5, TournamentManager.Instance.CurrentActiveTournaments);
        Assert.Equal(5, manager.CurrentTournamentDetails.totalLevels);
        Assert.InRange(LevelTournamentTimer.Instance.RemainingTime, 3 * 3600 - 5, 3 * 3600);

        // The start popup's OK starts the tournament's levels from the first.
        var popup = Spawn<LevelTournament_Status>("LevelTournament_5_Start");
        Assert.True(EngineLoop.RunUntil(() => InputController.canInput, 3f));
        popup.OnOkPressed(popup.transform);
        EngineLoop.Run(1f);
        Assert.True(TournamentManager.Instance.IsTournamentLevelRunning);
        Assert.Equal(1, UserProfile.Theme_LastUnlokedLevel);
        Assert.Equal("Level_5", UserProfile.instance.GetCurrentRunningSpecialTheme());
        Assert.Equal("EpisodeScreen", StackManager.Instance.PeekScreen().name);

        // The time runs out over the map: the closed notice opens, and closing it ends the tournament.
        LevelTournamentTimer.Instance.RemainingTime = 2;
        EngineLoop.Run(3f);
        GameObject closed = StackManager.Instance.PeekScreen();
        Assert.Equal("LevelTournament_Closed", closed.name);
        closed.GetComponent<LevelTournament_closed>().OnClosePressed(closed.transform);
        EngineLoop.Run(1f);
        Assert.False(manager.IsTournamentActivated);
        Assert.Equal(string.Empty, UserProfile.instance.GetCurrentRunningSpecialTheme());
        Assert.False(PlayerPrefs.HasKey("LevelTournamentDetails"));
    }

    // At the end of the time the timer closes the tournament (the close event) and then deals with
    // the screen on top: a tournament's start popup is closed; the map without a running
    // tournament level hides its tournament buttons and leaves the close flow to StackManager.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TimeEndClosesTheTournamentFromTheScreenOnTop(bool startPopupOpen)
    {
        StartOnTheMap();
        LevelTournamentManager.Instance.StartLevelTournament(Event("Level_10", 3));
        var closes = new List<TournamentTypes>();
        Action<TournamentTypes, bool> onEvent = (type, started) => { if (!started) closes.Add(type); };
        LevelTournamentManager.OnTournamentStartEvent += onEvent;
        try
        {
            if (startPopupOpen)
            {
                Spawn<LevelTournament_Status>("LevelTournament_10_Start");
                EngineLoop.Run(2f);
            }
            LevelTournamentTimer.Instance.RemainingTime = 2;
            EngineLoop.Run(3f);
        }
        finally
        {
            LevelTournamentManager.OnTournamentStartEvent -= onEvent;
        }

        Assert.Equal(new[] { TournamentTypes.Level_10 }, closes);
        Assert.Equal(0, LevelTournamentTimer.Instance.RemainingTime);
        Assert.Equal("EpisodeScreen", StackManager.Instance.PeekScreen().name);
        Assert.Equal(!startPopupOpen, StackManager.Instance.DoCheckTournamentCloseFlow);
        Assert.Equal(startPopupOpen, EpisodeScreenManager.instance.btn_10LevelTournament.gameObject.activeSelf);
    }

    // A level started (the boost screen's Play records it) and not completed loses its progress
    // when the tournament's levels start again, in a 5-level tournament only.
    [Theory]
    [InlineData("Level_5", 1)]
    [InlineData("Level_10", 2)]
    public void UnfinishedLevelLosesItsProgressInFiveLevelTournaments(string type, int progressAfter)
    {
        StartOnTheMap();
        LevelTournamentManager manager = LevelTournamentManager.Instance;
        manager.StartLevelTournament(Event(type, 3));
        manager.StartTournamentLevels();
        // Level 1 played and won, level 2 started: each start records the level (the boost's
        // Play) and its node in the tournament's level data (the level's retry count).
        foreach (int level in new[] { 1, 2 })
        {
            UserProfile.SetCurrentLevel(level);
            manager.SetLevelStatus(level, false);
            UserProfile.instance.UpdateRetryCount(level, true);
        }
        Assert.Equal(2, UserProfile.instance.GetThemeLastLevel(type));

        // The level is lost and the player comes back to the tournament.
        manager.StartTournamentLevels();
        Assert.Equal(progressAfter, manager.CurrentLevelProgress);
        Assert.Equal(progressAfter, UserProfile.Theme_LastUnlokedLevel);
    }

    // The results screen shows the prizes of the player's rank; they are granted only once the
    // server confirms the claim, which fails here (no network), so nothing is granted.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RankPrizesAreShownAndNotGrantedWithoutTheServer(bool online)
    {
        // The results screen opens over the map (Firebase, the profile... are started by then).
        StartOnTheMap();
        Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        int coins = UserProfile.CurrencyBalance;
        int hammers = UserProfile.instance.GetPowerCount(7);
        TournamentController.Instance.UserRank = 2;

        var screen = StackManager.Instance.SpawnUIScreen("Tournament_Winner", true, 0f, false).GetComponent<Tournament_winner>();
        // The error message shows once the claim has failed.
        Assert.True(WaitForRequest(() => UnityEngine.Object.FindObjectOfType<CommonPopup>() != null));

        Assert.Equal("3", screen.ObjectsContainer.Find("Reward-7/icon/text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("24h", screen.ObjectsContainer.Find("Reward-20/icon/text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(screen.Content.Find("img-banner/badge-2").gameObject.activeSelf);
        Assert.Equal(coins, UserProfile.CurrencyBalance);
        Assert.Equal(hammers, UserProfile.instance.GetPowerCount(7));
    }

    // Runs frames until done, for at most ten real seconds: a frame that checks a request (WWW)
    // waits for it, so the claim's reply comes within a few frames.
    static bool WaitForRequest(Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 10)
        {
            EngineLoop.Tick(0.1f);
            System.Threading.Thread.Sleep(5);
        }
        return done();
    }
}
