// The engine's part, in short: builds each scene the game loads as a placeholder root carrying the game's
// own classes that start it (looked up by name in Assembly-CSharp), runs the engine loop and prints the log.
// Stops cleanly when the game loads a scene whose classes are not built yet.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main()
    {
        var game = Assembly.Load("Assembly-CSharp");
        string notBuilt = null;
        EngineLoop.SceneBuilder = scene =>
        {
            // LoadingScene is started by Loading and LoadingScreen; another scene by the class of its name.
            var names = scene == "LoadingScene" ? new[] { "Loading", "LoadingScreen" } : new[] { scene };
            var types = names.Select(n => game.GetType(n)).Where(t => t != null).ToArray();
            foreach (var n in names.Where(n => game.GetType(n) == null))
                Console.WriteLine($"[host] {scene}: class {n} is not built yet");
            if (types.Length == 0) { notBuilt = scene; return; }
            Console.WriteLine($"[host] {scene}: {string.Join(", ", types.Select(t => t.Name))}");
            EngineLoop.Placeholder(scene, types);
        };

        SceneManager.LoadScene("LoadingScene");
        for (float t = 0; t < 5 && notBuilt == null && !EngineLoop.QuitRequested; t += 1 / 30f)
            EngineLoop.Tick(1 / 30f);
        if (notBuilt != null) Console.WriteLine($"[host] stopping: {notBuilt} has none of its classes built yet");
        PlayerPrefs.Save();
        return 0;
    }
}
