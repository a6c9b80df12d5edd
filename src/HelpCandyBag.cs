/*
 * Runs a three-step candy-match tutorial over the game board: once the gameplay screen is on top,
 * Start builds an overlay canvas with a dark backdrop, and each step highlights a fixed group of
 * three board cells with a localized dialog and a hand animation. finish0Start1 runs the first
 * step, and calling finish1Start2, finish2Start3 and finish3End in that order clears the current
 * step and starts the next one or the teardown. candyList is shared with the showMatch loop, which
 * keeps firing a highlight trigger on whatever candies the current step has listed. Teardown
 * resets the gameplay flags and removes the overlay and this component.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HelpCandyBag : MonoBehaviour
{
    Transform block;
    Transform candy;

    GameObject maskBg;

    GameObject helpRoot;

    Transform block1, block2;

    Camera boardCam;
    bool SkipBtnTap;

    /// <summary>
    /// Candies that showMatch animates; each step clears and refills it rather than restarting the
    /// loop, so between steps it is briefly empty.
    /// </summary>
    List<GameObject> candyList = new List<GameObject>();

    /// <summary>
    /// Runs as a coroutine so it can wait frame by frame until the screen stack's top screen is
    /// named "GamePlay" before touching the gameplay UI.
    /// </summary>
    IEnumerator Start()
    {
        // Set to true while the tutorial runs and back to false in finishThisHelp.
        GamePlayUI.instance.isHelpCompleted = true;
        while (LannoLin.Controllers.StackManager.Instance.PeekScreen().name != "GamePlay")
        {
            yield return null;
        }
        
        boardCam = GameProcess.instance.boardCam;
        helpRoot = new GameObject("HelpCandyBag");
        helpRoot.AddComponent<RectTransform>();
        helpRoot.transform.SetParent(GamePlayUI.instance.GamePlayUICanvas.transform);
        helpRoot.transform.localPosition = new Vector3(0, 0, -500);
        helpRoot.transform.localScale = Vector3.one;
        helpRoot.AddComponent<PowerHide>();
        // The root gets its own Canvas with overrideSorting, so its sortingOrder of 2 applies to
        // it instead of the parent canvas's order.
        helpRoot.AddComponent<Canvas>();
        helpRoot.GetComponent<Canvas>().overrideSorting = true;
        helpRoot.GetComponent<Canvas>().sortingOrder = 2;

        // Later steps find this child by the name "BlackBgHelp(Clone)", the name Unity gives an
        // instance of a prefab named BlackBgHelp, so renaming the prefab stops the backdrop from
        // being hidden, shown or spared from deletion.
        GameObject blackBg = Instantiate(GamePlayUI.instance.PrefabBlackBgHelp) as GameObject;
        blackBg.transform.SetParent(helpRoot.transform);
        // Keeps the prefab's anchored x and y and only zeroes the z.
        blackBg.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(blackBg.GetComponent<RectTransform>().anchoredPosition.x, blackBg.GetComponent<RectTransform>().anchoredPosition.y, 0f);
        blackBg.transform.Find("BlackBg").gameObject.SetActive(true);
        blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = true;
        blackBg.transform.Find("BlackBg").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        blackBg.transform.localPosition = new Vector3(blackBg.transform.localPosition.x, blackBg.transform.localPosition.y, -6);

        BlackBgHelp.instance.introPortraitPosition = new Vector3(-345, -500, -600);
        BlackBgHelp.instance.introLandScapePosition = new Vector3(-110, -378, -1200);

        // Started by string name like every coroutine here; only the string form can be matched
        // later by StopCoroutine with the same name.
        StartCoroutine("finish0Start1");
    }

    IEnumerator finish0Start1()
    {
        // Removes a launch help box if one sits under the root; otherwise nothing happens.
        if (helpRoot.transform.Find("HelpBox_launch") != null)
        {
            Destroy(helpRoot.transform.Find("HelpBox_launch").gameObject);
        }
        BlackBgHelp.instance.BlackBgBlockDisable();
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        // Step one uses cells [1][3], [2][3] and [3][3]: the first index runs 1 to 3 while the
        // second stays 3.
        candyList.Add(GamePlay.instance._BlockList[1][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[2][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[3][3]._Candy);
        // Started once here and stopped by name in finishThisHelp; later steps only swap the
        // contents of candyList.
        StartCoroutine("showMatch");
        blockViewlist.Add(GamePlay.instance._BlockList[1][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[2][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[3][3]);
        // The same three cells go to the backdrop cutout and to HelpMatchCandyCount, so both
        // always describe the cells of the current step.
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
        helpDialog.transform.SetParent(helpRoot.transform);
        // This local position remains only when the orientation is neither LandscapeLeft nor
        // Portrait; those two cases overwrite it below with the anchored positions set on
        // BlackBgHelp.
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        helpText.setTextWithID("txt_help_cake_1");

        // These positions are stored on BlackBgHelp before being read back below; later steps
        // replace the dialog positions but leave the tag positions at these values.
        BlackBgHelp.instance.PortraitPosition = new Vector2(0, -290);
        BlackBgHelp.instance.LandScapePosition = new Vector2(40, -230);
        BlackBgHelp.instance.PortraitTagPosition = new Vector2(36, -10);
        BlackBgHelp.instance.LandScapeTagPosition = new Vector2(36, -10);

        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        }
        else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
        }
        // Delays scale with TimeDecreaseFactor: with a factor of 1 the hand animation starts after
        // 0.2 s and input returns 0.3 s later, 0.5 s in all.
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.2f);
        BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.3f);
        LannoLin.Controllers.InputController.Instance.EnableInput();
    }

    /// <summary>
    /// Clears the step-one candies, match cells and backdrop cutout before Start2 rebuilds them;
    /// showMatch meanwhile finds an empty list and triggers nothing.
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
        // Input stays off from here until the end of Start2, so taps cannot land while the step is
        // rebuilt.
        LannoLin.Controllers.InputController.Instance.DisableInput();
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.1f);
        // Destroy only takes effect after the current frame, so removing children inside this loop
        // does not disturb the iteration; the backdrop is kept but its sprite is hidden.
        foreach (Transform item in helpRoot.transform)
        {
            if (item.name != "BlackBgHelp(Clone)")
            {
                Destroy(item.gameObject);
            }
            else
            {
                item.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = false;
            }
        }
        LannoLin.Controllers.InputController.Instance.DisableInput();
        // Waits until canInput reads true, then disables input again at once, so the step
        // continues only after input has been re-enabled while the player stays locked out.
        while (!LannoLin.Controllers.InputController.canInput)
        {
            yield return null;
        }
        LannoLin.Controllers.InputController.Instance.DisableInput();
        // Holds the step while the game is paused.
        while (GamePlayUI.instance.isGamePaused)
        {
            yield return null;
        }
        // The multiplier 0 makes this a zero-second wait.
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0);
        LannoLin.Controllers.InputController.Instance.DisableInput();
        foreach (Transform item in helpRoot.transform)
        {
            // Shows the backdrop sprite again now that the next step is being built.
            if (item.name == "BlackBgHelp(Clone)")
            {
                item.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        // Step two uses cells [4][1], [4][2] and [4][3]: the first index stays 4 while the second
        // runs 1 to 3.
        candyList.Add(GamePlay.instance._BlockList[4][1]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][2]._Candy);
        candyList.Add(GamePlay.instance._BlockList[4][3]._Candy);
        blockViewlist.Add(GamePlay.instance._BlockList[4][1]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][2]);
        blockViewlist.Add(GamePlay.instance._BlockList[4][3]);
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        helpText.setTextWithID("txt_help_cake_2");

        // Only the dialog positions change here; the tag positions keep the values from step one.
        BlackBgHelp.instance.PortraitPosition = new Vector2(0, 120);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0, 180);

        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        }
        else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
        }
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.2f);
        BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.3f);
        LannoLin.Controllers.InputController.Instance.EnableInput();
    }

    public void finish2Start3()
    {
        candyList.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("Start3");
    }

    /// <summary>
    /// Same sequence as Start2, with a different cell group and text key.
    /// </summary>
    IEnumerator Start3()
    {
        LannoLin.Controllers.InputController.Instance.DisableInput();
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.1f);
        foreach (Transform item in helpRoot.transform)
        {
            if (item.name != "BlackBgHelp(Clone)")
            {
                Destroy(item.gameObject);
            }
            else
            {
                item.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = false;
            }
        }
        LannoLin.Controllers.InputController.Instance.DisableInput();
        while (!LannoLin.Controllers.InputController.canInput)
        {
            yield return null;
        }
        LannoLin.Controllers.InputController.Instance.DisableInput();
        while (GamePlayUI.instance.isGamePaused)
        {
            yield return null;
        }
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0);
        LannoLin.Controllers.InputController.Instance.DisableInput();
        foreach (Transform item in helpRoot.transform)
        {
            if (item.name == "BlackBgHelp(Clone)")
            {
                item.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        List<BlockManager> blockViewlist = new List<BlockManager>();
        candyList.Clear();
        // Step three uses cells [5][3], [6][4] and [7][5], with both indices rising by one at each
        // cell.
        candyList.Add(GamePlay.instance._BlockList[5][3]._Candy);
        candyList.Add(GamePlay.instance._BlockList[6][4]._Candy);
        candyList.Add(GamePlay.instance._BlockList[7][5]._Candy);
        blockViewlist.Add(GamePlay.instance._BlockList[5][3]);
        blockViewlist.Add(GamePlay.instance._BlockList[6][4]);
        blockViewlist.Add(GamePlay.instance._BlockList[7][5]);
        BlackBgHelp.instance.BlackBgBlock(blockViewlist);
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.AddRange(blockViewlist);
        GameObject helpDialog = Instantiate(GamePlayUI.instance.PrefabHelpBox1) as GameObject;
        helpDialog.transform.SetParent(helpRoot.transform);
        helpDialog.transform.localPosition = new Vector3(-120, -380, -7.6f);
        helpDialog.transform.localScale = Vector3.one;
        Text helpText = helpDialog.transform.Find("HelpText").GetComponent<Text>();
        helpText.gameObject.AddComponent<LocaleText_uGUI>();
        helpText.setTextWithID("txt_help_cake_3");

        BlackBgHelp.instance.PortraitPosition = new Vector2(0, 120);
        BlackBgHelp.instance.LandScapePosition = new Vector2(0, 180);

        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.LandScapePosition;
        }
        else if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.Portrait)
        {
            helpDialog.transform.GetComponent<RectTransform>().anchoredPosition = BlackBgHelp.instance.PortraitPosition;
        }
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.2f);
        BlackBgHelp.instance.StartCoroutine("HandAnim", blockViewlist);
        yield return new WaitForSeconds(GamePlay.TimeDecreaseFactor * 0.3f);
        LannoLin.Controllers.InputController.Instance.EnableInput();
    }

    /// <summary>
    /// Last public step; clears the shared state as the others do, then runs the teardown instead
    /// of another step.
    /// </summary>
    public void finish3End()
    {
        candyList.Clear();
        GamePlayUI.instance.HelpMatchCandyCount.Clear();
        BlackBgHelp.instance.BlackBgBlockDisable();
        StartCoroutine("finishThisHelp");
    }

    IEnumerator finishThisHelp()
    {
        // Stops the self-restarting highlight loop by name before the overlay goes away.
        StopCoroutine("showMatch");
        foreach (Transform item in helpRoot.transform)
        {
            if (item.name != "BlackBgHelp(Clone)")
            {
                Destroy(item.gameObject);
            }
            else
            {
                item.Find("BlackBg").GetComponent<SpriteRenderer>().enabled = false;
            }
        }
        // Teardown waits until canInput reads true before resetting the flags.
        while (!LannoLin.Controllers.InputController.canInput)
        {
            yield return null;
        }
        GamePlayUI.instance.isHelpCompleted = false;
        GamePlayUI.instance.disablehelpOnScreen();
        GamePlayUI.instance.isGamePaused = false;
        // Resets the candy-bag tutorial stage to 0 along with the pause and help flags above.
        GamePlay.instance.helpCandyBagStage = 0;
        Destroy(helpRoot);
        // Removes only this component; its GameObject stays, while helpRoot and all its children
        // are destroyed on the line above.
        Destroy(transform.GetComponent<HelpCandyBag>());
    }

    /// <summary>
    /// Loops by starting itself again by name after each pass, so a highlight fires every 5 s (2 s
    /// + 3 s) in real seconds, unscaled by TimeDecreaseFactor, until StopCoroutine("showMatch")
    /// ends the chain.
    /// </summary>
    IEnumerator showMatch()
    {
        yield return new WaitForSeconds(2f);
        if (candyList.Count > 0)
        {
            foreach (var item in candyList)
            {
                // Skips candies that are destroyed, since Unity's overloaded null check is true
                // for them, and candies with no Animator.
                if (item != null && item.GetComponent<Animator>() != null)
                {
                    item.GetComponent<Animator>().SetTrigger("CandyHightLight");
                }
            }
        }
        yield return new WaitForSeconds(3f);
        StartCoroutine("showMatch");
    }
}
