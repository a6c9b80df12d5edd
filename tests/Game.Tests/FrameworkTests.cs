using System;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The parts every screen rests on: the screen stack and its back key (StackManager), the input gate
// (InputController) and the texts in the player's language (LocaleManager, LocaleText_uGUI).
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
        SettingsPanel settings = map.GetComponent<EpisodeScreen>().SettingsPanel.GetComponents<SettingsPanel>().Single();
        settings.OnSettingsMainButtonPressed();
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
        GameObject below = Start.Map();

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

    // The map's settings open the language list, an entry a language; a tap on German, then on
    // French, switches to that language, which is kept for the next start, and ticks its entry.
    [Fact]
    public void TheLanguageListSwitchesToTheTappedLanguage()
    {
        Start.Settings(Start.Map()).OnSelectLanguageButtonPressed();
        EngineLoop.Run(1.5f);
        SelectLanguage list = StackManager.Instance.PeekScreen().GetComponents<SelectLanguage>().Single();

        foreach (var (name, locale) in new[] { ("German", "DE"), ("French", "FR") })
        {
            Transform entry = list.languagePanel.Find(name);
            list.OnLanguageSelected(entry.GetComponents<Button>().Single());
            Assert.Equal(locale, LocaleManager.Instance.GetCurrentLocale().languageLocale);
            Assert.Equal(name, PlayerPrefs.GetString("CurrentLanguage"));
            Assert.True(entry.Find("Toggle").GetComponent<Toggle>().isOn);
        }
    }

    // A label set by ID (with its ### value), the boost screen's title, is written in the current
    // locale and written again when the player changes the language, which is kept for the next
    // start; a text set plainly forgets its ID; an ID the locale lacks gives no text.
    [Fact]
    public void LocaleTextsFollowTheChosenLanguage()
    {
        Start.MapAt(8);
        Text title = Start.LevelButton(8).GetComponent<BoostScreen>().levelTitle;
        LocaleManager locales = LocaleManager.Instance;
        Assert.Equal("Level 8", title.text);
        Assert.Equal("English", locales.GetCurrentLocale().languageName);

        Locale changed = null;
        Action<Locale> onChange = locale => changed = locale;
        LocaleManager.OnLocaleChangedEvent += onChange;
        try
        {
            title.text = "stale";
            locales.ChangeLocale("German");
        }
        finally
        {
            LocaleManager.OnLocaleChangedEvent -= onChange;
        }

        Assert.Equal("DE", changed.languageLocale);
        Assert.Equal("Level 8", title.text);
        Assert.Null(locales.GetTextFromID("no_such_text"));

        UnityEngine.Object.Destroy(locales.gameObject);
        EngineLoop.Tick(0.1f);
        Assert.Equal("DE", LocaleManager.Instance.GetCurrentLocale().languageLocale);
        title.setText("plain");
        LocaleManager.Instance.ChangeLocale("English");
        Assert.Equal("plain", title.text);
    }
}
