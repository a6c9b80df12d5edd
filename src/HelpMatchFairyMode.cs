/*
 * Shows a one-step fairy-mode help overlay and keeps it up until the player taps OK or Skip. Start
 * builds a UI root on top of the gameplay canvas and adds a dimmed help background that exposes no
 * board blocks. It then adds a localized dialog placed for the current orientation, and creates
 * the OK button half a second later. Touch-up and mouse-up events are raycast through the board
 * camera. A hit on OK or Skip plays the tap sound, turns off the background block and calls
 * finishThisHelp after 0.5s. finishThisHelp clears the help and pause flags, restarts hints and
 * destroys both the UI root and this component.
 */
using UnityEngine;
using System.Collections;
using LannoLin.Controllers;

using UnityEngine.UI;
using System.Collections.Generic;


public class HelpMatchFairyMode : MonoBehaviour {


	Transform block;
	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;
	


	Transform block1;
	Transform block2;

	Camera boardCam;
	/// <summary>
	/// Set only by a tap on the OK button. Start polls it every frame, so the Start coroutine stays
	/// suspended until OK is tapped.
	/// </summary>
	bool taOKbtn = false;


	List<GameObject> candyList = new List<GameObject> ();
	
	IEnumerator Start () {
		boardCam = GameProcess.instance.boardCam;


		// The root owns every object this help creates, so destroying it in finishThisHelp removes
		// the whole overlay at once.
		helpRoot = new GameObject ("HelpMatchFairyMode");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent (GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3 (0,0,-500);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();

		// A nested Canvas with overrideSorting draws the help at sortingOrder 2, independent of
		// its parent canvas's order.
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;

		// Input is off for 0.1s while the overlay is being built and is turned back on afterwards.
		InputController.Instance.DisableInput ();
		yield return new WaitForSeconds (0.1f);
		InputController.Instance.EnableInput ();

		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent (helpRoot.transform);

		// Keeps the prefab instance but hides its BlackBg child.
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);

		// Keeps the anchored x and y and forces z to 0.
		blackBg.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform> ().anchoredPosition.x , blackBg.GetComponent<RectTransform> ().anchoredPosition.y, 0);
		
		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100, 320f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;


		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.gameObject.AddComponent<LocaleText_uGUI> ();
		helpText.setTextWithID ("txt_fairyhelp");
		helpText.alignment = TextAnchor.UpperCenter;
	
		List<BlockManager> blockViewlist = new List<BlockManager>();
		// An empty list, so the background is applied without exposing any board block.
		BlackBgHelp.instance.BlackBgBlock (blockViewlist);
		
		// Written to the shared BlackBgHelp instance and read straight back in the orientation
		// branch below.
		BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -130f);
		BlackBgHelp.instance.LandScapePosition  = new Vector2(0f, 0f);

		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36f, -10f);
		BlackBgHelp.instance.LandScapeTagPosition  = new Vector2(-100f, 287f);

		

		RectTransform TagRect = helpDialog.transform.Find ("tag").GetComponent<RectTransform>();
		// Only LandscapeLeft and Portrait are handled; in any other orientation the dialog keeps
		// the localPosition set above.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			
			TagRect.anchorMin = new Vector2(0.5f,0);
			TagRect.anchorMax = new Vector2(0.5f,0);
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;
			TagRect.localRotation = Quaternion.Euler (0,0,180f);

		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {

			helpDialog.GetComponent<RectTransform>().pivot = new Vector2(0.5f,0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f,0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f,0.5f);
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;

		}
		helpDialog.transform.Find ("tag").gameObject.SetActive (false);


		// Fixed dialog size of 420x300, with the help text's anchored y set to 35 inside it.
		helpDialog.GetComponent<RectTransform> ().sizeDelta = new Vector2 (420f, 300f);
		helpText.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (helpText.GetComponent<RectTransform> ().anchoredPosition.x, 35);

		// The OK button appears 0.5s later. GenerateOkBtn looks up the dialog under helpRoot, so
		// the root must still exist at that time.
		Invoke ("GenerateOkBtn", 0.5f);

		InputController.Instance.EnableInput ();

		while (!taOKbtn) {
			yield return null;
		}


		
	}
	void OnEnable()
	{
		// Touch and mouse-button-up share one handler. OnDisable removes both subscriptions, and
		// it also runs when finishThisHelp destroys this component.
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}
	
	void OnDisable()
	{
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	void GenerateOkBtn()
	{
		GameObject btnPurple = Instantiate (GamePlayUI.instance.PrefabbtnPurple) as GameObject;
		// Finds the dialog by its instance name, which must be the clone of PrefabHelpBox1
		// parented to helpRoot in Start.
		btnPurple.transform.SetParent (helpRoot.transform.Find ("HelpBox1(Clone)").transform);
		btnPurple.transform.localPosition = new Vector3 (0 , -85f, -210);
		btnPurple.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
		
		GameObject okBtnTxt = btnPurple.transform.Find ("btnTxt").gameObject;
		Text txtBtn1 = okBtnTxt.GetComponent<Text> ();
		txtBtn1.gameObject.AddComponent<LocaleText_uGUI>();
		txtBtn1.setTextWithID("ok");

	}
	void GenerateSkipBtn()
	{
		GameObject btnSkip = Instantiate (GamePlayUI.instance.PrefabbtnSkip) as GameObject;
		btnSkip.name = "SkipBtn";
		btnSkip.transform.SetParent (helpRoot.transform);
		btnSkip.transform.localScale = new Vector3(1,1,1);
		
		global::btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, -490f, -210);
		global::btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, -350f, -210);

		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			btnSkip.transform.GetComponent<RectTransform>().anchoredPosition3D = global::btnSkip.instance.LandScapeSkipBtnPosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			btnSkip.transform.GetComponent<RectTransform>().anchoredPosition3D = global::btnSkip.instance.PortraitSkipBtnPosition;
		}

		GameObject skipBtnTxt = btnSkip.transform.Find ("btnTxt").gameObject;
		Text txtBtn1 = skipBtnTxt.GetComponent<Text> ();
		txtBtn1.gameObject.AddComponent<LocaleText_uGUI>();
		txtBtn1.setTextWithID("txt_skip");
	}

	void OnTouchUpEvent( Vector2 pos){
		// Casts a 2D ray of length 10 with layer mask 256, so only colliders on layer 8 can be
		// hit. Buttons are then recognised by their GameObject names.
		Ray ray = boardCam.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast( ray.origin , ray.direction , 10 ,256 );
		if (hit.collider != null) {

			// InputController.canInput gates the tap. Input is disabled right after, so repeated
			// taps during the 0.5s delay do not queue another finishThisHelp.
			if (hit.transform.name.Equals("btnPurple(Clone)") && InputController.canInput) {
				taOKbtn = true;

				BlackBgHelp.instance.BlackBgBlockDisable();
			

				InputController.Instance.DisableInput();
				if (AudioManager.isSoundEnabled) {
					ExtentionMenthods.audioSource(GameUIController.Instance.transform).PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				}
				GameUIController.Instance.OnButtonTap(hit.transform, GameUIController.ButtonTypes.None, true);
				
				hit.transform.Find("particle").gameObject.SetActive(true);
				Invoke("finishThisHelp",0.5f);
			}

			 // Skip does not set taOKbtn or disable input; the Start coroutine ends when
			 // finishThisHelp destroys the component.
			 if (hit.transform.name.Equals("SkipBtn") && InputController.canInput) {


				if (AudioManager.isSoundEnabled) {
					ExtentionMenthods.audioSource (GameUIController.Instance.transform).PlayOneShot (GameUIController.Instance.ButtonTapSound2);
				}

				GamePlayUI.instance.HelpMatchCandyCount.Clear ();
				BlackBgHelp.instance.BlackBgBlockDisable ();


				hit.transform.Find("particle").gameObject.SetActive(true);
				Invoke("finishThisHelp",0.5f);
			
			}

		} 
	}

	public void finishThisHelp(){
		// StopCoroutine with a string only stops coroutines that were started by that same name.
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		
		// Resets the fairy-mode help stage and clears the help and pause flags so normal play can
		// resume.
		GamePlay.instance.helpMatchFairyModeStage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		if(MatchIndicator.instance != null)
		{
			MatchIndicator.instance.StartHint();
		}

		// Destroying the root removes the dialog, button and background, and destroying this
		// component unsubscribes the gesture handlers through OnDisable.
		Destroy (helpRoot);
		Destroy (GetComponent<HelpMatchFairyMode>());
	}


	IEnumerator showMatch()
	{
		
		yield return new WaitForSeconds(3);

		if(candyList.Count>0)
		{
			foreach(GameObject item in candyList)
			{
				if(item != null)
				{
					item.GetComponent<Animation>().Play("CandyHightLight");
				}
			}
			StartCoroutine("showMatchStop");
		}
		
	}
	
	IEnumerator showMatchStop()
	{
		
		yield return new WaitForSeconds(3);
		
		if(candyList.Count>0)
		{
			foreach(GameObject item in candyList)
			{
				if(item != null)
				{
					item.GetComponent<Animation>().Stop();
				}
			}
			StartCoroutine("showMatch");
		}
		
	}
	
}
