// Stand-in for UnityEngine.SceneManagement: the active scene's name; loading a scene destroys every object
// not kept with DontDestroyOnLoad and asks EngineLoop.SceneBuilder (the host or a test) to create the new
// scene's objects. LoadSceneAsync's progress grows over a few frames before the scene switches.
using System;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public partial struct Scene
    {
        public string name { get; internal set; }
    }

    public static partial class SceneManager
    {
        const float AsyncStep = 0.225f;   // progress per frame: 0.9 (Unity's "loaded") after 4 frames
        static Scene active;
        static string pending, asyncName;
        static AsyncOperation pendingOp;

        public static Scene GetActiveScene() => active;

        // As in Unity, the switch happens at the end of the current frame.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            pendingOp = null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = null;
            pendingOp = new AsyncOperation();
            asyncName = sceneName;
            return pendingOp;
        }

        internal static void AdvanceLoad()
        {
            if (pendingOp == null) return;
            pendingOp.progress = Math.Min(0.9f, pendingOp.progress + AsyncStep);
            if (pendingOp.progress >= 0.9f) pending = asyncName;
        }

        internal static void FinishLoad()
        {
            if (pending == null) return;
            string sceneName = pending;
            var op = pendingOp;
            pending = null;
            pendingOp = null;
            foreach (var go in EngineLoop.sceneObjects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                go.DestroyHierarchy();
            active = new Scene { name = sceneName };
            EngineLoop.SceneBuilder?.Invoke(sceneName);
            if (op != null) { op.progress = 1f; op.isDone = true; }
        }

        internal static void Reset()
        {
            active = default;
            pending = asyncName = null;
            pendingOp = null;
        }
    }
}
