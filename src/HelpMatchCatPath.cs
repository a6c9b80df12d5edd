/*
 * Runs a three-step tutorial overlay on the game board that dims the board, leaves chosen cells
 * visible, and walks the player through matches along a path. Start builds a root UI node under
 * the gameplay canvas and fills it with a dark mask, a localized dialog, a hand animation and a
 * skip button, then enables input. The public finish methods clear the current step's children and
 * build the next set of cells, or end the tutorial through finishThisHelp, which resumes the game
 * and destroys both the root and this component. candyList is shared with showMatch and
 * showMatchStop, which start each other to pulse the current step's candies. Tap and mouse-up
 * events are handled only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LannoLin.Controllers;
using System.Collections.Generic;
using LannoLin;

public class HelpMatchCatPath : MonoBehaviour
{
    private Transform block, candy;
    private GameObject maskBg;
    /// <summary>
    /// Every overlay object for the current step is parented here, so Start2 and Start3 can wipe a
    /// step by destroying its children, and finishThisHelp removes everything by destroying this
    /// node.
    /// </summary>
    private GameObject helpRoot;//创建的step节点

    private Transform block1, block2;
    /// <summary>
    /// Cached in Start from GameProcess; OnTouchUpEvent turns screen positions into rays through
    /// this camera.
    /// </summary>
    private Camera boardCam;
    /// <summary>
    /// Candies pulsed by showMatch and showMatchStop; each step clears and refills it before
    /// restarting those coroutines, and null entries are skipped when they run.
    /// </summary>
    private List<GameObject> candyList = new List<GameObject>();

    // Use this for initialization
    IEnumerator Start()
    {
        // Because Start returns IEnumerator, Unity runs it as a coroutine, so the waits near its
        // end delay the hand animation and input without blocking the frame.
        boardCam = GameProcess.instance.boardCam;

        //Window步骤节点
        helpRoot = new GameObject("HelpMatchCatPath");
        // RectTransform is added before parenting so the node lays out as UI; z of -500 pulls it
        // toward the camera.
        helpRoot.AddComponent<RectTransform>();
        helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
        helpRoot.transform.localPosition = new Vector3(0, 0, -500);
        helpRoot.transform.localScale = Vector3.one;
        helpRoot.AddComponent<PowerHide>();
        // A nested Canvas with overrideSorting and sortingOrder 2 draws the overlay above parts of
        // the parent canvas that use lower sorting orders.
        helpRoot.AddComponent<Canvas>();
        helpRoot.GetComponent<Canvas>().overrideSorting = true;
        helpRoot.GetComponent<Canvas>().sortingOrder = 2;


        //全局黑色背景
        GameObject blackBg = (GameObject)Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
        blackBg.transform.SetParent(helpRoot.transform);
        // Keeps the prefab's anchored x and y but forces z to 0 relative to the root.
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);
        // The prefab's own BlackBg child is hidden; the dimming for this step comes from
        // BlackBgBlock instead.
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);

        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500f, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110f, -378f, -1200f);

        // Step 1 cells are _BlockList[1][1], [2][1] and [3][1]; their candies go to candyList and
        // the cells to blockViewlist.
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        candyList.Add(GamePlay.instance._BlockList[1][1]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][1]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][1]._Candy);
        // Started by string name so later StopCoroutine("showMatch") calls can find and stop it;
        // the first pulse comes 3 seconds after this.
        StartCoroutine("showMatch");
        blockViewlist.Add(GamePlay.instance._BlockList[1][1]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][1]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][1]);

        BlackBgHelp.instance.BlackBgBlock(blockViewlist);

        // HelpMatchCandyCount is given the same cells as the mask; every finish method and the
        // skip tap clear it again.
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

        // Moves the cat to z -2 for the tutorial; finishThisHelp puts it back at -1.
        GamePlayUI.instance.CatCharacter.transform.localPosition = new Vector3(GamePlayUI.instance.CatCharacter.transform.localPosition.x, GamePlayUI.instance.CatCharacter.transform.localPosition.y, -2f);
        // The neighbouring cells with second index 2 are also passed to ViewCandyBlock.
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][2]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[2][2]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][2]);

        //显示对话框
        GameObject helpDialog = (GameObject)Instantiate(GamePlayUI.instance.PrefabHelpBox1);
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        // HelpText is found by child name; LocaleText_uGUI is added before setTextWithID assigns
        // the localization key.
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        helpText.setTextWithID("txt_help_matchcatPath_3");

        //橙色猫猫框文本定位
        BlackBgHelp.instance.PortraitPosition = new Vector2(0f, -300f);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0f, -200f);
        // Only LandscapeLeft and Portrait move the dialog; any other orientation keeps the
        // localPosition set above.
        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        }
        else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
        }
        // Timing from here: hand animation at 0.2 s, skip button at 0.3 s via Invoke, input
        // enabled at 0.5 s.
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(BlackBgHelp.instance.HandAnim(blockViewlist));
        Invoke("GenerateSkipBtn", 0.1f);
        yield return new WaitForSeconds(0.3f);
        InputController.Instance.EnableInput();

    }
    //生成btnSkip
    void GenerateSkipBtn()
    {
        // Named "SkipBtn" because OnTouchUpEvent recognises the skip tap by this exact name; each
        // step creates a new one since the previous one is destroyed with helpRoot's children.
        GameObject skipBtn = (GameObject)Instantiate(GamePlayUI.instance.PrefabbtnSkip);
        skipBtn.name = "SkipBtn";
        skipBtn.transform.SetParent(helpRoot.transform);
        skipBtn.transform.localScale = new Vector3(1f, 1f, 1f);
        // The positions are stored on the btnSkip singleton before one of them is applied for the
        // current orientation.
        btnSkip.instance.PortraitSkipBtnPosition = new Vector3(0f, -470f, -210f);
        btnSkip.instance.LandScapeSkipBtnPosition = new Vector3(0f, -360f, -210f);

        if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            skipBtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.LandScapeSkipBtnPosition;
        }
        else if (Singleton<OrientationDetector>.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            skipBtn.transform.GetComponent<RectTransform>().anchoredPosition3D = btnSkip.instance.PortraitSkipBtnPosition;
        }
        // The btnTxt child gets a LocaleText_uGUI component and the key txt_skip.
        GameObject btnSkip_btnTxt1 = skipBtn.transform.Find("btnTxt").gameObject;
        Text btnSkip_btnTxt1Text = btnSkip_btnTxt1.GetComponent<Text>();
        btnSkip_btnTxt1.GetComponent<Text>().gameObject.AddComponent<LocaleText_uGUI>();
        btnSkip_btnTxt1Text.setTextWithID("txt_skip");
    }

    /// <summary>
    /// Ends step 1: clears the cell list and the mask at once, then starts Start2 by name.
    /// </summary>
    public void finish1Start2()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start2");
    }

    IEnumerator Start2()
    {
        // Input is switched off first so taps are ignored while the old step is torn down.
        InputController.Instance.DisableInput();

        //删除步骤2相关内容
        if (helpRoot.transform != null && helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
        {
            // The mask clone is found by its instance name and removed before the remaining
            // children.
            Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
        }
        // Destroy takes effect at the end of the frame, so the loop can enumerate helpRoot's
        // children while queuing each for destruction.
        yield return new WaitForSeconds(.1f);
        foreach (Transform go in helpRoot.transform)
        {
            Destroy(go.gameObject);
        }


        // Disables input, yields one frame at a time until InputController.canInput reads true,
        // then disables it again before building step 2.
        InputController.Instance.DisableInput();
        while (InputController.canInput == false)
        {
            yield return null;
        }
        InputController.Instance.DisableInput();
        //生成新的
        GameObject blackBg = (GameObject)Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
        blackBg.transform.SetParent(helpRoot.transform);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);

        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500f, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110f, -378f, -1200f);

        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        // Step 2 cells are _BlockList[2][3], [2][4] and [2][5].
        candyList.Add(GamePlay.instance._BlockList[2][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][5]._Candy);
        // Both pulse coroutines are stopped by name before restarting, so only one alternating
        // chain runs and the new candies first light up 3 seconds later.
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        StartCoroutine("showMatch");
        blockViewlist.Add(GamePlay.instance._BlockList[2][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][5]);

        BlackBgHelp.instance.BlackBgBlock(blockViewlist);

        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

        // Cells [1][2] and [3][3] to [3][5] are passed to ViewCandyBlock alongside the step's
        // cells.
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][2]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][3]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][4]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][5]);

        //显示对话框
        GameObject helpDialog = (GameObject)Instantiate(GamePlayUI.instance.PrefabHelpBox1);
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        // Step 2 uses the key txt_help_matchcatPath_4, and Start3 uses the same key.
        helpText.setTextWithID("txt_help_matchcatPath_4");

        //橙色猫猫框文本定位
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
        InputController.Instance.EnableInput();
    }

    /// <summary>
    /// Ends step 2 the same way finish1Start2 ends step 1, then starts Start3.
    /// </summary>
    public void finish2Start3()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start3");
    }

    IEnumerator Start3()
    {
        InputController.Instance.DisableInput();

        //删除步骤3相关内容
        if (helpRoot.transform != null && helpRoot.transform.Find("BlackBgHelp(Clone)") != null)
        {
            Destroy(helpRoot.transform.Find("BlackBgHelp(Clone)").gameObject);
        }
        yield return new WaitForSeconds(.1f);
        foreach (Transform go in helpRoot.transform)
        {
            Destroy(go.gameObject);
        }

        InputController.Instance.DisableInput();
        while (InputController.canInput == false)
        {
            yield return null;
        }
        InputController.Instance.DisableInput();
        //生成新的
        GameObject blackBg = (GameObject)Instantiate(GamePlayUI.instance.PrefabBlackBgHelp);
        blackBg.transform.SetParent(helpRoot.transform);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(false);
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0);

        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345f, -500f, -600f);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110f, -378f, -1200f);

        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        // Step 3 has five cells, [2][2], [3][2], [4][3], [4][4] and [5][4], so candyList now
        // pulses five candies.
        candyList.Add(GamePlay.instance._BlockList[2][2]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][2]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[5][4]._Candy);
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");
        StartCoroutine("showMatch");
        blockViewlist.Add(GamePlay.instance._BlockList[2][2]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][2]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[5][4]);

        BlackBgHelp.instance.BlackBgBlock(blockViewlist);

        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);

        // Cells [1][2], [3][3], [3][4], [4][5] and [5][5] are passed to ViewCandyBlock.
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[1][2]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][3]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[3][4]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[4][5]);
        BlackBgHelp.instance.ViewCandyBlock(GamePlay.instance._BlockList[5][5]);

        //显示对话框
        GameObject helpDialog = (GameObject)Instantiate(GamePlayUI.instance.PrefabHelpBox1);
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380f, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        helpText.setTextWithID("txt_help_matchcatPath_4");

        //橙色猫猫框文本定位
        BlackBgHelp.instance.PortraitPosition = new Vector2(0f, 220f);
        BlackBgHelp.instance.LandScapePosition = new Vector2(150f, 200f);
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
        InputController.Instance.EnableInput();
    }

    /// <summary>
    /// Ends step 3 with no further step; the tutorial closes through finishThisHelp after 0.5
    /// seconds.
    /// </summary>
    public void finish3Start4()
    {
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        Invoke("finishThisHelp", 0.5f);
    }

    void OnEnable()
    {
        // Touch-up and mouse-button-1-up events both go to OnTouchUpEvent.
        IT_Gesture.onTouchUpE += new IT_Gesture.TouchUpHandler(OnTouchUpEvent);
        IT_Gesture.onMouse1UpE += new IT_Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }

    void OnDisable()
    {
        // Removing newly built delegates works because delegate equality compares target and
        // method; OnDisable also runs when finishThisHelp destroys the component.
        IT_Gesture.onTouchUpE -= new IT_Gesture.TouchUpHandler(OnTouchUpEvent);
        IT_Gesture.onMouse1UpE -= new IT_Gesture.Mouse1UpHandler(OnTouchUpEvent);
    }

    void OnTouchUpEvent(Vector2 pos)
    {
        // Casts a 2D ray from the tap's point on boardCam along the view direction, up to 10
        // units, against layer 8 only.
        Ray ray = boardCam.ScreenPointToRay(pos);
        RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 10f, 1 << 8);       //8是最上层的UI层,只检测到它的类型有按钮组件

        if (hit2D.collider != null)         //当有碰撞组件，哪怕是Handgo,手指
        {
            // A tap on btnPurple(Clone) plays the tap sound and shows its particle child but does
            // not change the step here.
            if (hit2D.transform.name.Equals("btnPurple(Clone)") && InputController.canInput)
            {
                InputController.Instance.DisableInputForDelay(0.5f);
                InputController.Instance.EnableInput();
                if (AudioManager.isSoundEnabled)
                {
                    Singleton<GameUIController>.Instance.transform.audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
                }
                hit2D.transform.Find("particle").gameObject.SetActive(true);
            }

            // Skip is honoured only while canInput is true, so taps during a step transition are
            // ignored; it closes the tutorial from any step with the same teardown as
            // finish3Start4.
            if (hit2D.transform.name.Equals("SkipBtn") && InputController.canInput)
            {
                if (AudioManager.isSoundEnabled)
                {
                    Singleton<GameUIController>.Instance.transform.audioSource().PlayOneShot(Singleton<GameUIController>.Instance.ButtonTapSound2);
                }
                hit2D.transform.Find("particle").gameObject.SetActive(true);
                GamePlayUI.instance.HelpMatchCandyCount.Clear();
                BlackBgHelp.instance.BlackBgBlockDisable();
                Invoke("finishThisHelp", 0.5f);
            }
        }
    }

    /// <summary>
    /// Stops the pulse chain, puts the cat back at z -1, resets helpMatchCatPathStage to 0, clears
    /// the help and pause flags and resumes the game.
    /// </summary>
    public void finishThisHelp()
    {
        StopCoroutine("showMatch");
        StopCoroutine("showMatchStop");

        GamePlayUI.instance.CatCharacter.transform.localPosition = new Vector3(GamePlayUI.instance.CatCharacter.transform.localPosition.x, GamePlayUI.instance.CatCharacter.transform.localPosition.y, -1f);

        GamePlay.instance.helpMatchCatPathStage = 0;
        GamePlayUI.instance.HelpMatchCandyCount.Clear();

        GamePlayUI.instance.isHelpOnScreen = false;

        GamePlayUI.instance.isGamePaused = false;
        GamePlayUI.instance.ResumeGame();
        // The hint starts only if a MatchIndicator instance exists.
        if (MatchIndicator.instance != null)            //引导完指示提示才开始
        {
            MatchIndicator.instance.StartHint();
        }
        // Destroying this component also stops the coroutines it started and triggers OnDisable,
        // which unsubscribes the gesture handlers.
        Destroy(helpRoot);
        Destroy(transform.GetComponent<HelpMatchCatPath>());

    }

    /// <summary>
    /// Waits 3 s, plays CandyHightLight on each non-null candy, then starts showMatchStop, which
    /// starts this again, giving 3 s on and 3 s off. If candyList is empty when the wait ends, the
    /// chain stops.
    /// </summary>
    IEnumerator showMatch()
    {
        yield return new WaitForSeconds(3f);
        if (candyList.Count > 0)
        {
            foreach (GameObject candy in candyList)
            {
                if (candy != null)
                {
                    candy.GetComponent<Animation>().Play("CandyHightLight");
                }
            }
            StartCoroutine("showMatchStop");
        }

    }

    /// <summary>
    /// Waits 3 s, stops every non-null candy's Animation, then restarts showMatch while candyList
    /// still has entries.
    /// </summary>
    IEnumerator showMatchStop()
    {
        yield return new WaitForSeconds(3f);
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
