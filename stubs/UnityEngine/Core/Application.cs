// Stand-in for UnityEngine.Application: an Android player, the game's host, with its data folder beside
// the program.
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10 }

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
        public static SystemLanguage systemLanguage => SystemLanguage.English;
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
