/*
 * Runs a staged tutorial overlay on the gameplay canvas that spotlights one board block per stage
 * and ends when OK or Skip is tapped. Each stage builds a dimming layer, a localized help box and
 * a skip button as children of one root object, then tears them down before the next stage
 * rebuilds its own. The highlight candy is kept in a shared list that two coroutines read while
 * they take turns flashing it. Touch-up events are raycast through the board camera to find the OK
 * or Skip button by object name. Both endings reset the game's help and pause flags and destroy
 * the root and this component.
 */
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class HelpMatchOnfire : MonoBehaviour
{
	private Transform block;

	private Transform candy;

	private GameObject maskBg;

	/// <summary>
	/// Parent of every object the help creates. Later steps find children under it by their clone
	/// names, and both endings destroy it.
	/// </summary>
	private GameObject helpRoot;

	private Transform block1;

	private Transform block2;

	/// <summary>
	/// Used only to turn touch positions into rays in OnTouchUpEvent.
	/// </summary>
	private Camera boardCam;

	/// <summary>
	/// Set once the OK button is hit; Start3 keeps running until then.
	/// </summary>
	private bool taOKbtn;

	/// <summary>
	/// Candies that showMatch and showMatchStop flash. Each stage clears it and adds its own candy,
	/// so both loops pick up the change on their next pass.
	/// </summary>
	private List<GameObject> candyList = new List<GameObject>();

	/// <summary>
	/// Unity runs this Start as a coroutine because it returns IEnumerator, so the waits below
	/// happen without blocking the frame.
	/// </summary>
	private IEnumerator Start()
	{
		boardCam = GameProcess.instance.boardCam;
		helpRoot = new GameObject("HelpMatchOnfire");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3(0f, 0f, -500f);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();
		// The nested Canvas with overrideSorting uses its own sortingOrder of 2 instead of taking
		// its parent canvas's order.
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;
		GamePlayUI.instance.InitOnFireButton(0.3f, true);
		// The on-fire container also sorts on its own here; finishThisHelp and finishThisHelpok
		// switch this back off.
		GamePlayUI.instance.onFireContainer.GetComponent<Canvas>().overrideSorting = true;
		GameObject blackBg = Object.Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		// Keeps the prefab's anchored x and y after reparenting and only resets z to 0.
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
		blackBg.transform.Find("BlackBg").gameObject.FadeInAlpha(0.2f, 0.7f);
		GameObject helpDialog = Object.Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		// The dialog is moved 100 units left of the prefab's x and placed at a fixed y of 320.
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100f, 320f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(370f, 210f);
		GameObject helptextObj = helpDialog.transform.Find("HelpText").gameObject;
		helptextObj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(320f, 200f);
		Text helpText = helptextObj.GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_onfire_1");
		// The four positions are stored on the shared BlackBgHelp instance, and the orientation
		// branch below reads them back from it.
		BlackBgHelp.instance.PortraitPosition = new Vector2(-110f, -300f);
		BlackBgHelp.instance.LandScapePosition = new Vector2(-50f, -131f);
		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36f, 9f);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(36f, 9f);
		RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();
		// Only LandscapeLeft and Portrait are handled; any other orientation keeps the placement
		// from the line above. In portrait the tag is not moved.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;
		}
		else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		List<BlockManager> blockViewlist = new List<BlockManager>();
		// The list is cleared before adding, so only this stage's candy, from block [6][7], is
		// flashed.
		candyList.Clear();
		candyList.Add(GamePlay.instance._BlockList[6][7]._Candy);
		// Started by name so that later StopCoroutine("showMatch") calls can stop it.
		StartCoroutine("showMatch");
		blockViewlist.Add(GamePlay.instance._BlockList[6][7]);
		// The global list is replaced rather than extended, so it holds exactly this stage's
		// blocks.
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][2]);
		// After the 0.2 s wait the singleton is checked again before use. HandAnim is stopped
		// first so that only one hand animation runs.
		yield return new WaitForSeconds(0.2f);
		if (null != BlackBgHelp.instance)
		{
			BlackBgHelp.instance.StopCoroutine("HandAnim");
			BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);
		}
		GamePlayUI.instance.ShowOnFireButton(0f);
		// The skip button appears 0.1 s later and input is turned back on 0.3 s after that.
		Invoke("GenerateSkipBtn", 0.1f);
		yield return new WaitForSeconds(0.3f);
		Singleton<InputController>.Instance.EnableInput();
	}

	/// <summary>
	/// Ends the stage-one spotlight and starts stage two as a coroutine.
	/// </summary>
	public void finish1Start2()
	{
		BlackBgHelp.instance.BlackBgBlockDisable();
		StartCoroutine("Start2");
	}

	private IEnumerator Start2()
	{
		Singleton<InputController>.Instance.DisableInput();
		// The dimming layer is only faded if the clone still exists under the root.
		if (null != helpRoot.transform && null != helpRoot.transform.Find("BlackBgHelp(Clone)"))
		{
			helpRoot.transform.Find("BlackBgHelp(Clone)").transform.Find("BlackBg").gameObject.FadeOutAlpha(0.2f, 0f, true);
		}
		// Children are destroyed 0.1 s after the fade begins. Destroy is deferred to the end of
		// the frame, so removing children while iterating the transform does not disturb the loop.
		yield return new WaitForSeconds(0.1f);
		foreach (Transform child in helpRoot.transform)
		{
			Object.Destroy(child.gameObject);
		}
		// Input has just been disabled, so this loop only ends once canInput is set true from
		// elsewhere.
		Singleton<InputController>.Instance.DisableInput();
		while (!InputController.canInput)
		{
			yield return null;
		}
		Singleton<InputController>.Instance.DisableInput();
		GamePlayUI.instance.ShowOnFireButton(0f);
		GameObject blackBg = Object.Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
		blackBg.transform.Find("BlackBg").gameObject.FadeInAlpha(0.2f, 0.7f);
		GameObject helpDialog = Object.Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100f, 320f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(370f, 210f);
		GameObject helptextObj = helpDialog.transform.Find("HelpText").gameObject;
		helptextObj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(320f, 200f);
		Text helpText = helptextObj.GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_onfire_2");
		BlackBgHelp.instance.PortraitPosition = new Vector2(113f, -149f);
		BlackBgHelp.instance.LandScapePosition = new Vector2(97f, -71f);
		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36f, 9f);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(36f, 9f);
		RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;
		}
		else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		List<BlockManager> blockViewlist = new List<BlockManager>();
		candyList.Clear();
		// Stage two flashes the candy of block [6][2].
		candyList.Add(GamePlay.instance._BlockList[6][2]._Candy);
		// Both loops are stopped before restarting, so a single play/stop cycle runs against the
		// new candy list.
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		StartCoroutine("showMatch");
		blockViewlist.Add(GamePlay.instance._BlockList[6][2]);
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[2][6]);
		yield return new WaitForSeconds(0.2f);
		if (null != BlackBgHelp.instance)
		{
			BlackBgHelp.instance.StopCoroutine("HandAnim");
			BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);
		}
		GamePlayUI.instance.ShowOnFireButton(0f);
		Invoke("GenerateSkipBtn", 0.1f);
		yield return new WaitForSeconds(0.3f);
		Singleton<InputController>.Instance.EnableInput();
	}

	/// <summary>
	/// Tears the overlay down at once, destroying the children in the same call that starts the
	/// fade. Input is left disabled and Start3 is not started from here.
	/// </summary>
	public void finish2Start3()
	{
		BlackBgHelp.instance.BlackBgBlockDisable();
		if (null != helpRoot.transform.Find("BlackBgHelp(Clone)"))
		{
			helpRoot.transform.Find("BlackBgHelp(Clone)").transform.Find("BlackBg").gameObject.FadeOutAlpha(0.2f, 0f, true);
		}
		foreach (Transform child in helpRoot.transform)
		{
			Object.Destroy(child.gameObject);
		}
		Singleton<InputController>.Instance.DisableInput();
	}

	/// <summary>
	/// Public and returns IEnumerator, so a caller has to start it with StartCoroutine for the
	/// waits to work.
	/// </summary>
	public IEnumerator Start3()
	{
		BlackBgHelp.instance.BlackBgBlockDisable();
		// Unlike the earlier stages, the old dimming layer is destroyed outright instead of faded
		// out.
		if (null != helpRoot.transform.Find("BlackBgHelp(Clone)"))
		{
			Object.Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
		}
		yield return new WaitForSeconds(0.1f);
		foreach (Transform child in helpRoot.transform)
		{
			Object.Destroy(child.gameObject);
		}
		Singleton<InputController>.Instance.DisableInput();
		yield return new WaitForSeconds(0.1f);
		Singleton<InputController>.Instance.EnableInput();
		BlackBgHelp.instance.BlackBgBlockDisable();
		GameObject blackBg = Object.Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
		// Child 0 is a SpriteRenderer and child 1 an Image. Both are made transparent, then set to
		// full opacity after 0.1 s with no fade in between.
		SpriteRenderer sr = blackBg.transform.GetChild(0).GetComponent<SpriteRenderer>();
		Image sr1 = blackBg.transform.GetChild(1).GetComponent<Image>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0f);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 0f);
		yield return new WaitForSeconds(0.1f);
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1f);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 1f);
		GameObject helpDialog = Object.Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100f, 320f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_onfire_3");
		helpText.alignment = TextAnchor.UpperCenter;
		// An empty list is passed, so no block is spotlighted in this stage and
		// HelpMatchCandyCount ends up empty.
		List<BlockManager> blockViewlist = new List<BlockManager>();
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][0]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[6][8]);
		BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -90f);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0f, 0f);
		BlackBgHelp.instance.PortraitTagPosition = new Vector2(0f, -90f);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(0f, 0f);
		RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();
		// In landscape the tag is anchored to the bottom centre and turned 180 degrees. In
		// portrait the dialog is centred on its own pivot and anchors. The tag is hidden just
		// after this in both cases.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			TagRect.anchorMin = new Vector2(0.5f, 0f);
			TagRect.anchorMax = new Vector2(0.5f, 0f);
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;
			TagRect.localRotation = Quaternion.Euler(0f, 0f, 180f);
		}
		else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		helpDialog.transform.Find("tag").gameObject.SetActive(false);
		// This final box is larger than the 370 by 210 box of the earlier stages, and its text is
		// raised to y = 30.
		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(420f, 270f);
		helpText.GetComponent<RectTransform>().anchoredPosition = new Vector2(helpText.GetComponent<RectTransform>().anchoredPosition.x, 30f);
		// The OK button is added 0.5 s later. The wait loop keeps this coroutine alive until the
		// tap sets taOKbtn.
		Invoke("GenerateOkBtn", 0.5f);
		while (!taOKbtn)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Relies on HelpBox1(Clone) still being under the root when it runs 0.5 s after Start3,
	/// because the button is parented inside that box.
	/// </summary>
	private void GenerateOkBtn()
	{
		// The instance keeps Unity's "(Clone)" suffix, which is the exact name OnTouchUpEvent
		// matches.
		GameObject btnPurple = Object.Instantiate(GamePlayUI.instance.PrefabbtnPurple);
		btnPurple.transform.SetParent(helpRoot.transform.Find("HelpBox1(Clone)").transform);
		btnPurple.transform.localPosition = new Vector3(0f, -80f, -210f);
		btnPurple.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		GameObject btnTxtObj = btnPurple.transform.Find("btnTxt").gameObject;
		Text btnTxt = btnTxtObj.GetComponent<Text>();
		btnTxt.gameObject.AddComponent<LocaleText_uGUI>();
		btnTxt.setTextWithID("ok");
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable means destroying this component also stops
	/// the touch callbacks.
	/// </summary>
	private void OnEnable()
	{
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}

	private void OnDisable()
	{
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	private void GenerateSkipBtn()
	{
		GameObject btnSkipI = Object.Instantiate(GamePlayUI.instance.PrefabbtnSkip);
		// The clone is renamed so that OnTouchUpEvent can match "SkipBtn". Because it sits under
		// the root, the stage teardown loops remove it too.
		btnSkipI.name = "SkipBtn";
		btnSkipI.transform.SetParent(helpRoot.transform);
		btnSkipI.transform.localScale = new Vector3(1f, 1f, 1f);
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0f, -470f, -210f);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0f, -360f, -210f);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			btnSkipI.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		}
		else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			btnSkipI.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}
		GameObject btnTxtObj = btnSkipI.transform.Find("btnTxt").gameObject;
		Text btnTxt = btnTxtObj.GetComponent<Text>();
		btnTxt.gameObject.AddComponent<LocaleText_uGUI>();
		btnTxt.setTextWithID("txt_skip");
	}

	/// <summary>
	/// Both button branches need InputController.canInput, so taps made while a stage has input
	/// disabled are ignored.
	/// </summary>
	private void OnTouchUpEvent(Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);
		// The layer mask 256 is 1 << 8, so only colliders on layer 8 within 10 units are hit.
		RaycastHit2D target = Physics2D.Raycast(ray.origin, ray.direction, 10f, 256);
		if (!(target.collider != null))
		{
			return;
		}
		// The OK branch disables input immediately, so a second tap cannot run finishThisHelpok
		// again.
		if (target.transform.name.Equals("btnPurple(Clone)") && InputController.canInput)
		{
			taOKbtn = true;
			BlackBgHelp.instance.BlackBgBlockDisable();
			Singleton<InputController>.Instance.DisableInput();
			if (AudioManager.isSoundEnabled)
			{
				Singleton<GameUIController>.Instance.transform.audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
			}
			target.transform.Find("particle").gameObject.SetActive(true);
			StartCoroutine("finishThisHelpok");
		}
		// Skip does not wait for the OK flow. It clears the spotlight list and ends the help
		// through finishThisHelp after 0.5 s.
		if (target.transform.name.Equals("SkipBtn") && InputController.canInput)
		{
			if (AudioManager.isSoundEnabled)
			{
				Singleton<GameUIController>.Instance.transform.audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
			}
			target.transform.Find("particle").gameObject.SetActive(true);
			GamePlayUI.instance.HelpMatchCandyCount.Clear();
			BlackBgHelp.instance.BlackBgBlockDisable();
			Invoke("finishThisHelp", 0.5f);
		}
	}

	/// <summary>
	/// Skip ending. It restores the on-fire container's sorting, stops both highlight loops, resets
	/// the stage and screen flags, and destroys the root with all its children and this component.
	/// </summary>
	public void finishThisHelp()
	{
		GamePlayUI.instance.onFireContainer.GetComponent<Canvas>().overrideSorting = false;
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		GamePlay.instance.helpMatchOnfireStage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		Object.Destroy(helpRoot);
		Object.Destroy(base.transform.GetComponent<HelpMatchOnfire>());
	}

	/// <summary>
	/// OK ending. After 0.5 s it undoes the sorting and stops the highlight loops, then fades and
	/// clears the overlay. The flag reset follows 4.5 s later in finishThisHelpOkbtn.
	/// </summary>
	private IEnumerator finishThisHelpok()
	{
		yield return new WaitForSeconds(0.5f);
		GamePlayUI.instance.onFireContainer.GetComponent<Canvas>().overrideSorting = false;
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		Singleton<InputController>.Instance.DisableInput();
		if (null != helpRoot.transform && null != helpRoot.transform.Find("BlackBgHelp(Clone)"))
		{
			helpRoot.transform.Find("BlackBgHelp(Clone)").transform.Find("BlackBg").gameObject.FadeOutAlpha(0.2f, 0f, true);
		}
		yield return new WaitForSeconds(0.1f);
		foreach (Transform child in helpRoot.transform)
		{
			Object.Destroy(child.gameObject);
		}
		Invoke("finishThisHelpOkbtn", 4.5f);
	}

	/// <summary>
	/// Same flag reset and cleanup as finishThisHelp, and it also restarts match hints when a
	/// MatchIndicator exists. Sorting is not touched here because finishThisHelpok already restored
	/// it.
	/// </summary>
	private void finishThisHelpOkbtn()
	{
		GamePlay.instance.helpMatchOnfireStage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		if (MatchIndicator.instance != null)
		{
			MatchIndicator.instance.StartHint();
		}
		Object.Destroy(helpRoot);
		Object.Destroy(base.transform.GetComponent<HelpMatchOnfire>());
	}

	/// <summary>
	/// Works as a pair with showMatchStop: 3 s wait, play the highlight, then 3 s later stop it,
	/// repeating until both are stopped by name. A destroyed candy compares equal to null and is
	/// skipped.
	/// </summary>
	private IEnumerator showMatch()
	{
		yield return new WaitForSeconds(3f);
		// An empty list ends the cycle, because neither coroutine restarts the other.
		if (candyList.Count <= 0)
		{
			yield break;
		}
		foreach (GameObject cady2 in candyList)
		{
			if (cady2 != null)
			{
				cady2.GetComponent<Animation>().Play("CandyHightLight");
			}
		}
		StartCoroutine("showMatchStop");
	}

	/// <summary>
	/// Stops the highlight animation 3 s after showMatch played it, then starts showMatch again for
	/// the next 3 s wait.
	/// </summary>
	private IEnumerator showMatchStop()
	{
		yield return new WaitForSeconds(3f);
		if (candyList.Count <= 0)
		{
			yield break;
		}
		foreach (GameObject cady2 in candyList)
		{
			if (cady2 != null)
			{
				cady2.GetComponent<Animation>().Stop();
			}
		}
		StartCoroutine("showMatch");
	}
}
