/*
 * Runs a two-step tutorial that dims the board except for chosen cells and blinks the candies in
 * them. Start builds a sorting canvas under the gameplay UI. It masks five cells in row 2, shows a
 * localized hint box, starts the hand animation and a skip button, then re-enables input.
 * finish1Start2 clears step one, and Start2 rebuilds the same overlay pieces for eight other
 * cells. showMatch and showMatchStop call each other every three seconds over whatever candyList
 * currently holds. finishThisHelp stops that loop, resets the help flags and stage, and destroys
 * the overlay and this component.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LannoLin.Controllers;

public class HelpMatchTwoRokCandy : MonoBehaviour
{
	Transform block;
	Transform candy;
	GameObject maskBg;

	GameObject helpRoot;

	Transform block1;
	Transform block2;

	/// <summary>
	/// Candies to blink in the current step; each step clears and refills it, and
	/// showMatch/showMatchStop read it on every pass.
	/// </summary>
	List < GameObject > candyList = new List<GameObject> ();


	/// <summary>
	/// Cached in Start and used by OnTouchUpEvent to turn screen positions into board rays.
	/// </summary>
	Camera boardCam;

	/// <summary>
	/// Unity runs Start as a coroutine, so the waits near the end stagger the hand animation, the
	/// skip button and input enabling.
	/// </summary>
	IEnumerator Start ()
	{
		boardCam = GameProcess.instance.boardCam;
		helpRoot = new GameObject ("HelpMatchTwoRokCandy");
		helpRoot.AddComponent<RectTransform> ();
		helpRoot.transform.SetParent (GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3 (0, 0, -500.0f);
		helpRoot.transform.localScale = Vector3.one;

		helpRoot.AddComponent<PowerHide> ();
		// The extra Canvas with overrideSorting lets the overlay use its own sortingOrder of 2,
		// drawing above canvases with a lower order.
		helpRoot.AddComponent<Canvas> ();
		helpRoot.GetComponent<Canvas> ().overrideSorting = true;
		helpRoot.GetComponent<Canvas> ().sortingOrder = 2;


		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent (helpRoot.transform);
		// Keeps the prefab's anchored x and y but forces z to 0 so the mask sits in the root's
		// plane.
		blackBg.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform> ().anchoredPosition.x, blackBg.GetComponent<RectTransform> ().anchoredPosition.y, 0.0f);
		// Only the prefab's BlackBg child is hidden; which cells stay visible is then set through
		// BlackBgBlock below.
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);

		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345.0f, -500.0f, -600.0f);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110.0f, -378.0f, -1200.0f);

		List<BlockManager> blockViewlist = new List<BlockManager> ();
		candyList.Clear ();
		// Row 2, columns 2 to 6: five adjacent cells. The list is filled before showMatch starts
		// because that coroutine reads it after its first 3 s wait.
		candyList.Add (GamePlay.instance._BlockList [2] [2]._Candy);
		candyList.Add (GamePlay.instance._BlockList [2] [3]._Candy);
		candyList.Add (GamePlay.instance._BlockList [2] [4]._Candy);
		candyList.Add (GamePlay.instance._BlockList [2] [5]._Candy);
		candyList.Add (GamePlay.instance._BlockList [2] [6]._Candy);
		// Started by name so StopCoroutine("showMatch") in Start2 and finishThisHelp can stop it.
		StartCoroutine ("showMatch");
		blockViewlist.Add (GamePlay.instance._BlockList [2] [2]);
		blockViewlist.Add (GamePlay.instance._BlockList [2] [3]);
		blockViewlist.Add (GamePlay.instance._BlockList [2] [4]);
		blockViewlist.Add (GamePlay.instance._BlockList [2] [5]);
		blockViewlist.Add (GamePlay.instance._BlockList [2] [6]);
		BlackBgHelp.instance.BlackBgBlock (blockViewlist);
		// Cleared before AddRange so the count list holds only this step's cells, not leftovers.
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120.0f, -380.0f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_help_TwoRockCandy_1"); 
		BlackBgHelp.instance.PortraitPosition = new Vector2 (0.0f, -300.0f);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (0.0f, -200.0f);

		// Only LandscapeLeft and Portrait reposition the dialog; any other orientation keeps the
		// localPosition set above.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == UnityEngine.ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == UnityEngine.ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		// Timeline: hand animation at 0.2 s, skip button at 0.3 s, input re-enabled at 0.5 s after
		// the yield began.
		yield return new WaitForSeconds (0.2f);
		StartCoroutine (BlackBgHelp.instance.HandAnim (blockViewlist));
		Invoke ("GenerateSkipBtn",0.1f);		
		yield return new WaitForSeconds (0.3f);
		Singleton<InputController>.Instance.EnableInput ();
	}

	/// <summary>
	/// Ends step one by clearing the tracked cells and the mask, then runs Start2 by name.
	/// </summary>
	public void finish1Start2 ()
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		StartCoroutine ("Start2");
	}

	IEnumerator Start2 ()
	{
		Singleton<InputController>.Instance.DisableInput ();
		// The old mask is removed by name first; the remaining children (dialog, skip button) go
		// in the loop after the 0.1 s wait.
		if (helpRoot.transform != null && helpRoot.transform.Find ("BlackBgHelp(Clone)")) {
			GameObject.Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
		}
		yield return new WaitForSeconds (0.1f);
		foreach (Transform child in helpRoot.transform) {
			GameObject.Destroy (child.gameObject);
		}

		// Waits until InputController.canInput becomes true again, which this coroutine does not
		// set itself, then disables input once more before building step two.
		Singleton<InputController>.Instance.DisableInput ();
		while (!InputController.canInput) {
			yield return null;
		}
		Singleton<InputController>.Instance.DisableInput ();
		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);

		blackBg.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform> ().anchoredPosition.x, blackBg.GetComponent<RectTransform> ().anchoredPosition.y, 0.0f);

		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345.0f, -500.0f, -600.0f);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110.0f, -378.0f, -1200.0f);

		List<BlockManager> blockViewlist = new List<BlockManager> ();
		candyList.Clear ();
		// Step two: column 8 rows 0 to 5, plus cells (6,7) and (5,6), giving eight cells.
		candyList.Add (GamePlay.instance._BlockList [0] [8]._Candy);
		candyList.Add (GamePlay.instance._BlockList [1] [8]._Candy);
		candyList.Add (GamePlay.instance._BlockList [2] [8]._Candy);
		candyList.Add (GamePlay.instance._BlockList [3] [8]._Candy);
		candyList.Add (GamePlay.instance._BlockList [4] [8]._Candy);
		candyList.Add (GamePlay.instance._BlockList [5] [8]._Candy);
		candyList.Add (GamePlay.instance._BlockList [6] [7]._Candy);
		candyList.Add (GamePlay.instance._BlockList [5] [6]._Candy);
		// Stopping both halves of the blink loop before restarting prevents two loops running at
		// once and restarts the 3 s delay for the new candies.
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		StartCoroutine ("showMatch");
		blockViewlist.Add (GamePlay.instance._BlockList [0] [8]);
		blockViewlist.Add (GamePlay.instance._BlockList [1] [8]);
		blockViewlist.Add (GamePlay.instance._BlockList [2] [8]);
		blockViewlist.Add (GamePlay.instance._BlockList [3] [8]);
		blockViewlist.Add (GamePlay.instance._BlockList [4] [8]);
		blockViewlist.Add (GamePlay.instance._BlockList [5] [8]); 
		blockViewlist.Add (GamePlay.instance._BlockList [6] [7]);
		blockViewlist.Add (GamePlay.instance._BlockList [5] [6]);

		BlackBgHelp.instance.BlackBgBlock (blockViewlist);

		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120.0f, -380.0f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_help_TwoRockCandy_2"); 
		// Step two shifts the dialog left compared with step one: x -110 in portrait, -130 in
		// landscape.
		BlackBgHelp.instance.PortraitPosition = new Vector2 (-110.0f, -300.0f);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (-130.0f, -200.0f);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == UnityEngine.ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == UnityEngine.ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		yield return new WaitForSeconds (0.2f);
		StartCoroutine (BlackBgHelp.instance.HandAnim (blockViewlist));
		Invoke ("GenerateSkipBtn",0.1f);		
		yield return new WaitForSeconds (0.3f);
		Singleton<InputController>.Instance.EnableInput ();
	}

	/// <summary>
	/// Ends the tutorial after 0.5 s rather than building another step.
	/// </summary>
	public void finish2Start3 ()
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		Invoke ("finishThisHelp", 0.5f);
	}

	//Touch
	void OnEnable ()
	{
		// Touch-up and mouse-up share one handler; OnDisable removes both, so destroying this
		// component stops input handling.
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}

	void OnDisable ()
	{
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	/// <summary>
	/// The button is renamed "SkipBtn" because OnTouchUpEvent recognises it by that exact name.
	/// </summary>
	void GenerateSkipBtn ()
	{
		GameObject skipbtn = Instantiate (GamePlayUI.instance.PrefabbtnSkip) as GameObject;
		skipbtn.name = "SkipBtn";
		skipbtn.transform.SetParent (helpRoot.transform);
		skipbtn.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, -470, -210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, -360, -210);

		// As with the dialog, only LandscapeLeft and Portrait set a position for the button.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			skipbtn.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			skipbtn.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}

		GameObject skipBtn_text = skipbtn.transform.Find ("btnTxt").gameObject;
		Text txt_skip = skipBtn_text.GetComponent<Text> ();
		txt_skip.gameObject.AddComponent<LocaleText_uGUI> ();
		txt_skip.setTextWithID ("txt_skip");
	}

	void OnTouchUpEvent (Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay (pos);
		// Casts up to 10 units and only hits colliders on layer 8 (mask 1 << 8 = 256).
		RaycastHit2D hit = Physics2D.Raycast (ray.origin, ray.direction, 10, 1 << 8);

		if (hit.collider != null) {

			// Both button branches act only while InputController.canInput is true; this one plays
			// the tap sound and shows the button's particle child.
			if (hit.transform.name.Equals ("btnPurple(Clone)") && InputController.canInput == true) {
				Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				Singleton<InputController>.Instance.EnableInput ();
				if (AudioManager.isSoundEnabled) {
					Singleton<GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton<GameUIController>.Instance.ButtonTapSound2);
				}
				hit.transform.Find ("particle").gameObject.SetActive (true);
			}

			if (hit.transform.name.Equals ("SkipBtn") && InputController.canInput == true) {

				if (AudioManager.isSoundEnabled) {
					Singleton<GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton<GameUIController>.Instance.ButtonTapSound2);
				}

				// Same teardown as finish2Start3, so skipping from either step ends the whole
				// tutorial after 0.5 s.
				GamePlayUI.instance.HelpMatchCandyCount.Clear ();
				BlackBgHelp.instance.BlackBgBlockDisable ();
				hit.transform.Find ("particle").gameObject.SetActive (true);
				Invoke ("finishThisHelp", 0.5f);
			}


		}
	}

	/// <summary>
	/// Unpauses the game, clears the help-on-screen flag and resets helpMatchTwoRokCandyStage to 0,
	/// restarting hints when a MatchIndicator exists.
	/// </summary>
	public void finishThisHelp ()
	{
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		GamePlay.instance.helpMatchTwoRokCandyStage = 0;
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		if (MatchIndicator.instance != null) {
			MatchIndicator.instance.StartHint ();
		}
		GameObject.Destroy (helpRoot);
		// Destroying the component also stops its coroutines and triggers OnDisable, which
		// unsubscribes the touch handlers.
		GameObject.Destroy (transform.GetComponent<HelpMatchTwoRokCandy> ());
	}

	/// <summary>
	/// Blink cycle: highlight at 3 s, stop at 6 s, highlight at 9 s, and so on. An empty candyList
	/// ends the loop, and null entries are skipped.
	/// </summary>
	IEnumerator showMatch ()
	{
		yield return new WaitForSeconds (3.0f);
		if (candyList.Count > 0) {
			foreach (GameObject candy in candyList) {
				if (candy != null) {
					candy.GetComponent<Animation> ().Play ("CandyHightLight");
				}
			}
			StartCoroutine ("showMatchStop");
		}
	}

	IEnumerator showMatchStop ()
	{
		yield return new WaitForSeconds (3.0f);
		// If candyList is empty here, showMatch is not restarted and the blinking stops.
		if (candyList.Count > 0) {
			foreach (GameObject candy in candyList) {
				if (candy != null) {
					candy.GetComponent<Animation> ().Stop ();
				}
			}
			StartCoroutine ("showMatch");
		}
	}

}
