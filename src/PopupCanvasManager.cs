/*
 * On Awake, switches the Canvas to the configured render mode when the two differ. Camera-space
 * and world-space modes also get the shared UI camera and a plane distance of 10.
 */
using UnityEngine;
using LannoLin.Controllers;

public class PopupCanvasManager : MonoBehaviour
{
    public RenderMode Rendermode;
    private void Awake()
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas.renderMode != Rendermode)
        {
            canvas.renderMode = Rendermode;
            if (Rendermode == RenderMode.ScreenSpaceCamera || Rendermode == RenderMode.WorldSpace)
            {
                canvas.worldCamera = GameUIController.Instance.UICamera;
                canvas.planeDistance = 10;
            }
        }
    }
}
