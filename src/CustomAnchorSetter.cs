/*
 * Switches a RectTransform between portrait and landscape anchors, and optionally positions,
 * whenever the orientation changes while enabled. OnEnable applies the current orientation at
 * once, so the layout is set before any change event.
 */
using UnityEngine;
using LannoLin;

public class CustomAnchorSetter : MonoBehaviour {
    public bool doUpdatePosition = false;
    public bool doUpdateOffset = false;

    [Header("Portrait Settings")]
    public Vector2 Anchor_min_P;
    public Vector2 Anchor_max_P;
    public Vector2 Position_P;

    [Header("Landscape Settings")]
    public Vector2 Anchor_min_L;
    public Vector2 Anchor_max_L;
    public Vector2 Position_L;

    private RectTransform currentRect;

    void OnEnable()
    {
        currentRect = transform as RectTransform;
        OrientationDetector.OnOrientationChanged += OrientationDetector_OnOrientationChanged;
        OrientationDetector_OnOrientationChanged(Singleton<OrientationDetector>.Instance.currentOrientation);

    }
    void OrientationDetector_OnOrientationChanged(ScreenOrientation obj)
    {
        // Zeroing both offsets puts the rect's edges on its anchors, which are then replaced
        // below.
        if (doUpdateOffset)
        {
            currentRect.offsetMax = Vector2.zero;
            currentRect.offsetMin = Vector2.zero;
        }

        // Only LandscapeLeft uses the _L values; any other orientation uses the _P values.
        if (obj == ScreenOrientation.LandscapeLeft)         
        {
            currentRect.anchorMax = Anchor_max_L;
            currentRect.anchorMin = Anchor_min_L;

            // anchoredPosition is applied after the anchors, so it is measured against the new
            // ones.
            if (doUpdatePosition)
                currentRect.anchoredPosition = Position_L;
        }
        else
        {
            currentRect.anchorMax = Anchor_max_P;
            currentRect.anchorMin = Anchor_min_P;

            if (doUpdatePosition)
                currentRect.anchoredPosition = Position_P;
        }
    }
    void OnDisable()
    {
        OrientationDetector.OnOrientationChanged -= OrientationDetector_OnOrientationChanged;
    }
}
