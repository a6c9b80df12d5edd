using UnityEngine;

/// <summary>
/// Keeps a character at one anchored position in portrait and another in landscape while enabled.
/// RescueScreen reads both positions to put the character back after its own animation.
/// </summary>
public class UIRectPosition : MonoBehaviour
{
    public Vector3 PortraitAnchoredPosition;
    public Vector3 LandScapeAnchoredPosition;

    void OnEnable()
    {
        OrientationDetector.OnOrientationChanged += OnOrientationChanged;
        OnOrientationChanged(Singleton<OrientationDetector>.Instance.currentOrientation);
    }

    void OnDisable()
    {
        OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
    }

    void OnOrientationChanged(ScreenOrientation orientation)
    {
        bool isLandscape = orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight;
        GetComponent<RectTransform>().anchoredPosition3D = isLandscape ? LandScapeAnchoredPosition : PortraitAnchoredPosition;
    }
}
