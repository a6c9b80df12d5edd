/*
 * Scrolls a RawImage horizontally by adding offset to its uvRect x every frame while enabled,
 * keeping the rect width and height at size; OnDisable stops the loop.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuImageOffset : MonoBehaviour {

	public RawImage image;
	public float offset=0.001f;	
	public Vector2 size= new Vector2(23,1);
	public float Upoffset=-0.2f;
	public float delay=0.2f;

	IEnumerator StartAnimation () {
		if (image != null) {

			while (true) {
				image.uvRect = new Rect (image.uvRect.x + offset, image.uvRect.y, size.x, size.y);
				yield return new WaitForEndOfFrame ();
			}
		}
	}	
	void OnEnable(){
		StartCoroutine ("StartAnimation");
	}
	void OnDisable(){
		StopCoroutine ("StartAnimation");
	}
}
