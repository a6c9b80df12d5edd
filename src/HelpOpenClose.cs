/*
 * Runs a two-stage guided help sequence on the game board. Start builds an overlay root under the
 * gameplay canvas and waits for the gameplay screen. It then highlights four blocks, shows a
 * localized dialog and turns input back on. finish1Start2 clears that stage and launches Start2,
 * which waits for input to return and the game to unpause before highlighting three other blocks
 * with a second dialog. finish2End runs finishThisHelp, which removes the overlay, sets
 * helpOpenCloseStage to 0, clears the flags and removes this component, while showMatch keeps
 * pulsing whatever candyList holds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;

public class HelpOpenClose: MonoBehaviour {

	Transform block;
	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;
	Transform block1;
	Transform block2;
	Camera boardCam;
	/// <summary>
	/// Shared between the stage coroutines and showMatch: each stage clears and refills it, and
	/// clearing it only idles the running showMatch loop rather than stopping it.
	/// </summary>
	List<GameObject> candyList = new List<GameObject> ();

	IEnumerator Start()
	{
		// Set true here and set false only at the end of finishThisHelp, so it stays true across
		// both stages.
		GamePlayUI.instance.isHelpCompleted = true;
		boardCam = GameProcess.instance.boardCam;
		// helpRoot is a separate object from the one this component sits on, so destroying it
		// later does not stop this component's coroutines.
		helpRoot = new GameObject ("HelpOpenClose");
		helpRoot.AddComponent<RectTransform> ();
		helpRoot.transform.SetParent (GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3 (0f, 0f, -500f);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide> ();
		// Its own Canvas with overrideSorting places the whole help layer at sorting order 2,
		// independent of the parent canvas.
		helpRoot.AddComponent<Canvas> ();
		helpRoot.GetComponent<Canvas> ().overrideSorting = true;
		helpRoot.GetComponent<Canvas> ().sortingOrder = 2;
		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (true);
		blackBg.transform.Find ("BlackBg").GetComponent<SpriteRenderer> ().enabled = true;
		// Forces the prefab's BlackBg sprite visible, with an opaque white tint and sorting order
		// 0.
		blackBg.transform.Find ("BlackBg").GetComponent<SpriteRenderer> ().color = new Color(1, 1, 1, 1);
		blackBg.transform.Find ("BlackBg").GetComponent<SpriteRenderer> ().sortingOrder = 0;
		// Keeps the prefab's anchored x and y but zeroes z.
		blackBg.GetComponent<RectTransform> ().anchoredPosition3D =
			new Vector3 (blackBg.GetComponent<RectTransform>().anchoredPosition.x , blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		// Polls once per frame until the screen on top of the stack is named GamePlay; the overlay
		// exists already, but block lookups wait until then.
		while (StackManager.Instance.PeekScreen().name != "GamePlay") {
			yield return null;
		}
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345, -500f, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110, -378f, -1200);
		// Blocks with first index 1 to 4 and second index 4; the same cells feed BlackBgBlock,
		// candyList and HelpMatchCandyCount, so change them together.
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add (GamePlay.instance._BlockList [1] [4]);
		blockViewlist.Add (GamePlay.instance._BlockList [2] [4]);
		blockViewlist.Add (GamePlay.instance._BlockList [3] [4]);
		blockViewlist.Add (GamePlay.instance._BlockList [4] [4]);

		BlackBgHelp.instance.BlackBgBlock (blockViewlist);
		//to the hilight match
		candyList.Clear ();
		candyList.Add (GamePlay.instance._BlockList[1][4]._Candy);
		candyList.Add (GamePlay.instance._BlockList[2][4]._Candy);
		candyList.Add (GamePlay.instance._BlockList[3][4]._Candy);
		candyList.Add (GamePlay.instance._BlockList[4][4]._Candy);
		// Started by name so finishThisHelp can stop it with StopCoroutine("showMatch").
		StartCoroutine ("showMatch");
		// Cleared before AddRange so it holds exactly this stage's blocks.
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent (helpRoot.transform);
		// This local position only stands when the orientation is neither LandscapeLeft nor
		// Portrait; otherwise the anchored position below replaces x and y.
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2 (0, 0);
		helpText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2 (330 ,160);
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txtCottonCandyHelp1");
		// Values are per stage, for example portrait y is 230 here and 100 in Start2.
		BlackBgHelp.instance.PortraitPosition = new Vector2 (0f, 230);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (40, -250);

		BlackBgHelp.instance.PortraitTagPosition = new Vector2 (36f, -10);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2 (36f, -10);
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform> ().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		// Delays scale with GamePlay.TimeDecreaseFactor: with a factor of 1 the hand animation
		// starts after 0.2 s and input returns 0.3 s after that.
		yield return new WaitForSeconds (GamePlay.TimeDecreaseFactor * 0.2f);
		BlackBgHelp.instance.StartCoroutine ("HandAnim", blockViewlist);
		// The blocks with second index 3 and 5 next to [4][4] are also revealed.
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [4][3]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [4][5]);
		yield return new WaitForSeconds (GamePlay.TimeDecreaseFactor * 0.3f);
		InputController.Instance.EnableInput ();
	}
	/// <summary>
	/// Leaves showMatch running; with candyList emptied it triggers nothing until Start2 refills
	/// the list.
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
		// Destroy takes effect at the end of the frame, so removing children while iterating the
		// transform is fine; the background clone is kept but its sprite hidden.
		foreach (Transform child in helpRoot.transform) {
			if (child.name != "BlackBgHelp(Clone)") {
				Destroy (child.gameObject);
			} else {
				child.Find("BlackBg").GetComponent<SpriteRenderer> ().enabled = false;
			}

		}
		BlackBgHelp.instance.BlackBgBlockDisable ();
		InputController.Instance.DisableInput ();

		// Waits for InputController.canInput to turn true, then disables input again so the player
		// cannot act during the remaining waits.
		while (!InputController.canInput) {
			yield return null;
		}
		InputController.Instance.DisableInput ();
		// A paused game holds the second stage back until it is unpaused.
		while (GamePlayUI.instance.isGamePaused == true) {
			yield return null;
		}
		yield return new WaitForSeconds (GamePlay.TimeDecreaseFactor * 0.4f);
	
		InputController.Instance.DisableInput ();
		// Only the kept background clone is touched; its sprite is shown again for the second
		// stage.
		foreach (Transform child in helpRoot.transform) {
			if (child.name != "BlackBgHelp(Clone)") {

			} else {
				child.Find("BlackBg").GetComponent<SpriteRenderer> ().enabled = true;
			}

		}
		candyList.Clear ();
		// Second stage uses blocks with first index 4 and second index 0 to 2, with [4][3]
		// revealed beside them.
		candyList.Add (GamePlay.instance._BlockList[4][0]._Candy);
		candyList.Add (GamePlay.instance._BlockList[4][1]._Candy);
		candyList.Add (GamePlay.instance._BlockList[4][2]._Candy);
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add (GamePlay.instance._BlockList[4][0]);
		blockViewlist.Add(GamePlay.instance._BlockList[4][1]);
		blockViewlist.Add(GamePlay.instance._BlockList[4][2]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [4][3]);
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
		helpText.setTextWithID ("txtCottonCandyHelp2");
		// The tag positions are not reassigned, so the first stage's values carry over.
		BlackBgHelp.instance.PortraitPosition = new Vector2 (0f, 100);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (40, 220);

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
	/// Clears the shared lists and block highlight before finishThisHelp runs.
	/// </summary>
	public void finish2End(){
		candyList.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		StartCoroutine ("finishThisHelp");

	}
	IEnumerator finishThisHelp(){
		// Stops the self-restarting highlight loop, which would otherwise keep rescheduling
		// itself.
		StopCoroutine ("showMatch");
		foreach (Transform child in helpRoot.transform) {
			if (child.name != "BlackBgHelp(Clone)") {
				Destroy (child.gameObject);
			}
		}
		BlackBgHelp.instance.BlackBgBlockDisable ();

		GamePlayUI.instance.disablehelpOnScreen ();
		// Destroying helpRoot also removes the kept background clone.
		Destroy (helpRoot);

		while (InputController.canInput == false) {
			yield return null;
		}
		// These resets run only after input is available again.
		GamePlay.instance.helpOpenCloseStage = 0;
		GamePlayUI.instance.isHelpCompleted = false;
		GamePlayUI.instance.isGamePaused = false;
		// Removes just this component; its GameObject stays.
		Destroy (this.transform.GetComponent<HelpOpenClose> ());
	}
	/// <summary>
	/// Each run waits 2 s, pulses every live candy, waits 3 s, then starts a fresh instance and
	/// ends, so the highlight repeats every 5 s until stopped; destroyed candies compare equal to
	/// null in Unity and are skipped.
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
