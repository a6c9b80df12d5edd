/*
 * Runs a three-step tutorial overlay on the match board, drawn on its own sorted canvas under the
 * gameplay UI. Start builds step 1: a dimmed background exposing four blocks in column 1, a
 * localized help box, a pointing-hand animation and a Skip button. The public methods
 * finish1Start2 and finish2Start3, which nothing in this class calls, tear down the overlay's
 * children and rebuild it for step 2 (one block) and step 3 (two exposed blocks and an OK button).
 * Touch-up events are raycast through the board camera; a hit on OK or Skip schedules
 * finishThisHelp, which stops the highlight loop, resets the game's help and pause flags and
 * destroys the overlay and this component. Meanwhile showMatch and showMatchStop start each other
 * in turn, toggling a highlight animation on the candies in candyList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using DG;
using LannoLin.Controllers;
using System;

public class HelpMatchRabbit : MonoBehaviour {
	
	Transform block;
	Transform candy;

	
	GameObject maskBg;
	GameObject helpRoot;
	Transform block1;
	Transform block2;
	/// <summary>
	/// Candies whose highlight animation is toggled by showMatch and showMatchStop; each step
	/// clears and refills it, except step 3, which leaves step 2's entry in place.
	/// </summary>
	List<GameObject> candyList = new List<GameObject>();
	/// <summary>
	/// Camera used by OnTouchUpEvent to turn screen touches into rays.
	/// </summary>
	Camera boardCam;
	
	// Use this for initialization
	IEnumerator Start () {

		boardCam = GameProcess.instance.boardCam;

		// Every object the tutorial creates is parented under this root, so finishThisHelp can
		// remove them all with one Destroy.
		helpRoot = new GameObject ("HelpMatchRabbit");
		helpRoot.AddComponent<RectTransform> ();
		helpRoot.transform.SetParent (GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3 (0, 0, -500);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide> ();
		// The added Canvas, with overrideSorting on, uses its own sort order of 2 instead of
		// inheriting the parent canvas's order.
		helpRoot.AddComponent<Canvas> ();
		helpRoot.GetComponent<Canvas> ().overrideSorting = true;
		helpRoot.GetComponent<Canvas> ().sortingOrder = 2;	
		
		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent (helpRoot.transform);
		// Keeps the instantiated background's anchored x and y but forces its z to 0; the inner
		// "BlackBg" child is then turned off.
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345f, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110f, -378f, -1200f);
		// The four candies at rows 3 to 6 of column 1 are the ones highlighted in step 1.
		candyList.Clear ();
		candyList.Add (GamePlay.instance._BlockList [3] [1]._Candy);
		candyList.Add (GamePlay.instance._BlockList [4] [1]._Candy);
		candyList.Add (GamePlay.instance._BlockList [5] [1]._Candy);
		candyList.Add (GamePlay.instance._BlockList [6] [1]._Candy);
		// Started by name because StopCoroutine with a string only stops coroutines started with
		// that same string, which Start2 and finishThisHelp rely on.
		StartCoroutine ("showMatch");
		List<BlockManager> blockViewlist = new List<BlockManager>();
		blockViewlist.Add(GamePlay.instance._BlockList[3][1]);
		blockViewlist.Add(GamePlay.instance._BlockList[4][1]);
		blockViewlist.Add(GamePlay.instance._BlockList[5][1]);
		blockViewlist.Add(GamePlay.instance._BlockList[6][1]);

		// The same four blocks go to the background and to HelpMatchCandyCount, which
		// finish1Start2, finish2Start3 and the button handlers clear.
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);
		// Block [2][1] is also exposed but is not in the highlighted list.
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [2] [1]);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120,-380,-7.6f);
		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_rabbit_1");
		BlackBgHelp.instance.PortraitPosition = new Vector2(110, -300);
		BlackBgHelp.instance.LandScapePosition = new Vector2(150, -200);
		// Only LandscapeLeft and Portrait are handled; for any other orientation the dialog keeps
		// the localPosition set above.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {

			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {

			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}

		// Timing: the hand animation starts at about 0.2 s, the Skip button appears 0.1 s later at
		// about 0.3 s, and input is enabled at about 0.5 s.
		yield return new WaitForSeconds (0.2f);
		StartCoroutine (BlackBgHelp.instance.HandAnim (blockViewlist));
		Invoke ("GenerateSkipBtn", 0.1f);
		yield return new WaitForSeconds (0.3f);
		Singleton<InputController>.Instance.EnableInput ();

	}

	/// <summary>
	/// Clears the step 1 block list and background blocking before Start2 rebuilds the overlay.
	/// </summary>
	public void finish1Start2(){
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		StartCoroutine ("Start2");
	}

	IEnumerator Start2(){

		Singleton<InputController>.Instance.DisableInput ();

		// The background clone is removed at once; the remaining children (dialog, Skip button) go
		// after the 0.1 s wait.
		if(helpRoot.transform != null && helpRoot.transform.Find ("BlackBgHelp(Clone)") != null){
			Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
		}

		yield return new WaitForSeconds(0.1f);
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}

		Singleton<InputController>.Instance.DisableInput ();

		// Yields one frame at a time until InputController.canInput turns true, then disables
		// input again while step 2 is built.
		while (!InputController.canInput) {
			yield return null;
		}
		Singleton<InputController>.Instance.DisableInput ();

		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345f, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110f, -378f, -1200f);
		candyList.Clear ();
		candyList.Add (GamePlay.instance._BlockList [6] [1]._Candy);
		// Both loop coroutines are stopped before restarting showMatch so only one highlight loop
		// runs, now over the single candy at [6][1].
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		StartCoroutine ("showMatch");
		List<BlockManager> blockViewlist = new List<BlockManager>();
		blockViewlist.Add(GamePlay.instance._BlockList[6][1]);

		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [5] [1]);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120,-380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_rabbit_2");
		BlackBgHelp.instance.PortraitPosition = new Vector2(110, -300);
		BlackBgHelp.instance.LandScapePosition = new Vector2(150, -200);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {

			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {

			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}

		yield return new WaitForSeconds (0.2f);
		StartCoroutine (BlackBgHelp.instance.HandAnim (blockViewlist));
		Invoke ("GenerateSkipBtn", 0.1f);

		yield return new WaitForSeconds (0.3f);
		Singleton<InputController>.Instance.EnableInput ();
	}

	public void finish2Start3(){
		// Cancels a pending OK-button spawn before Start3 schedules its own.
		CancelInvoke ("GenerateOkBtn");
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		StartCoroutine ("Start3");

	}

	/// <summary>
	/// Set by OnTouchUpEvent when the OK button is tapped; Start3 waits on it.
	/// </summary>
	bool taOKbtn;
	IEnumerator Start3(){

		taOKbtn = false;
		// Unlike Start2, this does not check helpRoot.transform for null before searching it.
		if (helpRoot.transform.Find ("BlackBgHelp(Clone)") != null) {
			Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
		}
		yield return new WaitForSeconds (0.1f);
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}

		Singleton<InputController>.Instance.DisableInput ();
		while (!InputController.canInput) {
			yield return null;
		}

		Singleton<InputController>.Instance.DisableInput ();
		BlackBgHelp.instance.BlackBgBlockDisable ();

		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345f, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110f, -378f, -1200f);
		// An empty list goes to BlackBgBlock; candyList is not touched, so the highlight loop
		// keeps toggling the step 2 candy.
		List<BlockManager> blockViewlist = new List<BlockManager>();

		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		// Step 3 exposes two blocks, [0][3] and [2][5], instead of highlighting a column.
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [0] [3]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [2] [5]);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120,-380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_rabbit_3");
		BlackBgHelp.instance.PortraitPosition = new Vector2(0, -300);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0, -200);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {

			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {

			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		// With the "tag" child hidden, the box is resized to 420 by 300 and the text moved up to y
		// 50; GenerateOkBtn puts the button at y -65 inside this box.
		helpDialog.transform.Find ("tag").gameObject.SetActive (false);
		helpDialog.GetComponent<RectTransform> ().sizeDelta = new Vector2 (420, 300);
		helpText.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (helpText.GetComponent<RectTransform> ().anchoredPosition.x, 50);
		Singleton<InputController>.Instance.EnableInput ();


		// The OK button appears 0.5 s after input is enabled; the loop below then yields every
		// frame until taOKbtn is set.
		Invoke ("GenerateOkBtn", 0.5f);
		while (!taOKbtn) {
			yield return null;
		}

	}

	void GenerateOkBtn(){
		GameObject btnPurpel = Instantiate (GamePlayUI.instance.PrefabbtnPurple);
		// Found by its instantiated name, so the step 3 dialog must still exist when this runs;
		// OnTouchUpEvent matches the button by the name "btnPurple(Clone)".
		btnPurpel.transform.SetParent (helpRoot.transform.Find ("HelpBox1(Clone)").transform);
		btnPurpel.transform.localPosition = new Vector3 (0, -65, -210);
		btnPurpel.transform.localScale = new Vector3 (1.5f, 1.5f, 1);

		GameObject BtnAtxt = btnPurpel.transform.Find ("btnTxt").gameObject;
		Text BtnAtxt_Text = BtnAtxt.GetComponent<Text>();
		BtnAtxt_Text.gameObject.AddComponent<LocaleText_uGUI>();
		BtnAtxt_Text.setTextWithID("ok");

	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable pairs the handlers; destroying this
	/// component in finishThisHelp runs OnDisable, so the handler does not stay registered.
	/// </summary>
	void OnEnable(){
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}

	void OnDisable (){
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	void GenerateSkipBtn(){
		GameObject btnSkips = Instantiate (GamePlayUI.instance.PrefabbtnSkip) as GameObject;
		// Renamed so OnTouchUpEvent can recognise it as "SkipBtn".
		btnSkips.name = "SkipBtn";
		btnSkips.transform.SetParent (helpRoot.transform);
		btnSkips.transform.localScale = new Vector3 (1, 1, 1);
		// The shared btnSkip instance holds the per-orientation positions; the one matching the
		// current orientation is then applied.
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, -470f, -210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, -360f, -210);

		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			
			btnSkips.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			
			btnSkips.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}

		GameObject BtnAtxt = btnSkips.transform.Find ("btnTxt").gameObject;
		Text BtnAtxt_Text = BtnAtxt.GetComponent<Text>();
		BtnAtxt_Text.gameObject.AddComponent<LocaleText_uGUI>();
		BtnAtxt_Text.setTextWithID("txt_skip");
	}


	void OnTouchUpEvent (Vector2 pos){

		Ray ray = boardCam.ScreenPointToRay(pos);
		// Casts up to distance 10 against layer mask 256, which in Unity's bitmask format selects
		// only layer 8.
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 256);

		if (hit.collider != null) {

			// Both button checks also require InputController.canInput, so taps are ignored while
			// input is disabled.
			if (hit.transform.name.Equals ("btnPurple(Clone)") && InputController.canInput) {
				// Setting this ends Start3's waiting loop.
				taOKbtn = true;

				Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				Singleton<InputController>.Instance.EnableInput ();

				if (AudioManager.isSoundEnabled) {
					Singleton<GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton<GameUIController>.Instance.ButtonTapSound2);

				}	
				hit.transform.Find ("particle").gameObject.SetActive (true);
				GamePlayUI.instance.HelpMatchCandyCount.Clear ();
				BlackBgHelp.instance.BlackBgBlockDisable ();
				// The 0.5 s delay lets the button's particle effect play before the overlay is
				// destroyed.
				Invoke ("finishThisHelp", 0.5f);
			}

			// Skip does the same cleanup but does not set taOKbtn; it can end the tutorial at any
			// step.
			if (hit.transform.name.Equals ("SkipBtn") && InputController.canInput) {

				
				if (AudioManager.isSoundEnabled) {
					Singleton<GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton<GameUIController>.Instance.ButtonTapSound2);

				}
				GamePlayUI.instance.HelpMatchCandyCount.Clear ();
				BlackBgHelp.instance.BlackBgBlockDisable ();
				hit.transform.Find ("particle").gameObject.SetActive (true);
				Invoke ("finishThisHelp", 0.5f);
			}

		}
	}

	public void finishThisHelp(){
		
		// Stopped by name to match how the loops were started; otherwise the loop would keep
		// running until this component is destroyed.
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");

		// Resets the game's tutorial stage counter and clears the help and pause flags so normal
		// play resumes.
		GamePlay.instance.helpMatchRabbitStage = 0;

		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		// The hint restarts only when a MatchIndicator instance exists.
		if(MatchIndicator.instance != null)
		{
		MatchIndicator.instance.StartHint ();
		}
	
		// Destroying the root removes every overlay object; removing this component then
		// unsubscribes the touch handlers through OnDisable.
		Destroy (helpRoot);
		Destroy(GetComponent<HelpMatchRabbit> ());

	}

	/// <summary>
	/// Together with showMatchStop this forms a loop: play at 3 s, stop at 6 s, play at 9 s, and so
	/// on, for as long as candyList is non-empty when a check runs.
	/// </summary>
	IEnumerator showMatch(){
		yield return new WaitForSeconds (3f);
		if (candyList.Count > 0) {
			
			foreach (GameObject i in candyList) {
				// Candies that were matched or destroyed compare equal to null and are skipped.
				if(i!=null)
				{
					i.GetComponent <Animation> ().Play ("CandyHightLight");
				}
			}

			StartCoroutine ("showMatchStop");
		}
	}

	/// <summary>
	/// Stops the highlight on the same candies, then restarts showMatch; an empty candyList at this
	/// check ends the loop.
	/// </summary>
	IEnumerator showMatchStop(){
		yield return new WaitForSeconds (3f);
		if (candyList.Count > 0) {
			
			foreach (GameObject i in candyList) {
				if(i!=null)
				{
					i.GetComponent <Animation> ().Stop ();
				}
			}

			StartCoroutine ("showMatch");
		}
	}

}
