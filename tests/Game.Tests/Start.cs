using System.IO;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The ways the tests start the game, shared by the test classes: a new install, the program up to
// its main menu or the map, a level as the map starts it, and where a touch lands on the screen. The
// prefabs and scene objects come from the host (Scenes.Build).
static class Start
{
    // Nothing of the player on the device: the saved files and prefs are gone. With keepServer the
    // server's tables (the DynamoDB stand-in's folder) stay, as after a reinstall.
    public static void NewInstall(bool keepServer = false)
    {
        EngineLoop.Reset();
        foreach (string file in Directory.GetFiles(Application.persistentDataPath))
            File.Delete(file);
        string server = Path.Combine(Application.persistentDataPath, "DynamoDB");
        if (!keepServer && Directory.Exists(server))
            Directory.Delete(server, true);
    }

    // Starts the program on a new install as the host does, from the loading scene, and waits for
    // the main menu to have loaded its data.
    public static MainScene Game()
    {
        NewInstall();
        // The language check of a first start switches to the machine's language or suggests the
        // language of its region (the Android plugin answers it); as if the player had started the
        // game before (but has not played yet), the tests do not depend on the machine's locale.
        PlayerPrefs.SetInt("systemLanguageOnLaunch", 1);
        return Launch();
    }

    // Starts the program as the host does, on what the device holds (what the test has left in the
    // prefs stands for earlier launches), and waits for the main menu to have loaded its data.
    public static MainScene Launch()
    {
        InputController.Instance.EnableInput();
        EngineLoop.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("LoadingScene");
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<MainScene>() != null, 10f));
        MainScene menu = Object.FindObjectOfType<MainScene>();
        Assert.True(EngineLoop.RunUntil(() => menu.DataLoadDone, 10f));
        return menu;
    }

    // The program closes as the host ends it (saving the prefs) and is launched again: the files and
    // prefs on the device stay (EngineLoop.Reset, which clears the engine, forgets the prefs, so they
    // are put back), and the game's current level starts over as in a new process.
    public static MainScene Relaunch()
    {
        PlayerPrefs.Save();
        string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        string prefs = File.ReadAllText(file);
        EngineLoop.Reset();
        File.WriteAllText(file, prefs);
        UserProfile.SetCurrentLevel(0);
        return Launch();
    }

    // The program started, played on to the episode map (a later launch) and left to settle.
    // Returns the map screen.
    public static GameObject Map()
    {
        MainScene menu = Game();
        PlayerPrefs.SetInt("FirstLevelOnLaunch", 2);
        GameObject map = Play(menu);
        Assert.Equal("EpisodeScreen", map.name);
        return map;
    }

    // Play on the main menu of a launch after the first play: the map opens and is left to settle.
    // Returns the screen on top.
    public static GameObject Play(MainScene menu)
    {
        menu.btnPlay.onClick.Invoke();
        EngineLoop.Run(11f);
        return StackManager.Instance.PeekScreen();
    }

    // Starts `level` as the player does: on a new install whose player has unlocked the levels up
    // to `reached` (at least `level`, in the same episode), the map opens on that episode and the
    // level's button there is tapped, then the boost screen's play where the level has one; the
    // level intro runs until the board takes input (with `help`, until the level's tutorial does).
    // With `keep`, that file of the device (the level editor's saved level) stays through the
    // install.
    public static GamePlay Level(int level, int reached = 0, bool help = false, string keep = null)
    {
        MapAt(System.Math.Max(level, reached), keep);
        GamePlay play = PlayButton(LevelButton(level), help);
        Assert.Equal(level, UserProfile.CurrentLevel);
        return play;
    }

    // The program started on a new install whose player has unlocked the levels up to `reached`,
    // played on to the map (a later launch), which opens on that level's episode, until it takes
    // input. With `keep`, that file of the device is written back after the install.
    public static void MapAt(int reached, string keep = null)
    {
        string saved = keep == null ? null : File.ReadAllText(keep);
        MainScene menu = Game();
        if (saved != null) File.WriteAllText(keep, saved);
        for (int n = 2; n <= reached; n++)
            UserProfile.instance.CreatenodeWithDefaultValue(n);
        UserProfile.instance.LoadLevelData();
        UserProfile.SetCurrentLevel(0);
        PlayerPrefs.SetInt("FirstLevelOnLaunch", 2);
        menu.btnPlay.onClick.Invoke();
        Assert.True(EngineLoop.RunUntil(() => StackManager.Instance.PeekScreen().name == "EpisodeScreen" && InputController.canInput, 20f));
    }

    // The day's fairy level, `level` (the day's pick that the device keeps), offered by the daily
    // reward button of the map of a player who has reached `reached`; its start plays it in cage
    // mode, whose fairy help is closed with its OK once the board takes input.
    public static GamePlay FairyLevel(int level, int reached)
    {
        MapAt(reached);
        PlayerPrefs.SetString("CageModeSelectedDate", IpAddressManager.Instance.GetCurrentServerTime().ToString("yyyy-MM-dd"));
        PlayerPrefs.SetInt("CageModeSelectedLevel", level);
        EpisodeScreen.instance.OnDailyRewardButtonTap();
        Assert.True(EngineLoop.RunUntil(() => StackManager.Instance.PeekScreen().name == "DailyRewardIntro" && InputController.canInput, 5f));
        Transform intro = StackManager.Instance.PeekScreen().transform;
        intro.GetComponent<DailyRewardIntro>().StartButtonPressed(intro);
        Assert.True(EngineLoop.RunUntil(() => GameObject.Find("HelpMatchFairyMode") != null && InputController.canInput, 30f));
        EngineLoop.Run(1f);
        FlowTests.Tap(GameProcess.instance.boardCam, GameObject.Find("btnPurple(Clone)").transform.position);
        Assert.True(EngineLoop.RunUntil(() => !GamePlayUI.instance.isHelpOnScreen && InputController.canInput, 5f));
        return GamePlay.instance;
    }

    // The settings button of the open map's side panel tapped: the settings open inside the panel.
    // The panel and the screen are the program's own (GetComponent on a placeholder would add one).
    public static SettingsScreen Settings(GameObject map)
    {
        map.transform.Find("right-side-panel-main").GetComponents<RightSide_Panel>().Single().SetPanelActive("settings");
        EngineLoop.Run(1f);
        return StackManager.Instance.PeekScreen().GetComponents<SettingsScreen>().Single();
    }

    // The button of `level` tapped on the open map (levels of its episode): the screen on top
    // after, the level's boost screen (GamePlay up to level 6).
    // The top screen is told by its name: GetComponent on a placeholder screen would add one.
    public static Transform LevelButton(int level)
    {
        EpisodeScreen.instance.OnLevelButtonPressed(EpisodeScreenManager.instance._container_episodeLevel.Find("Level-" + ((level - 1) % 40 + 1)));
        EngineLoop.Run(2f);
        return StackManager.Instance.PeekScreen().transform;
    }

    // The boost screen's own play button, where `top` is one, then the level intro until the board
    // takes input (with `help`, until the level's tutorial does).
    public static GamePlay PlayButton(Transform top, bool help = false)
    {
        if (top.name == "BoostScreen")
            top.GetComponent<BoostScreen>().OnPlayButtonPressed(top.Find("MainContent/Bottom-Panel/btn-play").GetComponent<UnityEngine.UI.Button>());
        Assert.True(EngineLoop.RunUntil(() => GamePlay.instance != null && InputController.canInput && GamePlayUI.instance.isHelpOnScreen == help, 20f));
        return GamePlay.instance;
    }

    // Where a point of the world is on the screen of `cam` (the main camera unless given;
    // orthographic), for a touch there.
    public static Vector3 ScreenPoint(Vector3 world, Camera cam = null)
    {
        if (cam == null) cam = Camera.main;
        Vector3 p = world - cam.transform.position;
        float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
        return new Vector3((p.x / w + 1) / 2 * Screen.width, (p.y / h + 1) / 2 * Screen.height, 0);
    }

    // The scene a level is played in, MainScene as the host builds it, entered without the loading
    // scene (the player has started the game before), with input out of loading as that scene
    // leaves it (a test that ends during a sync leaves the flag raised).
    public static void LevelScene()
    {
        InputController.isLoading = false;
        PlayerPrefs.SetInt("systemLanguageOnLaunch", 1);
        EngineLoop.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("MainScene");
        EngineLoop.Tick(1 / 30f);
    }
}
