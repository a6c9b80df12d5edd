/*
 * Runs a three-step guided tutorial on the board. Each step dims the screen except for a fixed set
 * of grid cells, shows a localized hint box and a skip button, and loops a highlight animation on
 * the candies in those cells. Start builds a sorted canvas root under the gameplay UI and runs
 * step one. The public methods finish1Start2 and finish2Start3 clear the current step's children
 * and run Start2 or Start3. Both finish3Start4 and the skip button end the tutorial through
 * finishThisHelp, which resumes the game and destroys the root and this component.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;

public class HelpMatchBoxCoin : MonoBehaviour {

    Transform block,candy;
    GameObject maskBg;
    /// <summary>
    /// Parent of every object a step creates. Each later step empties it by destroying its
    /// children, and finishThisHelp destroys it whole.
    /// </summary>
    GameObject helpRoot;

    Transform block1, block2;
    /// <summary>
    /// Turns touch positions into board rays in OnTouchUpEvent. It is assigned on the first frame
    /// of Start.
    /// </summary>
    Camera boardCam;

    /// <summary>
    /// Entries can be null when a cell holds no candy, and both highlight loops skip those entries.
    /// </summary>
    List<GameObject> candyList = new List<GameObject>();


    /// <summary>
    /// Runs as a coroutine, so the dialog, hand animation, skip button and input re-enable arrive
    /// spread over the first half second.
    /// </summary>
    IEnumerator Start()
    {
        boardCam = GameProcess.instance.boardCam;

        helpRoot = new GameObject("HelpMatchBoxCoin");
        // A RectTransform is added before parenting so the root lays out as UI under the gameplay
        // canvas.
        helpRoot.AddComponent<RectTransform>();
        helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
        helpRoot.transform.localPosition = new Vector3(0, 0, -500);
        // SetParent keeps world scale by default, so local scale is reset to one afterwards.
        helpRoot.transform.localScale = Vector3.one;

        helpRoot.AddComponent<PowerHide>();
        // A nested Canvas with overrideSorting and sortingOrder 2 draws the tutorial above canvas
        // content with a lower order.
        helpRoot.AddComponent<Canvas>();
        helpRoot.GetComponent<Canvas>().overrideSorting = true;
        helpRoot.GetComponent<Canvas>().sortingOrder = 2;
        #region Step1
        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
        blackBg.transform.SetParent(helpRoot.transform);

        // Keeps the prefab's anchored x and y but forces z to 0.
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);

        // The child named BlackBg is switched off. Dimming is left to BlackBgBlock on the listed
        // cells.
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);

        // These positions live on the shared BlackBgHelp instance, so every step writes them again
        // before use.
        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200f);

        List<BlockManager> blockViewlist = new List<BlockManager>();
        // candyList is shared with showMatch and showMatchStop. Those loops read it on every pass,
        // so they always use the current step's cells.
        candyList.Clear();
        // Cells are picked by two fixed indices each; a board with fewer rows or columns makes
        // these lookups throw.
        candyList.Add(GamePlay.instance._BlockList[1][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][4]._Candy);

        // Started by name because StopCoroutine with a string only stops coroutines that were
        // started by string. Start2, Start3 and finishThisHelp depend on that.
        StartCoroutine("showMatch");

        // Same four cells as candyList, in the same order: one list drives the mask and hand, the
        // other drives the highlight.
        blockViewlist.Add(GamePlay.instance._BlockList[1][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][4]);

        BlackBgHelp.instance.BlackBgBlock(blockViewlist);

        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        // HelpMatchCandyCount is replaced with exactly this step's cells, and each finish method
        // clears it again.
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
        helpDialog.transform.SetParent(helpRoot.transform);
        // This local position is only a fallback: orientations other than LandscapeLeft and
        // Portrait keep it, because the check below handles just those two.
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
            LocalizationExtention.setTextWithID(helpText, "txt_help_matchBoxCoin_2");
        // Step one's dialog sits at (0, -300) in portrait and (0, -200) in landscape; each step
        // stores its own pair.
        BlackBgHelp.instance.PortraitPosition = new Vector2(0, -300);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0, -200);

        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;

        // Timing in scaled time: the hand animation starts at 0.2 s, the skip button appears at
        // 0.3 s (0.2 plus the 0.1 s Invoke), and input returns at 0.5 s.
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
        Invoke("GenerateSkipBtn", 0.1f);
        yield return new WaitForSeconds(0.3f);
        LannoLin.Controllers.InputController.Instance.EnableInput();
        #endregion Step1   
    }

    /// <summary>
    /// Clears the counted cells and the mask before Start2 runs, so step two begins with nothing
    /// from step one still active.
    /// </summary>
    public void finish1Start2()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start2");
    }

    /// <summary>
    /// Follows the same build as Start, but first tears down step one's objects and waits for input
    /// to become available.
    /// </summary>
    IEnumerator Start2()
    {
        InputController.Instance.DisableInput();

        // The background clone is destroyed at once. The remaining children, such as the dialog
        // and skip button, are removed after the 0.1 s wait.
        if (helpRoot.transform != null && helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
            Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
        yield return new WaitForSeconds(0.1f);
        // Destroy is deferred to the end of the frame, so iterating the transform while destroying
        // its children still visits each one.
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }

        InputController.Instance.DisableInput();

        // Waits frame by frame until InputController.canInput reads true. Input is then disabled
        // again, so the step is built only after that flag turns true.
        while (!InputController.canInput)
        {
            yield return null;
        }

        InputController.Instance.DisableInput();




        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
        blackBg.transform.SetParent(helpRoot.transform);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);

        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);

        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200f);

        List<BlockManager> blockViewlist = new List<BlockManager>();
        // Cleared before the loop restarts, so showMatch never highlights the previous step's
        // candies.
        candyList.Clear();

        candyList.Add(GamePlay.instance._BlockList[7][2]._Candy);
        candyList.Add(GamePlay.instance._BlockList[7][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[6][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[5][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][4]._Candy);

        // Both loops are stopped before the restart. A pending showMatchStop would otherwise start
        // a second showMatch, leaving two overlapping highlight cycles.
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        StartCoroutine("showMatch");

        blockViewlist.Add(GamePlay.instance._BlockList[7][2]);
        blockViewlist.Add(GamePlay.instance._BlockList[7][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[6][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[5][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][4]);

        BlackBgHelp.instance.BlackBgBlock(blockViewlist);

        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
            LocalizationExtention.setTextWithID(helpText, "txt_help_matchBoxCoin_3");
        // Step two's dialog sits higher, at (0, 50) in portrait and (0, 150) in landscape.
        BlackBgHelp.instance.PortraitPosition = new Vector2(0, 50);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0, 150);
        
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
        Invoke("GenerateSkipBtn", 0.1f);
        yield return new WaitForSeconds(0.3f);
        LannoLin.Controllers.InputController.Instance.EnableInput();
    }

    /// <summary>
    /// Same handoff as finish1Start2, leading into the ten-cell third step.
    /// </summary>
    public void finish2Start3()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start3");
    }

    /// <summary>
    /// Same sequence as Start2 with a ten-cell path and its own text and dialog position.
    /// </summary>
    IEnumerator Start3()
    {

        InputController.Instance.DisableInput();

        if (helpRoot.transform != null && helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
            Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
        yield return new WaitForSeconds(0.1f);
        foreach (Transform child in helpRoot.transform)
        {
            Destroy(child.gameObject);
        }

        InputController.Instance.DisableInput();

        while (!InputController.canInput)
        {
            yield return null;
        }

        InputController.Instance.DisableInput();

        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
        blackBg.transform.SetParent(helpRoot.transform);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);

        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);

        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200f);

        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();

        // Ten cells in path order; blockViewlist below repeats them one for one.
        candyList.Add(GamePlay.instance._BlockList[0][0]._Candy);
        candyList.Add(GamePlay.instance._BlockList[1][0]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][0]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][0]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][1]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][1]._Candy);
        candyList.Add(GamePlay.instance._BlockList[5][2]._Candy);
        candyList.Add(GamePlay.instance._BlockList[5][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[5][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][4]._Candy);

        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        StartCoroutine("showMatch");

        blockViewlist.Add(GamePlay.instance._BlockList[0][0]);
        blockViewlist.Add(GamePlay.instance._BlockList[1][0]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][0]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][0]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][1]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][1]);
        blockViewlist.Add(GamePlay.instance._BlockList[5][2]);
        blockViewlist.Add(GamePlay.instance._BlockList[5][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[5][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][4]);

        BlackBgHelp.instance.BlackBgBlock(blockViewlist);

        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
            LocalizationExtention.setTextWithID(helpText, "txt_help_matchBoxCoin_4");
        // Step three's portrait position also shifts x, giving (30, 80) against (0, 200) in
        // landscape.
        BlackBgHelp.instance.PortraitPosition = new Vector2(30, 80);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0, 200);
      
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
        Invoke("GenerateSkipBtn", 0.1f);
        yield return new WaitForSeconds(0.3f);
        LannoLin.Controllers.InputController.Instance.EnableInput();
    }

    /// <summary>
    /// There is no fourth step. The tutorial ends 0.5 s later through finishThisHelp, the same
    /// delay the skip button uses.
    /// </summary>
    public void finish3Start4()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        Invoke("finishThisHelp", 0.5f);
    }

    #region ButtonTap
    /// <summary>
    /// Touch release and mouse button release both route to one handler.
    /// </summary>
    void OnEnable()
    {
        IT_Gesture.onTouchUpE += OnTouchUpEvent;
        IT_Gesture.onMouse1UpE += OnTouchUpEvent;
    }

    /// <summary>
    /// Unsubscribing here keeps the static gesture events from calling a component that was
    /// disabled or destroyed by finishThisHelp.
    /// </summary>
    void OnDisable()
    {
        IT_Gesture.onTouchUpE -= OnTouchUpEvent;
        IT_Gesture.onMouse1UpE -= OnTouchUpEvent;
    }

    /// <summary>
    /// Casts a 2D ray of length 10 from the board camera against layer 8 only, because the mask 1
    /// &lt;&lt; 8 selects that single layer. Hits are then matched by object name.
    /// </summary>
    void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = boardCam.ScreenPointToRay(pos);
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10, 1 << 8);
        if (hit.collider != null)
        {
            // Matching is by instance name, so a renamed button or clone no longer reacts.
            if (hit.transform.name.Equals("btnPurple(Clone)"))
            {
                if (InputController.canInput)
                {
                    InputController.Instance.DisableInputForDelay(0.5f);
                    InputController.Instance.EnableInput();
                    if (AudioManager.isSoundEnabled)
                        GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
                    // Each handled button must have a child named particle, which is switched on
                    // as tap feedback.
                    hit.transform.Find("particle").gameObject.SetActive(true);
                }
            }

            // GenerateSkipBtn renames each skip button to SkipBtn so this branch can find it.
            if (hit.transform.name.Equals("SkipBtn"))
            {
                if (InputController.canInput)
                {
                    if (AudioManager.isSoundEnabled)
                        GameUIController.Instance.transform.audioSource().PlayOneShot(GameUIController.Instance.ButtonTapSound2);
                    // Performs the same cleanup as the finish methods, then ends the tutorial
                    // after 0.5 s whichever step is showing.
                    GamePlayUI.instance.HelpMatchCandyCount.Clear();
                    BlackBgHelp.instance.BlackBgBlockDisable();
                    hit.transform.Find("particle").gameObject.SetActive(true);
                    Invoke("finishThisHelp", 0.5f);
                }
            }
        }
    }
    /// <summary>
    /// Invoked 0.1 s into each step. It is parented under helpRoot so the next step's child sweep
    /// removes it.
    /// </summary>
    void GenerateSkipBtn()
    {
        GameObject skipButton = Instantiate(GamePlayUI.instance.PrefabbtnSkip) as GameObject;
        skipButton.name = "SkipBtn";
        skipButton.transform.SetParent(helpRoot.transform);

        skipButton.transform.localScale = new Vector3(1, 1, 1);
        // Skip positions are written to the shared btnSkip instance and applied only for
        // LandscapeLeft or Portrait.
        btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0, -470, -210);
        btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0, -360, -210);
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
            skipButton.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
        else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
            skipButton.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;

        GameObject btnTxtO = skipButton.transform.Find("btnTxt").gameObject;
        Text btnTxt = btnTxtO.GetComponent<Text>();
        btnTxt.gameObject.AddComponent<LocaleText_uGUI>();
            LocalizationExtention.setTextWithID(btnTxt, "txt_skip");
    }
    /// <summary>
    /// Stops both highlight loops by name, resets the tutorial stage to 0, clears the help and
    /// pause flags, resumes play and restarts hints when a MatchIndicator exists.
    /// </summary>
    public void finishThisHelp()
    {
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        GamePlay.instance.helpMatchBoxCoinStage = 0;
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.isHelpOnScreen = false;
        GamePlayUI.instance.isGamePaused = false;

        GamePlayUI.instance.ResumeGame();
        if (MatchIndicator.instance != null)
        {
            MatchIndicator.instance.StartHint();
        }
        Destroy(helpRoot);
        // Removing this component also ends its coroutines and, through OnDisable, its gesture
        // subscriptions.
        Destroy(transform.GetComponent<HelpMatchBoxCoin>());
    }
    #endregion
    /// <summary>
    /// Waits 3 s, plays CandyHightLight on each non-null candy and hands off to showMatchStop. Each
    /// such candy needs an Animation component. The cycle is start at 3 s, stop at 6 s and start
    /// again at 9 s. An empty candyList ends the loop because neither coroutine restarts the other.
    /// </summary>
    IEnumerator showMatch()
    {
        yield return new WaitForSeconds(3f);
        if (candyList.Count > 0)
        {
            foreach (GameObject o in candyList)
            {
                if (o != null)
                {
                    o.GetComponent<Animation>().Play("CandyHightLight");
                }
            }

            StartCoroutine("showMatchStop");

        }
    }
    /// <summary>
    /// Waits 3 s and stops every non-null candy's animation, then restarts showMatch while
    /// candyList is non-empty.
    /// </summary>
    IEnumerator showMatchStop()
    {
        yield return new WaitForSeconds(3f);

        if (candyList.Count > 0)
        {
            foreach (GameObject o in candyList)
            {
                if (o != null)
                {
                    o.GetComponent<Animation>().Stop();
                }

            }
            StartCoroutine("showMatch");
        }
    }
}
