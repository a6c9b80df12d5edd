/*
 * Runs a two-step tutorial overlay on the board while the game waits for the player. Start builds
 * a sorted canvas root under the gameplay UI canvas. It fills the root with a darkened background,
 * a localized dialog and a skip button, and marks six board cells as the cells to match, pulsing
 * their candies through the showMatch and showMatchStop pair. finish1Start2 ends the first step
 * and runs Start2, which empties the root and rebuilds it for a second set of five cells.
 * finish2Start3, or a tap on the skip button, leads to finishThisHelp, which clears the help and
 * pause flags, resets the stage counter and destroys the root and this component.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using LannoLin.Controllers;


public class HelpGummyRabbit : MonoBehaviour {
	
	Transform block;
	Transform candy;
	GameObject maskBg;
	
	/// <summary>
	/// Parent of everything this help creates: Start2 empties it between steps and finishThisHelp
	/// destroys it, so any new overlay object should be parented here.
	/// </summary>
	GameObject helpRoot;
	
	Transform block1;
	Transform block2;
	
	Camera boardCam;

	/// <summary>
	/// Candies whose Animator "HelpHint" flag the hint loop toggles; it is refilled for each step,
	/// and the loop stops restarting itself once the list is empty.
	/// </summary>
	List<GameObject> candyList = new List<GameObject>();

	/// <summary>
	/// Runs as a coroutine, so the hand animation, skip button and input enabling below are spread
	/// over the first half second.
	/// </summary>
	IEnumerator Start () {
	
		boardCam = GameProcess.instance.boardCam;
		helpRoot = new GameObject("HelpGummyRabbit");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();
		// A nested Canvas with overrideSorting draws by its own sortingOrder of 2 instead of
		// inheriting the parent canvas order.
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;
		
		
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent(helpRoot.transform);
		// SetParent keeps the world position, so the local z can come out offset from the root at
		// z -500; this zeroes only z and keeps the anchored x and y.
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y,0);
		
		//apply position for intro (for tablet puprose only)
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110, -378, -1200);

		// The list is shared with Start2, so it is emptied before this step's six candies are
		// added.
		candyList.Clear ();
		//Add animation play for candytyle1
		candyList.Add(GamePlay.instance._BlockList[3][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[3][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[4][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[5][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[6][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[7][3]._Candy);
		// Started by name so that finish1Start2 and finishThisHelp can stop it with StopCoroutine
		// using the same string.
		StartCoroutine("showMatch");
		
		
		// The same six cells as candyList, in the same order; they drive the dark overlay, the
		// HelpMatchCandyCount list and the hand animation, so a change to one set should be made
		// to the others.
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		
		blockViewlist.Add(GamePlay.instance._BlockList[3][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[3][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[4][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[5][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[6][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[7][3]);
		
		
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

		// Six further cells, none of them among the six hinted ones, go to ViewCandyBlock.
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[4][2]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[5][2]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[7][2]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[4][4]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[5][4]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[7][4]);
		
		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1)as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_help_gummyRabbit_1");
		
		//for specific position in portrait and landscape
		BlackBgHelp.instance.PortraitPosition = new Vector2(0f, 80f);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0f, 180f);
		// Only LandscapeLeft and Portrait are handled; any other orientation leaves the dialog at
		// the localPosition set above.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft){
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		}else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait){
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		
		// Timeline from this yield: hand animation at 0.2 s, skip button at 0.3 s through the 0.1
		// s Invoke, input enabled at 0.5 s.
		yield return new WaitForSeconds (0.2f);
		StartCoroutine ( BlackBgHelp.instance.HandAnim (blockViewlist));
		
		Invoke ("GenerateSkipBtn", 0.1f);
		
		yield return new WaitForSeconds(0.3f);
		
		Singleton<InputController>.Instance.EnableInput ();

	}

	//when touch (yes)
	public void finish1Start2(){
		// Both halves of the hint loop are stopped so neither can restart the other, then the flag
		// is cleared so no candy is left highlighted.
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		foreach (GameObject candyInList in candyList) {
			if(candyInList != null && candyInList.GetComponent<Animator>()!=null) candyInList.GetComponent<Animator>().SetBool("HelpHint", false);
		}
		//finish blackbg
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		
		StartCoroutine("Start2");
	}

	IEnumerator Start2 () {
		
		// Input is turned off first and the background is removed at once; the dialog and skip
		// button follow 0.1 s later, when the loop below destroys the remaining children.
		Singleton<InputController>.Instance.DisableInput ();
		if(helpRoot.transform != null && helpRoot.transform.Find ("BlackBgHelp(Clone)") != null) {
			Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
		}
		
		yield return new WaitForSeconds (0.1f);
		// Destroy takes effect at the end of the frame, so the children stay in the hierarchy
		// while this loop walks them.
		foreach(Transform child in helpRoot.transform){
			Destroy(child.gameObject);
		}
		
		Singleton<InputController>.Instance.DisableInput ();
		// Waits one frame at a time until other code sets canInput; input is then disabled again
		// so the rebuild below runs with input off.
		while(!InputController.canInput){
			yield return null;
		}
		Singleton<InputController>.Instance.DisableInput ();
		
		
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y,0);
		
		//apply position for intro (for tablet puprose only)
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110, -378, -1200);
		
		candyList.Clear ();
		//Add animation play for candytyle1
		candyList.Add(GamePlay.instance._BlockList[4][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[5][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[6][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[6][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[6][1]._Candy);
		StartCoroutine("showMatch");
		
		
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		
		blockViewlist.Add(GamePlay.instance._BlockList[4][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[5][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[6][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[6][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[6][1]);
		
		
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

		// Same ViewCandyBlock cells as step one except the last, which is [7][1] instead of
		// [7][4].
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[4][2]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[5][2]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[7][2]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[4][4]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[5][4]);
		BlackBgHelp.instance.ViewCandyBlock (GamePlay.instance._BlockList[7][1]);
		
		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1)as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		
		Text helpText2 = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText2.gameObject.AddComponent<LocaleText_uGUI> ();
		// Static call form of the same extension method that Start calls on the Text directly.
		LocalizationExtention.setTextWithID (helpText2, "txt_help_gummyRabbit_2");
		
		//for specific position in portrait and landscape
		BlackBgHelp.instance.PortraitPosition = new Vector2(0f, 80f);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0f, 180f);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft){
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		}else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait){
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		
		// Same timing as step one: hand at 0.2 s, skip button at 0.3 s, input at 0.5 s.
		yield return new WaitForSeconds (0.2f);
		StartCoroutine ( BlackBgHelp.instance.HandAnim (blockViewlist));
		
		Invoke ("GenerateSkipBtn", 0.1f);
		
		yield return new WaitForSeconds(0.3f);
		
		Singleton<InputController>.Instance.EnableInput ();
		
	}

	//touch (no)
	public void finish2Start3(){
		//finish blackbg
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		
		BlackBgHelp.instance.BlackBgBlockDisable();
		
		// The hint loop is not stopped here; finishThisHelp stops it when it runs 0.5 s later.
		Invoke ("finishThisHelp", 0.5f);
		
	}

	void OnEnable() {
		// Touch-up and mouse-up both go to the same handler; OnDisable removes both, and it also
		// runs when finishThisHelp destroys this component.
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	void OnDisable() {
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	//create skipbtn
	void  GenerateSkipBtn (){
		GameObject skipBtn = Instantiate (GamePlayUI.instance.PrefabbtnSkip) as GameObject;
		// OnTouchUpEvent recognises the button by this exact name, so renaming it breaks the skip
		// tap.
		skipBtn.name = "SkipBtn";
		skipBtn.transform.SetParent (helpRoot.transform);
		
		skipBtn.transform.localScale = new Vector3 (1, 1, 1);
		
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, -470, -210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, -360, -210);
		// As with the dialog, only LandscapeLeft and Portrait move the button.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {	
			skipBtn.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			skipBtn.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}
		
		
		GameObject btnSkipTxt = skipBtn.transform.Find ("btnTxt").gameObject;
		
		Text btnSkipTxt_text = btnSkipTxt.GetComponent<Text>();
		btnSkipTxt_text.gameObject.AddComponent<LocaleText_uGUI> ();
		btnSkipTxt_text.setTextWithID ("txt_skip");
	}
	
	//register pressed
	void OnTouchUpEvent(Vector2 pos) {
		
		// The ray hits only colliders on layer 8, the board's, where the help's buttons are, within
		// 10 units of the board camera.
		Ray ray = boardCam.ScreenPointToRay (pos);
		RaycastHit2D hitinfo = Physics2D.Raycast(ray.origin, ray.direction, 10f, 1 << 8);
		
		
		
		
		// Both name checks below also require InputController.canInput, so taps during a disabled
		// period are ignored.
		if (hitinfo.collider != null) {
		
			// Instantiate appends "(Clone)" to the prefab name, which is what this compares
			// against.
			if (hitinfo.transform.name.Equals ("btnPurple(Clone)")&&InputController.canInput) {
				Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				Singleton<InputController>.Instance.EnableInput ();
				if (AudioManager.isSoundEnabled) {
					Singleton<GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton<GameUIController>.Instance.ButtonTapSound2 );
				}
				
				hitinfo.transform.Find ("particle").gameObject.SetActive (true);
				

				
			}				
				
				
				
			// From either step, skip does the same cleanup as finish2Start3, adds a particle and
			// sound, then ends the help after 0.5 s.
			if (hitinfo.transform.name.Equals ("SkipBtn")&&InputController.canInput) {
				if (AudioManager.isSoundEnabled) {
					
					Singleton<GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton<GameUIController>.Instance.ButtonTapSound2);
					
				} 
				GamePlayUI.instance.HelpMatchCandyCount.Clear();
				BlackBgHelp.instance.BlackBgBlockDisable();
				hitinfo.transform.Find ("particle").gameObject.SetActive (true);
				Invoke ("finishThisHelp", 0.5f);

			}

		}
	}

	//hide help dialog
	public void finishThisHelp(){
		
		StopCoroutine ("showMatch");
		
		StopCoroutine ("showMatchStop");
		
		// Setting helpGummyRabbitStage to 0 and clearing isHelpOnScreen and isGamePaused hands the
		// board back to normal play.
		GamePlay.instance.helpGummyRabbitStage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		// The hint restarts only when a MatchIndicator instance exists.
		if (MatchIndicator.instance != null) MatchIndicator.instance.StartHint();
		Destroy (helpRoot);
		
		// Only this component is removed, not its GameObject; destroying it disables it, which
		// unsubscribes the touch handlers in OnDisable.
		Destroy (gameObject.transform.GetComponent<HelpGummyRabbit>());
	}

	//indicator for candy that needed to touch
	IEnumerator showMatch(){
		
		// With showMatchStop this forms a 6 s cycle: 3 s off, then 3 s with HelpHint true, then
		// off again.
		yield return new WaitForSeconds (3.0f);
		
		if(candyList.Count > 0){
			foreach (GameObject candyInList in candyList) {
				// A candy may be gone or lack an Animator by now, so each is checked before its
				// flag is set.
				if(candyInList != null && candyInList.GetComponent<Animator>()!=null) candyInList.GetComponent<Animator>().SetBool("HelpHint", true);
			}
			StartCoroutine("showMatchStop");
		}		
	}

	IEnumerator showMatchStop(){
		
		yield return new WaitForSeconds (3.0f);
		
		// An empty list ends the cycle, since neither coroutine then starts the other.
		if(candyList.Count > 0){
			foreach (GameObject candyInList in candyList) {
				if(candyInList != null && candyInList.GetComponent<Animator>()!=null) candyInList.GetComponent<Animator>().SetBool("HelpHint", false);
			}
			StartCoroutine("showMatch");
		}		
	}
}
