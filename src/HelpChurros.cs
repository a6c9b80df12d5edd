/*
 * Runs a two-step guided tutorial on the game board. Start builds a dimmed overlay, a dialog and a
 * hand animation aimed at three blocks. Input handling calls finish1Start2 after the first move,
 * and Start2 then repeats the setup on a second column. finish2End leads to finishThisHelp, which
 * removes the overlay, resumes play and destroys this component. Calls must follow that order,
 * because helpRoot exists only after Start. A self-restarting showMatch loop highlights whatever
 * candyList holds on each pass, so each step changes what is animated just by refilling that
 * shared list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpChurros : MonoBehaviour {

	Transform block;
	Transform candy;
	GameObject maskBg;
	GameObject helpRoot;

	Transform block1;
	Transform block2;

	Camera boardCam;

	/// <summary>
	/// Candies of the current step's blocks, read by showMatch on every pass; emptied between steps
	/// so highlighting pauses until the next step refills it.
	/// </summary>
	List<GameObject> candyList = new List<GameObject>();

	IEnumerator Start() {
		// Set before any yield, so the flag holds from the first frame even while the coroutine
		// waits below for the GamePlay screen.
		GamePlayUI.instance.isHelpCompleted = true;//It make the Powerup baloon off

		boardCam = GameProcess.instance.boardCam;
		// helpRoot is the one parent for everything this help creates; its own Canvas with
		// overrideSorting sorts it at order 2 independently of the parent canvas, and Start2 and
		// finishThisHelp find the pieces again by walking its children.
		helpRoot = new GameObject("HelpChurros");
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
		blackBg.transform.Find("BlackBg").gameObject.SetActive(true);
		blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = true;
		blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
		blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().sortingOrder = 0;
		blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
		// Board-dependent setup waits until the GamePlay screen is on top of the screen stack; the
		// overlay built above already exists during this wait.
		while (Singleton<LannoLin.Controllers.StackManager>.Instance.PeekScreen().name != "GamePlay") {
			yield return null;
		}
		BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600);
		BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);

		// Step one targets the blocks at second index 2 for first indices 0 to 2; the same list
		// goes to BlackBgBlock, the hand animation and HelpMatchCandyCount.
		List<BlockManager> blockViewlist = new List<BlockManager>();
		blockViewlist.Add(GamePlay.instance._BlockList[0][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[1][2]);
		blockViewlist.Add(GamePlay.instance._BlockList[2][2]);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);
		candyList.Clear();
		candyList.Add(GamePlay.instance._BlockList[0][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[1][2]._Candy);
		candyList.Add(GamePlay.instance._BlockList[2][2]._Candy);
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
		helpText.setTextWithID("txt2LayerHelp");

		BlackBgHelp.instance.PortraitPosition = new Vector2(0, -250);
		BlackBgHelp.instance.LandScapePosition = new Vector2(40, -250);
		BlackBgHelp.instance.PortraitTagPosition = new Vector2(36, -10);
		BlackBgHelp.instance.LandScapeTagPosition = new Vector2(36, -10);
		// Only LandscapeRight and Portrait reposition the dialog; in any other orientation it
		// keeps the localPosition set above.
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeRight) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}

		// With TimeDecreaseFactor at 1, the hand animation starts 0.2 s after the dialog and input
		// returns 0.3 s later; a smaller factor shortens both waits in proportion.
		yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.2f);
		BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][3]);
		yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.3f);
		Singleton<LannoLin.Controllers.InputController>.Instance.EnableInput();
	}
	/// <summary>
	/// Emptying candyList makes the next showMatch pass highlight nothing while step one's blocks
	/// are released.
	/// </summary>
	public void finish1Start2() {//called inside InputController
		candyList.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		StartCoroutine("Start2");
	}

	IEnumerator Start2() {
		Singleton<LannoLin.Controllers.InputController>.Instance.DisableInput();
		// Removes the step-one dialog and other children but keeps the black background, only
		// hiding its sprite so step two can show it again; Destroy takes effect at frame end, so
		// the enumeration still sees every child.
		foreach (Transform item in helpRoot.transform) {
			if (item.name != "BlackBgHelp(Clone)") Destroy(item.gameObject);
			else item.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = false;
		}
		BlackBgHelp.instance.BlackBgBlockDisable();
		Singleton<LannoLin.Controllers.InputController>.Instance.DisableInput();
		// Step two waits first for InputController.canInput, then for the game to be unpaused,
		// then a further 0.4 × TimeDecreaseFactor seconds.
		while (!LannoLin.Controllers.InputController.canInput)
			yield return null;
		Singleton<LannoLin.Controllers.InputController>.Instance.DisableInput();
		while (GamePlayUI.instance.isGamePaused)
			yield return null;
		yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.4f);

		Singleton<LannoLin.Controllers.InputController>.Instance.DisableInput();
		foreach (Transform item in helpRoot.transform) {
			if (item.name != "BlackBgHelp(Clone)") continue;
			item.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = true;
		}

		// Same layout as step one on second index 4; the running showMatch loop picks up these
		// candies with no restart, and the tag positions from Start stay in effect.
		candyList.Clear();
		candyList.Add(GamePlay.instance._BlockList[0][4]._Candy);
		candyList.Add(GamePlay.instance._BlockList[1][4]._Candy);
		candyList.Add(GamePlay.instance._BlockList[2][4]._Candy);

		List<BlockManager> blockViewlist = new List<BlockManager>();
		blockViewlist.Add(GamePlay.instance._BlockList[0][4]);
		blockViewlist.Add(GamePlay.instance._BlockList[1][4]);
		blockViewlist.Add(GamePlay.instance._BlockList[2][4]);
		BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][3]);
		BlackBgHelp.instance.BlackBgBlock(blockViewlist);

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
		helpText.setTextWithID("txt2LayerHelp");
		BlackBgHelp.instance.PortraitPosition = new Vector2(0, -250);
		BlackBgHelp.instance.LandScapePosition = new Vector2(40, -250);
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeRight) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
		} else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
		}
		yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.2f);
		BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);
		yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.3f);
		Singleton<LannoLin.Controllers.InputController>.Instance.EnableInput();
	}

	public void finish2End() {
		candyList.Clear();
		GamePlayUI.instance.HelpMatchCandyCount.Clear();
		BlackBgHelp.instance.BlackBgBlockDisable();
		StartCoroutine("finishThisHelp");
	}

	IEnumerator finishThisHelp() {
		// Stopping by name is enough because each showMatch pass starts its successor under the
		// same name.
		StopCoroutine("showMatch");
		foreach (Transform item in helpRoot.transform) {
			if (item.name != "BlackBgHelp(Clone)") Destroy(item.gameObject);
		}
		BlackBgHelp.instance.BlackBgBlockDisable();
		GamePlayUI.instance.disablehelpOnScreen();

		// Also removes the kept black background, which is a child of helpRoot.
		Destroy(helpRoot);
		// Play is unpaused and the stage reset only after canInput is true.
		while (!LannoLin.Controllers.InputController.canInput)
			yield return null;
		GamePlay.instance.helpChurrosStage = 0;
		GamePlayUI.instance.isHelpCompleted = false;//It make the Powerup baloon on
		GamePlayUI.instance.isGamePaused = false;//It make continue the game

		Destroy(transform.GetComponent<HelpChurros>());
	}
	/// <summary>
	/// First highlight comes 2 s after a start, then one every 5 s (3 s wait plus the next pass's 2
	/// s); these are plain seconds, not scaled by TimeDecreaseFactor.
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
