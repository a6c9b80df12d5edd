/*
 * Runs a step-by-step tutorial overlay on the gameplay board that points at fixed board cells and
 * shows a localized hint for each step. Start builds a sorted UI root and the first step; the
 * public finishNStartM methods tear down the current step's dimming and start the next step's
 * coroutine, which rebuilds the root's children for new cells. A shared candyList feeds a pair of
 * coroutines that alternately play and stop a highlight animation every 3 seconds. Touch-up events
 * on the board camera handle a purple button and the skip button, and finishThisHelp resets game
 * state and destroys both the root and this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HelpMatch5 : MonoBehaviour
{
    private Transform block;

    private Transform candy;

    /// <summary>
    /// Candies whose highlight animation is toggled by showMatch/showMatchStop; each step clears
    /// and refills it, and an empty list ends the loop at its next tick.
    /// </summary>
    private List<GameObject> candyList = new List<GameObject>();

    private GameObject maskBg;

    /// <summary>
    /// Container for every object this tutorial creates; each step destroys its children and
    /// rebuilds them, and finishThisHelp destroys it as a whole.
    /// </summary>
    private GameObject helpRoot;

    private Transform block1;

    private Transform block2;

    [SerializeField]
    private Camera boardCam;

    /// <summary>
    /// Runs as a coroutine, so the delays below run after the first frame; input is only re-enabled
    /// at the end, about 0.5 s after the waits begin (0.2 s + 0.3 s).
    /// </summary>
    private IEnumerator Start()
    {
        boardCam = GameProcess.instance.boardCam;
        helpRoot = new GameObject("HelpMatch5");
        // A RectTransform is added before parenting so the root can be placed and scaled inside
        // the UI canvas.
        helpRoot.AddComponent<RectTransform>();
        helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
        // The negative z of -500 places the root toward the camera relative to the canvas plane.
        helpRoot.transform.localPosition = new Vector3(0f, 0f, -500f);
        helpRoot.transform.localScale = Vector3.one;
        helpRoot.AddComponent<PowerHide>();
        // Its own Canvas with overrideSorting and sortingOrder 2 lets the tutorial draw above
        // canvas content at a lower order, independent of hierarchy order.
        helpRoot.AddComponent<Canvas>();
        helpRoot.GetComponent<Canvas>().overrideSorting = true;
        helpRoot.GetComponent<Canvas>().sortingOrder = 2;
        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
        blackBg.transform.SetParent(helpRoot.transform);
        // Keeps the prefab's anchored x and y but forces z to 0 after reparenting.
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
        // Only the child named BlackBg is hidden; the rest of the prefab stays active.
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500f, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110f, -378f, -1200f);
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        // The candy list and the block list below name the same ten cells in the same order, so
        // highlighted candies match the cells passed to BlackBgBlock and HandAnim.
        candyList.Add(GamePlay.instance._BlockList[3][1]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][1]._Candy);
        candyList.Add(GamePlay.instance._BlockList[1][1]._Candy);
        candyList.Add(GamePlay.instance._BlockList[1][2]._Candy);
        candyList.Add(GamePlay.instance._BlockList[1][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[1][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[1][5]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][5]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][5]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][6]._Candy);
        // Started by name so that later steps and finishThisHelp can stop it with
        // StopCoroutine("showMatch"); starting it through the IEnumerator overload would break
        // those stops.
        StartCoroutine("showMatch");
        blockViewlist.Add(GamePlay.instance._BlockList[3][1]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][1]);
        blockViewlist.Add(GamePlay.instance._BlockList[1][1]);
        blockViewlist.Add(GamePlay.instance._BlockList[1][2]);
        blockViewlist.Add(GamePlay.instance._BlockList[1][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[1][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[1][5]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][5]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][5]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][6]);
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        // Publishes this step's cells to GamePlayUI; every finish method clears this list before
        // the next step.
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120f, -380f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        helpText.setTextWithID("txt_help_match5_1");
        // These anchored positions are written to BlackBgHelp first and then read back just below
        // to place the dialog.
        BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -300f);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0f, -200f);
        // Only LandscapeLeft and Portrait are handled; in any other orientation the dialog keeps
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
        // HandAnim is started on this component, so it stops when this component is destroyed.
        StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
        // With the 0.2 s wait above, the skip button appears about 0.3 s after the wait starts,
        // before input is enabled at about 0.5 s.
        Invoke("GenerateSkipBtn", 0.1f);
        yield return new WaitForSeconds(0.3f);
        Singleton<InputController>.Instance.EnableInput();
    }

    /// <summary>
    /// Builds the skip button under helpRoot; each step destroys it with the root's other children
    /// and invokes this again.
    /// </summary>
    private void GenerateSkipBtn()
    {
        GameObject skipbtn = Instantiate(GamePlayUI.instance.PrefabbtnSkip);
        // The name is set explicitly because OnTouchUpEvent matches the exact string "SkipBtn"; an
        // instantiated copy would otherwise carry a "(Clone)" suffix.
        skipbtn.name = "SkipBtn";
        skipbtn.transform.SetParent(helpRoot.transform);
        skipbtn.transform.localScale = new Vector3(1f, 1f, 1f);
        // The positions are stored on the btnSkip singleton and then read back for the current
        // orientation; as with the dialog, other orientations keep the prefab's placement.
        btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0f, -470f, -210f);
        btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0f, -360f, -210f);
        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            skipbtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
        }
        else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            skipbtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
        }
        GameObject obj = skipbtn.transform.Find("btnTxt").gameObject;
        Text skipbtnText = obj.GetComponent<Text>();
        skipbtnText.gameObject.AddComponent<LocaleText_uGUI>();
        skipbtnText.setTextWithID("txt_skip");
    }

    /// <summary>
    /// Ends step 1 and starts step 2; started by name, so it runs on this component and ends if the
    /// component is destroyed.
    /// </summary>
    public void finish1Start2()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start2");
    }

    /// <summary>
    /// Rebuilds the overlay for step 2 on four cells, using the same build sequence as Start but
    /// first removing the previous step's objects.
    /// </summary>
    private IEnumerator Start2()
    {
        Singleton<InputController>.Instance.DisableInput();
        if (helpRoot.transform != null)
        {
            // Instantiate names an instance after its prefab plus "(Clone)", so this lookup
            // matches a dimming overlay whose prefab is named BlackBgHelp.
            if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
            {
                UnityEngine.Object.Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
            }
        }
        yield return new WaitForSeconds(0.1f);
        // Destroy is deferred to the end of the frame, so removing children while iterating over
        // helpRoot's transform does not disturb the loop.
        foreach (Transform obj in helpRoot.transform)
        {
            UnityEngine.Object.Destroy(obj.gameObject);
        }
        Singleton<InputController>.Instance.DisableInput();
        // Polls once per frame until InputController.canInput turns true, then disables input
        // again before building the new step.
        while (!InputController.canInput)
        {
            yield return null;
        }
        Singleton<InputController>.Instance.DisableInput();
        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
        blackBg.transform.SetParent(helpRoot.transform);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500f, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110f, -378f, -1200f);
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        candyList.Add(GamePlay.instance._BlockList[0][6]._Candy);
        candyList.Add(GamePlay.instance._BlockList[1][6]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][6]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][5]._Candy);
        // Both loop coroutines are stopped before restarting showMatch, so only one highlight
        // cycle runs even if the previous step was mid-highlight.
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        StartCoroutine("showMatch");
        blockViewlist.Add(GamePlay.instance._BlockList[0][6]);
        blockViewlist.Add(GamePlay.instance._BlockList[1][6]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][6]);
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
        // Same dialog prefab as step 1; only the localized text ID and the highlighted cells
        // differ.
        helpText.setTextWithID("txt_help_match5_2");
        BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -300f);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0f, -200f);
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
        Invoke("GenerateSkipBtn", 0.1f);
        yield return new WaitForSeconds(0.3f);
        Singleton<InputController>.Instance.EnableInput();
    }

    /// <summary>
    /// Ends step 2 and starts step 3 in the same way as finish1Start2.
    /// </summary>
    public void finish2Start3()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start3");
    }

    /// <summary>
    /// Step 3 points at a single cell, [4][6]; the rest follows Start2's sequence, including the
    /// wait on canInput.
    /// </summary>
    private IEnumerator Start3()
    {
        Singleton<InputController>.Instance.DisableInput();
        if (helpRoot.transform != null)
        {
            if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
            {
                UnityEngine.Object.Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
            }
        }
        yield return new WaitForSeconds(0.1f);
        foreach (Transform obj in helpRoot.transform)
        {
            UnityEngine.Object.Destroy(obj.gameObject);
        }
        Singleton<InputController>.Instance.DisableInput();
        while (!InputController.canInput)
        {
            yield return null;
        }
        Singleton<InputController>.Instance.DisableInput();
        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
        blackBg.transform.SetParent(helpRoot.transform);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500f, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110f, -378f, -1200f);
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        candyList.Add(GamePlay.instance._BlockList[4][6]._Candy);
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        StartCoroutine("showMatch");
        blockViewlist.Add(GamePlay.instance._BlockList[4][6]);
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120f, -380f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        // This step uses a text ID that differs in pattern from the other steps' IDs; it is kept
        // as the code gives it.
        helpText.setTextWithID("txt_help_match10_2");
        BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -300f);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0f, -200f);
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
        Invoke("GenerateSkipBtn", 0.1f);
        yield return new WaitForSeconds(0.3f);
        Singleton<InputController>.Instance.EnableInput();
    }

    /// <summary>
    /// Unlike the earlier finish methods, this one also disables input before starting Start4.
    /// </summary>
    public void finish3Start4()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        Singleton<InputController>.Instance.DisableInput();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start4");
    }

    /// <summary>
    /// Step 4 differs from Steps 2 and 3: it sets GamePlay's helpMatch5Stage to 6 after the first
    /// wait, and skips the canInput polling loop.
    /// </summary>
    private IEnumerator Start4()
    {
        Singleton<InputController>.Instance.DisableInput();
        if (helpRoot.transform != null)
        {
            if (helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
            {
                UnityEngine.Object.Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
            }
        }
        yield return new WaitForSeconds(0.1f);
        // Assigned before the rebuild; finishThisHelp resets this same field to 0.
        GamePlay.instance.helpMatch5Stage = 6;
        foreach (Transform obj in helpRoot.transform)
        {
            UnityEngine.Object.Destroy(obj.gameObject);
        }
        Singleton<InputController>.Instance.DisableInput();
        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
        blackBg.transform.SetParent(helpRoot.transform);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500f, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110f, -378f, -1200f);
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        candyList.Add(GamePlay.instance._BlockList[4][6]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][5]._Candy);
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        StartCoroutine("showMatch");
        blockViewlist.Add(GamePlay.instance._BlockList[4][6]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][5]);
        // Here HelpMatchCandyCount is filled before BlackBgBlock is called, the reverse of the
        // earlier steps.
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1);
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120f, -380f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        helpText.setTextWithID("txt_help_match5_3");
        BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -300f);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0f, -200f);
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
        Invoke("GenerateSkipBtn", 0.1f);
        yield return new WaitForSeconds(0.3f);
        Singleton<InputController>.Instance.EnableInput();
    }

    /// <summary>
    /// Last step: instead of building another step, it schedules finishThisHelp after 0.5 s.
    /// </summary>
    public void finish4Start5()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        Invoke("finishThisHelp", 0.5f);
    }

    /// <summary>
    /// Subscribes to both touch-up and mouse-button-up events; OnDisable removes the same handlers,
    /// so a destroyed or disabled component receives no more events.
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

    /// <summary>
    /// Handles a released touch or click by casting from the board camera into the 2D physics
    /// scene.
    /// </summary>
    private void OnTouchUpEvent(Vector2 pos)
    {
        Ray ray = boardCam.ScreenPointToRay(pos);
        // The mask 256 is 1 << 8, so only colliders on layer 8 are hit, within a distance of 10
        // units.
        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 10f, 256);
        if (hit.collider != null)
        {
            // Both branches also require InputController.canInput, so taps are ignored while a
            // step is being rebuilt.
            if (hit.transform.name.Equals("btnPurple(Clone)") && InputController.canInput)
            {
                // Disables input for a 0.5 s delay and then calls EnableInput straight away; the
                // result depends on how InputController combines the two calls.
                Singleton<InputController>.Instance.DisableInputForDelay(0.5f);
                Singleton<InputController>.Instance.EnableInput();
                if (AudioManager.isSoundEnabled)
                {
                    Singleton<GameUIController>.Instance.transform.audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
                }
                // The purple button only plays feedback here, sound and particle; step changes
                // come through the public finish methods.
                hit.transform.Find("particle").gameObject.SetActive(true);
            }
            if (hit.transform.name.Equals("SkipBtn") && InputController.canInput)
            {
                if (AudioManager.isSoundEnabled)
                {
                    Singleton<GameUIController>.Instance.transform.audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
                }
                // Mirrors finish4Start5: clears the highlighted cells, removes the dimming, and
                // finishes after 0.5 s so the particle can play.
                GamePlayUI.instance.HelpMatchCandyCount.Clear();
                BlackBgHelp.instance.BlackBgBlockDisable();
                hit.transform.Find("particle").gameObject.SetActive(true);
                Invoke("finishThisHelp", 0.5f);
            }
        }
    }

    /// <summary>
    /// Tears the tutorial down: stops the highlight loop, resets helpMatch5Stage to 0, clears the
    /// help and pause flags, resumes the game and restarts hints if a MatchIndicator exists.
    /// </summary>
    public void finishThisHelp()
    {
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        GamePlay.instance.helpMatch5Stage = 0;
        GamePlayUI.instance.isHelpOnScreen = false;
        GamePlayUI.instance.isGamePaused = false;
        GamePlayUI.instance.ResumeGame();
        if (MatchIndicator.instance != null)
        {
            MatchIndicator.instance.StartHint();
        }
        // Destroying helpRoot also destroys the dialog, skip button and overlay under it.
        UnityEngine.Object.Destroy(helpRoot);
        // Destroying this component stops its remaining coroutines and triggers OnDisable, which
        // unsubscribes the gesture handlers.
        UnityEngine.Object.Destroy(base.transform.GetComponent<HelpMatch5>());
    }

    /// <summary>
    /// Waits 3 s, plays the highlight on each surviving candy, then hands off to showMatchStop. The
    /// two coroutines form one cycle: for example, a step starting at t = 0 highlights at 3 s,
    /// stops at 6 s, and highlights again at 9 s.
    /// </summary>
    private IEnumerator showMatch()
    {
        yield return new WaitForSeconds(3f);
        if (candyList.Count > 0)
        {
            foreach (GameObject candy in candyList)
            {
                // Destroyed candies compare equal to null in Unity, so cleared cells are skipped
                // instead of throwing.
                if (candy != null)
                {
                    candy.GetComponent<Animation>().Play("CandyHightLight");
                }
            }
            // Started by name so the StopCoroutine("showMatchStop") calls in the step methods and
            // finishThisHelp can reach it.
            StartCoroutine("showMatchStop");
        }
    }

    /// <summary>
    /// The second half of the cycle: after 3 s it stops every candy's animation and restarts
    /// showMatch, as long as candyList still has entries.
    /// </summary>
    private IEnumerator showMatchStop()
    {
        yield return new WaitForSeconds(3f);
        // When candyList is empty the cycle is not restarted, so the loop ends on its own.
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
