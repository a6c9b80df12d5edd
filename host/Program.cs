// The engine's part, in short: builds each scene the game loads as placeholder roots carrying the game's
// own classes that start it, runs the engine loop and prints the log.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    // The roots of each scene: LoadingScene is started by Loading and LoadingScreen; MainScene by the
    // main menu (named "MainMenu", the name the game looks for on the stack), the player's profile,
    // the "Cameras" object whose loader tells the menu when the data is loaded, and the level tables
    // that the map reads.
    public static void Build(string scene)
    {
        Console.WriteLine($"[host] scene {scene}");
        if (scene == "LoadingScene") EngineLoop.Placeholder(scene, typeof(Loading), typeof(LoadingScreen));
        if (scene == "MainScene")
        {
            MakePrefabs();
            EngineLoop.Placeholder("MainMenu", typeof(MainScene));
            EngineLoop.Placeholder("UserProfile", typeof(UserProfile));
            EngineLoop.Placeholder("Cameras", typeof(MainMenuDataLoadAsync));
            EngineLoop.Placeholder("LevelDifficultiesGetter", typeof(LevelDifficultiesGetter));
            EngineLoop.Placeholder("LevelSymbolGetter", typeof(LevelSymbolGetter));
            MainSceneObjects();
        }
        if (scene == "GameEditor") GameEditorScene();
        if (scene == "LevelComparer") LevelComparerScene();
    }
}

static class Program
{
    static int Main(string[] args)
    {
        EngineLoop.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "LoadingScene");
        EngineLoop.RunUntil(() => EngineLoop.QuitRequested, 10f);
        var top = LannoLin.Controllers.StackManager.Instance.PeekScreen();
        Console.WriteLine($"[host] after 10 s: scene {SceneManager.GetActiveScene().name}, top screen {(top != null ? top.name : "none")}");
        PlayerPrefs.Save();
        return 0;
    }
}
