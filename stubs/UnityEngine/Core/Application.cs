// Stand-in for UnityEngine.Application: a Linux player with its data folder beside the program.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }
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
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        // Unity's default bundle identifier for a project.
        public static string identifier => "com.DefaultCompany.Game";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        // There is no network here. NOT Unity's API: a test may set it (Unity's is read-only) to run the
        // code's online branches; EngineLoop.Reset puts it back.
        public static NetworkReachability internetReachability { get; set; }
        static Application() { EngineLoop.Resetting += () => internetReachability = NetworkReachability.NotReachable; }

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
