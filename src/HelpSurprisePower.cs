/*
 * Runs a three-step tutorial overlay on the game board. Start builds a sorted canvas root under
 * the gameplay UI, dims the board around the highlighted blocks, shows a localized dialog and a
 * skip button, and then re-enables input. Code outside this file calls finish1Start2 and
 * finish2Start3, which clear the current step and launch Start2 or Start3; each of these empties
 * helpRoot and rebuilds the overlay for the next step, and step three shows an OK button instead
 * of a skip button. Taps are raycast through the board camera, and OK or Skip schedules
 * finishThisHelp, whose callMe coroutine resets the game flags, destroys the root and removes this
 * component. candyList is shared with the showMatch/showMatchStop pair, which keeps rescheduling
 * itself for as long as the list is not empty.
 */
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;
using System.Collections;
using System.Collections.Generic;
using System;


public class HelpSurprisePower : MonoBehaviour
{
    Transform block;
    Transform candy;
    GameObject maskBg;
    GameObject helpRoot;
    /// <summary>
    /// Candies of the current step's highlighted blocks; its count is the only condition that keeps
    /// the showMatch/showMatchStop chain alive.
    /// </summary>
    List<GameObject> candyList = new List<GameObject>();
    Transform block1;
    Transform block2;
    Camera boardCam;
    IEnumerator Start()
    {
        // Cached here and read later by OnTouchUpEvent to turn touch positions into board rays.
        boardCam = GameProcess.instance.boardCam;

        //==help root==//
        helpRoot = new GameObject("HelpSurprisePower");
        // The RectTransform lets the root be parented and positioned like any other element of the
        // gameplay UI canvas.
        helpRoot.AddComponent<RectTransform>();
        helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
        helpRoot.transform.localPosition = new Vector3(0, 0, -500f);
        helpRoot.transform.localScale = Vector3.one;
        helpRoot.AddComponent<PowerHide>();
        // A nested Canvas with overrideSorting draws the whole overlay at sortingOrder 2, whatever
        // order the parent canvas uses.
        helpRoot.AddComponent<Canvas>();
        helpRoot.GetComponent<Canvas>().overrideSorting = true;
        helpRoot.GetComponent<Canvas>().sortingOrder = 2;

        //==generate Black Bg==//
        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
        blackBg.transform.SetParent(helpRoot.transform);

        // Keeps the overlay's anchored x and y and sets only its z to 0.
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
        (blackBg.transform.Find("BlackBg")).gameObject.SetActive(false);
        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500f, -600);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);

        //==generate help match==//
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();

        // Step one uses four cells: first index 0 to 2 at second index 4, plus [2][5]. The same
        // four blocks are added to blockViewlist below.
        candyList.Add(GamePlay.instance._BlockList[0][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[1][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][5]._Candy);
        // Started only after candyList is filled, so the count check that runs 3 s later finds
        // items and keeps the loop going.
        StartCoroutine("showMatch");
        blockViewlist.Add(GamePlay.instance._BlockList[0][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[1][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][5]);
        // The highlight list goes to BlackBgBlock and, as a copy of its contents, to
        // GamePlayUI.HelpMatchCandyCount, which is shared game state.
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120f, -380f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        LocalizationExtention.setTextWithID(helpText, "txt_help_gift_1");

        BlackBgHelp.instance.PortraitPosition = new Vector2(0, -300);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0, -200);

        // Only LandscapeLeft and Portrait are handled. In any other orientation the dialog keeps
        // the local position set above.
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        }
        else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
        }

        // Timeline from this point: the hand animation starts at 0.2 s, the skip button at 0.3 s
        // through Invoke, and input is enabled at 0.5 s.
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
        Invoke("GenerateSkipBtn", 0.1f);

        yield return new WaitForSeconds(0.3f);
        InputController.Instance.EnableInput();
    }

    /// <summary>
    /// Clearing candyList makes the showMatch chain stop at its next 3 s check. The highlights are
    /// dropped before Start2 rebuilds the overlay.
    /// </summary>
    public void finish1Start2()
    {
        candyList.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start2");
    }

    IEnumerator Start2()
    {
        // Instantiate names copies "<prefab>(Clone)", so the lookup finds the overlay by that
        // name. It is removed first, and after 0.1 s every remaining child, including the dialog
        // and skip button, is destroyed as well.
        if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
        {
            Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
        }
        yield return new WaitForSeconds(0.1f);
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }
        // Input is disabled, then the coroutine checks once per frame and resumes only when
        // canInput reads true. Input is then disabled again while the new step is built.
        InputController.Instance.DisableInput();
        while (!LannoLin.Controllers.InputController.canInput)
        {
            yield return null;
        }

        InputController.Instance.DisableInput();

        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
        blackBg.transform.SetParent(helpRoot.transform);
        (blackBg.transform.Find("BlackBg")).gameObject.SetActive(false);
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500f, -600);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);


        //==generate help match==//
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();

        // Step two uses cells [2][5], [3][5] and [4][6]. [2][5] is shared with step one.
        candyList.Add(GamePlay.instance._BlockList[2][5]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][5]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][6]._Candy);

        // Both halves of the chain are stopped before the restart, so at most one
        // showMatch/showMatchStop chain runs. Stopping by name only affects coroutines started by
        // name.
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        StartCoroutine("showMatch");

        blockViewlist.Add(GamePlay.instance._BlockList[2][5]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][5]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][6]);
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120f, -380f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        LocalizationExtention.setTextWithID(helpText, "txt_help_gift_2");

        BlackBgHelp.instance.PortraitPosition = new Vector2(0, -300);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0, -200);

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
        candyList.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start3");
    }

    IEnumerator Start3()
    {
        if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
        {
            Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
        }
        yield return new WaitForSeconds(0.1f);
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }
        InputController.Instance.DisableInput();
        while (!LannoLin.Controllers.InputController.canInput)
        {
            yield return null;
        }
        // Unlike step two, step three enables input again after 0.1 s and clears the highlights
        // before the fully dimmed overlay is built.
        InputController.Instance.DisableInput();
        yield return new WaitForSeconds(0.1f);
        InputController.Instance.EnableInput();
        BlackBgHelp.instance.BlackBgBlockDisable();

        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
        blackBg.transform.SetParent(helpRoot.transform);
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
        // Here BlackBg is faded in rather than hidden, so this step shows a full dimmed backdrop.
        blackBg.transform.Find("BlackBg").gameObject.FadeInAlpha(0.2f, 0.7f);
        SpriteRenderer sr = blackBg.transform.GetChild(0).GetComponent<SpriteRenderer>();
        Image sr1 = blackBg.transform.GetChild(1).GetComponent<Image>();
        // The overlay's first two children are held at alpha 0 for 0.1 s and then set to full
        // alpha, which makes them appear in a single step.
        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 0);
        sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 0);

        yield return new WaitForSeconds(0.1f);

        sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1f);
        sr1.color = new Color(sr1.color.r, sr1.color.g, sr1.color.b, 1f);

        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
        helpDialog.transform.SetParent(helpRoot.transform);
        // x is the prefab's local x minus 100, and y is fixed at 320, unlike the -380 used in the
        // earlier steps.
        helpDialog.transform.localPosition = new Vector3(helpDialog.transform.localPosition.x - 100f, 320f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
		Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
		helpText.gameObject.AddComponent<LocaleText_uGUI>();
		LocalizationExtention.setTextWithID(helpText, "txt_help_gift_3");
        helpText.alignment = TextAnchor.UpperCenter;
        List<BlockManager> blockViewlist = new List<BlockManager>();
        // An empty list is passed to BlackBgBlock, and ViewCandyBlock is called on the single
        // block [3][5].
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][5]);


        BlackBgHelp.instance.PortraitPosition = new Vector2(0, -230);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0, -180);

        BlackBgHelp.instance.PortraitTagPosition = new Vector2(36, -10);
        BlackBgHelp.instance.LandScapeTagPosition = new Vector2(-100, 287);

        RectTransform TagRect = helpDialog.transform.Find("tag").GetComponent<RectTransform>();

        // In landscape the tag is anchored at bottom-centre and turned 180 degrees. In portrait
        // the dialog's pivot and anchors are centred before it is positioned.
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

        // The tag is hidden in every orientation after being placed. The 420×250 size and the text
        // offset of y 10 apply in every orientation.
        helpDialog.transform.Find("tag").gameObject.SetActive(false);
        helpDialog.GetComponent<RectTransform>().sizeDelta = new Vector2(420, 250f);
        helpText.GetComponent<RectTransform>().anchoredPosition = new Vector2(helpText.GetComponent<RectTransform>().anchoredPosition.x, 10f);
        // Step three has no skip button; the OK button appears 0.5 s after the dialog is built.
        Invoke("GenerateOkBtn", 0.5f);


    }

    /// <summary>
    /// The button is parented inside the dialog, found under the name Instantiate gave it. It is
    /// scaled to 1.5 and offset to local (0, -65, -210).
    /// </summary>
    void GenerateOkBtn()
    {
        GameObject okBtn = Instantiate(GamePlayUI.instance.PrefabbtnPurple) as GameObject;
        // OnTouchUpEvent recognizes this button by its instance name "btnPurple(Clone)".
        okBtn.transform.SetParent(helpRoot.transform.Find("HelpBox1(Clone)").transform);
        okBtn.transform.localPosition = new Vector3(0, -65, -210f);
        okBtn.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		GameObject tmpbtnTxt = okBtn.transform.Find("btnTxt").gameObject;
		Text tmpokText =  tmpbtnTxt.GetComponent<Text>();
		tmpokText.gameObject.AddComponent<LocaleText_uGUI>();
		LocalizationExtention.setTextWithID(tmpokText, "ok");
    }

    /// <summary>
    /// Called by Invoke 0.5 s after an OK or Skip tap. It empties candyList and stops both chain
    /// coroutines before the teardown in callMe.
    /// </summary>
    public void finishThisHelp()
    {
        candyList.Clear();
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        StartCoroutine("callMe");

    }
    /// <summary>
    /// This coroutine and showMatchStop do no work of their own. Each waits 3 s and starts the
    /// other while candyList is not empty, so clearing the list ends the chain within 3 s.
    /// </summary>
    IEnumerator showMatch()
    {
        yield return new WaitForSeconds(3f);

        if (candyList.Count > 0)
        {
            StartCoroutine("showMatchStop");
        }
    }
    IEnumerator showMatchStop()
    {
        yield return new WaitForSeconds(3f);

        if (candyList.Count > 0)
        {
            StartCoroutine("showMatch");
        }
    }
    /// <summary>
    /// A fade-out is requested on BlackBg, but its parent overlay is destroyed in the same frame.
    /// The other children are removed 0.1 s later.
    /// </summary>
    IEnumerator callMe()
    {
        if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
        {
            helpRoot.transform.Find("BlackBgHelp(Clone)").transform.Find("BlackBg").gameObject.FadeOutAlpha(0.2f, 0f, true);
            Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
        }
        yield return new WaitForSeconds(0.1f);
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }
        // These lines unpause the game, clear the help flag and reset helpMatchNewGiftStage to 0.
        // They then drop any block highlight and empty the shared HelpMatchCandyCount list.
        GamePlayUI.instance.isHelpOnScreen = false;
        GamePlayUI.instance.isGamePaused = false;

        GamePlay.instance.helpMatchNewGiftStage = 0;
        BlackBgHelp.instance.BlackBgBlockDisable();
        GamePlayUI.instance.HelpMatchCandyCount.Clear();

        // Destroying the root removes the whole overlay. Removing this component triggers
        // OnDisable, which resets helpSurprisePowerStage.
        Destroy(helpRoot);
        Destroy(transform.GetComponent<HelpSurprisePower>());
    }

    void OnEnable()
    {
        // Touch-up and mouse-button-1-up both go to the same handler. OnDisable removes both
        // subscriptions, so the static events do not keep calling a removed component.
        IT_Gesture.onTouchUpE += OnTouchUpEvent;
        IT_Gesture.onMouse1UpE += OnTouchUpEvent;
    }

    void OnDisable()
    {
        GamePlay.instance.helpSurprisePowerStage = 0;
        IT_Gesture.onTouchUpE -= OnTouchUpEvent;
        IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
    }

    void GenerateSkipBtn()
    {
        GameObject obj = Instantiate(GamePlayUI.instance.PrefabbtnSkip) as GameObject;
        // The fixed name "SkipBtn" is what OnTouchUpEvent compares against, so renaming it would
        // break the skip tap.
        obj.name = "SkipBtn";
        obj.transform.SetParent(helpRoot.transform);
        obj.transform.localScale = new Vector3(1f,1f,1f);
        btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0, -470f, -210f);
        btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0, -360f, -210f);
        // The portrait and landscape positions are also stored on btnSkip.instance, presumably so
        // it can reposition the button when the orientation changes. Other orientations keep the
        // prefab's position.
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            obj.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
        }
        else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            obj.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
        }

		GameObject tmpbtnTxt = obj.transform.Find("btnTxt").gameObject;
		Text tmpskipText = tmpbtnTxt.GetComponent<Text>();
		tmpskipText.gameObject.AddComponent<LocaleText_uGUI>();
		LocalizationExtention.setTextWithID(tmpskipText, "txt_skip");
    }

    void OnTouchUpEvent(Vector2 pos)
    {
        // The ray is built from the board camera, not a UI camera. Physics2D.Raycast then casts
        // from the ray's origin along its direction, up to distance 10. Mask 256 (1 << 8) limits
        // hits to layer 8.
        Ray boardCamRay = boardCam.ScreenPointToRay((Vector3)pos);
        RaycastHit2D _block = Physics2D.Raycast(boardCamRay.origin, boardCamRay.direction, 10, 256);
        if (_block.collider != null)
        {
            // The OK button is acted on only while InputController.canInput is true. It clears the
            // highlights, blocks input for 0.5 s, plays the tap sound and animation, shows the
            // particle and ends the help 0.5 s later.
            if (_block.transform.name.Equals("btnPurple(Clone)") && InputController.canInput)
            {

                BlackBgHelp.instance.BlackBgBlockDisable();
                InputController.Instance.DisableInputForDelay(0.5f);
                if (AudioManager.isSoundEnabled)
                {
                    GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
                }
                GameUIController.Instance.OnButtonTap(_block.transform, GameUIController.ButtonTypes.None, true);
                _block.transform.Find("particle").gameObject.SetActive(true);

                Invoke("finishThisHelp", 0.5f);

            }
            // The skip tap does not add an input delay. It goes straight to finishThisHelp from
            // step one or two, so any remaining steps never run.
            if (_block.transform.name.Equals("SkipBtn") && InputController.canInput)
            {

                if (AudioManager.isSoundEnabled)
                {
                    GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
                }
                GamePlayUI.instance.HelpMatchCandyCount.Clear();
                BlackBgHelp.instance.BlackBgBlockDisable();
                _block.transform.Find("particle").gameObject.SetActive(true);
                Invoke("finishThisHelp", 0.5f);

            }
        }
    }
}
