/*
 * Shows a single hand hint attached to a candy. With a nonzero offset it disables the hand
 * Animator and loops: it shows the pressed image, slides to the offset, shows the resting image,
 * returns to the candy, and repeats. With no offset it leaves the animator running and destroys
 * itself after removeTime. Only the first instance survives Awake.
 */
using UnityEngine;
using System.Collections;

public class HandAnimation : MonoBehaviour
{
	public static HandAnimation instance;
	public Sprite handDownSprite;
	private float xPos;
	private float yPos;
	
	void Awake(){
		if (instance == null) {
			
			instance = this;
			
		} else {
			Destroy (gameObject);
		}
	}
	
	void Start ()
	{
	
	}
	
	public void startHandAnim(GameObject candy, float x = 0, float y = 0, float removeTime = 5f) {

        gameObject.SetActive(true);
		transform.SetParent (candy.transform);
		// The timed path is taken only when both offsets are zero, so x = 0 with y = 1 still
		// loops.
		if (x != 0 || y != 0) {
			transform.Find ("hand").GetComponent<Animator> ().enabled = false;
			transform.GetChild (0).GetComponent<UnityEngine.UI.Image> ().sprite = handDownSprite;
			
			xPos = x;
			yPos = y;
			CallHandAnim ();
		} else {
			Invoke ("destroyHandAnim", removeTime);

		}
		// Runs after CallHandAnim queues its tween, which has a 0.2 s delay, so the hand is
		// already reset onto the candy's origin with scale 0.01136 before it moves.
		transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, 0, 0);
		transform.GetComponent<RectTransform> ().localScale = new Vector3 (0.01136f, 0.01136f, 0.01136f);
		transform.GetComponent<RectTransform> ().localEulerAngles = new Vector3 (0, 0f, 0);
	}
	void CallHandAnim(){
		if (transform != null) {
			// The root image is the resting hand and child 0 the pressed hand, and only one is
			// shown at a time.
			transform.GetComponent<UnityEngine.UI.Image> ().enabled = false;
			transform.transform.GetChild (0).GetComponent<UnityEngine.UI.Image> ().enabled = true;
			Vector3 pos = transform.localPosition;
			iTween.MoveTo (transform.gameObject, iTween.Hash ("delay",0.2f,"x", xPos, "y", yPos, "time", 1.5f, "easetype", "linear","islocal",true,"oncomplete","OnAnimComplete","oncompletetarget",gameObject,"oncompleteparams",pos));
		}

	}
	/// <summary>
	/// A full cycle is 0.2 s delay + 1.5 s move + 0.1 s + 0.5 s + 0.3 s return + 0.5 s Invoke = 3.1
	/// s, and nothing here ends it.
	/// </summary>
	IEnumerator OnAnimComplete(Vector3 pos) {
		yield return new WaitForSeconds (0.1f);
		if (transform != null) {
			transform.GetComponent<UnityEngine.UI.Image> ().enabled = true;
			transform.transform.GetChild (0).GetComponent<UnityEngine.UI.Image> ().enabled = false;
			yield return new WaitForSeconds (0.5f);
			if (transform != null) {
				iTween.MoveTo (transform.gameObject, iTween.Hash ("x", 0f, "y", 0f, "time", 0.3f, "easetype", "linear","islocal",true));
				yield return new WaitForSeconds (0.3f);
				Invoke ("CallHandAnim", 0.5f);
			}
		}
		
		
	}
	public void destroyHandAnim(){
		Destroy (gameObject);
	}
}
