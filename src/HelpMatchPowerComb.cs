/*
 * Runs a tutorial overlay that points at two board blocks and then removes itself. Start1 is the
 * entry point: it caches the board camera and starts Start11, which waits for input to be
 * available, then builds a sorted canvas under the gameplay UI with a dimmed background, a
 * localized help box and a skip button. Start11 also starts a highlight loop in which showMatch
 * and showMatchStop restart each other every three seconds. Touch-up events are raycast through
 * the board camera, and a tap on the skip button, like a call to finish1Start2, ends in
 * finishThisHelp. finishThisHelp stops the loop, restores the UI flags and destroys both the
 * overlay root and this component.
 */
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class HelpMatchPowerComb : MonoBehaviour
{
    private Transform block, candy;

    private GameObject maskBg;
    private GameObject helpRoot;

    private Transform block1, block2;
    /// <summary>
    /// Holds the two candies whose highlight animation the showMatch/showMatchStop loop toggles;
    /// Start11 clears and refills it.
    /// </summary>
    List<GameObject> candyList = new List<GameObject>();
    /// <summary>
    /// Assigned in Start1; OnTouchUpEvent casts its rays from this camera, so Start1 has to run
    /// before any touch-up is handled.
    /// </summary>
    private Camera boardCam;

    public void Start1(BlockManager b1, BlockManager b2)
    {
        boardCam = GameProcess.instance.boardCam;
        StartCoroutine(Start11(b1, b2));

    }

    IEnumerator Start11(BlockManager b1, BlockManager b2)
    {
        Singleton<InputController>.Instance.DisableInput();
        // Yields one frame at a time until InputController.canInput reports true. Input is then
        // disabled again for the one-second pause and the overlay setup.
        while (!InputController.canInput)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0f);
        Singleton<InputController>.Instance.DisableInput();
        yield return new WaitForSeconds(1f);
        helpRoot = new GameObject("HelpMatchPowerComb");
        // The RectTransform is added before parenting to the canvas. The Canvas with
        // overrideSorting and sortingOrder 2 draws this subtree by its own order rather than the
        // parent's.
        helpRoot.AddComponent<RectTransform>();
        helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
        helpRoot.transform.localPosition = new Vector3(0, 0, -500f);
        helpRoot.transform.localScale = Vector3.one;
        helpRoot.AddComponent<PowerHide>();
        helpRoot.AddComponent<Canvas>();
        helpRoot.GetComponent<Canvas>().overrideSorting = true;
        helpRoot.GetComponent<Canvas>().sortingOrder = 2;
        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
        blackBg.transform.SetParent(helpRoot.transform);
        // Keeps the prefab's anchored x and y but forces z to 0 relative to helpRoot.
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200f);
        // Pushes the cat character forward to z -2 while the help shows; finishThisHelp puts it
        // back at -1.
        if (GamePlayUI.instance.CatCharacter != null && GamePlayUI.instance.CatCharacter.activeInHierarchy)
        {
            GamePlayUI.instance.CatCharacter.transform.localPosition = new Vector3(GamePlayUI.instance.CatCharacter.transform.localPosition.x, GamePlayUI.instance.CatCharacter.transform.localPosition.y, -2f);
        }
        List<BlockManager> blockViewlist = new List<BlockManager>();

        candyList.Clear();
        candyList.Add(b1._Candy);
        candyList.Add(b2._Candy);
        // Started by name on purpose: Unity's StopCoroutine(string), used in finishThisHelp, only
        // stops coroutines that were started with a string.
        StartCoroutine("showMatch");

        blockViewlist.Add(b1);
        blockViewlist.Add(b2);
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        // The two blocks are published to HelpMatchCandyCount; finish1Start2 and the skip path
        // clear this list again.
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120f, -380.0f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;

        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        helpText.setTextWithID("txt_help_matchPowerComb_1");

        BlackBgHelp.instance.PortraitPosition = new Vector2(0, -300f);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0, -200f);
        // When the first block sits below row index 4, the dialog moves up. For example, _RowID 5
        // gives y 270 instead of -300 (portrait) or -200 (landscape). The same test moves the skip
        // button at 98.
        if (b1._RowID > 3)
        {
            BlackBgHelp.instance.PortraitPosition = new Vector2(0, 270f);
            BlackBgHelp.instance.LandScapePosition = new Vector2(0, 270f);
        }

        BlackBgHelp.instance.PortraitTagPosition = new Vector2(36f, -10f);
        BlackBgHelp.instance.LandScapeTagPosition = new Vector2(36f, -10f);
        // Only LandscapeLeft and Portrait are handled; any other orientation leaves the dialog at
        // the localPosition set above.
        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        }
        else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
        }

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));

        StartCoroutine(GenerateSkipBtn(b1._RowID > 3 ? true : false));
        yield return new WaitForSeconds(0.3f);
        // Input comes back about 0.5 s after the overlay appears (0.2 s + 0.3 s), not counting the
        // wait loop and the 1 s pause before it.
        Singleton<InputController>.Instance.EnableInput();
    }

    /// <summary>
    /// Clears the highlighted-block list and the background blocking at once, then tears down
    /// through finishThisHelp with no delay.
    /// </summary>
    public void finish1Start2()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();

        StartCoroutine("finishThisHelp");
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable pairs the handlers. Destroying this
    /// component in finishThisHelp disables it first, so gesture events stop reaching it.
    /// </summary>
    void OnEnable() {
		IT_Gesture.onTouchUpE += OnTouchUpEvent;
		IT_Gesture.onMouse1UpE += OnTouchUpEvent;
	}

	void OnDisable() {
		IT_Gesture.onTouchUpE -= OnTouchUpEvent;
		IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
	}

 


    private IEnumerator GenerateSkipBtn(bool shouldChangePos)
    {
        yield return new WaitForSeconds(0.1f);
        // Named "SkipBtn" so that OnTouchUpEvent can recognise it by name when the raycast hits
        // it.
        GameObject okBtn = Instantiate(GamePlayUI.instance.PrefabbtnSkip);
        okBtn.name = "SkipBtn";
        okBtn.transform.SetParent(helpRoot.transform);
        okBtn.transform.localScale = new Vector3(1, 1, 1);
		btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, -470, -210f);
		btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, -360, -210f);
        // shouldChangePos carries the row test from Start11; true lifts the button to y 100 in
        // both orientations.
        if (shouldChangePos) {
			btnSkip.instance.PortraitSkipBtnPosition = new Vector3 (0, 100, -210f);
			btnSkip.instance.LandScapeSkipBtnPosition = new Vector3 (0, 100, -210f);
		}
		if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft) {
			okBtn.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
		}
		else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait) {
			okBtn.transform.GetComponent<RectTransform> ().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
		}
        GameObject btnTxt = okBtn.transform.Find("btnTxt").gameObject;

        Text helpokText = btnTxt.GetComponent<Text>();
        helpokText.gameObject.AddComponent<LocaleText_uGUI>();
        helpokText.setTextWithID("txt_skip");

       
    }

    void OnTouchUpEvent(Vector2 pos) {
		RaycastHit2D hit2d;

		// The 3D ray is reduced to its x/y origin and direction. A 2D raycast of length 10 then
		// hits only colliders on layer 8 (mask 1 << 8).
		Ray ray = boardCam.ScreenPointToRay (pos);
		hit2d = Physics2D.Raycast (new Vector2(ray.origin.x,ray.origin.y), new Vector2(ray.direction.x,ray.direction.y), 10f, 1 << 8);
		if (hit2d.collider != null) {
			// Both branches also require InputController.canInput, so taps during the setup pause
			// or a disabled-input delay are ignored.
			if (hit2d.transform.name.Equals ("btnPurple(Clone)") && InputController.canInput) {
				Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
				Singleton<InputController>.Instance.EnableInput ();
				if (AudioManager.isSoundEnabled) {
					Singleton<GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton<GameUIController>.Instance.ButtonTapSound2);
				}
			
				hit2d.transform.Find ("particle").gameObject.SetActive (true);
			}




			if (hit2d.transform.name.Equals ("SkipBtn") && InputController.canInput) {
				if (AudioManager.isSoundEnabled) {
					Singleton<GameUIController>.Instance.transform.audioSource ().PlayOneShot (Singleton<GameUIController>.Instance.ButtonTapSound2);
				}
				GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
				hit2d.transform.Find ("particle").gameObject.SetActive (true);
				// The 0.5 s Invoke delay leaves the particle effect visible before finishThisHelp
				// destroys helpRoot, which the button is parented to.
				Invoke("finishThisHelp",0.5f);
			}

		}

	}



  /// <summary>
  /// This is the single teardown path for both skip and finish1Start2; it resets the pause/help
  /// flags and the stage counter to 0.
  /// </summary>
  public void finishThisHelp()
  {
     // Both names are stopped because either half of the highlight loop may be waiting when
     // teardown happens.
     StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
	if (GamePlayUI.instance.CatCharacter != null && GamePlayUI.instance.CatCharacter.activeInHierarchy)
        {
            GamePlayUI.instance.CatCharacter.transform.localPosition = new Vector3(GamePlayUI.instance.CatCharacter.transform.localPosition.x, GamePlayUI.instance.CatCharacter.transform.localPosition.y, -1f);
        }
        GamePlayUI.instance.isHelpOnScreen = false;
      	GamePlayUI.instance.isGamePaused = false;
        GamePlay.instance.helpMatchPowerCombStage = 0;
       
        Destroy(helpRoot);
        // Removes only this component, not the GameObject it sits on; showing the help again needs
        // a fresh component.
        Destroy(transform.GetComponent<HelpMatchPowerComb>());
  }

  /// <summary>
  /// Together with showMatchStop, forms an endless six-second cycle: wait 3 s, play the highlight,
  /// start showMatchStop, wait 3 s, stop the animation, and start showMatch again. The cycle ends
  /// if candyList is empty or finishThisHelp stops it.
  /// </summary>
  private IEnumerator showMatch()
    {
        yield return new WaitForSeconds(3);
        if (candyList.Count > 0)
        {
            foreach (GameObject candy in candyList)
            {
                // Candies removed from the board compare equal to null in Unity and are skipped,
                // so the loop keeps going for any that remain.
                if (candy != null)
                {
                    candy.GetComponent<Animation>().Play("CandyHightLight");
                }
            }
            StartCoroutine("showMatchStop");
        }
    }

    private IEnumerator showMatchStop()
    {
        yield return new WaitForSeconds(3);
        if (candyList.Count > 0)
        {
            foreach (GameObject candy in candyList)
            {
                if (candy != null)
                {
                    candy.GetComponent<Animation>().Stop();
                }
            }
            StartCoroutine("showMatch");
        }
    }
}
