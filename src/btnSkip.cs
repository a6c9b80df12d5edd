/*
 * Keeps one skip button and moves it when the screen orientation changes. LandscapeLeft uses
 * LandScapeSkipBtnPosition and any other orientation uses PortraitSkipBtnPosition, both zero until
 * assigned.
 */
using UnityEngine;
using LannoLin.Controllers;

public class btnSkip : MonoBehaviour
{
    public static btnSkip instance;

    [HideInInspector]
    public Vector3 PortraitSkipBtnPosition = Vector3.zero;

    [HideInInspector]
    public Vector3 LandScapeSkipBtnPosition = Vector3.zero;

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a disabled or destroyed button receives no
        // orientation events.
        OrientationDetector.OnOrientationChanged += HandleOnOrientationChanged;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void HandleOnOrientationChanged(ScreenOrientation obj)
    {
        if (obj == ScreenOrientation.LandscapeLeft)
        {
            transform.GetComponent<RectTransform>().anchoredPosition3D = LandScapeSkipBtnPosition;
        }
        else
        {
            transform.GetComponent<RectTransform>().anchoredPosition3D = PortraitSkipBtnPosition;
        }
    }

    void OnDisable()
    {
        OrientationDetector.OnOrientationChanged -= HandleOnOrientationChanged;
    }

}
