/*
 * Shows either the portrait or the landscape child to match the screen orientation. On enable it
 * subscribes to OrientationDetector's change event and at once applies the current orientation.
 * Each change is applied after a 0.2 second wait and resets this object's scale and x/y position.
 * The handler is removed on disable.
 */
using UnityEngine;
using System.Collections;

public class Power_Active_sky : MonoBehaviour
{
    public GameObject portraitObj;
    public GameObject LandscapeObj;

    void OnEnable()
    {
        OrientationDetector.OnOrientationChanged += OrientationDetector_OnOrientationChanged;
        OrientationDetector_OnOrientationChanged(
            Singleton<OrientationDetector>.Instance.currentOrientation);

    }

    IEnumerator ChangeOrientation(ScreenOrientation obj)
    {
        yield return new WaitForSeconds(0.2f);
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(0,0,transform.localPosition.z);
        // Any orientation other than Portrait, including upside-down portrait, shows the landscape
        // object.
        if (obj == ScreenOrientation.Portrait)
        {
            portraitObj.SetActive(true);
            LandscapeObj.SetActive(false);
            portraitObj.transform.localScale = Vector3.one;
        }
        else
        {
            LandscapeObj.SetActive(true);
            portraitObj.SetActive(false);
            LandscapeObj.transform.localScale = Vector3.one;
        }
    }

    void OrientationDetector_OnOrientationChanged(ScreenOrientation obj)
    {
        StartCoroutine("ChangeOrientation",obj);
    }
    void OnDisable()
    {
        OrientationDetector.OnOrientationChanged -= OrientationDetector_OnOrientationChanged;
    }
}
