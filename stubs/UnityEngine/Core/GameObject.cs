// Stand-in for UnityEngine.GameObject: name, tag, layer, activation (OnEnable/OnDisable), components,
// Find, SendMessage. Also the placeholders of the README's placeholder rule: a GameObject standing for
// absent prefab or scene content (placeholder == true) makes a missing child on Find and adds a missing
// component on GetComponent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfRaw = true;
        [NonSerialized] internal bool inScene;        // false for prefab assets and objects being built
        [NonSerialized] internal bool placeholder;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal int fillDepth;       // how deep in blank objects made for null fields

        /// <summary>
        /// Any string is kept as the tag here; Unity throws when the tag set is not one the project
        /// defines.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any value is kept as the layer here; Unity logs an error and keeps the old layer when
        /// the value is outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)), true)
        {
            foreach (var t in components) AddComponent(t);
            EnterScene();
        }

        // detached: not in the scene yet (a prefab asset, or a hierarchy being built); EnterScene adds it.
        internal GameObject(string name, bool rect, bool detached)
        {
            this.name = name;
            var tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            components.Add(tr);
            if (!detached) EnterScene();
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];

        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfRaw) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here; in Unity the call on a destroyed object
            // throws MissingReferenceException.
            if (activeSelfRaw == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfRaw = value;
            if (!inScene || was == activeInHierarchy) return;
            foreach (var go in Hierarchy(true).ToList())
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (value) mb.Activate(); else mb.Deactivate();
        }

        // This object and its descendants, parents first; onlySelfActive skips inactive subtrees below this one.
        internal IEnumerable<GameObject> Hierarchy(bool onlySelfActive)
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                if (!onlySelfActive || child.gameObject.activeSelfRaw)
                    foreach (var g in child.gameObject.Hierarchy(onlySelfActive)) yield return g;
        }

        // Puts a built hierarchy into the scene and wakes its behaviours (Awake, OnEnable), as a scene
        // load or Instantiate does.
        internal void EnterScene()
        {
            var added = Hierarchy(false).Where(g => !g.inScene && !g.destroyed).ToList();
            foreach (var go in added)
            {
                go.inScene = true;
                EngineLoop.sceneObjects.Add(go);
                EngineLoop.behaviours.AddRange(go.components.OfType<MonoBehaviour>());
            }
            foreach (var go in added)
                if (go.activeInHierarchy)
                    foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) mb.Activate();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) components[0] = new RectTransform(transform);
                return transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null && CanAdd(need)) AddComponent(need);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (placeholder) Placeholders.FillFields(c);
            if (inScene && c is MonoBehaviour mb)
            {
                EngineLoop.behaviours.Add(mb);
                if (activeInHierarchy) mb.Activate();
            }
            return c;
        }

        internal static bool CanAdd(Type t) =>
            typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters;

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return placeholder && CanAdd(type) ? AddComponent(type) : null;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) =>
            Hierarchy(!includeInactive).Where(g => includeInactive || g.activeInHierarchy)
                .SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components)
                    if (c is T found && t.gameObject.activeInHierarchy) return found;
            return placeholder && CanAdd(typeof(T)) ? (T)(object)AddComponent(typeof(T)) : default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
                received |= mb.CallMessage(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        // Finds an active object by name, or by path "a/b" from a root.
        public static GameObject Find(string name)
        {
            string first = name.TrimStart('/').Split('/')[0];
            foreach (var go in EngineLoop.sceneObjects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (!name.Contains('/')) { if (go.name == name) return go; continue; }
                if (go.transform.parent != null || go.name != first) continue;
                string rest = name.TrimStart('/').Substring(first.Length).TrimStart('/');
                var t = rest.Length == 0 ? go.transform : go.transform.FindExisting(rest);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal void DestroyHierarchy()
        {
            var all = Hierarchy(false).Where(g => !g.destroyed).ToList();
            foreach (var go in all)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (go.activeInHierarchy) mb.Deactivate();
            foreach (var go in all)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    mb.Destroyed();
            transform.DetachFromParent();
            foreach (var go in all)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
                EngineLoop.sceneObjects.Remove(go);
            }
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
