/*
 * Builds a help overlay on the gameplay UI canvas when the component starts and shows a localized
 * help box with an OK button. Start runs as a coroutine: it shows the dark background, passes the
 * infected blocks and their neighbours to BlackBgHelp, places the dialog for the current
 * orientation, enables input, then waits on taOKbtn. Touch and mouse-up events, subscribed while
 * enabled, raycast through the board camera. A hit on the OK or skip button clears help state and
 * schedules finishThisHelp, which destroys the overlay and this component. showMatch and
 * showMatchStop alternate to pulse candies in candyList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using LannoLin.Controllers;
using System.Linq;
using LannoLin;

public class HelpMatchBoss3_2 : MonoBehaviour {

	/// <summary>
	/// Candies pulsed by showMatch and showMatchStop; null entries are skipped, and an empty list
	/// ends the alternating cycle.
	/// </summary>
	private List< GameObject> candyList 		= new List< GameObject>();

	private Transform block;
	private Transform candy;
	private GameObject maskBg;
	private GameObject helpRoot;
	private Transform block1 = null;
	private Transform block2 = null;
	private Camera boardCam;

	/// <summary>
	/// Set only by the OK branch of OnTouchUpEvent; Start's final loop polls it once per frame.
	/// </summary>
	private bool taOKbtn = false;

	// Use this for initialization
	IEnumerator Start () {

		taOKbtn = false;

		boardCam = GameProcess.instance.boardCam;

		helpRoot = new GameObject("HelpMatchBoss3_2");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3(0, 0, -500);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();
		// A nested Canvas with overrideSorting draws the overlay by its own sortingOrder of 2
		// instead of inheriting the parent canvas order.
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;

		var blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);

		var sr = blackBg.transform.GetChild(0).GetComponent<SpriteRenderer>();
		var sr1 = blackBg.transform.GetChild(1).GetComponent<Image>();
		// Alpha is zeroed and restored after 0.1 s, so the background stays invisible for that
		// tenth of a second and then appears at full opacity at once, with no fade.
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 0);
        yield return new WaitForSeconds(0.1f);
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 1);


		var helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		// Shifts the dialog 100 units left of the prefab's own x position.
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100, 320, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		var helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent< LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_Boss3_3");
		helpText.alignment = TextAnchor.UpperCenter;

		List<BlockManager> blockViewlist = new List<BlockManager>();
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);

		List<BlockManager> ViewCandyBlocklist = new List<BlockManager>();

		// Collects each infected block plus its non-null adjacent blocks with no duplicates; for
		// example, two infected blocks sharing a neighbour add that neighbour once.
		foreach(var constBlock in GamePlay.instance.InfectedBlocks)
		{
			if(!ViewCandyBlocklist.Contains(constBlock))
				ViewCandyBlocklist.Add(constBlock);
			
			foreach(BlockManager item in constBlock._AdjacentBlocks)
			{
				if(item != null && !ViewCandyBlocklist.Contains(item))
					ViewCandyBlocklist.Add(item);
			}
		}
		for (int i = 0; i < ViewCandyBlocklist.Count; i++)
		{
			BlackBgHelp.instance.ViewCandyBlock(ViewCandyBlocklist[i]);
		}

		BlackBgHelp.instance.PortraitPosition = new Vector2(-50, -300);
		BlackBgHelp.instance.LandScapePosition = new Vector2(-50, -200);

		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36f, -10f);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(-100f, 287f);

		RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();
		
		// Only LandscapeLeft and Portrait are handled; any other orientation keeps the prefab's
		// anchors and position.
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			TagRect.anchorMin = new Vector2(0.5f, 0);
			TagRect.anchorMax = new Vector2(0.5f, 0);
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;
			TagRect.localRotation = Quaternion.Euler(0,0,180);

		}
		else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		// The tag is hidden after the landscape branch has positioned it, so only the dialog
		// placement remains visible.
		helpDialog.transform.Find("tag").gameObject.SetActive(false);

		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(420, 250);
		helpText.GetComponent<RectTransform>().sizeDelta = new Vector2(370, 113);
		helpText.GetComponent<RectTransform>().anchoredPosition = new Vector2(helpText.GetComponent<RectTransform>().anchoredPosition.x, 43);

		// Invoke calls the method by name after 0.3 s, matching the wait below, so the OK button
		// appears about when input is enabled; renaming GenerateOkBtn would break this silently.
		Invoke("GenerateOkBtn", 0.3f);
		 
		yield return new WaitForSeconds(0.3f);
        InputController.Instance.EnableInput();

        while (!taOKbtn)
		{
			yield return null;
		}
	}

	private void GenerateOkBtn()
	{
		var objOkBtn = Instantiate(GamePlayUI.instance.PrefabbtnPurple);
		// Finds the dialog by its instantiated clone name, so renaming the HelpBox1 prefab breaks
		// this lookup.
		objOkBtn.transform.SetParent(helpRoot.transform.Find("HelpBox1(Clone)") .transform );
		objOkBtn.transform.localPosition = new Vector3(0, -65, -210);
		objOkBtn.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		var okBtnTxt = objOkBtn.transform.Find("btnTxt").gameObject;
		var cmp2 = okBtnTxt.GetComponent< Text >();
		cmp2.gameObject.AddComponent<LocaleText_uGUI> ();
		cmp2.setTextWithID("ok");
	}

	void OnEnable() {
		// Paired with the removals in OnDisable so a disabled or destroyed component no longer
		// receives gesture events.
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
        IT_Gesture.onMouse1UpE += OnTouchUpEvent;
    }

    void OnDisable() {
        IT_Gesture.onTouchUpE -= OnTouchUpEvent;
        IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
    }

	private void GenerateSkipBtn()
	{
		GameObject objSkipBtn = Instantiate(GamePlayUI.instance.PrefabbtnSkip);
		objSkipBtn.name = "SkipBtn";
		objSkipBtn.transform.SetParent(helpRoot.transform);
		objSkipBtn.transform.localScale = new Vector3(1f,1f,1f);
		
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0f, -470, -210);	
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0, -360, -210);	
		// As with the dialog, only LandscapeLeft and Portrait set a position; other orientations
		// keep the prefab's.
		if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			objSkipBtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		}
		else if(OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			objSkipBtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}

		GameObject skipobj = objSkipBtn.transform.Find("btnTxt").gameObject;
		Text skiptxt = skipobj.GetComponent<Text>();
		skiptxt.gameObject.AddComponent<LocaleText_uGUI>();
		skiptxt.setTextWithID("txt_skip");
	}

	private void OnTouchUpEvent (Vector2 pos)
	{

		var ray = boardCam.ScreenPointToRay(pos);
		// Casts at most 10 units along the camera ray, and the mask 1 << 8 limits hits to
		// colliders on layer 8.
		var hit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f, 1 << 8);

		if (hit2D.collider != null) {
			// Both branches match on the GameObject name and also require
			// InputController.canInput.
			if (hit2D.transform.name.Equals ("btnPurple(Clone)") && InputController.canInput) {
				taOKbtn = true;
				GamePlayUI.instance.HelpMatchCandyCount.Clear();
				BlackBgHelp.instance.BlackBgBlockDisable();
				if(AudioManager.isSoundEnabled)
                	GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);

				GameUIController.Instance.OnButtonTap(hit2D.transform, GameUIController.ButtonTypes.None, true);
				hit2D.transform.Find("particle").gameObject.SetActive(true);
				// The half-second delay leaves the button particle visible before teardown.
				Invoke ("finishThisHelp", 0.5f);
			}

			// Unlike the OK branch, skip leaves taOKbtn false and calls no OnButtonTap; Start's
			// loop ends only when finishThisHelp destroys this component.
			if (hit2D.transform.name.Equals ("SkipBtn") && InputController.canInput) {

				if(AudioManager.isSoundEnabled)
                	GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				GamePlayUI.instance.HelpMatchCandyCount.Clear();
				BlackBgHelp.instance.BlackBgBlockDisable();
				hit2D.transform.Find("particle").gameObject.SetActive(true);
				Invoke ("finishThisHelp", 0.5f);
			}
		}
	}

	public void finishThisHelp()
	{
		// StopCoroutine with a string stops only coroutines started by string, which is how
		// showMatch and showMatchStop start each other.
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		// Resets the help stage and unpauses the game before hint indication resumes.
		GamePlay.instance.helpMatchBoss3_2Stage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		if(MatchIndicator.instance != null) {
			MatchIndicator.instance.StartHint();
		}
		Destroy(helpRoot);
		// Destroying the component also ends its running coroutines, including the waiting Start.
		Destroy(this.transform.GetComponent<HelpMatchBoss3_2>()) ;
	}


	IEnumerator showMatch()
	{
		// Waits 3 s, plays CandyHightLight on every non-null candy, then hands off to
		// showMatchStop; the pair cycles every 3 s while candyList is non-empty.
		yield return new WaitForSeconds(3);
		if(candyList.Count > 0)
		{
			foreach(GameObject obj in candyList)
			{
				if(obj != null)
				{
				obj.GetComponent<Animation>().Play("CandyHightLight");
				}
			}
			StartCoroutine("showMatchStop");
		}

	}
	

	IEnumerator showMatchStop()
	{
		// Stops each candy's animation after 3 s and restarts showMatch, so highlight and rest
		// phases each last 3 s.
		yield return new WaitForSeconds(3);
		if(candyList.Count > 0)
		{
			foreach(GameObject obj in candyList)
			{
				if(obj != null)
				{
					obj.GetComponent<Animation>().Stop();
				}
			}
			StartCoroutine("showMatch");
		}
	}

}
