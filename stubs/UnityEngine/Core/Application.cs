// Stand-in for UnityEngine.Application: an Android player, the game's host, with its data folder beside
// the program, speaking the machine's language.
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    // Unity's values of the languages the game tells apart.
    public enum SystemLanguage
    {
        Czech = 7, Danish = 8, Dutch = 9, English = 10, Finnish = 13, French = 14, German = 15, Greek = 16,
        Hungarian = 18, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Norwegian = 26, Polish = 27,
        Portuguese = 28, Romanian = 29, Russian = 30, Slovak = 32, Spanish = 34, Swedish = 35, Turkish = 37,
        Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public static partial class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var path = Path.Combine(System.AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static RuntimePlatform platform => RuntimePlatform.Android;
        // Unity's default bundle identifier for a project.
        public static string identifier => "com.DefaultCompany.Game";
        // The machine's language, as a phone answers its own: the language of its locale (LANG, e.g.
        // de_DE.UTF-8 is German; Chinese by its region, zh_TW and zh_HK traditional); English when LANG
        // is unset, C or POSIX, or its language is not one that the game tells apart.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string[] locale = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.', '@')[0].Split('_');
                if (locale[0] == "zh")
                    return locale.Length > 1 && (locale[1] == "TW" || locale[1] == "HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                try
                {
                    // The language's English name, its first word ("Norwegian Bokmål" is Norwegian).
                    string name = CultureInfo.GetCultureInfo(locale[0]).EnglishName.Split(' ')[0];
                    if (locale[0].Length >= 2 && Enum.IsDefined(typeof(SystemLanguage), name))
                        return Enum.Parse<SystemLanguage>(name);
                }
                catch (CultureNotFoundException) { }
                return SystemLanguage.English;
            }
        }
        public static int targetFrameRate { get; set; } = -1;
        // The machine's network state, as Unity reports it (a network, not a server that answers):
        // reachable when an interface other than loopback is up. NOT Unity's API: a test may set it
        // (Unity's is read-only) to run the code's offline branches; EngineLoop.Reset puts it back.
        public static NetworkReachability internetReachability
        {
            get => reachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            set => reachability = value;
        }
        static NetworkReachability? reachability;
        static Application() { EngineLoop.Resetting += () => reachability = null; }

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        // Ends the run: OnApplicationQuit goes to every behaviour, PlayerPrefs are saved, EngineLoop stops.
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            if (EngineLoop.QuitRequested) return;
            EngineLoop.QuitRequested = true;
            EngineLoop.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }
}
