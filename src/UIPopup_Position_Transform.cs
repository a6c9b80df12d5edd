using UnityEngine;

/// <summary>
/// Keeps an object (the help board) at one local position in portrait and another in landscape,
/// applied on every orientation change. The help screens set PortraitPostion for their board.
/// </summary>
public class UIPopup_Position_Transform : MonoBehaviour
{
    public Vector3 PortraitPostion;
    public Vector3 LandScapePostion;

    void OnEnable()
    {
        OrientationDetector.OnOrientationChanged += OnOrientationChanged;
    }

    void OnDisable()
    {
        OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
    }

    void OnOrientationChanged(ScreenOrientation orientation)
    {
        bool isLandscape = orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight;
        transform.localPosition = isLandscape ? LandScapePostion : PortraitPostion;
    }
}
