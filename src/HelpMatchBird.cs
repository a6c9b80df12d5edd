/*
 * Runs a scripted, multi-step tutorial over the match board. Each step dims the board except a few
 * chosen blocks, shows a localized dialog and a hand animation, and loops a highlight animation on
 * the candies the player should match. Start builds an overlay root under the gameplay canvas and
 * shows step one. The public finishXStartY methods end a step and either start the next step
 * coroutine or schedule finishThisHelp. Each step coroutine destroys the previous step's children
 * of helpRoot before rebuilding, while candyList is shared with the showMatch/showMatchStop pair,
 * which hand off to each other every three seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using LannoLin.Controllers;

public class HelpMatchBird : MonoBehaviour {

	Transform block;
	Transform candy;

	GameObject maskBg;
	GameObject helpRoot;

	/// <summary>
	/// Candies whose highlight animation the showMatch/showMatchStop loop toggles; each step clears
	/// and refills it before restarting that loop.
	/// </summary>
	List<GameObject> candyList = new List<GameObject>();


	Transform block1;
	Transform block2;

	/// <summary>
	/// Camera used to turn touch positions into rays in OnTouchUpEvent; it is taken from
	/// GameProcess when Start runs.
	/// </summary>
	Camera boardCam;

	/// <summary>
	/// Builds the overlay and step one. The two waits stagger the reveal: the hand animation starts
	/// at 0.2 s, the skip button appears at about 0.3 s (0.2 s plus the 0.1 s Invoke), and input is
	/// re-enabled at 0.5 s.
	/// </summary>
	IEnumerator Start () {

		boardCam = GameProcess.instance.boardCam;

		// helpRoot holds every object the tutorial creates, so destroying its children clears a
		// step and destroying it removes the whole tutorial.
		helpRoot = new GameObject ("HelpMatchBird");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent (GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3 (0, 0, -500);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide> ();

		// A nested Canvas with overrideSorting lets this root use its own sorting order, 2,
		// instead of the parent canvas's order.
		helpRoot.AddComponent<Canvas> ();

		helpRoot.GetComponent<Canvas> ().overrideSorting = true;
		helpRoot.GetComponent<Canvas> ().sortingOrder = 2;
		
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent (helpRoot.transform);



		// Keeps the background's anchored x and y but forces its z to 0 inside helpRoot.
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform>().anchoredPosition.x,blackBg.GetComponent<RectTransform>().anchoredPosition.y,0);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110, -378, -1200);
		
		
		// Step one highlights the three candies in row 1, columns 4 to 6.
		candyList.Clear ();
		candyList.Add (GamePlay.instance._BlockList [1] [4]._Candy);
		candyList.Add (GamePlay.instance._BlockList [1] [5]._Candy);
		candyList.Add (GamePlay.instance._BlockList [1] [6]._Candy);
		// Started by name so the later StopCoroutine("showMatch") calls can stop it; Unity's
		// string overload only stops coroutines that were started with a string.
		StartCoroutine ("showMatch");
		
		
		// The same three blocks go to BlackBgBlock and into HelpMatchCandyCount, so the visible
		// blocks and that list refer to one set.
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add (GamePlay.instance._BlockList [1] [4]);
		blockViewlist.Add (GamePlay.instance._BlockList [1] [5]);
		blockViewlist.Add (GamePlay.instance._BlockList [1] [6]);
		
		BlackBgHelp.instance.BlackBgBlock (blockViewlist);
		
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);
		// The six blocks in rows 2 and 3, columns 3 to 5, are also shown through the overlay,
		// besides the blocks to match.
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [2] [3]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [2] [4]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [2] [5]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [3] [3]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [3] [4]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [3] [5]);
		


        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;



        // The text is set through the localization component by ID, so the dialog shows the string
        // for the current language.
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_help_Bird_1");


		// Dialog positions for both orientations are stored on BlackBgHelp before one of them is
		// applied below.
		BlackBgHelp.instance.PortraitPosition = new Vector2 (0, -300);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (0, -230);


		// Only LandscapeLeft and Portrait are matched; in any other orientation the dialog keeps
		// the localPosition set above, (-120, -380).
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		}else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}

		yield return new WaitForSeconds (0.2f);
		
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		
		Invoke ("GenerateSkipBtn", 0.1f);


		
		yield return new WaitForSeconds (0.3f);
		
		// Input returns 0.5 s after the step began, once the hand animation and the skip button
		// have been launched.
		InputController.Instance.EnableInput ();
		
	}
	
	
	
	
	/// <summary>
	/// Ends step one by removing the block view, then starts Start2, which rebuilds helpRoot for
	/// step two.
	/// </summary>
	public void finish1Start2(){
		
		BlackBgHelp.instance.BlackBgBlockDisable ();
		
		
		StartCoroutine ("Start2");
	}
	
	/// <summary>
	/// Step two follows the same teardown, wait and rebuild order as Start3 and Start4, here with
	/// four candies in an L shape: (4,0), (3,0), (3,1) and (3,2).
	/// </summary>
	IEnumerator Start2 () {


		InputController.Instance.DisableInput ();


		// The background clone is queued for destruction before the 0.1 s wait, ahead of the other
		// children.
		if (helpRoot.transform != null && (helpRoot.transform.Find ("BlackBgHelp(Clone)") != null)) {
			
			Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
		}

		yield return new WaitForSeconds (0.1f);
		
		// Destroy is deferred to the end of the frame, so iterating helpRoot's children while
		// destroying them is not disturbed; this removes the previous dialog and skip button.
		foreach (Transform target in helpRoot.transform) {
			Destroy (target.gameObject);
		}

		
		
		// After disabling input, the loop checks once per frame and only continues once canInput
		// becomes true, which requires input to be enabled by other code; the rebuild waits for
		// that.
		InputController.Instance.DisableInput ();
		
		while (!InputController.canInput) {
			yield return null;
		}
		
		
		// Disabled again so the rebuild below runs with input off until the EnableInput at the
		// end.
		InputController.Instance.DisableInput ();


		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);

		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform>().anchoredPosition.x,blackBg.GetComponent<RectTransform>().anchoredPosition.y,0);
		
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110, -378, -1200);
		

		// Step two's highlighted candies: (4,0) plus row 3, columns 0 to 2.
		candyList.Clear ();
		candyList.Add (GamePlay.instance._BlockList [4] [0]._Candy);
		candyList.Add (GamePlay.instance._BlockList [3] [0]._Candy);
		candyList.Add (GamePlay.instance._BlockList [3] [1]._Candy);
		candyList.Add (GamePlay.instance._BlockList [3] [2]._Candy);
		// Both halves of the loop are stopped before restarting, so only one
		// showMatch/showMatchStop chain runs over the new candyList.
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		StartCoroutine ("showMatch");
		
		
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add (GamePlay.instance._BlockList [4] [0]);
		blockViewlist.Add (GamePlay.instance._BlockList [3] [0]);
		blockViewlist.Add (GamePlay.instance._BlockList [3] [1]);
		blockViewlist.Add (GamePlay.instance._BlockList [3] [2]);
		
		
		BlackBgHelp.instance.BlackBgBlock (blockViewlist);

		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [2] [3]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [2] [4]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [2] [5]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [3] [3]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [3] [4]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [3] [5]);
		

		
		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		
		
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_help_Bird_2");


		BlackBgHelp.instance.PortraitPosition = new Vector2 (0, -300);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (0, -230);
		
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		}else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		
		yield return new WaitForSeconds (0.2f);
		
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		
		Invoke ("GenerateSkipBtn", 0.1f);
		
		
		
		
		yield return new WaitForSeconds (0.3f);
		
		InputController.Instance.EnableInput ();
		
	}

	

	/// <summary>
	/// Ends step two without starting another step: it clears the count list, removes the block
	/// view and ends the whole tutorial after 0.5 s.
	/// </summary>
	public void finish2Start3(){

		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();

		Invoke("finishThisHelp",0.5f);


	}

	/// <summary>
	/// Step three highlights the single candy at (3,2) and also shows block (3,4). In portrait its
	/// dialog sits lower, at y -330 instead of -300.
	/// </summary>
	IEnumerator Start3 () {
		
		InputController.Instance.DisableInput ();
		
		
		if (helpRoot.transform != null && (helpRoot.transform.Find ("BlackBgHelp(Clone)") != null)) {
			
			Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
		}
		
		yield return new WaitForSeconds (0.1f);
		
		foreach (Transform target in helpRoot.transform) {
			Destroy (target.gameObject);
		}
		
		
		
		InputController.Instance.DisableInput ();
		
		while (!InputController.canInput) {
			yield return null;
		}
		
		
		InputController.Instance.DisableInput ();
		
		
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform>().anchoredPosition.x,blackBg.GetComponent<RectTransform>().anchoredPosition.y,0);
		
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110, -378, -1200);
		
		
		candyList.Clear ();
		candyList.Add (GamePlay.instance._BlockList [3] [2]._Candy);

		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		StartCoroutine ("showMatch");
		

		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add (GamePlay.instance._BlockList [3] [2]);
		
		
		BlackBgHelp.instance.BlackBgBlock (blockViewlist);

		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [3] [4]);

		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		
		
		
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_help_Bird_3");

		BlackBgHelp.instance.PortraitPosition = new Vector2 (0, -330);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (0, -230);
		
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		}else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		
		yield return new WaitForSeconds (0.2f);
		
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		
		Invoke ("GenerateSkipBtn", 0.1f);
		
		
		
		
		yield return new WaitForSeconds (0.3f);
		
		InputController.Instance.EnableInput ();
		
	}



	/// <summary>
	/// Ends step three by removing the block view and starting Start4.
	/// </summary>
	public void finish3Start4(){
		BlackBgHelp.instance.BlackBgBlockDisable ();
		
		StartCoroutine ("Start4");
	}

	/// <summary>
	/// Step four highlights (3,6), (4,5) and (5,5), also shows block (3,5), and moves the dialog up
	/// to y 50 in portrait and y 120 in landscape.
	/// </summary>
	IEnumerator Start4 () {
		
		InputController.Instance.DisableInput ();


		if (helpRoot.transform != null && (helpRoot.transform.Find ("BlackBgHelp(Clone)") != null)) {
			
			Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
		}
		
		yield return new WaitForSeconds (0.1f);
		
		foreach (Transform target in helpRoot.transform) {
			Destroy (target.gameObject);
		}
		
		
		
		InputController.Instance.DisableInput ();
		
		while (!InputController.canInput) {
			yield return null;
		}
		
		
		InputController.Instance.DisableInput ();
		
		
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (blackBg.GetComponent<RectTransform>().anchoredPosition.x,blackBg.GetComponent<RectTransform>().anchoredPosition.y,0);
		
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110, -378, -1200);
		
		
		candyList.Clear ();
		candyList.Add (GamePlay.instance._BlockList [3] [6]._Candy);
		candyList.Add (GamePlay.instance._BlockList [4] [5]._Candy);
		candyList.Add (GamePlay.instance._BlockList [5] [5]._Candy);
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		StartCoroutine ("showMatch");
		
		
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add (GamePlay.instance._BlockList [3] [6]);
		blockViewlist.Add (GamePlay.instance._BlockList [4] [5]);
		blockViewlist.Add (GamePlay.instance._BlockList [5] [5]);

		BlackBgHelp.instance.BlackBgBlock (blockViewlist);
			
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);
		
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList [3] [5]);

		
		
		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		
		
		
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_help_Bird_4");

		BlackBgHelp.instance.PortraitPosition = new Vector2 (0, 50);
		BlackBgHelp.instance.LandScapePosition = new Vector2 (0, 120);
		
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		}else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		
		yield return new WaitForSeconds (0.2f);
		
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		
		Invoke ("GenerateSkipBtn", 0.1f);
		
		
		
		
		yield return new WaitForSeconds (0.3f);
		
		InputController.Instance.EnableInput ();
		
	}
	
	
	
	
	
	/// <summary>
	/// Same ending as finish2Start3: it clears the count list, removes the block view and calls
	/// finishThisHelp after 0.5 s.
	/// </summary>
	public void finish4Start5(){
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable ();
		
		Invoke("finishThisHelp",0.5f);
		
		
	}





	/// <summary>
	/// Subscribes one handler to both touch-up and mouse-up gestures while enabled. OnDisable
	/// removes both, and it also runs when finishThisHelp destroys this component, so the handler
	/// is unsubscribed once the component is gone.
	/// </summary>
	void OnEnable(){
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	
	void OnDisable(){
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}
	
	/// <summary>
	/// Handles a released touch or click by casting a 2D ray from boardCam up to 10 units against
	/// layer 8 only (mask 1 &lt;&lt; 8 = 256). It then acts on the name of the object hit.
	/// </summary>
	void OnTouchUpEvent(Vector2 pos){
		
		Ray ray = boardCam.ScreenPointToRay(pos);
		RaycastHit2D col = Physics2D.Raycast (ray.origin, ray.direction, 10, 1 << 8);
		if (col.collider != null) {
			
			
			// For a purple button, when input is allowed, input is disabled for a 0.5 s delay and
			// EnableInput is then called straight away; the tap sound and particle only play in
			// this branch.
			if(col.transform.name.Equals("btnPurple(Clone)")){
				
				
				if(InputController.canInput){
					
					InputController.Instance.DisableInputForDelay(0.5f);
					InputController.Instance.EnableInput();
					
					
					if(AudioManager.isSoundEnabled){
						GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
					}
					col.transform.Find("particle").gameObject.SetActive(true);
					
				}
				
			}



			// SkipBtn matches the name GenerateSkipBtn gives its instance. It ends the tutorial
			// the same way the final steps do, calling finishThisHelp after 0.5 s.
			if(col.transform.name.Equals("SkipBtn"))		//  skip
			{
				

				if(InputController.canInput){

					if (AudioManager.isSoundEnabled) {
						GameUIController.Instance.transform.audioSource().PlayOneShot (GameUIController.Instance.ButtonTapSound2);
					}

					col.transform.Find("particle").gameObject.SetActive(true);


					GamePlayUI.instance.HelpMatchCandyCount.Clear ();
					BlackBgHelp.instance.BlackBgBlockDisable ();
					
					Invoke("finishThisHelp",0.5f);

				}
			}


		}
	}
	
	/// <summary>
	/// Creates the skip button under helpRoot, so each step's teardown destroys it and every step
	/// gets a fresh one. It is renamed so OnTouchUpEvent can recognize it by name.
	/// </summary>
	void GenerateSkipBtn(){
		
		GameObject skipBtn = (GameObject)Instantiate (GamePlayUI.instance.PrefabbtnSkip);
		skipBtn.name = "SkipBtn";
		skipBtn.transform.SetParent (helpRoot.transform);
		skipBtn.transform.localScale = new Vector3 (1, 1, 1);

		// Positions for both orientations are stored on btnSkip. As with the dialog, only
		// LandscapeLeft and Portrait place the button; otherwise it keeps its instantiated
		// position.
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, -470, -210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, -360, -210);
		
		
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
            skipBtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		}else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
            skipBtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}
		
		GameObject skiptxt = skipBtn.transform.Find ("btnTxt").gameObject;
		
		Text skiptxtexe = skiptxt.GetComponent<Text>();
		skiptxtexe.gameObject.AddComponent<LocaleText_uGUI> ();
		skiptxtexe.setTextWithID ("txt_skip");

		
	}
	
	/// <summary>
	/// Ends the tutorial. It stops the highlight loop, resets the bird help stage to 0, clears the
	/// help and pause flags, and restarts the match hint if a MatchIndicator exists. Destroying
	/// helpRoot removes every tutorial object at once, and destroying this component runs
	/// OnDisable, which unsubscribes the touch handler.
	/// </summary>
	public void finishThisHelp(){
		
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		
		GamePlay.instance.helpMatchBirdStage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		
		if(MatchIndicator.instance!=null){
				MatchIndicator.instance.StartHint ();
		}
		Destroy (helpRoot);
		Destroy (gameObject.transform.GetComponent<HelpMatchBird>());
	}
	
	/// <summary>
	/// First half of a 3-second toggle: after 3 s it plays CandyHightLight on each remaining candy,
	/// then hands over to showMatchStop. For example, if started at t=0, candies highlight at 3 s,
	/// stop at 6 s and highlight again at 9 s. With an empty candyList the chain ends here.
	/// </summary>
	IEnumerator showMatch(){
		yield return new  WaitForSeconds(3);
		if (candyList.Count > 0) {
			foreach(GameObject candy in candyList){
				// A destroyed candy compares equal to null in Unity, so candies already removed
				// from the board are skipped.
				if(candy!=null){
					candy.GetComponent<Animation>().Play("CandyHightLight");
					
					
				}
			}
			StartCoroutine ("showMatchStop");
			
			
		}
		
	}
	/// <summary>
	/// Second half: after 3 s it stops the animation on every remaining candy and starts showMatch
	/// again. The loop continues until a StopCoroutine call or until this component is destroyed.
	/// </summary>
	IEnumerator showMatchStop(){
		yield return new  WaitForSeconds(3);
		if (candyList.Count > 0) {
			foreach(GameObject candy in candyList){
				if(candy!=null){
					candy.GetComponent<Animation>().Stop();
					
				}
			}
			StartCoroutine ("showMatch");
			
			
		}
	}
}
