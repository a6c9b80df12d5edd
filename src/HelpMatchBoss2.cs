/*
 * Runs a scripted boss tutorial over the match board. Start builds a dedicated overlay canvas
 * (helpRoot), highlights four board candies and three boss objective images, and shows a hand
 * animation and a skip button. finish1Start2 moves on to Start3, which shows a text dialog with an
 * OK button and then waits. Tapping OK sets taOKbtn and runs Start2, which focuses on the candy at
 * [6][6]. The showMatch/showMatchStop pair keeps pulsing whatever candyList holds. Skip,
 * finish2Start3 and finish3Start4 all end in finishThisHelp, which tears down the overlay and
 * removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LannoLin.Controllers;
using DG.Tweening;

public class HelpMatchBoss2 : MonoBehaviour
{
	private Transform block;

	private Transform candy;

	private GameObject maskBg;

	private GameObject helpRoot;

	private Transform block1;

	private Transform block2;

	/// <summary>
	/// Objects pulsed by the showMatch/showMatchStop loop; it is refilled at each step, so the loop
	/// always works on the current step's targets.
	/// </summary>
	private List<GameObject> candyList = new List<GameObject>();

	private Camera boardCam;

	/// <summary>
	/// Set only by a tap on the OK button; Start3 polls it to know the dialog was dismissed.
	/// </summary>
	private bool taOKbtn;

	/// <summary>
	/// Step one. helpRoot gets its own Canvas with overrideSorting and sortingOrder 2, so the
	/// tutorial draws above the gameplay canvas it is parented to. The same list is passed to
	/// BlackBgBlock and to HelpMatchCandyCount, so the blocks left uncovered match the ones the
	/// help expects the player to use. Input is enabled only 0.5 s in, after the hand animation and
	/// the skip button (0.1 s after that) have started.
	/// </summary>
	private IEnumerator Start()
	{
		boardCam = GameProcess.instance.boardCam;
		helpRoot = new GameObject("HelpMatchBoss2");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3(0f, 0f, -500f);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide>();
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;
		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		RectTransform rt3 = blackBg.GetComponent<RectTransform>();
		rt3.anchoredPosition3D = new Vector3(rt3.anchoredPosition.x, rt3.anchoredPosition.y, 0f);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);

		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500f, -600f);
		BlackBgHelp.instance.introLandScapePosition = new Vector3(-110f, -378f, -1200f);
		
		List<BlockManager> blockViewlist = new List<BlockManager>();
		candyList.Clear();
		// The first four entries are board candies. The last three are the first three children of
		// BossObjectiveContainer, so that container must have at least three children, each with
		// an "img-objective" child.
		candyList.Add(GamePlay.instance._BlockList[1][1]._Candy);
		candyList.Add(GamePlay.instance._BlockList[2][1]._Candy);
		candyList.Add(GamePlay.instance._BlockList[3][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[3][3]._Candy);
		candyList.Add(GamePlayUI.instance.BossObjectiveContainer.GetChild(0).Find("img-objective").gameObject);
		candyList.Add(GamePlayUI.instance.BossObjectiveContainer.GetChild(1).Find("img-objective").gameObject);
		candyList.Add(GamePlayUI.instance.BossObjectiveContainer.GetChild(2).Find("img-objective").gameObject);

		// Started by name so that later steps and finishThisHelp can stop it with
		// StopCoroutine("showMatch").
		StartCoroutine("showMatch");
		blockViewlist.Add(GamePlay.instance._BlockList[1][1]);
		blockViewlist.Add(GamePlay.instance._BlockList[2][1]);
		blockViewlist.Add(GamePlay.instance._BlockList[3][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[3][3]);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		Invoke("GenerateSkipBtn", 0.1f);
		yield return new WaitForSeconds(0.3f);
		InputController.Instance.EnableInput();
	}

	/// <summary>
	/// Clears the current step's block list and cover, then runs Start3, the OK dialog step.
	/// </summary>
	public void finish1Start2()
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		StartCoroutine("Start3");
	}

	/// <summary>
	/// Final step, started when OK is tapped. Input stays off while the previous overlay is
	/// cleared, then a new cover, dialog and skip button are built around the single block [6][6].
	/// </summary>
	private IEnumerator Start2()
	{
		InputController.Instance.DisableInput();
		yield return new WaitForSeconds(0.5f);

		if (helpRoot.transform != null && helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
		{
			Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
		}

		yield return new WaitForSeconds(0.1f);
		// Removes everything under helpRoot, including the old skip button, dialog and OK button.
		// The new ones built below are the only children left.
		foreach (Transform _child in helpRoot.transform)
		{
			Destroy(_child.gameObject);
		}

		InputController.Instance.DisableInput();
		GamePlayUI.instance.ShowOnFireButton(0f);
		InputController.Instance.DisableInput();

		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		RectTransform rt = blackBg.GetComponent<RectTransform>();
		rt.anchoredPosition3D = new Vector3(rt.anchoredPosition.x, rt.anchoredPosition.y, 0);
		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500f, -600f);
		BlackBgHelp.instance.introLandScapePosition = new Vector3(-110f, -378f, -1200f);

		List<BlockManager> blockViewlist = new List<BlockManager>();
		candyList.Clear();
		candyList.Add(GamePlay.instance._BlockList[6][6]._Candy);
		// Both loop coroutines are stopped before showMatch restarts. Otherwise an old
		// showMatchStop could start a second showMatch, giving two overlapping pulse cycles.
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		StartCoroutine("showMatch");
		blockViewlist.Add(GamePlay.instance._BlockList[6][6]);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

		// Blocks [3][3] and [3][6] are passed to ViewCandyBlock in addition to the block passed to
		// BlackBgBlock.
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][3]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][6]);

		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(-120f, -380f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>(); 
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_Boss2_3");

		BlackBgHelp.instance.PortraitPosition = new Vector2(-110f, -300f);
		BlackBgHelp.instance.LandScapePosition = new Vector2(-110f, -200f);
		
		// Only LandscapeLeft and Portrait are handled. In any other orientation the dialog keeps
		// the localPosition set above.
		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		}
		else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
		Invoke("GenerateSkipBtn", 0.1f);
		yield return new WaitForSeconds(0.3f);
		InputController.Instance.EnableInput();
	}

	public void finish2Start3()
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		Invoke("finishThisHelp", 0.5f);
	}

	/// <summary>
	/// Dialog step with an OK button and no hand animation. It clears the previous overlay and
	/// waits for InputController.canInput to become true again before building the dialog. It ends
	/// only once the OK tap sets taOKbtn.
	/// </summary>
	public IEnumerator Start3()
	{
		InputController.Instance.DisableInput();

		if (helpRoot.transform != null && helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
		{
			Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
		}

		yield return new WaitForSeconds(0.1f);
		foreach (Transform _child in helpRoot.transform)
		{
			Destroy(_child.gameObject);
		}

		InputController.Instance.DisableInput();
		// DisableInput was just called, so this loop continues only after code elsewhere
		// re-enables input.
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
		blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
		RectTransform rt = blackBg.GetComponent<RectTransform>();
		rt.anchoredPosition3D = new Vector3(rt.anchoredPosition.x, rt.anchoredPosition.y, 0);
		SpriteRenderer sr = blackBg.transform.GetChild(0).GetComponent<SpriteRenderer>();
		Image sr1 = blackBg.transform.GetChild(1).GetComponent<Image>();
		// The cover's first two children, a SpriteRenderer and an Image, are made fully
		// transparent for 0.1 s, then set back to alpha 1.
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 0);
		yield return new WaitForSeconds(0.1f);
		sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1);
		sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 1);

		GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100f, 320f, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>(); 
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txt_help_Boss2_2");
		helpText.alignment = TextAnchor.UpperCenter;

		List<BlockManager> blockViewlist = new List<BlockManager>();
		// An empty list is passed here, so only the two blocks given to ViewCandyBlock are singled
		// out.
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][3]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][6]);

		BlackBgHelp.instance.PortraitPosition = new Vector2(0, -270f);
		BlackBgHelp.instance.LandScapePosition = new Vector2(0, -200f);
		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36f, -10f);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(-100f, 287f);
		
		// In landscape, the tag is anchored bottom-centre and turned 180 degrees. Whatever the
		// orientation, it is deactivated a few lines below.
		RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();

		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
			TagRect.anchorMin = new Vector2(0.5f, 0);
			TagRect.anchorMax = new Vector2(0.5f, 0);	
			TagRect.anchoredPosition = BlackBgHelp.instance.LandScapeTagPosition;
			TagRect.localRotation = Quaternion.Euler(0, 0, 180);
		}
		else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			helpDialog.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
			helpDialog.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}

		helpDialog.transform.Find("tag").gameObject.SetActive(false);
		// The dialog is resized to 420x270 and its text area to 360x160, 20 units up, which leaves
		// space below for the OK button added by GenerateOkBtn.
		helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(420f, 270f);
		helpText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(360f, 160f);
		helpText.GetComponent<RectTransform>().anchoredPosition = new Vector2(helpText.GetComponent<RectTransform>().anchoredPosition.x, 20);
		// The OK button appears 0.5 s after the dialog. Tapping it sets taOKbtn, which ends the
		// wait below.
		Invoke("GenerateOkBtn", 0.5f);
		while (!taOKbtn)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Requires a "HelpBox1(Clone)" under helpRoot, which Start3 creates 0.5 s before this runs.
	/// The button is made a child of that dialog, so the dialog's layout places it.
	/// </summary>
	void GenerateOkBtn()
	{
		GameObject btnOk = Instantiate(GamePlayUI.instance.PrefabbtnPurple);
		btnOk.transform.SetParent(helpRoot.transform.Find("HelpBox1(Clone)").transform);

		btnOk.transform.localPosition = new Vector3(0, -85f, -210f);
		btnOk.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

		GameObject btnText = btnOk.transform.Find("btnTxt").gameObject;
		Text dialogBtnText = btnText.GetComponent<Text>();
		dialogBtnText.gameObject.AddComponent<LocaleText_uGUI>();
		dialogBtnText.setTextWithID("ok");
	}

	/// <summary>
	/// Does the same as finish2Start3: clears the step's state and ends the tutorial after 0.5 s.
	/// </summary>
	public void finish3Start4()
	{
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		Invoke("finishThisHelp", 0.5f);
	}

	/// <summary>
	/// The subscriptions are paired with OnDisable. When finishThisHelp destroys this component,
	/// the handler is detached from the static gesture events.
	/// </summary>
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

	/// <summary>
	/// The button's name is set to "SkipBtn" because OnTouchUpEvent finds buttons by name.
	/// Positions are stored on the btnSkip singleton. global:: is needed because the local variable
	/// btnSkip hides the class of the same name.
	/// </summary>
	void GenerateSkipBtn()
	{
		GameObject btnSkip = Instantiate(GamePlayUI.instance.PrefabbtnSkip);
		btnSkip.name = "SkipBtn";
		btnSkip.transform.SetParent(helpRoot.transform);
		btnSkip.transform.localScale = new Vector3(1f, 1f, 1f);

		global::btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0f, -470f, -210f);
		global::btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0f, -360f, -210f);

		if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
		{
			btnSkip.transform.GetComponent<RectTransform>().anchoredPosition3D = global::btnSkip.instance.LandScapeSkipBtnPosition;
		}
		else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
		{
			btnSkip.transform.GetComponent<RectTransform>().anchoredPosition3D = global::btnSkip.instance.PortraitSkipBtnPosition;
		}

		GameObject btnText = btnSkip.transform.Find("btnTxt").gameObject;
		Text dialogBtnText = btnText.GetComponent<Text>();
		dialogBtnText.gameObject.AddComponent<LocaleText_uGUI>();
		dialogBtnText.setTextWithID("txt_skip");
	}

	/// <summary>
	/// Taps are resolved by a 2D raycast from the board camera, not by uGUI events. Mask 256 is 1
	/// &lt;&lt; 8, so only colliders on layer 8 within a distance of 10 are hit. Both buttons
	/// ignore taps while InputController.canInput is false.
	/// </summary>
	private void OnTouchUpEvent(Vector2 pos)
	{
		Ray ray = boardCam.ScreenPointToRay(pos);
		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 256);
		if (hit.collider != null)
		{
			// The OK button is an instance of PrefabbtnPurple, matched by its clone name. Tapping
			// it releases Start3's wait and starts Start2, the [6][6] step.
			if (hit.transform.name.Equals("btnPurple(Clone)") && InputController.canInput)
			{
				taOKbtn = true;
				GamePlayUI.instance.HelpMatchCandyCount.Clear();
				BlackBgHelp.instance.BlackBgBlockDisable();

				if (AudioManager.isSoundEnabled)
				{
					GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				}

				GameUIController.Instance.OnButtonTap(hit.transform, GameUIController.ButtonTypes.None, true);

				hit.transform.Find("particle").gameObject.SetActive(true);
				StartCoroutine("Start2");
			}

			if (hit.transform.name.Equals("SkipBtn") && InputController.canInput)
			{
				if (AudioManager.isSoundEnabled)
				{
					GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
				}

				GamePlayUI.instance.HelpMatchCandyCount.Clear();
				BlackBgHelp.instance.BlackBgBlockDisable();
				hit.transform.Find("particle").gameObject.SetActive(true); 
				// The overlay is destroyed 0.5 s later, leaving time for the tap particle to play.
				Invoke("finishThisHelp", 0.5f);
			}
		}
	}

	/// <summary>
	/// Teardown shared by skip and the finish methods. It stops the pulse loop, sets
	/// helpMatchBoss2Stage to 0, clears the help and pause flags, and restarts hints if a
	/// MatchIndicator exists. Destroying helpRoot removes every overlay object. Destroying this
	/// component also ends any of its running coroutines.
	/// </summary>
	public void finishThisHelp()
	{
		StopCoroutine("showMatch");
		StopCoroutine("showMatchStop");
		GamePlay.instance.helpMatchBoss2Stage = 0;
		GamePlayUI.instance.isHelpOnScreen = false;
		GamePlayUI.instance.isGamePaused = false;
		if (MatchIndicator.instance != null)
		{
			MatchIndicator.instance.StartHint();
		}

		Destroy(helpRoot);
		Destroy(transform.GetComponent<HelpMatchBoss2>());
	}

	/// <summary>
	/// Each half of the loop waits 3 s, so a highlight plays for 3 s and then stays off for 3 s.
	/// For example, highlights start at 3 s, stop at 6 s and restart at 9 s. Null entries, such as
	/// destroyed candies, are skipped. Every other entry must have an Animation component.
	/// </summary>
	private IEnumerator showMatch()
	{
		yield return new WaitForSeconds(3f);
		// If candyList is empty, neither coroutine restarts the other, so the loop ends.
		if (candyList.Count > 0)
		{
			foreach (var _candyList in candyList)
			{
				if (_candyList != null)
				{
					_candyList.GetComponent<Animation>().Play("CandyHightLight");
				}
			}
			StartCoroutine("showMatchStop");
		}
	}
	/// <summary>
	/// Stops the highlight on every candyList entry, then starts showMatch again, closing the loop.
	/// It is stopped by name along with showMatch.
	/// </summary>
	private IEnumerator showMatchStop()
	{
		yield return new WaitForSeconds(3f);
		if (candyList.Count > 0)
		{
			foreach (var _candyList in candyList)
			{
				if (_candyList != null)
				{ 
					_candyList.GetComponent<Animation>().Stop();
				}
			}
			StartCoroutine("showMatch");
		}
	}
}
