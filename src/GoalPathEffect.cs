/*
 * Once StartAnimation is called, fades the sprite from alpha 1 to 0 between 0.3 s and 0.6 s, but
 * only if alpha is exactly 1, then destroys the object at 0.7 s.
 */
using UnityEngine;

public class GoalPathEffect : MonoBehaviour {

	public void StartAnimation(){
		Invoke ("StartAnimation1",0.3f);
		Invoke ("DestroyThis",0.7f);
	}

	void StartAnimation1()
	{
		if (GetComponent<tk2dSprite> ().color.a == 1) {
			iTween.ValueTo (gameObject, iTween.Hash ("from", 1f, "to", 0f, "time", 0.3f, "easetype", "linear", "onupdate", (System.Action<object>)((newVal) => {
				
				GetComponent<tk2dSprite> ().color = new Color (1, 1, 1, (float)newVal);
				
				
			})));

		}

	}

	void DestroyThis(){
		Destroy (gameObject);
	}
}
