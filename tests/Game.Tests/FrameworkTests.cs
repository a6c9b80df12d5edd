using System;
using System.Globalization;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The parts every screen rests on: the screen stack and its back key (StackManager), the input gate
// (InputController), the texts in the player's language (LocaleManager, LocaleText_uGUI) and the
// lenient parsing of saved strings (ExtentionMenthods).
public class FrameworkTests : IDisposable
{
    public void Dispose()
    {
        InputController.canInput = true;
        InputController.isLoading = false;
    }

    static void PressBack()
    {
        Input.SetKey(KeyCode.Escape);
        EngineLoop.Run(1f);
    }

    // The back key is asked of the top screen first: with the map's settings panel open, the map
    // closes its panel and refuses to close; while a loading screen covers the game the key is not
    // taken at all.
    [Fact]
    public void BackKeyClosesOnlyWhatTheTopScreenLetsGo()
    {
        GameObject map = Start.Map();
        SettingsPanel settings = map.GetComponent<EpisodeScreen>().SettingsPanel.GetComponent<SettingsPanel>();
        settings.OnSettingsMainButtonPressed(true);
        EngineLoop.Run(1f);
        Assert.True(settings.isPanelOpen);

        PressBack();
        Assert.False(settings.isPanelOpen);
        Assert.Same(map, StackManager.Instance.PeekScreen());
        Assert.True(map.activeSelf);

        InputController.isLoading = true;
        PressBack();
        Assert.Same(map, StackManager.Instance.PeekScreen());
    }

    // A message (ShowMessage) opens over the screen below without hiding it, its texts come from the
    // locale IDs, and its close button locks input until the popup is gone, then lets it go.
    [Fact]
    public void MessagePopupClosesBackToTheScreenBelow()
    {
        EngineLoop.Reset();
        InputController.Instance.EnableInput();
        GameObject below = StackManager.Instance.SpawnUIScreen("EpisodeScreen", true);
        EngineLoop.Run(0.5f);

        StackManager.Instance.ShowMessage("title_fairyEscape", "msg_internet");
        EngineLoop.Run(1f);
        CommonPopup popup = StackManager.Instance.PeekScreen().GetComponent<CommonPopup>();
        Assert.Equal("Fairy Escape", popup.txtTitle.text);
        Assert.Equal("No internet connection. Please check your connection and try again.", popup.txtContent.text);
        Assert.True(below.activeSelf);

        popup.OnClosePressed(popup.btnClose.transform);
        EngineLoop.Run(0.3f);
        Assert.False(InputController.canInput);
        EngineLoop.Run(0.5f);
        Assert.True(InputController.canInput);
        Assert.Same(below, StackManager.Instance.PeekScreen());
        Assert.True(popup == null);
        Assert.True(below.activeSelf);
    }

    // Input blocked for a delay comes back when it ends; a new block started meanwhile replaces the
    // pending one, so input stays off until the later delay ends.
    [Fact]
    public void InputBlockLastsUntilTheLatestDelayEnds()
    {
        EngineLoop.Reset();
        InputController input = InputController.Instance;
        input.DisableInputForDelay(1f);
        EngineLoop.Run(0.5f);
        input.DisableInputForDelay(1f);
        EngineLoop.Run(0.7f);
        Assert.False(InputController.canInput);
        EngineLoop.Run(0.5f);
        Assert.True(InputController.canInput);
    }

    // A text set by ID (with its ### value) is written in the current locale and written again when
    // the player changes the language, which is kept for the next start; a text set plainly forgets
    // its ID; an ID the locale lacks gives no text.
    [Fact]
    public void LocaleTextsFollowTheChosenLanguage()
    {
        EngineLoop.Reset();
        LocaleManager locales = LocaleManager.Instance;
        Text levels = new GameObject("levels").AddComponent<Text>();
        levels.gameObject.AddComponent<LocaleText_uGUI>();
        Text plain = new GameObject("plain").AddComponent<Text>();
        plain.gameObject.AddComponent<LocaleText_uGUI>();
        EngineLoop.Tick(0.1f);

        levels.setFormattedTextWithID("txtEvent_LevelLeft", new TextFormation("###", "3"));
        plain.setTextWithID("ok");
        plain.setText("plain");
        Assert.Equal("3 levels left", levels.text);
        Assert.Equal("English", locales.GetCurrentLocale().languageName);

        Locale changed = null;
        Action<Locale> onChange = locale => changed = locale;
        LocaleManager.OnLocaleChangedEvent += onChange;
        try
        {
            levels.text = "stale";
            locales.ChangeLocale("German");
        }
        finally
        {
            LocaleManager.OnLocaleChangedEvent -= onChange;
        }

        Assert.Equal("DE", changed.languageLocale);
        Assert.Equal("3 levels left", levels.text);
        Assert.Equal("plain", plain.text);
        Assert.Null(locales.GetTextFromID("no_such_text"));

        UnityEngine.Object.Destroy(locales.gameObject);
        EngineLoop.Tick(0.1f);
        Assert.Equal("DE", LocaleManager.Instance.GetCurrentLocale().languageLocale);
    }

    // Saved strings are read the same in every culture (prices written "0.99"), and what holds no
    // number or date gives the caller's default.
    [Fact]
    public void SavedStringsParseInAnyCultureOrFallBack()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            DateTime day = new DateTime(2020, 3, 4, 5, 6, 7);
            Assert.Equal(0.99f, "0.99".TryParseFloat());
            Assert.Equal(1.5f, "x".TryParseFloat(1.5f));
            Assert.Equal(42, "42".TryParseInt());
            Assert.Equal(7, "4.2".TryParseInt(7));
            Assert.Equal(day, day.ToString().TryParseDateTime(DateTime.MinValue));
            Assert.Equal(DateTime.MinValue, "".TryParseDateTime(DateTime.MinValue));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    // A gesture handler that throws is logged once, as Unity logs an exception in an event handler,
    // and the frame and the next frames go on: the release after it is still raised.
    [Fact]
    public void ExceptionInAGestureHandlerIsLoggedAndTheLoopGoesOn()
    {
        EngineLoop.Reset();
        bool released = false;
        IT_Gesture.onMouse1DownE += pos => throw new InvalidOperationException("handler fault");
        IT_Gesture.onMouse1UpE += pos => released = true;
        var log = new System.IO.StringWriter();
        System.IO.TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Input.SetMouse(Vector3.zero, true);
            EngineLoop.Run(0.2f);
            Input.SetMouse(Vector3.zero, false);
            EngineLoop.Run(0.2f);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log.ToString(), "handler fault"));
        Assert.True(released);
    }
}
