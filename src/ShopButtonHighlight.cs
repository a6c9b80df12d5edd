/*
 * Pulses each shop button in turn for as long as the object is enabled. OnEnable resets scales and
 * starts StartButtonAnimation, which restarts itself after each pass, and OnDisable stops it by
 * that same string name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class ShopButtonHighlight : MonoBehaviour
{
		public List<GameObject> shopButton = new List<GameObject> ();

		void OnEnable ()
		{
				if (shopButton.Count > 0) {
						foreach (var item in shopButton) {
								item.transform.localScale = Vector3.one;
						}
				}
				StartCoroutine ("StartButtonAnimation");

				if (UserProfile.GetTotalInAppCount () >= 1 && PlayerPrefs.GetInt ("ShopScreenType", 0) == 1) {
						shopButton = shopButton.OrderByDescending (f => f.transform.parent.name).ToList ();
				}
		}

		IEnumerator StartButtonAnimation ()
		{
				yield return new WaitForSeconds (1f);
				if (shopButton.Count > 0) {
						foreach (var go in shopButton) {
								go.GetComponent<Animator> ().enabled = false;
								iTween.PunchScale (go, iTween.Hash ("x", -0.15f, "y", 0.20f, "time", .8f));
								// The Animator is off during the punch; ScaleTo restores scale 1
								// after 0.8 s and its callback re-enables the Animator. With three
								// buttons, one pass lasts 1 + 3 × 0.2 + 2 = 3.6 s.
								iTween.ScaleTo (go, iTween.Hash ("delay", 0.8f, "x", 1, "y", 1, "time", 0.1f, "oncomplete", "onButtonAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", go));
								yield return new WaitForSeconds (0.2f);
						}
				}
				yield return new WaitForSeconds (2f);
				StartCoroutine ("StartButtonAnimation");
		}

		private void onButtonAnimationComplete (GameObject button)
		{
				button.GetComponent<Animator> ().enabled = true;

		}

		void OnDisable ()
		{
				StopCoroutine ("StartButtonAnimation");
		}
}
