/*
 * Runs a one-step guided tutorial that dims the board, shows a dialog and animates a hand over
 * four blocks in a line. Start builds everything under helpRoot, then waits for the GamePlay
 * screen and enables input. finish1Start2, called from input handling after the move, leads
 * straight to finishThisHelp, which removes the overlay, resumes play and destroys this component.
 * The self-restarting showMatch loop keeps highlighting whatever candyList holds until it is
 * stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpFruitBasket : MonoBehaviour {

	Transform block;
	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;

	Transform block1;
	Transform block2;

	Camera boardCam;

	/// <summary>
	/// Candies highlighted by showMatch; emptied in finish1Start2 so highlighting ends even before
	/// the loop is stopped.
	/// </summary>
	List<GameObject> candyList = new List<GameObject>();


	IEnumerator Start () {
		// Raised before the first yield and lowered again only in finishThisHelp once input is
		// available.
		GamePlayUI.instance.isHelpCompleted = true;

		boardCam = GameProcess.instance.boardCam;
		helpRoot = new GameObject("HelpFruitBasket");
		helpRoot.AddComponent<RectTransform>();
		helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
		helpRoot.transform.localPosition = new Vector3(0f, 0f, -500f);
		helpRoot.transform.localScale = Vector3.one;
		helpRoot.AddComponent<PowerHide> ();
		helpRoot.AddComponent<Canvas>();
		helpRoot.GetComponent<Canvas>().overrideSorting = true;
		helpRoot.GetComponent<Canvas>().sortingOrder = 2;

		GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
		blackBg.transform.SetParent(helpRoot.transform);
		blackBg.transform.Find("BlackBg").gameObject.SetActive(true);
		blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = true;
		blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
		blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().sortingOrder = 0;
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
		// Block and dialog setup waits until the GamePlay screen is on top of the screen stack.
		while (Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen().name != "GamePlay") {
			yield return null;
		}
		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);

		// The blocks at second index 2 for first indices 1 to 4; this list feeds BlackBgBlock, the
		// hand animation and HelpMatchCandyCount.
		List<BlockManager> blockViewlist = new List<BlockManager>();
		blockViewlist.Add(GamePlay.instance._BlockList[1][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[2][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[3][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[4][2]);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		candyList.Clear();
		candyList.Add(GamePlay.instance._BlockList[1][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[2][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[3][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[4][2]._Candy);
		StartCoroutine("showMatch");
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

		GameObject helpDialog = (GameObject)Instantiate(GamePlayUI.instance.PrefabHelpBox1);
		helpDialog.transform.SetParent(helpRoot.transform);
		helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
		helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		helpText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(330, 160);
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		helpText.setTextWithID("txtCandyJarHelp");
		// Unlike the two-layer help, the dialog sits above the blocks here (y 200 portrait, 300
		// landscape); other orientations keep the localPosition set earlier.
		BlackBgHelp.instance.PortraitPosition = new Vector2(0, 200);
		BlackBgHelp.instance.LandScapePosition = new Vector2(40, 300);
		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36, -10);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(36, -10);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeRight) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}

		yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.2f);
		BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);
		// The four neighbours at second index 3, one beside each highlighted block, are shown too.
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][3]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[2][3]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][3]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[4][3]);
		yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.3f);
		Singleton<LannoLin.Controllers.InputController>.Instance.EnableInput();
	}
	/// <summary>
	/// Despite its name, this ends the help after a single step rather than starting a second one.
	/// </summary>
	public void finish1Start2() {//called inside InputController
		candyList.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		StartCoroutine("finishThisHelp");
	}

	IEnumerator finishThisHelp() {
		StopCoroutine("showMatch");
		// Other children are destroyed here, and Destroy(helpRoot) below removes the black
		// background with it; the deferred Destroy leaves the enumeration intact.
		foreach (Transform item in helpRoot.transform) {
			if (item.name != "BlackBgHelp(Clone)") Destroy(item.gameObject);  
		}
		BlackBgHelp.instance.BlackBgBlockDisable();
		GamePlayUI.instance.disablehelpOnScreen();

		Destroy(helpRoot);
		// Resets helpFruitBasketStage and unpauses only once canInput is true.
		while (!LannoLin.Controllers.InputController.canInput)
			yield return null;
		GamePlay.instance.helpFruitBasketStage = 0;
		GamePlayUI.instance.isHelpCompleted = false;
		GamePlayUI.instance.isGamePaused = false;

		Destroy(transform.GetComponent<HelpFruitBasket>());
	}
	/// <summary>
	/// Highlights 2 s after starting and every 5 s after, in unscaled seconds, skipping null
	/// candies or ones without an Animator.
	/// </summary>
	IEnumerator showMatch() {
		yield return new WaitForSeconds(2);
		if (candyList.Count > 0) {
			foreach (GameObject item in candyList) {
				if (item != null && item.GetComponent<Animator>() != null) {
					item.GetComponent<Animator>().SetTrigger("CandyHightLight");
				}
			}
		}
		yield return new WaitForSeconds(3);
		StartCoroutine("showMatch");
	}
}
