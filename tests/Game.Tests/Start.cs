using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The ways the tests start the game, shared by the test classes: a new install, the program up to
// its main menu, a level as the map starts it, and the absent prefabs these need.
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

    // The program started, played on to the episode map (a later launch) and left to settle. The
    // map's absent prefab holds its manager beside EpisodeScreen (EpisodeScreenManager.instance,
    // which the map's settings panel and level buttons use; it reads its EpisodeScreen from its own
    // transform). Returns the map screen.
    public static GameObject Map()
    {
        MainScene menu = Game();
        PlayerPrefs.SetInt("FirstLevelOnLaunch", 2);
        AbsentPrefab(StackManager.Instance.UIScreensContainer, "EpisodeScreen", typeof(EpisodeScreen), typeof(EpisodeScreenManager));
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
        GamePlayPrefabs();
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

    // The objects of the scene a level is played in: the main camera, the profile and the particle
    // spawner.
    public static void LevelScene()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        EngineLoop.Placeholder("UserProfile", typeof(UserProfile));
        EngineLoop.Placeholder("ParticleSpawner", typeof(ParticleSpawner));
    }

    // The screens a level start spawns are absent prefabs: the GamePlay screen carries GamePlayUI
    // with the board's input and sounds, and the art lists they read by position (a chain line per
    // candy colour, the sugar crush stars, the butterflies that fly over a level after 15 s, a clip
    // per chain length up to 11); the level objective popup carries LevelObjective. The fairy that
    // ends the level carries its animation controller, and the screen's canvas renders through the
    // UI camera and holds the background (a canvas of its own) and the clouds that the level
    // complete slide moves; the level complete screen's stars wait hidden until they fly in.
    // Returns the GamePlay screen's prefab.
    public static GameObject GamePlayPrefabs()
    {
        GameObject screen = AbsentPrefab(Singleton<StackManager>.Instance.UIScreensContainer, "GamePlay", typeof(GamePlayUI), typeof(GamePlayInput), typeof(GamePlaySounds));
        GamePlayUI ui = screen.GetComponent<GamePlayUI>();
        Blanks(ui.DragSprite, 7);
        Blanks(ui.sugarCrushStars, 8);
        Blanks(ui.butterFlySprites, 3);
        Blanks(screen.GetComponent<GamePlaySounds>().CandyCountSounds, 11);
        // The characters are spawned by the level; the prefab holds none.
        ui.FairyCharacter = ui.RabbitCharacter = ui.Rabbit_Cat_Character = ui.CatCharacter = ui.BossCharacter = ui.ParrotCharacter = null;
        AbsentPrefab((PrefabContainer)Resources.Load("Scriptables/LevelObjectivePrefabContainer"), "Level-Objective-00", typeof(LevelObjective));
        ((GameObject)Resources.Load("Fairy")).AddComponent<FairyAnimationController>();
        Camera uiCamera = new GameObject("UICamera").AddComponent<Camera>();
        Singleton<GameUIController>.Instance.UICamera = uiCamera;
        Transform canvas = screen.transform.Find("Canvas");
        canvas.GetComponent<Canvas>().worldCamera = uiCamera;
        canvas.Find("Background").GetComponent<Canvas>();
        canvas.Find("cloudsContainer");
        LevelComplete complete = Resources.Load<GameObject>("Prefabs/LevelComplete").GetComponent<LevelComplete>();
        foreach (Transform star in new[] { complete.star1, complete.star2, complete.star3 })
            star.Find("star-active").gameObject.SetActive(false);
        return screen;
    }

    // Lists in the container, under the name the game spawns it by, the prefab the absent asset
    // would be: an unspawned placeholder (the stand-in's blank prefab, named after the first
    // component, else after `name`) carrying these components.
    public static GameObject AbsentPrefab(PrefabContainer container, string name, params Type[] components)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/" + (components.Length > 0 ? components[0].Name : name));
        prefab.name = name;
        foreach (var c in components.Skip(1)) prefab.AddComponent(c);
        container.prefabs.Add(prefab);
        return prefab;
    }

    // Fills an art list of an absent prefab with `count` blank assets.
    public static void Blanks<T>(List<T> list, int count) where T : Object
    {
        for (int i = 1; i <= count; i++) list.Add(Resources.Load<T>("Art/" + typeof(T).Name + i));
    }
}
