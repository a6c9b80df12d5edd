using UnityEngine;

/// <summary>
/// Keeps a UI object at one anchored position in portrait and another in landscape while enabled;
/// the game turns it off while it animates the object itself and removes it when it takes over.
/// </summary>
public class UIPopup_Position : MonoBehaviour
{
    public Vector3 PortraitPosition;
    public Vector3 LandScapePosition;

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
        GetComponent<RectTransform>().anchoredPosition3D = isLandscape ? LandScapePosition : PortraitPosition;
    }
}
