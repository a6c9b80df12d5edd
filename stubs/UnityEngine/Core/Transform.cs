// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy (parent, children, siblings,
// Find("a/b")) and local/world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentRaw;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => parentRaw; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentRaw != null) t = t.parentRaw; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Enumerates a snapshot of the children, so reparenting or destroying them inside a
        /// foreach still visits each one here; Unity's enumerator walks the live child list by
        /// index, where that can skip children.
        /// </summary>
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays) => SetParent(p, worldPositionStays, true);

        // enter: a detached object put under one in the scene joins the scene (Awake, OnEnable).
        internal void SetParent(Transform p, bool worldPositionStays, bool enter)
        {
            // As in Unity, a transform is never put under itself or its own children: logged, not done.
            for (var a = p; a != null; a = a.parentRaw)
                if (a == this) { Debug.LogError("Can't set the parent of " + name + " to itself or a child of it."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            DetachFromParent();
            parentRaw = p;
            if (p != null)
            {
                p.children.Add(this);
                if (enter && p.gameObject.inScene && !gameObject.inScene) gameObject.EnterScene();
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p != null ? p.lossyScale : Vector3.one;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        internal void DetachFromParent()
        {
            parentRaw?.children.Remove(this);
            parentRaw = null;
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        /// <summary>
        /// On an object with no parent this does nothing here, while Unity reorders it among the
        /// scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parentRaw == null) return;
            var list = parentRaw.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        // Finds a child by name or path "a/b" (a trailing '/' names the same child, as in Unity). On a
        // placeholder a missing child is made (also a placeholder).
        public Transform Find(string path)
        {
            var found = FindExisting(path);
            if (found != null || !gameObject.placeholder) return found;
            var t = this;
            foreach (var part in path.TrimEnd('/').Split('/'))
                t = t.children.FirstOrDefault(c => c.name == part) ?? Placeholders.MakeChild(t, part);
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        internal Transform FindExisting(string path)
        {
            var t = this;
            foreach (var part in path.TrimEnd('/').Split('/'))
            {
                t = part == ".." ? t.parentRaw : t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        // ---- local and world space ----
        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => _localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parentRaw != null ? parentRaw.TransformPoint(_localPosition) : _localPosition;
            set => _localPosition = parentRaw != null ? parentRaw.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => parentRaw != null ? parentRaw.rotation * _localRotation : _localRotation;
            set => _localRotation = parentRaw != null ? Quaternion.Inverse(parentRaw.rotation) * value : value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation; Unity derives lossyScale from
        /// the world matrix, so under a rotated, non-uniformly scaled parent the two can differ.
        /// </summary>
        public Vector3 lossyScale => parentRaw != null ? Vector3.Scale(parentRaw.lossyScale, _localScale) : _localScale;

        public Vector3 TransformPoint(Vector3 p)
        {
            for (var t = this; t != null; t = t.parentRaw)
                p = t._localRotation * Vector3.Scale(t._localScale, p) + t._localPosition;
            return p;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentRaw != null) p = parentRaw.InverseTransformPoint(p);
            p = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
        }

        // Takes the place of another Transform on its object (AddComponent<RectTransform>()).
        internal Transform(Transform old)
        {
            go = old.go;
            _localPosition = old._localPosition; _localRotation = old._localRotation; _localScale = old._localScale;
            var p = old.parentRaw;
            int index = p?.children.IndexOf(old) ?? -1;
            if (p != null) { p.children[index] = this; parentRaw = p; }
            foreach (var c in old.children) { c.parentRaw = this; children.Add(c); }
            old.children.Clear();
            old.parentRaw = null;
            old.destroyed = true;
        }
    }

    // Anchored position is the local position's x/y: the parent rect is taken as sized zero at the anchors.
    public partial class RectTransform : Transform
    {
        Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 _sizeDelta = new Vector2(100, 100), _pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }
        internal RectTransform(Transform old) : base(old) { }

        public Vector2 anchorMin { get => _anchorMin; set => _anchorMin = value; }
        public Vector2 anchorMax { get => _anchorMax; set => _anchorMax = value; }
        public Vector2 sizeDelta { get => _sizeDelta; set => _sizeDelta = value; }
        public Vector2 pivot { get => _pivot; set => _pivot = value; }

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Scale(_sizeDelta, _pivot);
            set
            {
                var d = value - offsetMin;
                _sizeDelta -= d;
                anchoredPosition += Scale(d, Vector2.one - _pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Scale(_sizeDelta, Vector2.one - _pivot);
            set
            {
                var d = value - offsetMax;
                _sizeDelta += d;
                anchoredPosition += Scale(d, _pivot);
            }
        }

        static Vector2 Scale(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    }
}
