/*
 * While enabled, listens for orientation changes and reads the rect's size on each one; it
 * unsubscribes on disable.
 */
using UnityEngine;

public class PositionSetter : MonoBehaviour
{
    [SerializeField] private RectTransform rect;

    private void OnEnable()
    {
        OrientationDetector.OnOrientationChanged += OnOrientationChanged;
    }

    private void OnOrientationChanged(ScreenOrientation obj)
    {
        var sizeDelta = rect.sizeDelta;
    }

    private void OnDisable()
    {
        OrientationDetector.OnOrientationChanged -= OnOrientationChanged;
    }
}
