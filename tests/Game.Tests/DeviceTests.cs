using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The device as the game's host gives it, an Android player: the Java plug-ins' answers on a first
// launch, the back key that sends the app to the background, the sign-in service with no account on
// this machine, and the machine's network, on which the address lookup classifies the player and the
// profile is synced with the server stand-in.
public class DeviceTests
{
    // What the program prints to the log while `run` runs.
    internal static string Logged(Action run)
    {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try { run(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    // A first launch on a new install, as `dotnet run --project host` does it: ten seconds later the
    // log holds no exception and the main menu is on top.
    [Fact]
    public void FirstLaunchLogsNoExceptionAndEndsOnTheMainMenu()
    {
        Start.NewInstall();
        MainScene menu = null;
        string log = Logged(() => { menu = Start.Launch(); EngineLoop.Run(10f); });

        Assert.DoesNotContain("Exception", log);
        Assert.Same(menu.gameObject, StackManager.Instance.PeekScreen());
    }

    // A first launch on a new install, on a machine whose locale is `lang` (LANG, and the culture the
    // program took from it), left to settle for a second.
    static void FirstLaunchOnLocale(string lang)
    {
        string machineLang = Environment.GetEnvironmentVariable("LANG");
        CultureInfo machine = CultureInfo.CurrentCulture;
        Environment.SetEnvironmentVariable("LANG", lang);
        CultureInfo.CurrentCulture = new CultureInfo(lang.Split('.')[0].Replace('_', '-'));
        try
        {
            Start.NewInstall();
            Start.Launch();
            EngineLoop.Run(1f);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", machineLang);
            CultureInfo.CurrentCulture = machine;
        }
    }

    // The first launch on a device whose region is Germany (its language English) asks the Android
    // plug-in for the country and suggests German.
    [Fact]
    public void FirstLaunchInGermanySuggestsGerman()
    {
        FirstLaunchOnLocale("en_DE.UTF-8");

        GameObject popup = StackManager.Instance.PeekScreen();
        Assert.Equal("DE", popup.GetComponent<languageSelectionForLaunch>().SuggestedLanguageCode);
        string german = LocaleManager.Instance.locales.Find(l => l.languageLocale == "DE").languageName;
        Assert.Equal(german, popup.transform.Find("MainContent/Buttons/btn-suggested/Text").GetComponent<Text>().text);
    }

    // The first launch on a device whose language is one of the game's switches to it, with no
    // suggestion: the main menu stays on top.
    [Fact]
    public void FirstLaunchInTheDevicesLanguageSwitchesToIt()
    {
        FirstLaunchOnLocale("de_DE.UTF-8");

        Assert.Equal("DE", LocaleManager.Instance.currentLocale.languageLocale);
        Assert.NotNull(StackManager.Instance.PeekScreen().GetComponent<MainScene>());
    }

    // Back on the main menu opens the quit dialog; its quit sends the app to the background, where
    // the game schedules its reminders with the notification plug-in (lives are full: the five day
    // reminders, 2 to 30 days away).
    [Fact]
    public void BackKeyThenQuitSendsTheAppToTheBackground()
    {
        string log = QuitFromTheMainMenu(Start.Game());

        Assert.Equal(5, Regex.Matches(log, @"LocalNotification: .* in \d+ s").Count);
        Assert.True(PlayerPrefs.HasKey("LastSessionTimeStamp_spotad"));
    }

    // With two lives missing, the first refill 100 s under way, the quit also schedules the lives
    // reminder for when they are full: the rest of that refill and one more interval (moved on to
    // 07:00 when it would come at night).
    [Fact]
    public void QuitWithLivesMissingRemindsWhenTheyAreFull()
    {
        Start.Game();
        PlayerPrefs.SetInt("StoredLivesCount", 3);
        PlayerPrefs.SetString("LastLifeRefillTime", DateTime.Now.AddSeconds(-100).ToBinary().ToString());
        string log = QuitFromTheMainMenu(Start.Relaunch());

        var delays = Regex.Matches(log, @"LocalNotification: .* in (\d+) s").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        double full = 2 * LifeController.Instance.lifeRefillTime.TotalSeconds - 100;
        Assert.Equal(6, delays.Count);
        Assert.InRange(delays.Min(), full - 20, full + 9 * 3600);
    }

    // Ten seconds on the main menu, then back, which opens the quit dialog, and its quit: what the
    // program logs.
    static string QuitFromTheMainMenu(MainScene menu)
    {
        EngineLoop.Run(10f);
        Input.SetKey(KeyCode.Escape);
        EngineLoop.Run(0.1f);
        Assert.True(menu.quitConfirmDialogue.activeSelf);
        return Logged(() =>
        {
            menu.quitConfirmDialogue.GetComponent<QuitConfirmPreload>().OnQuitButtonPressed(null);
            EngineLoop.Run(1.5f);
        });
    }

    // The Play Games buttons of the map's settings: achievements, for a player not signed in, asks
    // for a sign-in, as the sign-in button does; there is no account, so both come back not signed in.
    [Fact]
    public void PlayGamesButtonsOfTheSettingsComeBackNotSignedIn()
    {
        SettingsScreen settings = Start.Settings(Start.Map());

        string log = Logged(() =>
        {
            settings.OnAchievementClick(null);
            EngineLoop.Run(1f);
            settings.onGoogleLoginClick(settings.BtnGoogleLogin);
            EngineLoop.Run(1f);
        });

        Assert.DoesNotContain("Exception", log);
        Assert.False(GameServices.Instance.IsuserSignedIn());
        Assert.Equal(LocaleManager.Instance.GetTextFromID("txt_login"), settings.txt_GoogleLogin.text);
    }

    // A plain run on the machine's network: the address lookup classifies the player as live, who
    // is signed in to the live pool of the server stand-in and whose profile is saved there.
    [Fact]
    public void APlainRunSignsThePlayerInAndSavesTheProfileOnTheServer()
    {
        Start.Game();
        EngineLoop.Run(3f);

        Assert.Equal(IpAddressManager.GameUser.Live, IpAddressManager.Instance.gameUserType);
        Assert.StartsWith("us-west-2:", UserProfile.uniqueId);
        UsersProfileData saved = null;
        DataBaseManager.Instance.Context.LoadAsync<UsersProfileData>(UserProfile.uniqueId, r => saved = r.Result);
        Assert.Equal(UserProfile.LastUnlokedLevel, saved.LastUnlockedLevel);
    }
}
