/*
 * Arranges the objective icons that are children of this transform. On Boss1 to Boss3 objectives
 * it turns the HorizontalLayoutGroup off, hides the back image and places the first one to three
 * active children by hand. Those positions depend on orientation and TotalObjectives. On other
 * objectives it rescales the icons, shows the back image and turns the layout group back on.
 * SetObjectives is public and also runs 0.1 s after each orientation change while enabled.
 */
using UnityEngine;

public class GamePlayObjevctiveUI : MonoBehaviour
{
	Transform img_objective;
	[System.NonSerialized]
	public int TotalObjectives = -1;
	void OnEnable()
	{
		// The back image is looked up once, as a child named img-objective-back of ObjectiveRoot's
		// parent; if absent it stays null and the show and hide steps skip it.
		img_objective = GamePlayUI.instance.ObjectiveRoot.transform.parent.Find("img-objective-back");
		OrientationDetector.OnOrientationChanged += OrientationDetector_OnOrientationChanged;
	}

	void OrientationDetector_OnOrientationChanged(ScreenOrientation obj)
	{
		Invoke("SetObjectives", 0.1f);
	}
	public void SetObjectives()
	{
		if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss1 || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss2 || GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Boss3)
		{
			if (img_objective != null)
				img_objective.gameObject.SetActive(false);
			
			if(Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
			{	
				GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().enabled = false;
				// counter advances only on active children, so inactive icons take no slot. The
				// break inside a case leaves the foreach after the last slot, and later active
				// children keep their positions.
				int counter = 1;
				switch (TotalObjectives)
				{
				 	case 1:
						foreach (RectTransform child in transform)
						{
							if(child.gameObject.activeSelf)
							{
								child.localScale = new Vector3(0.9f, 0.9f, 1);
								SetGridLayout(child);
								
								if(counter == 1)
								{
									child.anchoredPosition = new Vector2(75, -50);
									break;
								}
								counter ++;
							}
							
						}
		                break;

					case 2:
						foreach (RectTransform child in transform)
						{
							if(child.gameObject.activeSelf)
							{
								child.localScale = new Vector3(0.9f, 0.9f, 1);
								SetGridLayout(child);
								if(counter == 1)
									child.anchoredPosition = new Vector2(42, -50);
								else if(counter == 2)
								{
									child.anchoredPosition = new Vector2(112, -50);
									break;
								}
								counter ++;
							}
						}
						break;

					// Three icons form a triangle at 0.8 scale, with two at y -68 on the sides and
					// the middle one raised to -21.
					case 3:
						foreach (RectTransform child in transform)
						{
							if(child.gameObject.activeSelf)
							{
								child.localScale = new Vector3(0.8f, 0.8f, 1);
								SetGridLayout(child);
								if(counter == 1)
									child.anchoredPosition = new Vector2(45, -68);
								else if(counter == 2)
									child.anchoredPosition = new Vector2(78, -21);
								else
								{
									child.anchoredPosition = new Vector2(107, -68);
									break;
								}
								counter ++;
							}
						}
						break;
				}
			}
			else
			{
				GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().enabled = false;
				int counter = 1;
				switch (TotalObjectives)
				{
					// Portrait positions match the landscape ones shifted right by 13 to 18 units,
					// for example 90 instead of 75 for a single icon.
					case 1:
						foreach (RectTransform child in transform)
						{
							if(child.gameObject.activeSelf)
							{
								child.localScale = new Vector3(0.9f, 0.9f, 1);
								SetGridLayout(child);
								
								if(counter == 1)
								{
									child.anchoredPosition = new Vector2(90, -50);
									break;
								}
								counter ++;
							}
							
						}
						break;
					
					case 2:
						foreach (RectTransform child in transform)
						{
							if(child.gameObject.activeSelf)
							{
								child.localScale = new Vector3(0.9f, 0.9f, 1);
								SetGridLayout(child);
								if(counter == 1)
									child.anchoredPosition = new Vector2(55, -50);
								else if(counter == 2)
								{
									child.anchoredPosition = new Vector2(130, -50);
									break;
								}
								counter ++;
							}
						}
						break;
					
					case 3:
						foreach (RectTransform child in transform)
						{
							if(child.gameObject.activeSelf)
							{
								child.localScale = new Vector3(0.8f, 0.8f, 1);
								SetGridLayout(child);
								if(counter == 1)
									child.anchoredPosition = new Vector2(62, -68);
								else if(counter == 2)
									child.anchoredPosition = new Vector2(95, -21);
								else
								{
									child.anchoredPosition = new Vector2(123, -68);
									break;
								}
								counter ++;
							}
						}
						break;
					}
			}
		}
		else
		{
			foreach (RectTransform child in transform)
			{
				if (child.gameObject.activeSelf)
				{
					// Icons get 0.9 scale, or 0.8 when there are three, before the layout group
					// re-flows them.
					child.localScale = new Vector3(0.9f, 0.9f, 1);
					if (TotalObjectives == 3)
					{
						child.localScale = new Vector3(0.8f, 0.8f, 1);
					}
				}
			}
			if (img_objective != null)
				img_objective.gameObject.SetActive(true);
			
			GetComponent<UnityEngine.UI.HorizontalLayoutGroup>().enabled = true;
		}
	}

	void SetGridLayout(Transform obj)
	{
	}

	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged -= OrientationDetector_OnOrientationChanged;
	}
}
