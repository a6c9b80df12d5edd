/*
 * Runs a step-by-step tutorial for the power-up levels. Start builds a dimmed help layer under the
 * gameplay canvas with a localized dialog, and showPower then leaves only this level's power
 * visible, with an animated hand on it. The public steps finish1Start2, secondHandCall,
 * finishHelp1 and finishHelp advance the lesson by moving the highlight to board cells and
 * changing the text. Hammer and plus-power levels end in callMe; other levels go through swapDone,
 * whose OK button is caught by OnTouchUpEvent and also leads to callMe. Every stage rebuilds the
 * children of the shared helpRoot and finds them again by clone name, and the level fields choose
 * each branch. callMe destroys helpRoot and this component, and OnDisable then resets the tutorial
 * stage and drops the gesture handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LannoLin.Controllers;

public class HelpSwapPower : MonoBehaviour
{

	Transform block, candy;
	GameObject maskBg, helpRoot;
	GameObject hand;
	/// <summary>
	/// Level numbers compared with UserProfile.CurrentLevel. Only Start tests SwapPowerLevel;
	/// everywhere else, that level and any unlisted one share the else branches.
	/// </summary>
	int SwapPowerLevel = 7;
	int hammerLevel = 17;
	int PlusPowerLevel = 36;
	Transform block1, block2;
	/// <summary>
	/// Set in Start and used by OnTouchUpEvent to turn screen positions into rays.
	/// </summary>
	Camera boardCam;
	/// <summary>
	/// Hand pointer made in showPower and destroyed in finish1Start2. If several powers match, only
	/// the last one created is kept here.
	/// </summary>
	GameObject handParent;

	IEnumerator Start()
	{
		boardCam = GameProcess.instance.boardCam;
		// Root for every help object. Later steps look up its children by clone names such as
		// "HelpBox1(Clone)", so those prefab names are relied on.
		helpRoot = new GameObject("HelpSwapPower");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3(0, 0, -500);
		helpRoot.transform.localScale = Vector3.one;
		// PowerHide hides the power panel as soon as it is added. Its OnDisable, which runs when
		// callMe destroys helpRoot, restores the panel.
		helpRoot.AddComponent<PowerHide>();
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;

		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		// Keeps the prefab's anchored x and y but forces z to 0 after reparenting.
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);

		blackBg.transform.Find("BlackBg").gameObject.FadeInAlpha(0.2f, 0.7f);

		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100, 320, -7.6f);
		helpDialog.transform.localScale = Vector3.one;


		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(370, 210);
		GameObject helptextObj = helpDialog.transform.Find("HelpText").gameObject;
		helptextObj.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(320, 200);
		Text helpText = helptextObj.GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();

		// Level 7 gets text 2, level 17 gets text 6, and every other level, including 36, gets
		// text 8.
		if (UserProfile.CurrentLevel == SwapPowerLevel)
		{
			helpText.setTextWithID("txt_help_swappower_2");
		}
		else if (UserProfile.CurrentLevel == hammerLevel)
		{
			helpText.setTextWithID("txt_help_swappower_6");
		}
		else
		{
			helpText.setTextWithID("txt_help_swappower_8");
		}


		if (GamePlayUI.instance.CatCharacter != null)
		{
			// Moves the cat to z -2 while help is shown; callMe sets it back to -1.
			GamePlayUI.instance.CatCharacter.transform.localPosition = new Vector3(GamePlayUI.instance.CatCharacter.transform.localPosition.x, GamePlayUI.instance.CatCharacter.transform.localPosition.y, -2);
		}


		List<BlockManager> blockViewlist = new List<BlockManager>();
		// Called with an empty list, so no block is passed in this first stage.
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);

		BlackBgHelp.instance.PortraitPosition = new Vector2(-110, -300);
		BlackBgHelp.instance.LandScapePosition = new Vector2(110, -131);
		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36, 9);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(36, 9);

		RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();
		// Only LandscapeRight and Portrait move the dialog. In any other orientation it keeps the
		// local position set above, and only landscape also moves the tag.
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;


		}
		else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		// showPower runs after 0.1 s and input returns at 0.3 s, so the panel and hand are in
		// place before taps are accepted.
		Invoke("showPower", 0.1f);


		yield return new WaitForSeconds(0.3f);

		InputController.Instance.EnableInput();
	}

	/// <summary>
	/// Shows the power panel and keeps only the power whose object name contains this level's
	/// digit: "1" for the hammer level, "3" for plus-power, "2" otherwise. That power is raised
	/// with its own sorting and given an animated hand. Every other power is deactivated until
	/// finishHelp reactivates them all.
	/// </summary>
	void showPower()
	{
		GamePlayUI.instance.ShowPowerPanel(0f, false);



		if (UserProfile.CurrentLevel == hammerLevel)
		{
			for (int u = 0; u < PowerPanel.instance.powersList.Count; u++)
			{
				// A substring test, so a power name containing this digit anywhere qualifies.
				if (PowerPanel.instance.powersList[u].name.Contains("1"))
				{

					PowerPanel.instance.powersList[u].GetComponent<Canvas>().overrideSorting = true;
					handParent = Instantiate(GamePlayUI.instance.PrefabhandParent);
					handParent.transform.SetParent(PowerPanel.instance.powersList[u]);
					handParent.transform.Find("hand").localPosition = new Vector3(0.8f, 0.3f, 0);
					// Started by name on the handParentAnim singleton, so the coroutine runs on
					// that object and not on this one.
					handParentAnim.instance.StartCoroutine("HandAnim", handParent.transform);
				}
				else
				{
					PowerPanel.instance.powersList[u].gameObject.SetActive(false);
				}
			}
		}
		else if (UserProfile.CurrentLevel == PlusPowerLevel)
		{
			for (int u = 0; u < PowerPanel.instance.powersList.Count; u++)
			{
				if (PowerPanel.instance.powersList[u].name.Contains("3"))
				{

					PowerPanel.instance.powersList[u].GetComponent<Canvas>().overrideSorting = true;
					handParent = Instantiate(GamePlayUI.instance.PrefabhandParent);
					handParent.transform.SetParent(PowerPanel.instance.powersList[u]);
					handParent.transform.Find("hand").localPosition = new Vector3(0.8f, 0.3f, 0);
					handParentAnim.instance.StartCoroutine("HandAnim", handParent.transform);
				}
				else
				{
					PowerPanel.instance.powersList[u].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			for (int u = 0; u < PowerPanel.instance.powersList.Count; u++)
			{
				if (PowerPanel.instance.powersList[u].name.Contains("2"))
				{

					PowerPanel.instance.powersList[u].GetComponent<Canvas>().overrideSorting = true;
					handParent = Instantiate(GamePlayUI.instance.PrefabhandParent);
					handParent.transform.SetParent(PowerPanel.instance.powersList[u]);
					handParent.transform.Find("hand").localPosition = new Vector3(0.8f, 0.3f, 0);
					handParentAnim.instance.StartCoroutine("HandAnim", handParent.transform);
				}
				else
				{
					PowerPanel.instance.powersList[u].gameObject.SetActive(false);
				}
			}
		}



	}

	/// <summary>
	/// Ends the first stage: clears the highlight and the hand, then starts Start2 by name.
	/// </summary>
	public void finish1Start2()
	{
		BlackBgHelp.instance.BlackBgBlockDisable();
		if (handParent != null)
		{
			Destroy(handParent.gameObject);
			handParent = null;
		}
		StartCoroutine("Start2");
	}

	/// <summary>
	/// Second stage. It fades and shrinks the first dialog, rebuilds helpRoot's children, points
	/// the hand at one board cell chosen by level and shows new text.
	/// </summary>
	IEnumerator Start2()
	{


		GamePlayUI.instance.HidePowerPanel(false);



		if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
		{
			helpRoot.transform.Find("BlackBgHelp(Clone)").transform.Find("BlackBg").gameObject.FadeOutAlpha(0.2f, 0);
		}
		GameObject h = helpRoot.transform.Find("HelpBox1(Clone)").gameObject;
		// Stops the dialog's Animator before the iTween scale-down, so from here only the tween
		// changes the dialog.
		h.GetComponent<Animator>().enabled = false;
		iTween.ScaleTo(h, iTween.Hash("x", 0.05f, "y", 0.15f, "time", 0.25f));

		yield return new WaitForSeconds(0.1f);
		// Destroy takes effect at the end of the frame. The zero-second wait below resumes on a
		// later frame, after these children are gone and before same-named replacements are added.
		foreach (Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}

		InputController.Instance.DisableInput();


		InputController.Instance.DisableInput();

		yield return new WaitForSeconds(0f);
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		// The BlackBg child stays hidden in this stage, whereas the first stage fades it in.
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);

		if (UserProfile.CurrentLevel == hammerLevel)
		{
			List<BlockManager> blockViewlist = new List<BlockManager>();
			// Fixed cells: [2][4] for the hammer level, [5][5] for plus-power, [4][2] otherwise.
			// An out-of-range index throws here.
			blockViewlist.Add(GamePlay.instance._BlockList[2][4]);
			BlackBgHelp.instance.BlackBgBlock(blockViewlist);

			// Stopping by name first ends any HandAnim still running on BlackBgHelp, so only one
			// hand animates.
			BlackBgHelp.instance.StopCoroutine("HandAnim");
			BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);

		}
		else if (UserProfile.CurrentLevel == PlusPowerLevel)
		{
			List<BlockManager> blockViewlist = new List<BlockManager>();
			blockViewlist.Add(GamePlay.instance._BlockList[5][5]);
			BlackBgHelp.instance.BlackBgBlock(blockViewlist);

			BlackBgHelp.instance.StopCoroutine("HandAnim");
			BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);

		}
		else
		{
			List<BlockManager> blockViewlist = new List<BlockManager>();
			blockViewlist.Add(GamePlay.instance._BlockList[4][2]);
			BlackBgHelp.instance.BlackBgBlock(blockViewlist);

			BlackBgHelp.instance.StopCoroutine("HandAnim");
			BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);

		}

		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100, 320, -7.6f);
		helpDialog.transform.localScale = Vector3.one;

		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();

		if (UserProfile.CurrentLevel == hammerLevel)
		{
			helpText.setTextWithID("txt_help_swappower_7");



			// Positions are stored on BlackBgHelp and applied by orientation below; other
			// orientations keep the dialog's local position.
			BlackBgHelp.instance.PortraitPosition = new Vector2(0, -300);
			BlackBgHelp.instance.LandScapePosition = new Vector2(0, -200);

		}
		else if (UserProfile.CurrentLevel == PlusPowerLevel)
		{
			helpText.setTextWithID("txt_help_swappower_9");



			BlackBgHelp.instance.PortraitPosition = new Vector2(0, 0);
			BlackBgHelp.instance.LandScapePosition = new Vector2(0, 100);
		}
		else
		{
			helpText.setTextWithID("txt_help_swappower_3");



			BlackBgHelp.instance.PortraitPosition = new Vector2(105, -335);
			BlackBgHelp.instance.LandScapePosition = new Vector2(300, -240);
		}


		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;

		}
		else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}


		// Input comes back 0.3 s after the new dialog appears.
		yield return new WaitForSeconds(0.3f);
		InputController.Instance.EnableInput();
	}

	/// <summary>
	/// Clears the highlight, then runs finishHelp 0.5 s later.
	/// </summary>
	public void finishHelp1()
	{
		BlackBgHelp.instance.BlackBgBlockDisable();
		if (hand != null)
		{
			Destroy(hand.gameObject);
			hand = null;
		}
		Invoke("finishHelp", 0.5f);
	}

	/// <summary>
	/// Undoes showPower by making every power active with normal sorting. Hammer and plus-power
	/// levels then end in callMe; any other level goes on to the summary stage in swapDone.
	/// </summary>
	public void finishHelp()
	{
		BlackBgHelp.instance.BlackBgBlockDisable();


		for (int pp = 0; pp < PowerPanel.instance.powersList.Count; pp++)
		{

			PowerPanel.instance.powersList[pp].GetComponent<Canvas>().overrideSorting = false;
			PowerPanel.instance.powersList[pp].gameObject.SetActive(true);
		}
		if (UserProfile.CurrentLevel == hammerLevel || UserProfile.CurrentLevel == PlusPowerLevel)
			StartCoroutine("callMe");
		else
			StartCoroutine("swapDone");

	}

	/// <summary>
	/// Moves the highlight and hand to cell [4][3], next to the [4][2] cell that Start2 uses on the
	/// swap level, and changes the text.
	/// </summary>
	public void secondHandCall()
	{
		if (BlackBgHelp.instance != null)
		{
			BlackBgHelp.instance.StopCoroutine("HandAnim");
			BlackBgHelp.instance.BlackBgBlockDisable();
		}

		List<BlockManager> blockViewlist = new List<BlockManager>();
		blockViewlist.Add(GamePlay.instance._BlockList[4][3]);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);

		BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);


		// Reaches the text through the clone path, so the dialog created in Start2 must still
		// exist.
		Text helpText = helpRoot.transform.Find("HelpBox1(Clone)/HelpText").GetComponent<Text>();
		helpText.setTextWithID("txt_help_swappower_4");

	}

	/// <summary>
	/// Ends the tutorial. It clears the highlight, restores the cat's depth, shrinks the dialog as
	/// Start2 does, clears the help and pause flags and shows the pause button.
	/// </summary>
	IEnumerator callMe()
	{
		BlackBgHelp.instance.BlackBgBlockDisable();
		BlackBgHelp.instance.StopCoroutine("HandAnim");
		if (GamePlayUI.instance.CatCharacter != null)
		{
			GamePlayUI.instance.CatCharacter.transform.localPosition = new Vector3(GamePlayUI.instance.CatCharacter.transform.localPosition.x, GamePlayUI.instance.CatCharacter.transform.localPosition.y, -1);
		}
		yield return new WaitForSeconds(0.5f);

		if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
		{
			GameObject.Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
		}
		GameObject h = helpRoot.transform.Find("HelpBox1(Clone)").gameObject;
		h.GetComponent<Animator>().enabled = false;
		iTween.ScaleTo(h, iTween.Hash("x", 0.05f, "y", 0.15f, "time", 0.25f));

		yield return new WaitForSeconds(0.1f);
		// Clearing these flags lets gameplay continue; helpMatch5Stage is reset here as well.
		GamePlay.instance.helpMatch5Stage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;

		foreach (Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}
		GamePlayUI.instance.ShowPauseButton();

		// Destroying helpRoot disables its PowerHide, whose OnDisable restores the panel or
		// resumes the game. Destroying this component runs OnDisable, which resets
		// helpSwapPowerStage and unsubscribes the gesture handlers.
		Destroy(helpRoot);
		Destroy(transform.GetComponent<HelpSwapPower>());


	}

	/// <summary>
	/// Summary stage for the swap level. It replaces the dialog with one that shows both swapped
	/// cells, then adds an OK button 0.5 s later.
	/// </summary>
	IEnumerator swapDone()
	{
		if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
		{
			GameObject.Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
		}
		GameObject h = helpRoot.transform.Find("HelpBox1(Clone)").gameObject;
		h.GetComponent<Animator>().enabled = false;
		iTween.ScaleTo(h, iTween.Hash("x", 0.05f, "y", 0.15f, "time", 0.25f));
		yield return new WaitForSeconds(0.1f);
		foreach (Transform child in helpRoot.transform)
		{
			Destroy(child.gameObject);
		}

		// Disables input and waits until something else sets InputController.canInput back to
		// true. It then holds input off for another 0.1 s before enabling it.
		InputController.Instance.DisableInput();
		while (!InputController.canInput)
		{
			yield return null;
		}
		InputController.Instance.DisableInput();
		yield return new WaitForSeconds(0.1f);
		InputController.Instance.EnableInput();


		BlackBgHelp.instance.BlackBgBlockDisable();
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);

		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);

		blackBg.transform.Find("BlackBg").gameObject.FadeInAlpha(0.2f, 0.7f);

		// Child 0 must carry a SpriteRenderer and child 1 an Image. Both are transparent for 0.1 s
		// and then fully opaque.
		SpriteRenderer sr = blackBg.transform.GetChild(0).GetComponent<SpriteRenderer>();
		Image sr1 = blackBg.transform.GetChild(1).GetComponent<Image>();
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 0);


		yield return new WaitForSeconds(0.1f);

		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 1);

		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100, 320, -7.6f);
		helpDialog.transform.localScale = Vector3.one;


		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_swappower_5");
		helpText.alignment = TextAnchor.UpperCenter;

		List<BlockManager> blockViewlist = new List<BlockManager>();
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		// Shows both cells of the swap, [4][2] and [4][3], which Start2 and secondHandCall
		// highlighted one at a time.
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[4][2]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[4][3]);
		BlackBgHelp.instance.PortraitPosition = new Vector2(105, -335);
		BlackBgHelp.instance.LandScapePosition = new Vector2(245, 0);


		RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeRight)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			// In landscape the tag is anchored at the bottom centre and turned 180°. The next step
			// hides the tag in every orientation.
			TagRect.anchorMin = new Vector2(0.5f, 0f);
			TagRect.anchorMax = new Vector2(0.5f, 0f);
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;
			TagRect.localRotation = Quaternion.Euler(0, 0, 180);

		}
		else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			// Portrait centres the pivot and anchors, so PortraitPosition becomes an offset from
			// the parent's centre.
			helpDialog.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		helpDialog.transform.Find("tag").gameObject.SetActive(false);

		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(420, 250);

		helpText.GetComponent<RectTransform>().anchoredPosition = new Vector2(helpText.GetComponent<RectTransform>().anchoredPosition.x, 0);

		// The OK button appears 0.5 s after the summary dialog.
		Invoke("GenerateOkBtn", 0.5f);

	}

	/// <summary>
	/// Adds the OK button inside the current dialog at scale 1.5. Its clone name "btnPurple(Clone)"
	/// is what OnTouchUpEvent matches.
	/// </summary>
	void GenerateOkBtn()
	{
		GameObject okbtn = Instantiate(GamePlayUI.instance.PrefabbtnPurple);
		okbtn.transform.SetParent(helpRoot.transform.Find("HelpBox1(Clone)").transform);
		okbtn.transform.localPosition = new Vector3(0, -70, -210);
		okbtn.transform.localScale = new Vector3(1.5f, 1.5f, 1);

		GameObject btnTxt = okbtn.transform.Find("btnTxt").gameObject;
		Text okTxt = btnTxt.GetComponent<Text>();
		okTxt.gameObject.AddComponent<LocaleText_uGUI>();
		okTxt.setTextWithID("ok");
	}

	void OnEnable()
	{
		// Subscribed for the component's whole life, so taps are checked in every stage, not only
		// once the OK button exists.
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}

	void OnDisable()
	{
		// Runs when callMe destroys this component and resets the tutorial stage on GamePlay.
		GamePlay.instance.helpSwapPowerStage = 0;
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

	void OnTouchUpEvent(Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);
		// The mask 1 << 8 = 256 limits hits to layer 8 within distance 10, so the OK button needs
		// a 2D collider on that layer.
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 1 << 8);
		// Both the button's clone name and InputController.canInput are required, so taps made
		// while input is disabled are ignored.
		if (hit.collider != null && hit.transform.name.Equals("btnPurple(Clone)") && InputController.canInput)
		{
			// Blocks input for 0.5 s, so a quick second tap fails the canInput check instead of
			// starting callMe again.
			InputController.Instance.DisableInputForDelay(0.5f);

			if (AudioManager.isSoundEnabled){
				GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				
			}
			GameUIController.Instance.OnButtonTap(hit.transform, GameUIController.ButtonTypes.None, true);
			
			hit.transform.Find("particle").gameObject.SetActive(true);
			StartCoroutine("callMe");

		}
	}
}
