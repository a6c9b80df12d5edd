/*
 * Runs a help overlay that points at the episode screen's daily-reward button with a pulsing hand.
 * On enable it stretches itself over its parent and fades in its background. It copies that
 * button's position onto its own cage_Button and keeps them aligned after orientation changes.
 * DisableBlackScreen fades the overlay out and destroys it, and the back button is refused while
 * it is shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using LannoLin.Controllers;

public class cageModeEpsiodeHelp : MonoBehaviour,INavigationController {

	/// <summary>
	/// Target found under the episode screen at "Right-Side-Panel/DailyReward"; its position is
	/// copied onto cage_Button.
	/// </summary>
	Transform cageModeButton;
	public Transform cage_Button;
	public Image img_hand;
	public Sprite hand_1;
	public Sprite hand_2;

	[HideInInspector]
	public bool DoAllowBackPress=false;


	void OnEnable()
	{
		// Zero offsets make the RectTransform fill its parent's anchor area.
		GetComponent<RectTransform> ().offsetMax = Vector2.zero;
		GetComponent<RectTransform> ().offsetMin = Vector2.zero;
		PlayerPrefs.SetInt ("cageModeHelpOver", 1);
		blackBG=GetComponent<Image> ();
		// Alpha goes from 0 to the Image's authored alpha over 0.3 s; RGB is forced to white on
		// each update.
		iTween.ValueTo (blackBG.gameObject, iTween.Hash ("from", 0, "to", blackBG.color.a, "time", 0.3f, "onupdate", (Action<System.Object>)((newVal) => {
			blackBG.color=new Color(1,1,1,(float)newVal);
		})));
		OrientationDetector.OnOrientationChanged+=OrientationDetector_OnOrientationChanged;
		cageModeButton = EpisodeScreenManager.instance.transform.Find ("Right-Side-Panel/DailyReward");
		cage_Button.transform.position = cageModeButton.transform.position;
		Invoke ("ActivateHandImage", 3f);
		StartCoroutine ("StarthandAnimation");
	}

	void ActivateHandImage()
	{
		img_hand.gameObject.SetActive (true);
		StartCoroutine ("StarthandAnimation");
	}
	void OrientationDetector_OnOrientationChanged (ScreenOrientation obj)
	{
		// Both pieces are hidden, then repositioned and shown again by Setposition 0.5 s later
		// from the button's position at that moment.
		img_hand.transform.parent.gameObject.SetActive (false);
		cage_Button.gameObject.SetActive (false);
		Invoke ("Setposition", 0.5f);
	}

	void Setposition()
	{
		img_hand.transform.parent.gameObject.SetActive (true);
		cage_Button.transform.position = cageModeButton.transform.position;
		cage_Button.gameObject.SetActive (true);
	}

	public void OnbuttonClick()
	{
		EpisodeScreen.instance.OnDailyRewardButtonTap ();
	}
	/// <summary>
	/// One cycle waits 2 s, shows hand_2 for 0.3 s, restores hand_1 and restarts itself, giving a
	/// 2.3 s loop.
	/// </summary>
	IEnumerator StarthandAnimation()
	{
		yield return new WaitForSeconds (2);

		img_hand.sprite = hand_2;
		yield return new WaitForSeconds (0.3f);
		img_hand.sprite = hand_1;
		StartCoroutine ("StarthandAnimation");
	}

	void OnDisable()
	{
		OrientationDetector.OnOrientationChanged-=OrientationDetector_OnOrientationChanged;
	}

	Image blackBG;
	public void DisableBlackScreen()
	{
		iTween.ValueTo (blackBG.gameObject, iTween.Hash ("from", blackBG.color.a, "to", 0, "time", 0.3f, "onupdate", (Action<System.Object>)((newVal) => {
			blackBG.color=new Color(1,1,1,(float)newVal);
		})));
		// The 0.3 s delay matches the fade-out time, so the fade finishes before the object is
		// removed.
		Destroy (gameObject, 0.3f);
	}
	/// <summary>
	/// Returning false refuses the back-button press.
	/// </summary>
	public bool OnBackButton ()
	{
		return false;
	}
}
