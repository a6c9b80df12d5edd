// Stand-in for UnityEngine.Input and KeyCode: the pointer is a mouse whose position and left button,
// and keys, are set by the host or a test. A press or release reads as Down/Up until the end of the
// next frame (EngineLoop.Tick); there is no touch screen.
// Not Unity API: Input.SetMouse and Input.SetKey, for the host or a test.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static partial class Input
    {
        static bool mouseDown;
        static int mouseDownFrame = -10, mouseUpFrame = -10;
        static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();

        static Input() { EngineLoop.Resetting += Reset; }

        static void Reset()
        {
            mousePosition = Vector3.zero;
            mouseDown = false;
            mouseDownFrame = mouseUpFrame = -10;
            keyDownFrame.Clear();
        }

        // Set now, seen through the next frame.
        static bool Recent(int frame) => Time.frameCount <= frame + 1;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonDown(int button) => button == 0 && Recent(mouseDownFrame);
        public static bool GetMouseButtonUp(int button) => button == 0 && Recent(mouseUpFrame);

        public static bool GetKeyDown(KeyCode key) => keyDownFrame.TryGetValue(key, out var f) && Recent(f);

        // Not Unity API: moves the pointer (screen pixels) and holds or releases the left button.
        public static void SetMouse(Vector3 position, bool down)
        {
            mousePosition = position;
            if (down == mouseDown) return;
            mouseDown = down;
            if (down) mouseDownFrame = Time.frameCount; else mouseUpFrame = Time.frameCount;
        }

        // Not Unity API: presses a key (a Down for this and the next frame).
        public static void SetKey(KeyCode key) => keyDownFrame[key] = Time.frameCount;
    }
}
