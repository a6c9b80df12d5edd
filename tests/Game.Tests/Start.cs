using System.IO;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The ways the tests start the game, shared by the test classes: a new install, the program up to
// its main menu or the map, a level as the map starts it. The prefabs and scene objects come from the
// host (Scenes.Build).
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
        InputController.Instance.EnableInput();
        // The language check of a first start asks the Android plugin for the country, which is not
        // here; the player has started the game before (but has not played yet).
        PlayerPrefs.SetInt("systemLanguageOnLaunch", 1);
        EngineLoop.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("LoadingScene");
        Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<MainScene>() != null, 10f));
        MainScene menu = Object.FindObjectOfType<MainScene>();
        Assert.True(EngineLoop.RunUntil(() => menu.DataLoadDone, 10f));
        return menu;
    }

    // The program started, played on to the episode map (a later launch) and left to settle.
    // Returns the map screen.
    public static GameObject Map()
    {
        MainScene menu = Game();
        PlayerPrefs.SetInt("FirstLevelOnLaunch", 2);
        menu.btnPlay.onClick.Invoke();
        EngineLoop.Run(11f);
        GameObject map = StackManager.Instance.PeekScreen();
        Assert.Equal("EpisodeScreen", map.name);
        return map;
    }

    // Starts `level` the way EpisodeScreen does: the GamePlay screen is spawned, the four gameplay
    // components are added to its root panel and a life is spent; then the level intro runs until
    // the board takes input. With `reached` the start is on a new install whose player has
    // unlocked levels 1 to `reached`; without, the files on the device stay (the editor's saved
    // level).
    public static GamePlay Level(int level, int reached = 0)
    {
        if (reached > 0) NewInstall();
        else EngineLoop.Reset();
        LevelScene();
        EngineLoop.Run(1f);
        for (int n = 2; n <= reached; n++)
            UserProfile.instance.CreatenodeWithDefaultValue(n);
        UserProfile.instance.LoadLevelData();
        UserProfile.SetCurrentLevel(level);
        Singleton<StackManager>.Instance.SpawnUIScreen("GamePlay", true, 1.5f, true);
        GameObject panel = GamePlayUI.instance.GamePlayRootPanel;
        panel.AddComponent<GameProcess>();
        panel.AddComponent<GamePlay>();
        panel.AddComponent<LevelReader>();
        panel.AddComponent<MatchIndicator>();
        Singleton<LifeController>.Instance.Init();
        Singleton<LifeController>.Instance.ReduceLife(1);
        EngineLoop.RunUntil(() => InputController.canInput && !GamePlayUI.instance.isHelpOnScreen, 20f);
        return GamePlay.instance;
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
