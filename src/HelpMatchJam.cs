/*
 * Runs a two-step help for jam matches on the board. Start highlights four board cells, blinks
 * their candies and shows the first localized dialog along with a hand animation and a Skip
 * button. finish1Start2 tears down the first step and starts Start2. Start2 rebuilds the overlay
 * for the single cell [2][2] with the second text. finish2Start3 ends the help after 0.5s. Both
 * steps share helpRoot, candyList and the blink cycle of showMatch and showMatchStop, and a tap on
 * Skip at any point ends the help through finishThisHelp. finishThisHelp resets the help flags and
 * destroys the root and this component.
 */
using UnityEngine; 
using System.Collections;
using LannoLin.Controllers;

using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class HelpMatchJam : MonoBehaviour {

	
	Transform block;

	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;
	
	Transform block1;
	Transform block2;

	Camera boardCam;

	
	/// <summary>
	/// The candies blinked by the showMatch/showMatchStop cycle. Start fills it with four entries
	/// and Start2 with one, and entries may later become null.
	/// </summary>
	List<GameObject> candyList = new List<GameObject> ();
	
	IEnumerator Start () {
		boardCam = GameProcess.instance.boardCam;
		helpRoot = new GameObject ("HelpMatchJam");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent (GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3 (0,0,-500);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;
		
		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform> ().anchoredPosition.x , blackBg.GetComponent<RectTransform> ().anchoredPosition.y, 0);


		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);

		// Intro positions on the shared BlackBgHelp instance; Start2 writes the same values again.
		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500,  -600);
		BlackBgHelp.instance.introLandScapePosition  = new Vector3(-110f, -378f, -1200);

		candyList.Clear ();
		// Takes the candies of cells [1][0], [1][1], [1][2] and [2][2] from
		// GamePlay.instance._BlockList; the same four cells are exposed below.
		candyList.Add (GamePlay.instance._BlockList [1] [0]._Candy); //1 0
		candyList.Add (GamePlay.instance._BlockList [1] [1]._Candy); //1 1
		candyList.Add (GamePlay.instance._BlockList [1] [2]._Candy); //1 2
		candyList.Add (GamePlay.instance._BlockList [2] [2]._Candy); //2 2
		// The first highlight comes 3s after this call, because showMatch waits before playing.
		StartCoroutine ("showMatch");

		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add(GamePlay.instance._BlockList[1][0]);
		blockViewlist.Add(GamePlay.instance._BlockList[1][1]);
		blockViewlist.Add(GamePlay.instance._BlockList[1][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[2][2]);

		BlackBgHelp.instance.BlackBgBlock (blockViewlist);
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		// HelpMatchCandyCount is replaced with exactly the exposed blocks; finish1Start2,
		// finish2Start3 and Skip clear it again.
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		// In LandscapeLeft and Portrait this position is overwritten by anchoredPosition below;
		// other orientations keep it.
		helpDialog.transform.localPosition = new Vector3(-120f , -380f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_Jam_1");

		BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -300f);
		BlackBgHelp.instance.LandScapePosition  = new Vector2(0f, -150f);

		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36, -10);
		BlackBgHelp.instance.LandScapeTagPosition  = new Vector2(36, -10);

		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}



		// Order of steps: the hand animation starts at 0.2s, the Skip button appears at 0.3s, and
		// input is enabled at 0.5s.
		yield return new WaitForSeconds (0.2f);
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		Invoke ("GenerateSkipBtn", 0.1f);
		yield return new WaitForSeconds (0.3f);
		
		InputController.Instance.EnableInput ();
		
	}

	/// <summary>
	/// Ends step one: clears the exposed-block list, turns off the background block and starts the
	/// second step.
	/// </summary>
	public void finish1Start2(){

		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable();
		StartCoroutine ("Start2");
	}

	IEnumerator Start2(){
		
		InputController.Instance.DisableInput ();

		// Removes the first background right away, before the 0.1s wait.
		if (helpRoot.transform != null && helpRoot.transform.Find ("BlackBgHelp(Clone)")!=null) {
			Destroy (helpRoot.transform.Find ("BlackBgHelp(Clone)").gameObject);
		}

		yield return new WaitForSeconds (0.1f);

		// Destroy only takes effect at the end of the frame, so calling it while looping over the
		// children does not change the loop. This also removes the old dialog and Skip button.
		foreach (Transform child in helpRoot.transform) {
			Destroy(child.gameObject);
		}
		
		
		InputController.Instance.DisableInput ();

		// Waits one frame at a time until InputController.canInput reports true, then turns input
		// off again while step two is built.
		while(!InputController.canInput)
			yield return null;

		InputController.Instance.DisableInput ();
		
		GameObject blackBg = Instantiate (GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
		blackBg.transform.SetParent (helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		blackBg.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform> ().anchoredPosition.x , blackBg.GetComponent<RectTransform> ().anchoredPosition.y, 0);

		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500,  -600);
		BlackBgHelp.instance.introLandScapePosition  = new Vector3(-110f, -378f, -1200);

		candyList.Clear ();
		// Step two highlights only the candy of cell [2][2].
		candyList.Add (GamePlay.instance._BlockList [2] [2]._Candy);
		// Stopping both halves before restarting leaves a single blink chain running and restarts
		// its timing at the initial 3s wait.
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		StartCoroutine ("showMatch");

		List<BlockManager> blockViewlist = new List<BlockManager> ();
		blockViewlist.Add(GamePlay.instance._BlockList[2][2]);

		BlackBgHelp.instance.BlackBgBlock (blockViewlist);
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange (blockViewlist);

		GameObject helpDialog = Instantiate (GamePlayUI.instance.PrefabHelpBox1) as GameObject;
		helpDialog.transform.SetParent (helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(-120f , -380f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find ("HelpText").GetComponent<Text> ();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_Jam_2");

		BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -300f);
		BlackBgHelp.instance.LandScapePosition  = new Vector2(0f, -150f);

		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}

		yield return new WaitForSeconds (0.2f);
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		// Adds a new Skip button, since the previous one was destroyed with the other children.
		Invoke ("GenerateSkipBtn", 0.1f);
		yield return new WaitForSeconds (0.3f);

		
		InputController.Instance.EnableInput ();
		
	}

	/// <summary>
	/// Ends step two: clears the exposed blocks and background block, then tears the help down
	/// after 0.5s.
	/// </summary>
	public void finish2Start3(){
		GamePlayUI.instance.HelpMatchCandyCount.Clear ();
		BlackBgHelp.instance.BlackBgBlockDisable();
		Invoke("finishThisHelp",0.5f);
	}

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
	void GenerateSkipBtn()
	{
		GameObject btnSkip = Instantiate (GamePlayUI.instance.PrefabbtnSkip) as GameObject;
		btnSkip.name = "SkipBtn";
		btnSkip.transform.SetParent (helpRoot.transform);
		btnSkip.transform.localScale = new Vector3(1,1,1);

		global::btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, -490f, -210);
		global::btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, -350f, -210);
		
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			btnSkip.transform.GetComponent<RectTransform> ().anchoredPosition3D = global::btnSkip.instance.LandScapeSkipBtnPosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			btnSkip.transform.GetComponent<RectTransform> ().anchoredPosition3D = global::btnSkip.instance.PortraitSkipBtnPosition;
		}

		GameObject skipBtnTxt = btnSkip.transform.Find ("btnTxt").gameObject;
		
		Text txtBtn1 = skipBtnTxt.GetComponent<Text> ();
		txtBtn1.gameObject.AddComponent<LocaleText_uGUI>();
		txtBtn1.setTextWithID("txt_skip");
	}
	
	void OnTouchUpEvent( Vector2 pos){
		Ray ray = boardCam.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast( ray.origin , ray.direction , 10 ,256 );
		if (hit.collider != null) {
			

			// The OK branch only calls DisableInputForDelay(0.5f), then EnableInput, and plays the
			// tap sound. It does not change the current step.
			if (hit.transform.name.Equals("btnPurple(Clone)") && InputController.canInput) {

				InputController.Instance.DisableInputForDelay(0.5f);
				InputController.Instance.EnableInput();

				if (AudioManager.isSoundEnabled) {
					ExtentionMenthods.audioSource(GameUIController.Instance.transform).PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				}

			}
			
			// Skip works in either step and ends the whole help after 0.5s.
			if (hit.transform.name.Equals("SkipBtn") && InputController.canInput) {


				if (AudioManager.isSoundEnabled) {
					ExtentionMenthods.audioSource (GameUIController.Instance.transform).PlayOneShot (GameUIController.Instance.ButtonTapSound2);
				}
				GamePlayUI.instance.HelpMatchCandyCount.Clear ();
				BlackBgHelp.instance.BlackBgBlockDisable ();
				Invoke ("finishThisHelp", 0.5f);
			}
			
		} 
	}
	
	/// <summary>
	/// Stops both blink coroutines by name, which works because they were started by name. It
	/// resets the jam help stage and help and pause flags, restarts hints, then destroys the root
	/// and this component.
	/// </summary>
	public void finishThisHelp(){
		StopCoroutine ("showMatch");
		StopCoroutine ("showMatchStop");
		
		GamePlay.instance.helpMatchJamStage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		if(MatchIndicator.instance != null)
		{
			MatchIndicator.instance.StartHint();
		}
		
		Destroy (helpRoot);
		Destroy (GetComponent<HelpMatchJam>());
	}
	
	/// <summary>
	/// With showMatchStop this makes a loop: the candies play the highlight at 3s, stop at 6s, play
	/// again at 9s, and so on. The loop ends if candyList is empty at a check, and null entries are
	/// skipped.
	/// </summary>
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
