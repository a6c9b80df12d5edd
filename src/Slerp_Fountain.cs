/*
 * Flies a UI object along an arc. startAnimation stores the endpoints, time and tier;
 * MoveToPosition then lerps the position while OnStartAnim runs DOTween scale and fade tweens in
 * parallel. When time runs out, the object snaps to the end point and reveals its "Image-plus"
 * child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Slerp_Fountain : MonoBehaviour
{
	private Vector3 startPos, endPos;
	private BlockManager BM;
	private int candyTag;
	private int candyNO;
	private bool isBoostVideoPower;
	private Vector3 startPosition;
	private Vector3 endPosition;
	private GameObject TragetObject;
	private int GiftNo = 1;
	private float timeToTravel = 1;

	private Vector3 bending = Vector3.down;

	public void startAnimation (Vector3 sPos, Vector3 ePos, GameObject _tragetObject,float _time = 1,int _GiftNo = 1)
	{
		startPos = sPos;
		endPos = ePos;
		timeToTravel = _time;
		GiftNo = _GiftNo;
		TragetObject = _tragetObject;
		StartCoroutine (MoveToPosition ());
	}

	void Update ()
	{
	}

	IEnumerator MoveToPosition ()
	{
		yield return new WaitForSeconds (0);
		startPosition = startPos;
		endPosition = endPos;

		// The arc adds 2.5 world units of height times sin(πt). At half the travel time t is 0.5,
		// so the lift is the full 2.5, falling back to 0 at the end.
		bending = new Vector3 (0, 2.5f, 0);
		float timeStamp = Time.time;
		StartCoroutine (OnStartAnim ());
		while (Time.time < timeStamp + timeToTravel) {

			Vector3 currentPos = Vector3.Lerp (startPosition, endPosition, (Time.time - timeStamp) / timeToTravel);

			currentPos.x += bending.x * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			currentPos.y += bending.y * Mathf.Sin (Mathf.Clamp01 ((Time.time - timeStamp) / timeToTravel) * Mathf.PI);
			transform.position = currentPos;
			yield return new WaitForSeconds (0.0001f);
		}
		StartCoroutine (OnCompleteAnim ());

	}


	IEnumerator OnCompleteAnim ()
	{		
		transform.position = endPos;
		if (transform.Find ("Image-plus") != null) {
			transform.Find ("Image-plus").localScale = Vector3.one;
		}
		yield return null;
	}

	IEnumerator OnStartAnim ()
	{
		// Tier 3 grows only to 0.8 scale, while other tiers grow to full size; the image fades in
		// over half the travel time.
		if (GiftNo == 3) {
			transform.DOScale (new Vector3 (0.8f, 0.8f, 0.8f), timeToTravel).SetEase (Ease.Linear);
		} else {
			transform.DOScale (Vector3.one, timeToTravel).SetEase (Ease.Linear);
		}
		transform.Find ("Image").GetComponent<Image> ().DOFade (1, timeToTravel / 2).SetEase (Ease.Linear);
		yield return null;

	}

	/// <summary>
	/// The object destroys itself whenever it is disabled, so a flyer does not linger once its
	/// hierarchy is turned off.
	/// </summary>
	void OnDisable ()
	{
		Destroy (gameObject);
	}
}
