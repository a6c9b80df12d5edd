/*
 * Runs a two-step in-game tutorial over the board. Start builds a separately sorted overlay under
 * the gameplay canvas, highlights four fixed blocks, shows a localized help box and a skip button,
 * and animates a hand over those blocks. finish1Start2 clears that step and starts Start2, which
 * rebuilds the overlay around the single block at [4][4] and reveals its neighbours along the same
 * first index. Touch-up and mouse-up positions are raycast through the board camera to catch taps
 * on a purple button and on the skip button. finishThisHelp resets the shared tutorial flags,
 * restarts the match hint and destroys both the overlay and this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;


public class HelpMatchWrapper : MonoBehaviour
{
	Transform block;
	Transform candy;
	/// <summary>
	/// Candies of the current step: four in Start, one in Start2. The showMatch/showMatchStop
	/// timers keep cycling only while this list has entries.
	/// </summary>
	List<GameObject> candyList = new List<GameObject>();

	GameObject maskBg;
	/// <summary>
	/// Parent of every overlay object. Start2 empties its children and finishThisHelp destroys it
	/// whole.
	/// </summary>
	GameObject helpRoot;
	
	Transform block1;
	Transform block2;

	Camera boardCam;


	/// <summary>
	/// Unity runs this once as a coroutine. The hand animation starts after 0.2s, the skip button
	/// appears 0.1s after that, and input is enabled after a further 0.3s.
	/// </summary>
	IEnumerator Start ()
	{
		boardCam = (GameProcess.instance as GameProcess).boardCam;
		helpRoot = new GameObject("HelpGummyRabbit");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3(0, 0, -500);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();
		// overrideSorting lets this nested canvas use its own sortingOrder of 2 instead of
		// inheriting the parent canvas's order.
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent(helpRoot.transform);
		// Keeps the anchored x and y but forces z to 0, since SetParent keeps the world position
		// and can leave a stray depth.
		blackBg.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform> ().anchoredPosition.x, blackBg.GetComponent<RectTransform> ().anchoredPosition.y, 0);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);


		// These are the same four blocks passed to BlackBgBlock below: [0][3], [1][4], [2][4] and
		// [3][4].
		candyList.Clear ();
		candyList.Add((GamePlay.instance._BlockList[0][3]._Candy));
		candyList.Add((GamePlay.instance._BlockList[1][4]._Candy));
		candyList.Add((GamePlay.instance._BlockList[2][4]._Candy));
		candyList.Add((GamePlay.instance._BlockList[3][4]._Candy));

		// Started by name so that Start2 and finishThisHelp can stop it with
		// StopCoroutine("showMatch").
		StartCoroutine ("showMatch");

		List<BlockManager> blockViewlist = new List<BlockManager>();
		blockViewlist.Add((GamePlay.instance._BlockList[0][3]));
		blockViewlist.Add((GamePlay.instance._BlockList[1][4]));
		blockViewlist.Add((GamePlay.instance._BlockList[2][4]));
		blockViewlist.Add((GamePlay.instance._BlockList[3][4]));

		BlackBgHelp.instance.BlackBgBlock(blockViewlist);               
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		// Mirrors the highlighted blocks into the shared HelpMatchCandyCount list on GamePlayUI.
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);
		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_help_matchWrapper_4");
		BlackBgHelp.instance.PortraitPosition = new Vector2(0,-300);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0,-200);
		// Only LandscapeLeft and Portrait are handled; in any other orientation the dialog keeps
		// the localPosition set above.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine (BlackBgHelp.instance.HandAnim (blockViewlist));

		Invoke("GenerateSkipBtn",0.1f);
		yield return new WaitForSeconds(0.3f);

		Singleton<InputController>.Instance.EnableInput();
	}

	/// <summary>
	/// Closes step one by clearing the shared block list and the highlight, then launches step two
	/// by name.
	/// </summary>
	public void finish1Start2(){
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		StartCoroutine ("Start2");
	}

	IEnumerator Start2(){
		Singleton<InputController>.Instance.DisableInput() ;
		// Removes the previous black background at once; the other overlay children are destroyed
		// 0.1s later.
		if (helpRoot.transform != null && helpRoot.transform.Find ("BlackBgHelp(Clone)") != null) {
			Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
		}
		yield return new WaitForSeconds(0.1f);
		// Destroy is deferred to the end of the frame, so the child collection does not change
		// while this loop runs.
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}

		Singleton<InputController>.Instance.DisableInput();
		// Waits until InputController reports canInput again before rebuilding, then disables
		// input while the new step is set up.
		while (!InputController.canInput) {
			yield return null;
		}
		Singleton<InputController>.Instance.DisableInput();
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform> ().anchoredPosition.x, blackBg.GetComponent<RectTransform> ().anchoredPosition.y, 0);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);
		candyList.Clear ();


		candyList.Add((GamePlay.instance._BlockList[4][4]._Candy));
		// Both timers are stopped before showMatch is restarted, so only one chain runs for the
		// new candy list.
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		StartCoroutine ("showMatch");

		List<BlockManager> blockViewlist = new List<BlockManager>();
		blockViewlist.Add((GamePlay.instance._BlockList[4][4]));

		BlackBgHelp.instance.BlackBgBlock(blockViewlist);               
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		// Reveals the neighbours [4][1]–[4][3] and [4][5]–[4][7] around the highlighted [4][4],
		// which is already covered by BlackBgBlock.
		BlackBgHelp.instance.ViewCandyBlock ((GamePlay.instance._BlockList[4][1]));
		BlackBgHelp.instance.ViewCandyBlock ((GamePlay.instance._BlockList[4][2]));
		BlackBgHelp.instance.ViewCandyBlock ((GamePlay.instance._BlockList[4][3]));
		BlackBgHelp.instance.ViewCandyBlock ((GamePlay.instance._BlockList[4][5]));
		BlackBgHelp.instance.ViewCandyBlock ((GamePlay.instance._BlockList[4][6]));
		BlackBgHelp.instance.ViewCandyBlock ((GamePlay.instance._BlockList[4][7]));

		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_help_matchWrapper_5");
		// Step two places the dialog higher than step one: (0,0) in portrait and (0,80) in
		// landscape, against (0,-300) and (0,-200) before.
		BlackBgHelp.instance.PortraitPosition = new Vector2 (0, 0);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (0, 80);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine (BlackBgHelp.instance.HandAnim (blockViewlist));
		Invoke("GenerateSkipBtn",0.1f);

		yield return new WaitForSeconds(0.3f);
		Singleton<InputController>.Instance.EnableInput();
	}
	/// <summary>
	/// No further step is built here. The overlay highlight is hidden and the whole tutorial is
	/// torn down after 0.5s.
	/// </summary>
	public void finish2Start3(){
		BlackBgHelp.instance.BlackBgBlockDisable();
		Invoke ("finishThisHelp", 0.5f);
	}

	/// <summary>
	/// Touch-up and mouse-button-1-up both route to the same handler. OnDisable removes them, and
	/// it also runs when finishThisHelp destroys this component.
	/// </summary>
	void OnEnable ()
	{
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}
 
	void OnDisable ()
	{
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	/// <summary>
	/// The name "SkipBtn" is what OnTouchUpEvent matches on. Start and Start2 each schedule one
	/// button, and Start2 clears the earlier one first.
	/// </summary>
	void GenerateSkipBtn ()
	{
		GameObject btnGameObject = Instantiate (GamePlayUI.instance.PrefabbtnSkip) as GameObject;
		btnGameObject.name = "SkipBtn";
		btnGameObject.transform.SetParent (helpRoot.transform);
		btnGameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		// The button positions are stored on the btnSkip singleton rather than on the new
		// instance.
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, -470, -210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, -360, -210);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			btnGameObject.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			btnGameObject.transform.GetComponent<RectTransform>().anchoredPosition3D =  btnSkip.instance.PortraitSkipBtnPosition;
		}
		GameObject btnTxt = btnGameObject.transform.Find ("btnTxt").gameObject;
		Text helpText = btnTxt.GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_skip");

	}

	void OnTouchUpEvent (Vector2 pos)
	{

		Ray ray = boardCam.ScreenPointToRay(pos);
		// The ray is cast 10 units through the board camera with layer mask 256 (1 << 8), so only
		// colliders on layer 8 are hit.
		RaycastHit2D rayHit1 = Physics2D.Raycast(ray.origin, ray.direction, 10, 256);

		if (rayHit1.collider != null)
		{
			// The purple-button check and the skip check are separate ifs, not else-if. Each
			// requires InputController.canInput, and each plays the tap sound only when sound is
			// enabled.
			if (rayHit1.transform.name.Equals("btnPurple(Clone)")&& InputController.canInput)
			{ 
				Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
				Singleton<InputController>.Instance.EnableInput();
				if (AudioManager.isSoundEnabled) {
					(Singleton<GameUIController>.Instance.transform).audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
				}
				rayHit1.transform.Find ("particle").gameObject.SetActive (true);

			} 	
			// Skipping clears the shared block list and the highlight right away, then finishes
			// the tutorial 0.5s later so the particle feedback can show.
			if (rayHit1.transform.name.Equals("SkipBtn") && InputController.canInput)
			{
				if (AudioManager.isSoundEnabled) {
					(Singleton<GameUIController>.Instance.transform).audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
				}
				GamePlayUI.instance.HelpMatchCandyCount.Clear ();
				BlackBgHelp.instance.BlackBgBlockDisable ();
				rayHit1.transform.Find ("particle").gameObject.SetActive (true);
				Invoke ("finishThisHelp", 0.5f);
			}
		}
	}

	/// <summary>
	/// Resets helpMatchWrapperStage to 0 and clears the help-on-screen and paused flags. The hint
	/// restarts only if a MatchIndicator exists. The overlay root and this component are then
	/// destroyed.
	/// </summary>
	public void finishThisHelp ()
	{
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		GamePlay.instance.helpMatchWrapperStage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		if (MatchIndicator.instance != null) {
			MatchIndicator.instance.StartHint ();
		}
		Destroy (helpRoot);
		Destroy (this.transform.GetComponent<HelpMatchWrapper> ());
	}

	/// <summary>
	/// Together with showMatchStop this forms a 6-second loop: wait 3s, start the other coroutine,
	/// and so on. The loop ends when either coroutine is stopped by name or candyList is empty at a
	/// check.
	/// </summary>
	IEnumerator showMatch ()
	{
		yield return new WaitForSeconds (3f);
		if (candyList.Count > 0) {			

			StartCoroutine ("showMatchStop");
		}
	}

	IEnumerator showMatchStop ()
	{
		yield return new WaitForSeconds (3f);
		if (candyList.Count > 0) {
			foreach (GameObject candy in candyList) {
				if (candy != null) {
				}
			}
			StartCoroutine ("showMatch");
		}
	}
}
