/*
 * Scales MainObject to match screen orientation: it subscribes to orientation changes while
 * enabled and applies the current orientation at once on enable.
 */
using UnityEngine;

public class WatchButtonOrientation : MonoBehaviour {

	public Transform MainObject;
	public Vector3 LandscapeScale = Vector3.one;
	public Vector3 PortraitScale = Vector3.one;

	void OnEnable()
	{
		OrientationDetector.OnOrientationChanged+=OnOrientationChanged;
		// Applied immediately, so the scale is right even if no change event fires after enabling.
		OnOrientationChanged (Singleton<OrientationDetector>.Instance.currentOrientation);
	}
	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged-=OnOrientationChanged;
	}

	/// <summary>
	/// Only LandscapeLeft and Portrait are handled; any other orientation leaves the current scale
	/// unchanged.
	/// </summary>
	void OnOrientationChanged(ScreenOrientation currentOrientation)
	{
		if (currentOrientation == ScreenOrientation.LandscapeLeft) 
		{
			MainObject.localScale=LandscapeScale;
		} 
		else if (currentOrientation == ScreenOrientation.Portrait) 
		{
			MainObject.localScale=PortraitScale;
		}
	}
}
