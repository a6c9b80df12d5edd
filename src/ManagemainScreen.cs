/*
 * At Start, picks a landscape or portrait layout from the screen's shape, sets the canvas scaler
 * match and background to suit, locks orientation and schedules the UI background sound.
 */
using UnityEngine;
using LannoLin.Controllers;
public class ManagemainScreen : MonoBehaviour
{
    public GameObject bg_P, bg_L;
    // Use this for initialization
    void Start()
    {
        Debug.Log("main scene manage screen : "+ gameObject.name);
        // A screen wider than tall counts as landscape, and a square screen counts as portrait.
        // Landscape uses a match of 0.7 and portrait uses 1.
        ScreenOrientation orientation = Screen.width>Screen.height? ScreenOrientation.LandscapeLeft:ScreenOrientation.Portrait;
        
        if (orientation == ScreenOrientation.LandscapeLeft)
        {
            GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 0.7f;
            if(bg_P!= null && bg_L != null)
            {
                bg_P.SetActive(false);
                bg_L.SetActive(true);
            }
        }
        else
        {
            GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 1;
            if(bg_P != null && bg_L != null)
            {
                bg_P.SetActive(true);
                bg_L.SetActive(false);
            }
        }
        OrientationDetector.Instance.LockOrientation(true);
        GameUIController.Instance.Invoke("EnableBGSoundForUI", 0.5f);
    }
}
