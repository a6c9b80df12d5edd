/*
 * Sizes this RectTransform for the screen orientation when enabled and after each orientation
 * change until disabled. Each layout is applied through Invoke 0.1 s after the event, the first
 * one included.
 */
using UnityEngine;

public class Episode_BgSetter : MonoBehaviour {

	RectTransform rect;
	void OnEnable () {
		rect = GetComponent<RectTransform> ();
		OrientationDetector.OnOrientationChanged += OrientationDetector_OnOrientationChanged;
		OrientationDetector_OnOrientationChanged(Singleton<OrientationDetector>.Instance.currentOrientation);
	}
	void OnChangeOrientation()
	{
		if(Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			rect.anchorMin = new Vector2(0.5f, 0.5f);
			rect.anchorMax = new Vector2(0.5f, 0.5f);
			rect.pivot = new Vector2(0.5f, 0.5f);
			// Landscape gives a centered square whose side is aspect ratio times 1136, truncated:
			// 1920x1080 gives 1.777… × 1136 ≈ 2019.6, so 2019.
			float aspectRatio = (float)Screen.width/(float)Screen.height;
			int size = (int)(aspectRatio * 1136);
			rect.sizeDelta = new Vector2(size, size);
			rect.anchoredPosition3D = new Vector3(0, 0, 0);
		}
		else
		{
			rect.anchorMax = new Vector2(0.5f, 1f);
			rect.anchorMin = new Vector2(0.5f, 0f);
			rect.pivot = new Vector2(0.5f, 0.5f);
			// Other orientations give a 1024-wide strip stretched to the parent's full height,
			// with zeroed vertical offsets so no margin remains.
			rect.sizeDelta = new Vector2(1024, 0);
			var rtOffsetMax =  new Vector2(rect.offsetMax.x, 0);
			var rtOffsetMin = new Vector2(rect.offsetMin.x, 0);
			rect.offsetMax = rtOffsetMax;
			rect.offsetMin = rtOffsetMin;
			rect.anchoredPosition = Vector2.zero;
		}
	}

	void OrientationDetector_OnOrientationChanged(ScreenOrientation obj)
	{
		Invoke("OnChangeOrientation",0.1f);
	}	

	void OnDisable () {
		OrientationDetector.OnOrientationChanged -= OrientationDetector_OnOrientationChanged;
	}
}
