// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUIStyleState, GUISkin) and Matrix4x4.
// Nothing is drawn; a window runs its function, which draws its controls. Each control returns what
// it was given (a toggle its state, a text field its text, a button false, a scroll view its
// position) unless the host or a test queued input for it:
// a click for the next Button or Toggle with that label, a text for the next TextField at that Rect
// (cut to the field's maxLength, as typing would be).
// Not Unity API: GUI.QueueClick and GUI.QueueText, for the host or a test.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class GUIStyleState
    {
        public Color textColor { get; set; } = new Color(0f, 0f, 0f, 1f);
    }

    public partial class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; }

        public GUIStyleState normal { get; } = new GUIStyleState();
        public static GUIStyle none => new GUIStyle();
    }

    public sealed partial class GUISkin : Object
    {
        public GUIStyle textField { get; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; } = new GUIStyle();
    }

    public static partial class GUI
    {
        static readonly List<string> clicks = new List<string>();
        static readonly List<(Rect at, string text)> texts = new List<(Rect, string)>();

        static GUI() { EngineLoop.Resetting += Reset; }

        static void Reset()
        {
            clicks.Clear();
            texts.Clear();
            matrix = Matrix4x4.identity;
        }

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        // Not Unity API: the next Button or Toggle drawn with this label is clicked.
        public static void QueueClick(string label) => clicks.Add(label);

        // Not Unity API: the next TextField drawn at this Rect gets this text.
        public static void QueueText(Rect position, string text) => texts.Add((position, text));

        static bool Clicked(string label) => clicks.Remove(label);

        public static void Label(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }

        public static bool Button(Rect position, string text) => Clicked(text);

        public static bool Toggle(Rect position, bool value, string text) => Clicked(text) ? !value : value;

        public static string TextField(Rect position, string text) => TextField(position, text, int.MaxValue, null);
        public static string TextField(Rect position, string text, int maxLength) => TextField(position, text, maxLength, null);
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            int i = texts.FindIndex(e => e.at.x == position.x && e.at.y == position.y
                                         && e.at.width == position.width && e.at.height == position.height);
            if (i < 0) return text;
            string typed = texts[i].text;
            texts.RemoveAt(i);
            return typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
        }

        public delegate void WindowFunction(int id);

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect,
            GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar) => scrollPosition;
        public static void EndScrollView() { }
    }

    // Row-major 4x4 matrix.
    public partial struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };

        // Translation, then rotation, then scale: T * R * S.
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            float x = q.x, y = q.y, z = q.z, w = q.w;
            return new Matrix4x4
            {
                m00 = (1 - 2 * (y * y + z * z)) * s.x, m01 = 2 * (x * y - z * w) * s.y, m02 = 2 * (x * z + y * w) * s.z, m03 = pos.x,
                m10 = 2 * (x * y + z * w) * s.x, m11 = (1 - 2 * (x * x + z * z)) * s.y, m12 = 2 * (y * z - x * w) * s.z, m13 = pos.y,
                m20 = 2 * (x * z - y * w) * s.x, m21 = 2 * (y * z + x * w) * s.y, m22 = (1 - 2 * (x * x + y * y)) * s.z, m23 = pos.z,
                m33 = 1
            };
        }
    }
}
