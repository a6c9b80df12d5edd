// NOT part of Unity's API. The stand-in's engine loop: what the Unity player does each frame, driven by
// the host or a test. Tick(seconds) advances Time and runs one frame: pending Start, FixedUpdate,
// Update, FrameUpdate listeners (tween engines, gesture sources), Invoke calls, coroutines, OnGUI,
// end-of-frame coroutines, due Destroys, then a pending scene load. Reset() clears everything for a
// new test.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static float fixedTime;

        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

        // Once a frame after Update, with Time.deltaTime.
        public static event Action<float> FrameUpdate;
        // At the start of Reset, for other stand-ins to clear their state.
        public static event Action Resetting;
        // Called with a scene's name when SceneManager loads it, after the old scene's objects are gone:
        // the host (or a test) creates that scene's objects here.
        public static Action<string> SceneBuilder;
        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        public static void Tick(float seconds)
        {
            Time.Advance(seconds);
            SceneManager.AdvanceLoad();
            RunStarts();

            float dt = Time.deltaTime;
            for (fixedTime += dt; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var mb in behaviours.ToList()) if (mb.Running && mb.started) mb.Call("FixedUpdate");
            }
            Time.deltaTime = dt;

            // Those running as Update begins: one enabled by another's Update waits for the next frame.
            foreach (var mb in behaviours.Where(b => b.Running && b.started).ToList()) if (mb.Running) mb.Call("Update");
            // Each listener on its own: an exception thrown into it (a gesture, tween or callback of
            // src/) is logged and the frame goes on, as Unity does for a script callback.
            foreach (Action<float> listener in FrameUpdate?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try { listener(dt); }
                catch (Exception ex) { Debug.LogException(ex); }
            }

            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (Time.time < inv.at) continue;
                if (inv.rate > 0) inv.at += inv.rate; else invokes.Remove(inv);
                if (!inv.owner.Call(inv.method))
                    Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called.");
            }

            RunCoroutines(false);
            Broadcast("OnGUI");
            RunCoroutines(true);

            foreach (var d in pendingDestroy.ToList())
                if (d.at <= Time.time) { pendingDestroy.Remove(d); Object.DestroyNow(d.obj); }

            SceneManager.FinishLoad();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in behaviours.ToList())
                    if (mb.Running && !mb.started) { mb.started = true; any = true; mb.Call("Start"); }
            }
        }

        // As Unity's queue of delayed calls, the coroutines resume in the order their waits fall due,
        // not the order they were started.
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.OrderBy(c => c.resumeAt).ThenBy(c => c.yieldOrder).ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
                if (c.Ready(endOfFrame)) c.Advance();
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void Run(float seconds, float step = 1 / 30f)
        {
            for (float t = 0; t < seconds - 1e-6f && !QuitRequested; t += step) Tick(step);
        }

        // Runs frames until the condition holds (true) or maxSeconds pass (false).
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float step = 1 / 30f)
        {
            for (float t = 0; t < maxSeconds; t += step)
            {
                if (condition()) return true;
                Tick(step);
            }
            return condition();
        }

        // Sends a message (OnGUI, OnApplicationPause(bool), OnApplicationFocus(bool), OnApplicationQuit)
        // to every active behaviour, as the player does when the host asks.
        public static void Broadcast(string message, object value = null)
        {
            foreach (var mb in behaviours.ToList())
                if (mb.Running) mb.CallMessage(message, value);
        }

        // Makes a scene root standing for absent scene content (the README's placeholder rule): a
        // placeholder carrying the given components, their null serialized references filled with blank
        // objects; then Awake/OnEnable run.
        public static GameObject Placeholder(string name, params Type[] components)
        {
            var go = Placeholders.Make(name);
            foreach (var t in components) go.AddComponent(t);
            go.EnterScene();
            return go;
        }

        // An object of an absent prefab whose content the host has made (the children its code looks
        // up, made before this): Find and GetComponent answer on it as on an object the code made,
        // null for what it lacks; its children stay placeholders.
        public static void Made(GameObject go) => go.placeholder = false;

        public static void Reset()
        {
            // Live objects go as when their scene is unloaded (OnDisable, OnDestroy), so none of them
            // stays subscribed to a static event into the next test.
            foreach (var root in sceneObjects.Where(g => g.transform.parent == null).ToList())
                Object.DestroyNow(root);
            Resetting?.Invoke();
            foreach (var go in sceneObjects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            sceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            fixedTime = 0;
            SceneBuilder = null;
            QuitRequested = false;
            Time.Reset();
            PlayerPrefs.Clear();
            Resources.cache.Clear();
            SceneManager.Reset();
        }
    }

    // Blank objects standing for absent prefab and scene content (the README's placeholder rule).
    static class Placeholders
    {
        const int MaxDepth = 3;

        // A GameObject (RectTransform, so UI code finds one) marked as placeholder, not yet in the scene.
        internal static GameObject Make(string name, int depth = 0) =>
            new GameObject(name, true, true) { placeholder = true, fillDepth = depth };

        internal static Transform MakeChild(Transform parent, string name)
        {
            var go = Make(name, parent.gameObject.fillDepth);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        // Null serialized fields of a component added to a placeholder get what the absent prefab would
        // have held: a blank child carrying a component (or GameObject) of the field's type, empty
        // arrays, lists and strings.
        internal static void FillFields(Component c)
        {
            var owner = c.gameObject;
            for (var t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                              | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (owner.fillDepth < MaxDepth && (ft == typeof(GameObject) || GameObject.CanAdd(ft)))
                    {
                        var child = Make(f.Name, owner.fillDepth + 1);
                        object value = ft == typeof(GameObject) ? child : (object)child.AddComponent(ft);
                        f.SetValue(c, value);
                        child.transform.SetParent(owner.transform, false);
                    }
                    // Assets (clips, sprites, materials, scriptable objects) and curves: a blank one, whose
                    // serialized lists and strings are empty, never null, as Unity loads them.
                    else if ((typeof(Object).IsAssignableFrom(ft) && !typeof(Component).IsAssignableFrom(ft) || ft == typeof(AnimationCurve))
                             && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object asset = Activator.CreateInstance(ft);
                        foreach (var af in ft.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                            if (af.GetValue(asset) == null && (af.FieldType == typeof(string) || af.FieldType.IsArray
                                    || af.FieldType.IsGenericType && af.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                                af.SetValue(asset, af.FieldType == typeof(string) ? "" : af.FieldType.IsArray
                                    ? Array.CreateInstance(af.FieldType.GetElementType(), 0) : Activator.CreateInstance(af.FieldType));
                        f.SetValue(c, asset);
                    }
                }
        }
    }
}
