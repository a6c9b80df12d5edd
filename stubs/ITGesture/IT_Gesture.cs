// Stand-in for Input.Touch's IT_Gesture and DragInfo (global namespace): the static gesture events
// src/ subscribes to, raised once a frame (EngineLoop.FrameUpdate) from UnityEngine.Input. The left
// mouse button pressed or released raises onMouse1DownE or onMouse1UpE at the pointer; moving the
// pointer while it is held raises onDraggingE. The stand-in Input has no touch screen, so onTouchDownE
// and onTouchUpE are never raised. EngineLoop.Reset drops every subscriber.
using UnityEngine;

public struct DragInfo
{
    public Vector2 pos;
    public DragInfo(Vector2 pos) { this.pos = pos; }
}

public class IT_Gesture : MonoBehaviour
{
    public delegate void TouchDownHandler(Vector2 pos);
    public delegate void TouchUpHandler(Vector2 pos);
    public delegate void Mouse1DownHandler(Vector2 pos);
    public delegate void Mouse1UpHandler(Vector2 pos);
    public delegate void DraggingHandler(DragInfo dragInfo);

    public static event TouchDownHandler onTouchDownE;
    public static event TouchUpHandler onTouchUpE;
    public static event Mouse1DownHandler onMouse1DownE;
    public static event Mouse1UpHandler onMouse1UpE;
    public static event DraggingHandler onDraggingE;

    static Vector2 lastPos;

    static IT_Gesture()
    {
        EngineLoop.FrameUpdate += Poll;
        EngineLoop.Resetting += () =>
        {
            onTouchDownE = null;
            onTouchUpE = null;
            onMouse1DownE = null;
            onMouse1UpE = null;
            onDraggingE = null;
            lastPos = Vector2.zero;
        };
    }

    static void Poll(float deltaTime)
    {
        Vector2 pos = Input.mousePosition;
        if (Input.GetMouseButtonDown(0)) onMouse1DownE?.Invoke(pos);
        else if (Input.GetMouseButton(0) && pos != lastPos) onDraggingE?.Invoke(new DragInfo(pos));
        if (Input.GetMouseButtonUp(0)) onMouse1UpE?.Invoke(pos);
        lastPos = pos;
    }
}
