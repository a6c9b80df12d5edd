/*
 * Runs a two-stage guided help sequence built like HelpOpenClose. Start builds an overlay under
 * the gameplay canvas and waits for the gameplay screen. It then highlights five blocks sharing
 * second index 3, shows a localized dialog and re-enables input. finish1Start2 clears that stage
 * and starts Start2, which waits for input to return and the game to unpause before highlighting a
 * single block. finish2End runs finishThisHelp to remove the overlay, set helpPowerBreakerStage to
 * 0, clear the help flags and remove this component, while showMatch pulses whatever candyList
 * holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;

public class HelpPowerBreaker: MonoBehaviour {

	Transform block;
	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;
	Transform block1;
	Transform block2;
	Camera boardCam;
	/// <summary>
	/// Read by showMatch on every cycle, so refilling it redirects the highlight without restarting
	/// the loop.
	/// </summary>
	List<GameObject> candyList = new List<GameObject> ();

	IEnumerator Start()
	{
		// Stays true from here until the end of finishThisHelp.
		GamePlayUI.instance.isHelpCompleted = true;
		boardCam = GameProcess.instance.boardCam;
		// A new object separate from this component's own, so destroying it does not end this
		// component's coroutines.
		helpRoot = new GameObject ("HelpPowerBreaker");
		helpRoot.AddComponent<RectTransform> ();
		helpRoot.transform.SetParent (GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3 (0f, 0f, -500f);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide> ();
		// Overriding sorting puts the help layer at order 2 regardless of the parent canvas.
		helpRoot.AddComponent<Canvas> ();
		helpRoot.GetComponent<Canvas> ().overrideSorting = true;
		helpRoot.GetComponent<Canvas> ().sortingOrder = 2;
		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (true);
		blackBg.transform.Find ("BlackBg").GetComponent<SpriteRenderer> ().enabled = true;
		blackBg.transform.Find ("BlackBg").GetComponent<SpriteRenderer> ().color = new Color(1, 1, 1, 1);
		blackBg.transform.Find ("BlackBg").GetComponent<SpriteRenderer> ().sortingOrder = 0;
		blackBg.GetComponent<RectTransform> ().anchoredPosition3D =
			new Vector3 (blackBg.GetComponent<RectTransform>().anchoredPosition.x , blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		// Block lookups below wait until the top screen on the stack is GamePlay.
		while (StackManager.Instance.PeekScreen().name != "GamePlay") {
			yield return null;
		}
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345, -500f, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110, -378f, -1200);
		// Five blocks with first index 0 to 4 and second index 3; candyList and
		// HelpMatchCandyCount repeat the same cells and must stay in step.
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add (GamePlay.instance._BlockList [0] [3]);
		blockViewlist.Add (GamePlay.instance._BlockList [1] [3]);
		blockViewlist.Add (GamePlay.instance._BlockList [2] [3]);
		blockViewlist.Add (GamePlay.instance._BlockList [3] [3]);
		blockViewlist.Add (GamePlay.instance._BlockList [4] [3]);
		BlackBgHelp.instance.BlackBgBlock (blockViewlist);
		//to the hilight match
		candyList.Clear ();
		candyList.Add (GamePlay.instance._BlockList[0][3]._Candy);
		candyList.Add (GamePlay.instance._BlockList[1][3]._Candy);
		candyList.Add (GamePlay.instance._BlockList[2][3]._Candy);
		candyList.Add (GamePlay.instance._BlockList[3][3]._Candy);
		candyList.Add (GamePlay.instance._BlockList[4][3]._Candy);
		// Named start so finishThisHelp can stop it by name.
		StartCoroutine ("showMatch");
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent (helpRoot.transform);
		// Overridden by the anchored position below for LandscapeLeft and Portrait; it only
		// remains for other orientations.
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, 0);
		helpText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2 (330 ,160);
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txtPowerBreaker");
		// Portrait places the dialog at y -395, landscape at (375, 60).
		BlackBgHelp.instance.PortraitPosition = new Vector2 (0f, -395);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (375, 60);

		BlackBgHelp.instance.PortraitTagPosition = new Vector2 (36f, -10);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2 (36f, -10);
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		// With a TimeDecreaseFactor of 1 these waits are 0.2 s and 0.3 s.
		yield return new WaitForSeconds (GamePlay.TimeDecreaseFactor * 0.2f);
		BlackBgHelp.instance.StartCoroutine ("HandAnim", blockViewlist);
		// The block at [5][3], next to the highlighted line, is revealed as well.
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [5][3]);
		yield return new WaitForSeconds (GamePlay.TimeDecreaseFactor * 0.3f);
		InputController.Instance.EnableInput ();
	}
	/// <summary>
	/// showMatch keeps running with an empty candyList until Start2 refills it.
	/// </summary>
	public void finish1Start2(){
		candyList.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		StartCoroutine ("Start2");
	}
	IEnumerator Start2()
	{
		InputController.Instance.DisableInput ();
		// Destroy is deferred to the end of the frame, so iteration is unaffected; only the
		// background clone survives, with its sprite hidden.
		foreach (Transform child in helpRoot.transform) {
			if (child.name != "BlackBgHelp(Clone)") {
				Destroy (child.gameObject);
			} else {
				child.Find("BlackBg").GetComponent<SpriteRenderer> ().enabled = false;
			}

		}
		BlackBgHelp.instance.BlackBgBlockDisable ();
		InputController.Instance.DisableInput ();

		// Waits for canInput to become true, then turns input off again for the remaining waits.
		while (!InputController.canInput) {
			yield return null;
		}
		InputController.Instance.DisableInput ();
		// The second stage does not proceed while the game is paused.
		while (GamePlayUI.instance.isGamePaused == true) {
			yield return null;
		}
		yield return new WaitForSeconds (GamePlay.TimeDecreaseFactor * 0.4f);
		InputController.Instance.DisableInput ();
		// Shows the kept background sprite again for the second stage.
		foreach (Transform child in helpRoot.transform) {
			if (child.name != "BlackBgHelp(Clone)") {

			} else {
				child.Find("BlackBg").GetComponent<SpriteRenderer> ().enabled = true;
			}

		}
		candyList.Clear ();
		// Second stage narrows the highlight to the single block [4][3].
		candyList.Add (GamePlay.instance._BlockList[4][3]._Candy);
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add (GamePlay.instance._BlockList[4][3]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [5][3]);
		BlackBgHelp.instance.BlackBgBlock (blockViewlist);
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);
		//dialog

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, 0);
		helpText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2 (330 ,160);
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		// Same text key as the first stage.
		helpText.setTextWithID ("txtPowerBreaker");
		BlackBgHelp.instance.PortraitPosition = new Vector2 (0f, -395);
		// Landscape y is -60 here instead of 60 in the first stage; portrait is unchanged.
		BlackBgHelp.instance.LandScapePosition = new Vector2 (375, -60);

		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		//dialog
		yield return new WaitForSeconds (GamePlay.TimeDecreaseFactor * 0.2f);
		BlackBgHelp.instance.StartCoroutine ("HandAnim", blockViewlist);
		//dialog
		yield return new WaitForSeconds (GamePlay.TimeDecreaseFactor * 0.3f);
		InputController.Instance.EnableInput ();

	}
	/// <summary>
	/// Clears shared state before finishThisHelp tears the overlay down.
	/// </summary>
	public void finish2End(){
		candyList.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		StartCoroutine ("finishThisHelp");

	}
	IEnumerator finishThisHelp(){
		// Ends the self-restarting highlight loop.
		StopCoroutine ("showMatch");
		foreach (Transform child in helpRoot.transform) {
			if (child.name != "BlackBgHelp(Clone)") {
				Destroy (child.gameObject);
			}
		}
		BlackBgHelp.instance.BlackBgBlockDisable ();

		GamePlayUI.instance.disablehelpOnScreen ();
		// Also removes the kept background clone; this coroutine keeps running on this component.
		Destroy (helpRoot);

		// The stage and flag resets wait until input is available.
		while (InputController.canInput == false) {
			yield return null;
		}
		GamePlay.instance.helpPowerBreakerStage = 0;
		GamePlayUI.instance.isHelpCompleted = false;
		GamePlayUI.instance.isGamePaused = false;
		// Removes only this component, leaving its GameObject.
		Destroy (this.transform.GetComponent<HelpPowerBreaker> ());
	}
	/// <summary>
	/// Waits 2 s, triggers the highlight on every live candy with an Animator, waits 3 s, then
	/// restarts itself, repeating every 5 s.
	/// </summary>
	IEnumerator showMatch(){
		yield return new WaitForSeconds (2f);
		if (candyList.Count > 0) {
			foreach (GameObject ChildInteractor in candyList) {
				if (ChildInteractor != null && ChildInteractor.GetComponent<Animator> () != null) {
					ChildInteractor.GetComponent<Animator> ().SetTrigger ("CandyHightLight");
				}
			}
		}
		yield return new WaitForSeconds (3f);
		StartCoroutine ("showMatch");
	}
}
