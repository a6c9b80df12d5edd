/*
 * Keeps a background Image behind its sibling UI, loads one of four background sprites by the
 * current level's episode, and lays it out for landscape or portrait. OnEnable picks the sprite
 * and applies the layout, and each orientation change reapplies it until OnDisable unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
 
 public class CanvasBGUpdator : MonoBehaviour {
	 Image imgBackground;
	 void Awake () {
		 imgBackground = GetComponent<Image>();
	 }
 	void OnEnable () {
 		OrientationDetector.OnOrientationChanged += OrientationDetector_OnOrientationChanged;
		// First sibling draws first, so the image sits behind the other children of its parent.
		transform.SetAsFirstSibling();
		int thisLevelNo = UserProfile.instance.GetEpisodeNumberFromLevelNumber(UserProfile.CurrentLevel);
 		if (imgBackground != null && imgBackground.sprite != null && imgBackground.sprite.name != "bg-map-"+thisLevelNo)
 		{
 			// Remainder 0 maps to 4, giving indexes 1 to 4 for positive episodes: episode 7 loads
 			// bg-map-3, episode 8 loads bg-map-4.
 			int randomNo = thisLevelNo % 4;
			
 			if (randomNo == 0 || randomNo > 4)
 				randomNo = 4;
			
 			imgBackground.sprite = Resources.Load<Sprite>("Textures/Backgrounds/bg-map-"+randomNo);
 		}
		ChangeBoardPos();
	}

	void OrientationDetector_OnOrientationChanged(ScreenOrientation obj)
	{
		ChangeBoardPos();
	}

	void ChangeBoardPos()
	{
		// Landscape stretches the image across the width, pinned to the bottom, 1300 tall and 125
		// below; other orientations center a full-height strip 1024 wide.
		var rt = imgBackground.GetComponent<RectTransform>();
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			rt.pivot = new Vector2(0.5f, 0);
			rt.anchorMin = new Vector2(0,0);
			rt.anchorMax = new Vector2(1, 0);
			rt.sizeDelta = new Vector2(rt.sizeDelta.x, 1300);
			rt.offsetMax = new Vector2(0, rt.offsetMax.y);
			rt.offsetMin = new Vector2(0, rt.offsetMin.y);
			rt.anchoredPosition3D =  new Vector3(rt.anchoredPosition3D.x, -125, 0);
		}
		else
		{
			rt.pivot = new Vector2(0.5f, 0.5f);
			rt.anchorMin = new Vector2(0.5f, 0);
			rt.anchorMax = new Vector2(0.5f, 1);
			rt.sizeDelta = new Vector2(1024, rt.sizeDelta.y);
			rt.offsetMax = new Vector2(rt.offsetMax.x, 0);
			rt.offsetMin = new Vector2(rt.offsetMin.x, 0);
			rt.anchoredPosition3D =  new Vector3(0, rt.anchoredPosition3D.y, 0);
		}
	}

	void OnDisable () {
 		OrientationDetector.OnOrientationChanged -= OrientationDetector_OnOrientationChanged;
	}
}
