// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the messages Unity sends (found by
// reflection at any access level), coroutines and Invoke. EngineLoop drives them frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type) => go.GetComponentsInChildren(type);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

        internal virtual void DestroyComponent()
        {
            // A Transform is kept here without a word; Unity also keeps it, but logs an error
            // saying the game object should be destroyed instead.
            if (this is Transform) return;
            go.components.Remove(this);
            destroyed = true;
        }
    }

    public partial class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go != null && go.inScene && go.activeInHierarchy)
                    mb.Call(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && go != null && go.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        internal bool Running => !destroyed && enabled && go != null && go.inScene && go.activeInHierarchy;

        // Awake the first time the object is active, then OnEnable if enabled.
        internal void Activate()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled && !destroyed && go.activeInHierarchy) Call("OnEnable");
        }

        internal void Deactivate()
        {
            if (awoken && enabled) Call("OnDisable");
            EngineLoop.coroutines.RemoveAll(c => c.owner == this && c.Stop());
        }

        internal void Destroyed()
        {
            if (awoken) Call("OnDestroy");
            EngineLoop.coroutines.RemoveAll(c => c.owner == this && c.Stop());
            EngineLoop.invokes.RemoveAll(i => i.owner == this);
            EngineLoop.behaviours.Remove(this);
        }

        internal override void DestroyComponent()
        {
            if (go.activeInHierarchy) Deactivate();
            Destroyed();
            base.DestroyComponent();
        }

        // ---- messages by reflection ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            var found = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition));
            return methods[(type, name)] = found.ToArray();
        }

        // Calls a message method with no arguments; an IEnumerator result runs as a coroutine (Start can be one).
        internal bool Call(string name)
        {
            var m = Methods(GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return false;
            Run(m, null);
            return true;
        }

        internal bool CallMessage(string name, object value)
        {
            var all = Methods(GetType(), name);
            var m = all.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null
                        ? !x.GetParameters()[0].ParameterType.IsValueType
                        : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    ?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return false;
            Run(m, m.GetParameters().Length == 1 ? new[] { value } : null);
            return true;
        }

        object Run(MethodInfo m, object[] args)
        {
            try
            {
                var r = m.Invoke(this, args);
                if (r is IEnumerator e) return StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                return null;
            }
        }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Methods(GetType(), methodName).FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1))
                    ?? Methods(GetType(), methodName).FirstOrDefault();
            if (m == null)
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            var args = m.GetParameters().Length == 1 ? new[] { value } : null;
            // A method that returns no enumerator has run, as in Unity, and starts no coroutine.
            return m.Invoke(this, args) is IEnumerator e ? StartCoroutine(e, methodName) : null;
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            EngineLoop.coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(string methodName) =>
            EngineLoop.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName && c.Stop());
        public void StopCoroutine(IEnumerator routine) =>
            EngineLoop.coroutines.RemoveAll(c => c.owner == this && c.root == routine && c.Stop());
        public void StopAllCoroutines() => EngineLoop.coroutines.RemoveAll(c => c.owner == this && c.Stop());

        // ---- Invoke ----
        public void Invoke(string methodName, float time) =>
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking(string methodName) => EngineLoop.invokes.Any(i => i.owner == this && i.method == methodName);
    }
}
