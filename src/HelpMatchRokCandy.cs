/*
 * A two-stage rock candy matching tutorial that draws an overlay canvas above the gameplay UI,
 * dims the board except for chosen blocks, shows a localized help box and a skip button, and makes
 * the candies to be matched flash. Start runs stage one on three blocks. finish1Start2 clears that
 * stage and Start2 rebuilds the overlay for seven blocks. finish2Start3 or a tap on the skip
 * button ends everything through finishThisHelp. showMatch and showMatchStop restart each other
 * and share candyList, so each stage stops both by name before starting the loop again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;

public class HelpMatchRokCandy : MonoBehaviour
{
	Transform block, candy;
	GameObject maskBg;
	GameObject helpRoot;
	Transform block1, block2;
	Camera boardCam;
	
	/// <summary>
	/// Candies the highlight loop animates; it is cleared and refilled at the start of each stage.
	/// </summary>
	List<GameObject> candyList = new List<GameObject>();

	IEnumerator Start()
	{
		boardCam = GameProcess.instance.boardCam;
		
		// Everything the tutorial creates is parented here, so destroying helpRoot removes the
		// whole overlay at once.
		helpRoot = new GameObject("HelpMatchRokCandy");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3(0, 0, -500);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();
		helpRoot.AddComponent<Canvas>();
		
		// overrideSorting makes this nested Canvas use its own sortingOrder of 2 instead of
		// inheriting its parent's order.
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;
		
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		// Keeps the prefab's anchored x and y and only sets the anchored z to 0.
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		
		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);
		
		List <BlockManager> blockViewlist = new List<BlockManager> ();
		
		candyList.Clear();
		
		// Reads fixed indices of _BlockList, so the tutorial board must contain these entries or
		// the indexing throws.
		candyList.Add(GamePlay.instance._BlockList[1][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[1][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[1][4]._Candy);
		
		// The first highlight plays three seconds after this call, because showMatch waits before
		// animating.
		StartCoroutine("showMatch");
		
		blockViewlist.Add(GamePlay.instance._BlockList[1][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[1][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[1][4]);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		// HelpMatchCandyCount holds the same blocks that were left undimmed; every exit path
		// clears it again.
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
		
		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(-120f, -380f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_RockCandy_1");
		BlackBgHelp.instance.PortraitPosition = new Vector2(0,-300);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0,-200);
		
		// Only LandscapeLeft and Portrait are handled; in any other orientation the dialog keeps
		// the localPosition set above.
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition=BlackBgHelp.instance.LandScapePosition;
		}
		else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		
		// Timing: the hand animation starts at 0.2 s, the skip button appears at 0.3 s, and input
		// is re-enabled at 0.5 s.
		yield return new WaitForSeconds(.2f);
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		Invoke("GenerateSkipBtn",.1f);
		yield return new WaitForSeconds(.3f);
		
		InputController.Instance.EnableInput();
	}
	
	/// <summary>
	/// Ends stage one by clearing the tracked blocks and removing the dimming, then runs Start2 as
	/// a coroutine.
	/// </summary>
	public void finish1Start2()
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		StartCoroutine("Start2");
	}
	
	IEnumerator Start2()
	{
		InputController.Instance.DisableInput();
		
		// The dark background clone is destroyed at once; the other children are destroyed after a
		// 0.1 s delay in the loop below.
		if(helpRoot.transform != null && helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
		{
			Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
		}
		
		yield return new WaitForSeconds(.1f);
		// Destroy takes effect at the end of the frame, so the children stay in place while this
		// loop walks them.
		foreach(Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}
		
		InputController.Instance.DisableInput();
		// Loops until something else sets canInput back to true, then disables input again while
		// stage two is built.
		while(InputController.canInput == false)
			yield return null;
		InputController.Instance.DisableInput();
		
		
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.transform.Find ("BlackBg").gameObject.SetActive (false);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
		
		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);
		
		List <BlockManager> blockViewlist = new List<BlockManager> ();
		
		candyList.Clear();
		
		candyList.Add(GamePlay.instance._BlockList[1][1]._Candy);
		candyList.Add(GamePlay.instance._BlockList[2][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[3][1]._Candy);
		candyList.Add(GamePlay.instance._BlockList[3][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[3][3]._Candy);
		candyList.Add(GamePlay.instance._BlockList[3][4]._Candy);
		candyList.Add(GamePlay.instance._BlockList[3][5]._Candy);
		
		// Both halves of the loop must be stopped, because a pending showMatchStop would otherwise
		// start a second showMatch. Stopping by name works only because both were started by name.
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		StartCoroutine("showMatch");
		
		blockViewlist.Add(GamePlay.instance._BlockList[1][1]);
		blockViewlist.Add(GamePlay.instance._BlockList[2][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[3][1]);
		blockViewlist.Add(GamePlay.instance._BlockList[3][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[3][3]);
		blockViewlist.Add(GamePlay.instance._BlockList[3][4]);
		blockViewlist.Add(GamePlay.instance._BlockList[3][5]);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
		
		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(-120f, -380f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_RockCandy_1");
		BlackBgHelp.instance.PortraitPosition = new Vector2(0,-300);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0,-200);
		
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition=BlackBgHelp.instance.LandScapePosition;
		}
		else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		
		yield return new WaitForSeconds(.2f);
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		Invoke("GenerateSkipBtn",.1f);
		yield return new WaitForSeconds(.3f);
		
		InputController.Instance.EnableInput();
	}
	
	/// <summary>
	/// Ends the last stage: the dimming goes at once, and the rest of the teardown follows half a
	/// second later.
	/// </summary>
	public void finish2Start3()
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		Invoke("finishThisHelp", .5f);
	}
	
	void OnEnable()
	{
		// Touch release and mouse release both go to the same handler. OnDisable removes them, so
		// a destroyed component stops receiving them.
		IT_Gesture.onTouchUpE    += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE	+= OnTouchUpEvent;
	}

	void OnDisable()
	{
		IT_Gesture.onTouchUpE    -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE	-= OnTouchUpEvent;
	}

	void GenerateSkipBtn()
	{
		GameObject btnSkipObj = Instantiate(GamePlayUI.instance.PrefabbtnSkip);
		// The handler finds this button by the name "SkipBtn", so renaming it here would break
		// skipping.
		btnSkipObj.name = "SkipBtn";
		btnSkipObj.transform.SetParent(helpRoot.transform);
		btnSkipObj.transform.localScale = new Vector3 (1, 1, 1);
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0,-470, -210);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0,-360, -210);
		
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			btnSkipObj.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		}
		else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			btnSkipObj.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}
		
		GameObject btnSkipTxt = (GameObject)btnSkipObj.transform.Find("btnTxt").gameObject;
		Text buttonText = btnSkipTxt.GetComponent<Text>();
		buttonText.gameObject.AddComponent<LocaleText_uGUI>();
		buttonText.setTextWithID("txt_skip");
	}

	void OnTouchUpEvent (Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);
		// Casts a 2D ray of length 10 from the board camera that hits only colliders on layer 8.
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 1 << 8);
		
		if (hit.collider != null)
		{
			// A tap on the purple button plays the tap sound and turns on its particle child. Like
			// the skip branch, it does nothing while canInput is false.
			if(hit.transform.name.Equals("btnPurple(Clone)") && InputController.canInput)
			{
				InputController.Instance.DisableInputForDelay(.5f);
				InputController.Instance.EnableInput();
				if (AudioManager.isSoundEnabled) 
				{
					GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				}
				hit.transform.Find("particle").gameObject.SetActive(true);	
			}
			
			// Skipping runs the same teardown as finish2Start3 and works from either stage.
			if(hit.transform.name.Equals("SkipBtn") && InputController.canInput)
			{
				if (AudioManager.isSoundEnabled) 
				{
					GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				}
				GamePlayUI.instance.HelpMatchCandyCount.Clear();
				BlackBgHelp.instance.BlackBgBlockDisable();
				hit.transform.Find("particle").gameObject.SetActive(true);	
				Invoke("finishThisHelp", .5f);
			}
		}
	}
	
	/// <summary>
	/// Stops the highlight loop, resets helpMatchRokCandyStage to 0, unpauses play and restarts
	/// hints when a MatchIndicator exists. It then destroys the overlay and this component.
	/// </summary>
	public void finishThisHelp()
	{
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		
		
		GamePlay.instance.helpMatchRokCandyStage = 0;
		
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		
		if(MatchIndicator.instance != null)
		{
			MatchIndicator.instance.StartHint();
		}


		Destroy(helpRoot);
		// Removing the component calls OnDisable, which unsubscribes the gesture handlers.
		Destroy(transform.GetComponent<HelpMatchRokCandy>());
	}
	
	/// <summary>
	/// showMatch plays CandyHightLight three seconds after it starts, and showMatchStop stops it
	/// three seconds later, so one full cycle takes six seconds. Example: highlights begin at 3 s
	/// and stop at 6 s, then begin again at 9 s.
	/// </summary>
	IEnumerator showMatch()
	{
		yield return new WaitForSeconds (3.0f);
		
		// An empty candyList ends the loop because neither half restarts the other.
		if(candyList.Count > 0)
		{
			foreach(GameObject candy in candyList)
			{
				// Skips candies that are null or have been destroyed.
				if(candy != null)
				{
					candy.GetComponent<Animation>().Play("CandyHightLight");
				}
			}
			
			StartCoroutine("showMatchStop");
		}
	}
	
	IEnumerator showMatchStop()
	{
		yield return new WaitForSeconds (3f);
		
		if(candyList.Count > 0)
		{
			foreach(GameObject candy in candyList)
			{
				if(candy != null)
				{
					candy.GetComponent<Animation>().Stop();
				}
			}
			
			StartCoroutine("showMatch");
		}
	}
}
