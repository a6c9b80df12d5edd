/*
 * Runs a two-step tutorial overlay on the game board. Start builds a sorted UI root under the
 * gameplay canvas, masks the board down to eight blocks, and shows a localized help box, a hand
 * animation and a skip button before enabling input. The public finish1Start2 rebuilds the overlay
 * for step two, which covers only block [5][3]. finish2Start3, or a tap on the skip button, ends
 * the tutorial through finishThisHelp. Throughout, showMatch and showMatchStop pulse a highlight
 * animation on the candies in candyList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;

public class HelpMatch8 : MonoBehaviour
{
	private Transform block;
	private Transform candy;
	private GameObject maskBg;
	private GameObject helpRoot;

	private Transform block1;
	private Transform block2;

	/// <summary>
	/// Candies whose highlight showMatch and showMatchStop toggle; each step replaces the contents,
	/// and an empty list ends the cycle.
	/// </summary>
	List<GameObject> candyList = new List<GameObject>();

	/// <summary>
	/// Camera used to turn touch positions into rays in OnTouchUpEvent; it is assigned at the start
	/// of Start.
	/// </summary>
	Camera boardCam;

	/// <summary>
	/// Runs as a coroutine. The hand animation starts 0.2 s in, the skip button appears about 0.1 s
	/// after that, and input is enabled about 0.5 s in.
	/// </summary>
	IEnumerator Start()
	{
		boardCam = GameProcess.instance.boardCam;

		// Every overlay object is parented here, so destroying helpRoot in finishThisHelp removes
		// them all at once.
		helpRoot = new GameObject ("HelpMatch8");
		helpRoot.AddComponent<RectTransform> ();

		helpRoot.transform.SetParent (GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3 (0,0,-500);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();

		// A nested Canvas with overrideSorting uses its own sortingOrder, so order 2 draws it
		// above canvases with a lower order.
		helpRoot.AddComponent<Canvas> ();
		helpRoot.GetComponent<Canvas> ().overrideSorting = true;
		helpRoot.GetComponent<Canvas> ().sortingOrder = 2;

		// Create black screen
		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;

		blackBg.transform.SetParent (helpRoot.transform);

		// SetParent keeps world position by default, so the clone may inherit an offset from the
		// root at z -500; this resets local z to 0 and keeps x and y.
		blackBg.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform> ().anchoredPosition.x, blackBg.GetComponent<RectTransform> ().anchoredPosition.y, 0);

		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);

		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345f, -500f , -600f);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110f,  -378f , -1200f);

		candyList.Clear ();

		// Same eight blocks, in the same order, as blockViewlist below: candyList holds the candy
		// objects to animate, and blockViewlist holds their block managers.
		candyList.Add (GamePlay.instance._BlockList[0][5]._Candy);
		candyList.Add (GamePlay.instance._BlockList[0][4]._Candy);
		candyList.Add (GamePlay.instance._BlockList[0][3]._Candy);
		candyList.Add (GamePlay.instance._BlockList[1][3]._Candy);
		candyList.Add (GamePlay.instance._BlockList[2][3]._Candy);
		candyList.Add (GamePlay.instance._BlockList[3][3]._Candy);
		candyList.Add (GamePlay.instance._BlockList[4][3]._Candy);
		candyList.Add (GamePlay.instance._BlockList[5][3]._Candy);

		// Started by name because StopCoroutine with a string only stops coroutines that were
		// started with that string.
		StartCoroutine ("showMatch");

		List<BlockManager> blockViewlist = new List<BlockManager>();

		blockViewlist.Add (GamePlay.instance._BlockList [0][5]);
		blockViewlist.Add (GamePlay.instance._BlockList [0][4]);
		blockViewlist.Add (GamePlay.instance._BlockList [0][3]);
		blockViewlist.Add (GamePlay.instance._BlockList [1][3]);
		blockViewlist.Add (GamePlay.instance._BlockList [2][3]);
		blockViewlist.Add (GamePlay.instance._BlockList [3][3]);
		blockViewlist.Add (GamePlay.instance._BlockList [4][3]);
		blockViewlist.Add (GamePlay.instance._BlockList [5][3]);

		BlackBgHelp.instance.BlackBgBlock (blockViewlist);

		// Publishes the blocks of the current step; every path that ends a step clears it again.
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);


		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1) as GameObject;

		helpDialog.transform.SetParent (helpRoot.transform);

		// For orientations other than LandscapeLeft and Portrait, this localPosition is the final
		// placement, because neither branch below overrides it.
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);

		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();

		helpText.gameObject.AddComponent<LocaleText_uGUI>();

		helpText.setTextWithID("txt_help_match8_3");

		helpDialog.transform.Find("tag").gameObject.SetActive (false);

		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(420, 180);

		// Stored on the shared BlackBgHelp instance as well as applied to the dialog below.
		BlackBgHelp.instance.PortraitPosition = new Vector2(0f,-360f);
		BlackBgHelp.instance.LandScapePosition = new Vector2(315f,-30f);

		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36f,-10f);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(36f,-10f);

		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}

		yield return new WaitForSeconds (0.2f);

		StartCoroutine(BlackBgHelp.instance.HandAnim (blockViewlist));

		Invoke ("GenerateSkipBtn", 0.1f);

		yield return new WaitForSeconds (0.3f);

		// Enabled only at the end, so taps during the setup half-second are ignored.
		InputController.Instance.EnableInput ();
	}

	/// <summary>
	/// Ends step one by clearing its blocks and mask, then starts step two by name.
	/// </summary>
	public void finish1Start2()
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		StartCoroutine ("Start2");
	}

	IEnumerator Start2()
	{
		InputController.Instance.DisableInput ();

		// Removes the step-one mask clone first; the remaining children are cleared after the 0.1
		// s wait.
		if (helpRoot.transform != null) {
			if (helpRoot.transform.Find ("BlackBgHelp(Clone)") != null) {
				Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
			}
		}

		yield return new WaitForSeconds (0.1f);

		// Destroy takes effect at the end of the frame, so the help box and skip button from step
		// one vanish before the new ones are created.
		foreach (Transform child in helpRoot.transform) {
			Destroy (child.gameObject);
		}

		InputController.Instance.DisableInput ();

		// Yields one frame at a time until InputController.canInput is true again. Only then is
		// step two built, with input disabled once more before building.
		while (InputController.canInput == false) {
			yield return null;
		}

		InputController.Instance.DisableInput ();

		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;

		blackBg.transform.SetParent (helpRoot.transform);

		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);

		blackBg.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform> ().anchoredPosition.x, blackBg.GetComponent<RectTransform> ().anchoredPosition.y, 0);

		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345f, -500f , -600f);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110f,  -378f , -1200f);

		candyList.Clear ();

		// Step two highlights only block [5][3], the last of step one's eight.
		candyList.Add (GamePlay.instance._BlockList[5][3]._Candy);

		// Stops any running highlight cycle before restarting it; otherwise two interleaved cycles
		// would flip the highlight out of step.
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		StartCoroutine ("showMatch");

		List<BlockManager> blockViewlist = new List<BlockManager>();

		blockViewlist.Add (GamePlay.instance._BlockList [5][3]);

		BlackBgHelp.instance.BlackBgBlock (blockViewlist);

		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1) as GameObject;

		helpDialog.transform.SetParent (helpRoot.transform);

		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);

		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();

		helpText.gameObject.AddComponent<LocaleText_uGUI>();

		helpText.setTextWithID("txt_help_match8_4");

		helpDialog.transform.Find("tag").gameObject.SetActive (false);

		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(420, 170);

		BlackBgHelp.instance.PortraitPosition = new Vector2(0f,-360f);
		// In landscape, the step-two dialog is placed at (0, 50) instead of step one's (315, -30).
		BlackBgHelp.instance.LandScapePosition = new Vector2(0f,50f);

		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}

		yield return new WaitForSeconds (0.2f);

		StartCoroutine(BlackBgHelp.instance.HandAnim (blockViewlist));

		Invoke ("GenerateSkipBtn", 0.1f);

		yield return new WaitForSeconds (0.3f);

		InputController.Instance.EnableInput ();
	}

	/// <summary>
	/// Ends the last step and leaves the overlay on screen for 0.5 s before tearing it down.
	/// </summary>
	public void finish2Start3()
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		Invoke ("finishThisHelp", 0.5f);
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable stops the handler once the component is
	/// disabled or destroyed, which matters because finishThisHelp destroys it.
	/// </summary>
	void OnEnable()
	{
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}

	void OnDisable()
	{
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	/// <summary>
	/// The clone is renamed "SkipBtn" so that OnTouchUpEvent can recognize it by name.
	/// </summary>
	void GenerateSkipBtn()
	{
		GameObject btnSkipClone = Instantiate (GamePlayUI.instance.PrefabbtnSkip) as GameObject;

		btnSkipClone.name = "SkipBtn";

		btnSkipClone.transform.SetParent (helpRoot.transform);

		btnSkipClone.transform.localScale = new Vector3 (1, 1, 1);

		// The positions are also stored on btnSkip.instance; only the one matching the current
		// orientation is applied here.
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0,-490,-210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0,-350,-210);

		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			btnSkipClone.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		} else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait) {
			btnSkipClone.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}
		GameObject btnSkipTxt = btnSkipClone.transform.Find ("btnTxt").gameObject;
		Text txtBtn = btnSkipTxt.GetComponent<Text> ();
		txtBtn.gameObject.AddComponent<LocaleText_uGUI> ();
		txtBtn.setTextWithID("txt_skip");
	}

	/// <summary>
	/// Handles touch-up and mouse-up events by raycasting from the board camera and branching on
	/// the name of the hit object.
	/// </summary>
	void OnTouchUpEvent (Vector2 pos) {

		Ray ray = boardCam.ScreenPointToRay(pos);

		// Distance 10 with layer mask 256 (1 << 8), so only colliders on layer 8 are hit.
		RaycastHit2D rayHit = Physics2D.Raycast (ray.origin, ray.direction, 10, 256);

		if (rayHit.collider != null) {
			// A tap on this button only plays sound and particle feedback here; advancing the step
			// is not done in this handler.
			if (rayHit.transform.name.Equals ("btnPurple(Clone)")) {
				if (InputController.canInput) {

					InputController.Instance.DisableInputForDelay(0.5f);
					InputController.Instance.EnableInput ();

					if (AudioManager.isSoundEnabled) {
						GameUIController.Instance.transform.audioSource ().PlayOneShot (GameUIController.Instance.ButtonTapSound2);
					}

					rayHit.transform.Find ("particle").gameObject.SetActive (true);

				}
			}

			// Skip clears the mask and help blocks at once and shows the particle, which stays
			// visible during the 0.5 s before finishThisHelp runs.
			if (rayHit.transform.name.Equals ("SkipBtn")) {
				if (InputController.canInput) {

					if (AudioManager.isSoundEnabled) {
						GameUIController.Instance.transform.audioSource ().PlayOneShot (GameUIController.Instance.ButtonTapSound2);
					}

					GamePlayUI.instance.HelpMatchCandyCount.Clear ();
					BlackBgHelp.instance.BlackBgBlockDisable ();
					rayHit.transform.Find ("particle").gameObject.SetActive (true);
					Invoke ("finishThisHelp", 0.5f);
				}
			}

		}
	}

	/// <summary>
	/// Stops the highlight cycle, sets helpMatch8Stage to 0, clears the help and pause flags,
	/// restarts hints if a MatchIndicator exists, and then removes the overlay and this component.
	/// </summary>
	public void finishThisHelp()
	{
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		GamePlay.instance.helpMatch8Stage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		if (MatchIndicator.instance != null) {
			MatchIndicator.instance.StartHint ();
		}
		Destroy (helpRoot);
		// Only this component is destroyed; the GameObject that carries it remains.
		Destroy (transform.GetComponent<HelpMatch8> ());
	}

	/// <summary>
	/// With a non-empty list, the highlight turns on at 3 s, showMatchStop turns it off at 6 s, and
	/// it turns on again at 9 s, repeating until stopped by name or the list is emptied.
	/// </summary>
	IEnumerator showMatch()
	{
		yield return new WaitForSeconds (3);

		if (candyList.Count > 0) {
			foreach (GameObject candy in candyList) {
				// Skips candies that have been destroyed since the list was filled.
				if (candy != null) {
					candy.GetComponent<Animation>().Play("CandyHightLight");
				}
			}

			StartCoroutine ("showMatchStop");
		}
	}

	IEnumerator showMatchStop()
	{
		yield return new WaitForSeconds (3);

		if (candyList.Count > 0) {
			foreach (GameObject candy in candyList) {
				if (candy != null) {
					// Stop() halts every animation on the candy, not only the highlight clip.
					candy.GetComponent<Animation>().Stop();
				}
			}
			StartCoroutine ("showMatch");
		}
	}
}
