/*
 * Shows a single-step tutorial overlay that asks the player to match three candies at board cells
 * [1][2], [2][3] and [2][4]. Start builds a sorted canvas root under the gameplay UI canvas with a
 * darkened background, a localized dialog and, after a short delay, a skip button. It also starts
 * a loop that plays and stops the legacy "CandyHightLight" Animation on those candies every 3 s. A
 * tap on the skip button, caught by the raycast in OnTouchUpEvent, clears the overlay and calls
 * finishThisHelp 0.5 s later. finishThisHelp resets the help and pause flags and the
 * helpMatch3Stage counter, then destroys the root and this component.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using LannoLin.Controllers;

//use for Help match 3
public class HelpMatch3 : MonoBehaviour {
	
	Transform block;
	Transform candy;
	GameObject maskBg;
	
	GameObject helpRoot;
	
	Transform block1;
	Transform block2;
	
	Camera boardCam;
	/// <summary>
	/// Candies for the highlight loop; they are driven through their Animation component, not an
	/// Animator flag.
	/// </summary>
	List<GameObject> candyList = new List<GameObject>();

	IEnumerator Start () {
		
		boardCam = GameProcess.instance.boardCam;
		helpRoot = new GameObject("HelpMatch3");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;
		
		
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent(helpRoot.transform);
		// Keeps the anchored x and y but zeroes the local z that SetParent leaves by keeping the
		// world position under the root at z -500.
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y,0);
		
		//apply position for intro (for tablet puprose only)
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		BlackBgHelp.instance.introPortraitPosition = new Vector3 (-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3 (-110, -378, -1200);
		
		
		List<BlockManager> blockViewlist = new List<BlockManager> ();
		
		candyList.Clear ();
		//Add animation play for candytyle1
		candyList.Add(GamePlay.instance._BlockList[1][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[2][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[2][4]._Candy);
		StartCoroutine("showMatch");
		
		
		blockViewlist.Add(GamePlay.instance._BlockList[1][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[2][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[2][4]);
		
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
	
		

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3 (-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		
		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		LocalizationExtention.setTextWithID (helpText, "txt_help_match3_1");
		
		//for specific position in portrait and landscape
		BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -300f);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0f, -200f);
		BlackBgHelp.instance.PortraitTagPosition= new Vector2 (36f, -10f);
		BlackBgHelp.instance.LandScapeTagPosition= new Vector2 (36f, -10f);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft){
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		}else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait){
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		
		// Timeline from this yield: hand animation at 0.2 s, skip button at 0.3 s, input enabled
		// at 0.5 s.
		yield return new WaitForSeconds (0.2f);
		StartCoroutine ( BlackBgHelp.instance.HandAnim (blockViewlist));
		
		Invoke ("GenerateSkipBtn", 0.1f);
		
		yield return new WaitForSeconds(0.3f);
		
		Singleton<InputController>.Instance.EnableInput ();

		
	}

	// finish the first step
	public void finish1Start2(){
		// Clears the matched-cell list and hides the overlay before the help ends.
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		StartCoroutine ("finishThisHelp");
	}

	void OnEnable() {
		// Touch-up and mouse-up share one handler; OnDisable removes both when the component is
		// disabled or destroyed.
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	void OnDisable() {
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
		
		
		// Also halts showMatchStop and stops each remaining candy's Animation, so a highlight in
		// progress does not keep playing after the component goes away.
		StopCoroutine ("showMatchStop");
		if (candyList.Count > 0) {
			foreach (GameObject candyInList in candyList) {
				if(candyInList != null) candyInList.GetComponent<Animation>().Stop();
			}
		}

	}

	//create skip btn
	void GenerateSkipBtn(){
		GameObject skipBtn = Instantiate (GamePlayUI.instance.PrefabbtnSkip) as GameObject;
		// OnTouchUpEvent matches this exact name to detect the skip tap.
		skipBtn.name = "SkipBtn";
		skipBtn.transform.SetParent (helpRoot.transform);
		
		skipBtn.transform.localScale = new Vector3 (1, 1, 1);
		
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, -470, -210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, -360, -210);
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

	void OnTouchUpEvent(Vector2 pos) {
		
		Ray ray = boardCam.ScreenPointToRay ( pos);
		// The mask is built from the layer named "UI", and only hits within 10 units of the board
		// camera count.
		RaycastHit2D hitinfo = Physics2D.Raycast(ray.origin, ray.direction, 10f, (1 << LayerMask.NameToLayer("UI")));
		
		
		
		
		if (hitinfo.collider != null) {
		
			// Instantiate appends "(Clone)" to the prefab name; this branch only plays the sound
			// and particle and does not advance the help.
			if (hitinfo.transform.name.Equals ("btnPurple(Clone)")&&InputController.canInput) {
				Singleton<InputController>.Instance.DisableInputForDelay (0.5f);
				Singleton<InputController>.Instance.EnableInput ();
				if (AudioManager.isSoundEnabled) {
					Singleton<GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton<GameUIController>.Instance.ButtonTapSound2 );
				}
				
				hitinfo.transform.Find ("particle").gameObject.SetActive (true);
				

				
			}				
				
			// Skip clears the overlay at once and leaves the rest of the teardown to
			// finishThisHelp 0.5 s later.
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
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		// Resetting helpMatch3Stage together with the two UI flags returns the board to normal
		// play.
		GamePlay.instance.helpMatch3Stage = 0;
		if (MatchIndicator.instance != null) MatchIndicator.instance.StartHint();
		Destroy (helpRoot);
		// Only this component is removed; destroying it runs OnDisable, which unsubscribes the
		// touch handlers and stops the candy animations.
		Destroy (gameObject.transform.GetComponent<HelpMatch3>());
	}
	
	//indicator for candy that needed to touch
	IEnumerator showMatch(){
		
		// Each pass waits 3 s, plays the highlight, and hands off to showMatchStop, which stops it
		// 3 s later; an empty candyList ends the cycle.
		yield return new WaitForSeconds (3.0f);
		
		if(candyList.Count > 0){
			foreach (GameObject candyInList in candyList) {
				if(candyInList != null) candyInList.GetComponent<Animation>().Play("CandyHightLight");
			}
			StartCoroutine("showMatchStop");
		}		
	}
	
	IEnumerator showMatchStop(){
		
		yield return new WaitForSeconds (3.0f);
		
		if(candyList.Count > 0){
			foreach (GameObject candyInList in candyList) {
				if(candyInList != null) candyInList.GetComponent<Animation>().Stop();
			}
			StartCoroutine("showMatch");
		}		
	}
}
