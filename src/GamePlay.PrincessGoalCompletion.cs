/*
 * Runs the end of level goals for the partial GamePlay class: a check mark animation for a
 * finished goal panel, lookup tables that place an effect at a piece's center, a boss health bar
 * that can end the level, and bird (princess) group collection.
 * checkForPrincessObjectiveCompletion finds empty princess groups, plays a timed bird flight for
 * each one, scores and queues its blocks, then starts the board update and column check
 * coroutines. When the boss bar reaches zero, reduceMoleHealth locks input and runs the boss
 * defeat sequence; bossShakePositionFlag stays set until the final shake's callback clears it.
 * Most steps are coroutines timed with WaitForSeconds and tweens, so the order of the yields sets
 * what the player sees.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LannoLin.Controllers;
using System;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Marks a goal panel as done. mark is the check image inside the panel, and its parent is the
    /// panel holding the Animator and Image. The 0.3 s and 0.2 s waits let the sound start, then
    /// the "ObjComplete" trigger play, before the mark appears and the panel dims.
    /// </summary>
    IEnumerator rightMarkAnim(GameObject mark)
    {
        if (mark.transform.parent != null)
        {
            // The counter text is looked up on the mark's grandparent, so mark must sit two levels
            // below the object that holds "txt-Count".
            Transform trasnform = mark.transform.parent.parent.Find("txt-Count");
            trasnform.gameObject.SetActive(false);
        }

        StartCoroutine(PlayClip(GamePlaySounds.instance.checkedd, 0f));

        yield return new WaitForSeconds(.3f);

        if (mark.transform.parent != null)
            mark.transform.parent.GetComponent<Animator>().SetTrigger("ObjComplete");

        yield return new WaitForSeconds(.2f);

        mark.SetActive(true);

        // Dimming uses the same alpha for the panel and, in Gumball levels, for the coin sprite,
        // so the two fade together.
        if (mark.transform.parent.GetComponent<Image>() != null)
        {
            mark.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 0.51f); // 130 / 255)
            if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Gumball)
            {
                if (mark.transform.parent.Find("coin_objective/Coin_rotation_sprite") != null)
                    mark.transform.parent.Find("coin_objective/Coin_rotation_sprite").GetComponent<Image>().color = new Color(1, 1, 1, 0.51f); // 130 / 255
            }
        }
        // Character reactions are optional: each controller is used only when its singleton
        // instance exists in the scene.
        if (FairyAnimationController.instance != null)
        {
            FairyAnimationController.instance.ShouldPlayFairyRoundAnim = true;
            FairyAnimationController.instance.FairyHappyJump(false);
        }

        if (RabbitAnimationController.instance != null)
        {
            RabbitAnimationController.instance.RabbitLevelComplete();
        }
    }

    /// <summary>
    /// Depth first: this object's layer is set before its children, and iterating a Transform
    /// visits only direct children, so the recursion reaches every descendant.
    /// </summary>
    void SetLayerRecursively(GameObject gameObject, int layer)
    {
        gameObject.layer = layer;
        foreach (Transform child in gameObject.transform)
        {
            SetLayerRecursively(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Finds where the bird effect should start for one princess group. The integer in the tag of
    /// the first block's "princess" child picks which block of the list to use and an offset of
    /// 0.395 on x and/or y. For example, id 10 returns block 3's position plus (0.395, 0.395). z is
    /// always -7.5. An id outside 1 to 22 returns Vector3.zero, and a tag that is not a number
    /// makes int.Parse throw.
    /// </summary>
    Vector3 birdCenter(List<BlockManager> blocklist)
    {
        int id = int.Parse(blocklist[0]._Block.Find("princess").tag);
        Vector3 point = Vector3.zero;
        // Each branch reads a fixed index, so the list must be long enough for that id; id 14, for
        // example, reads blocklist[7] and needs at least eight blocks.
        if (id == 1)
            point = new Vector3(blocklist[0]._Block.position.x + 0.395f, blocklist[0]._Block.position.y - 0.395f, -7.5f);
        else if (id == 2)
            point = new Vector3(blocklist[2]._Block.position.x, blocklist[2]._Block.position.y, -7.5f);
        else if (id == 3)
            point = new Vector3(blocklist[2]._Block.position.x, blocklist[2]._Block.position.y, -7.5f);
        else if (id == 4)
            point = new Vector3(blocklist[1]._Block.position.x, blocklist[1]._Block.position.y, -7.5f);
        else if (id == 5)
            point = new Vector3(blocklist[1]._Block.position.x, blocklist[1]._Block.position.y, -7.5f);
        else if (id == 6)
            point = new Vector3(blocklist[1]._Block.position.x, blocklist[1]._Block.position.y - 0.395f, -7.5f);
        else if (id == 7)
            point = new Vector3(blocklist[2]._Block.position.x + 0.395f, blocklist[2]._Block.position.y, -7.5f);
        else if (id == 8)
            point = new Vector3(blocklist[1]._Block.position.x + 0.395f, blocklist[1]._Block.position.y - 0.395f, -7.5f);
        else if (id == 9)
            point = new Vector3(blocklist[4]._Block.position.x, blocklist[4]._Block.position.y, -7.5f);
        else if (id == 10)
            point = new Vector3(blocklist[3]._Block.position.x + 0.395f, blocklist[3]._Block.position.y + 0.395f, -7.5f);
        else if (id == 11)
            point = new Vector3(blocklist[0]._Block.position.x + 0.395f, blocklist[0]._Block.position.y - 0.395f, -7.5f);
        else if (id == 12)
            point = new Vector3(blocklist[1]._Block.position.x + 0.395f, blocklist[1]._Block.position.y + 0.395f, -7.5f);
        else if (id == 13)
            point = new Vector3(blocklist[6]._Block.position.x + 0.395f, blocklist[6]._Block.position.y, -7.5f);
        else if (id == 14)
            point = new Vector3(blocklist[7]._Block.position.x, blocklist[7]._Block.position.y - 0.395f, -7.5f);
        else if (id == 15)
            point = new Vector3(blocklist[1]._Block.position.x, blocklist[1]._Block.position.y - 0.395f, -7.5f);
        else if (id == 16)
            point = new Vector3(blocklist[1]._Block.position.x - 0.395f, blocklist[1]._Block.position.y + 0.395f, -7.5f);
        else if (id == 17)
            point = new Vector3(blocklist[0]._Block.position.x + 0.395f, blocklist[0]._Block.position.y - 0.395f, -7.5f);
        else if (id == 18)
            point = new Vector3(blocklist[1]._Block.position.x + 0.395f, blocklist[1]._Block.position.y - 0.395f, -7.5f);
        else if (id == 19)
            point = new Vector3(blocklist[0]._Block.position.x, blocklist[0]._Block.position.y - 0.395f, -7.5f);
        else if (id == 20)
            point = new Vector3(blocklist[4]._Block.position.x, blocklist[4]._Block.position.y, -7.5f);
        else if (id == 21)
            point = new Vector3(blocklist[0]._Block.position.x + 0.395f, blocklist[0]._Block.position.y - 0.395f, -7.5f);
        else if (id == 22)
            point = new Vector3(blocklist[3]._Block.position.x + 0.395f, blocklist[3]._Block.position.y - 0.395f, -7.5f);
        return point;
    }

    /// <summary>
    /// Same lookup as birdCenter, but keyed by the tag of the "bears" child, with ids 1 to 19 and
    /// different offsets per id. For example, id 3 gives block 2's position moved by (-0.1, +0.12).
    /// Unmatched ids return Vector3.zero.
    /// </summary>
    Vector3 bearCenter(List<BlockManager> blocklist)
    {
        int id = int.Parse(blocklist[0]._Block.Find("bears").tag);
        Vector3 point = Vector3.zero;
        if (id == 1)
            point = new Vector3(blocklist[0]._Block.position.x + 0.5f, blocklist[0]._Block.position.y - 0.5f, -7.5f);
        else if (id == 2)
            point = new Vector3(blocklist[0]._Block.position.x + 0.5f, blocklist[0]._Block.position.y - 0.2f, -7.5f);
        else if (id == 3)
            point = new Vector3(blocklist[2]._Block.position.x - 0.1f, blocklist[2]._Block.position.y + 0.12f, -7.5f);
        else if (id == 4)
            point = new Vector3(blocklist[1]._Block.position.x + 0.15f, blocklist[1]._Block.position.y + 0.1f, -7.5f);
        else if (id == 5)
            point = new Vector3(blocklist[1]._Block.position.x, blocklist[1]._Block.position.y, -7.5f);
        else if (id == 6)
            point = new Vector3(blocklist[1]._Block.position.x, blocklist[1]._Block.position.y - 0.5f, -7.5f);
        else if (id == 7)
            point = new Vector3(blocklist[2]._Block.position.x + 0.5f, blocklist[2]._Block.position.y, -7.5f);
        else if (id == 8)
            point = new Vector3(blocklist[1]._Block.position.x + 0.5f, blocklist[1]._Block.position.y - 0.5f, -7.5f);
        else if (id == 9)
            point = new Vector3(blocklist[4]._Block.position.x, blocklist[4]._Block.position.y, -7.5f);
        else if (id == 10)
            point = new Vector3(blocklist[3]._Block.position.x + 0.5f, blocklist[3]._Block.position.y + 0.5f, -7.5f);
        else if (id == 11)
            point = new Vector3(blocklist[0]._Block.position.x + 0.5f, blocklist[0]._Block.position.y - 0.5f, -7.5f);
        else if (id == 12)
            point = new Vector3(blocklist[1]._Block.position.x + 0.5f, blocklist[1]._Block.position.y + 0.5f, -7.5f);
        else if (id == 13)
            point = new Vector3(blocklist[6]._Block.position.x + 0.5f, blocklist[6]._Block.position.y, -7.5f);
        else if (id == 14)
            point = new Vector3(blocklist[7]._Block.position.x, blocklist[7]._Block.position.y - 0.5f, -7.5f);
        else if (id == 15)
            point = new Vector3(blocklist[1]._Block.position.x, blocklist[1]._Block.position.y - 0.5f, -7.5f);
        else if (id == 16)
            point = new Vector3(blocklist[1]._Block.position.x + 0.5f, blocklist[1]._Block.position.y + 0.5f, -7.5f);
        else if (id == 17)
            point = new Vector3(blocklist[0]._Block.position.x + 0.5f, blocklist[0]._Block.position.y - 0.5f, -7.5f);
        else if (id == 18)
            point = new Vector3(blocklist[1]._Block.position.x + 0.5f, blocklist[1]._Block.position.y - 0.5f, -7.5f);
        else if (id == 19)
            point = new Vector3(blocklist[0]._Block.position.x, blocklist[0]._Block.position.y - 0.5f, -7.5f);
        return point;
    }

    /// <summary>
    /// Lowers the boss bar by a percentage after an optional delay. The bar width is converted to a
    /// percent with 142 width units as 100 percent, reduced, then written back. For example, width
    /// 142 is 100; reducing by 12.5 gives 87.5 and width 124.25. At zero or below, the coroutine
    /// runs the whole defeat sequence.
    /// </summary>
    public IEnumerator reduceMoleHealth(float helathCountToReduce, float delay = 0)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        if (healthBar != null)
        {
            if (healthBar.GetComponent<RectTransform>().sizeDelta.x >= 0)
            {
                healthBar.transform.parent.Find("glow-image").gameObject.SetActive(true);
                // Width to percent: a width of 71 reads as 71 * 100 / 142 = 50.
                float currentHealth = healthBar.GetComponent<RectTransform>().sizeDelta.x * 100 / 142;
                currentHealth -= helathCountToReduce;
                // The height is set to 17 on every call, whatever it was before.
                healthBar.GetComponent<RectTransform>().sizeDelta = new Vector2((currentHealth * 142 / 100), 17.0f);

                // The label rounds partial percentages up, so 87.5 shows as 88 and any health
                // above zero never shows as 0. A negative result is clamped to 0 and the bar width
                // is set to 0.
                if (currentHealth > 0 && (currentHealth - (int)currentHealth) > 0)
                {
                    currentHealth = (int)currentHealth + 1;
                }
                else if (currentHealth <= 0)
                {
                    currentHealth = 0;
                    healthBar.GetComponent<RectTransform>().sizeDelta = new Vector2(0, healthBar.GetComponent<RectTransform>().sizeDelta.y);
                }
                healthBar.transform.parent.Find("HealthBarText").gameObject.GetComponent<Text>().text = (int)currentHealth + " %";
                // Defeat path: the bar's parent object is destroyed, the Mole objective is cleared
                // and gameComplete is set. Input, powers and pause are all disabled before the
                // animations start, so the player cannot act during the sequence.
                if (currentHealth <= 0)
                {
                    OrientationDetector.Instance.LockOrientation(true);
                    Destroy(healthBar.transform.parent.gameObject);
                    objectives[(int)ObjectiveType.Mole] = false;
                    gameComplete = true;
                    InputController.Instance.DisableInput();
                    GamePlayUI.instance.isPowerInUse = true;
                    GamePlayUI.instance.HidePowerPanel();
                    GamePlayUI.instance.HidePauseButton();
                    ColorToDisplayForBoss.Clear();
                    // The bonus depends on bossNo: 5000, 6000 or 7000 for bosses 1 to 3. Any other
                    // value adds nothing.
                    if (bossNo == 1)
                    {
                        AddScore(5000, Vector3.zero);
                    }
                    else if (bossNo == 2)
                    {
                        AddScore(6000, Vector3.zero);
                    }
                    else if (bossNo == 3)
                    {
                        AddScore(7000, Vector3.zero);
                    }
                    yield return new WaitForSeconds(0.5f);
                    // Only the first boss controller found gets the call, checked in the order 1,
                    // 2, 3.
                    if (Boss1AnimationController.instance != null)
                    {
                        Boss1AnimationController.instance.Boss1LevelComplete();
                    }
                    else if (Boss2AnimationController.instance != null)
                    {
                        Boss2AnimationController.instance.Boss2LevelComplete();
                    }
                    else if (Boss3AnimationController.instance != null)
                    {
                        Boss3AnimationController.instance.Boss3LevelComplete();
                    }

                    // Stays true until onBossShakePositionFlag runs from the shake's oncomplete
                    // callback below.
                    bossShakePositionFlag = true;

                    yield return new WaitForSeconds(0.71f);

                    // Moves the boss down to local y -1900 over 1 s. The following 1 s wait lets
                    // this move finish before the screen shake starts.
                    iTween.MoveTo(GamePlayUI.instance.BossCharacter, iTween.Hash("isLocal", true, "y", (-1900.0f), "time", 1f, "easetype", iTween.EaseType.easeInCubic));

                    yield return new WaitForSeconds(1);

                    // iTween calls onBossShakePositionFlag by its name through oncomplete on this
                    // object, so renaming that method would leave the flag set.
                    iTween.ShakePosition(GamePlayUI.instance.gameObject, iTween.Hash("x", 0.15f, "y", 0.15f, "speed", 0.3f, "easeType", iTween.EaseType.easeOutCirc, "loopType", iTween.LoopType.none, "oncompletetarget", gameObject, "oncomplete", "onBossShakePositionFlag"));

                    // After the shake starts, the coroutine waits for a full column check before
                    // it ends.
                    yield return StartCoroutine(CheckAllAffectedColumns(true));
                }
                else if (TotalReducedMoleHealth >= 10 && calledDizzines == false)
                {
                    calledDizzines = true;
                    BossDizzinessFlag = 1;
                    if (Boss1AnimationController.instance != null)
                    {
                        Boss1AnimationController.instance.Boss1Dizziness();
                    }
                    else if (Boss2AnimationController.instance != null)
                    {
                        Boss2AnimationController.instance.Boss2Dizziness();
                    }
                    else if (Boss3AnimationController.instance != null)
                    {
                        Boss3AnimationController.instance.Boss3Dizziness();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Target of the boss shake's oncomplete. It ends the bossShakePositionFlag window.
    /// </summary>
    void onBossShakePositionFlag()
    {
        bossShakePositionFlag = false;
    }

    /// <summary>
    /// Runs once for each princess group whose block list has become empty. Groups still holding
    /// blocks are counted for the goal label. A newly emptied group is recorded in
    /// completedPrincess so it is handled only once. It then either disappears at once, when birds
    /// are not the level goal, or plays the bird collection animation. Either way it is scored at
    /// 1000 per block and its blocks are queued as matched.
    /// </summary>
    IEnumerator checkForPrincessObjectiveCompletion()
    {
        int cleared = 0;
        // Because && binds tighter than ||, this runs either when the Princess objective slot
        // exists and is still active, or when princesses are not the level goal at all.
        if (objectives.Length > (int)ObjectiveType.Princess && objectives[(int)ObjectiveType.Princess]
            || !GameProcess.instance.isPrincessObjective)
        {
            int count = 0;
            // ordObj is the goal icon the bird flies to. It stays null when the panel has no
            // "ObjPrincess" child.
            Transform ordObjMain = ObjectiveRootContainer.Find("ObjPrincess");
            Transform ordObj = null;
            if (ordObjMain != null)
            {
                ordObj = ordObjMain.Find("img-objective");
            }
            for (int plno = 0; plno < princessBlocksList.Count; plno++)
            {
                // Emptiness is read from princessBlocksList, while the blocks to remove are copied
                // from princessBlocks at the same index, so both lists must stay index aligned.
                if (princessBlocksList[plno].Count > 0)
                {
                    count++;
                }
                else if (!completedPrincess.Contains(plno))
                {
                    completedPrincess.Add(plno);
                    List<BlockManager> blocklist = new List<BlockManager>();
                    // This takes a copy, so clearing princessBlocks[plno] later leaves blocklist
                    // intact for the score and the matched-block calls that follow the Clear calls.
                    blocklist = new List<BlockManager>(princessBlocks[plno]);
                    // Without a princess goal, the princess children are removed right away with
                    // no animation, and the coroutine does not yield inside this branch.
                    if (!GameProcess.instance.isPrincessObjective)
                    {
                        foreach (BlockManager bm in blocklist)
                        {
                            Transform trans = bm._Block.Find("princess");
                            Destroy(trans.gameObject);
                        }
                        princessBlocks[plno].Clear();
                        // Score example: a group of 4 blocks adds 4000.
                        int temp = 1000 * blocklist.Count;
                        AddScore(temp, new Vector3());
                        addToMatchedBlock(blocklist, false, 0, false);
                        cleared = cleared + 1;
                    }
                    else
                    {
                        // BirdCount increases for each bird collected in this level and selects
                        // the happy voice clip: first, second, then the third clip for every bird
                        // after that.
                        BirdCount++;

                        Vector3 centerPoint = birdCenter(blocklist);
                        // The tag is read before the princess children are destroyed on the next
                        // lines, because both this id and birdCenter depend on that child.
                        int id = int.Parse(blocklist[0]._Block.Find("princess").tag);

                        foreach (BlockManager bm in blocklist)
                        {
                            Destroy(bm._Block.Find("princess").gameObject);
                        }

                        Vector3 bottomLeftCell = _BlockList[0][0]._Block.position;
                        // The board center is halfway between the first and last columns of row 0,
                        // and halfway between rows 0 and TotalRowCount - 1 in column 0. For
                        // example, columns at x -3 and 3 give x = 0.
                        Vector3 boardCenterPoint = new Vector3(bottomLeftCell.x + (_BlockList[0][TotalColumnCount - 1]._Block.position.x - _BlockList[0][0]._Block.position.x) / 2.0f, _BlockList[TotalRowCount - 1][0]._Block.position.y + (_BlockList[0][0]._Block.position.y - _BlockList[TotalRowCount - 1][0]._Block.position.y) / 2.0f, 0);

                        GameObject BirdCollectAnim = Instantiate(Resources.Load("GamePlay/BirdCollectAnim")) as GameObject;
                        BirdCollectAnim.GetComponent<BirdSpriteId>().birdId = id;
                        BirdCollectAnim.transform.SetParent(transform);
                        BirdCollectAnim.transform.localScale = Vector3.one;
                        // z -7.0 puts the bird slightly in front of the -7.5 returned by
                        // birdCenter.
                        BirdCollectAnim.transform.position = new Vector3(centerPoint.x, centerPoint.y, -7.0f);

                        if (BirdCount == 1)
                            StartCoroutine(PlayClip(GamePlaySounds.instance.BirdHappyVoice1, 0f));
                        else if (BirdCount == 2)
                            StartCoroutine(PlayClip(GamePlaySounds.instance.BirdHappyVoice2, 0f));
                        else
                            StartCoroutine(PlayClip(GamePlaySounds.instance.BirdHappyVoice3, 0f));

                        // Each bird holds this loop for 0.6 + 0.3 + 0.2 + 1.1 = 2.2 s of yields,
                        // so several groups emptied at once play one after another.
                        yield return new WaitForSeconds(0.6f);

                        // The delays 0.5 and 1.5 are passed to PlayClip, so these sounds are timed
                        // from now and do not hold up the coroutine.
                        StartCoroutine(PlayClip(GamePlaySounds.instance.BirdCollect, 0.5f));
                        StartCoroutine(PlayClip(GamePlaySounds.instance.BirdGoingUp, 1.5f));

                        iTween.MoveTo(BirdCollectAnim, iTween.Hash("x", boardCenterPoint.x, "y", boardCenterPoint.y, "easeType", iTween.EaseType.linear, "time", 0.4f));

                        yield return new WaitForSeconds(0.3f);

                        // Brings the black backdrop forward to z -4.55, then fades it in and out
                        // around the bird's flight.
                        GamePlayUI.instance.BlackBG.transform.localPosition = new Vector3(0.0f, 0, -4.55f);
                        GamePlayUI.instance.BlackBG.FadeInAlpha(0.3f, 0.7f);
                        GamePlayUI.instance.BlackBG.FadeOutAlpha(0.2f, 2.0f);

                        BirdCollectAnim.transform.Find("bird_collect_confetti").gameObject.SetActive(true);

                        yield return new WaitForSeconds(0.2f);
                        // The trail child is picked by the bird's id, so the prefab needs a
                        // "bird_collect_trail_" child for each id in use.
                        BirdCollectAnim.transform.Find("bird_collect/bird/bird_collect_trail_" + id).gameObject.SetActive(true);

                        BirdCollectAnim.transform.Find("bird_collect/bird").GetComponent<Animator>().enabled = true;

                        yield return new WaitForSeconds(1.1f);

                        // These blocks are added to the shared affected sets without duplicates,
                        // so the column check at the end refills their columns.
                        for (int i = 0; i < blocklist.Count; i++)
                        {
                            if (!affectedBlockTemp.Contains(blocklist[i]))
                            {
                                affectedBlockTemp.Add(blocklist[i]);
                            }
                            if (!affectedColumns.Contains(blocklist[i]._ColumnID))
                            {
                                affectedColumns.Add(blocklist[i]._ColumnID);
                            }
                        }

                        // The tween target is the goal icon's position at z -5, which needs ordObj
                        // to have been found above. CreateTween must run after the end value is
                        // set, so that the restart and play by id use the new target.
                        BirdCollectAnim.GetComponent<DOTweenAnimation>().endValueV3 = new Vector3(ordObj.position.x, ordObj.position.y, -5);
                        BirdCollectAnim.GetComponent<DOTweenAnimation>().CreateTween();
                        BirdCollectAnim.GetComponent<DOTweenAnimation>().DORestartById("movePlus");
                        BirdCollectAnim.GetComponent<DOTweenAnimation>().DOPlayById("movePlus");
                        BirdCollectAnim.GetComponent<DOTweenAnimation>().DORestartById("movePlusScsle");
                        BirdCollectAnim.GetComponent<DOTweenAnimation>().DOPlayById("movePlusScsle");

                        // The 0.9 s scale tween on the confetti ends by calling destroyCollectBird
                        // with a collectCandyComplete that holds the bird and ordObj.
                        iTween.ScaleTo(BirdCollectAnim.transform.Find("bird_collect_confetti").gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.9f, "easeType", iTween.EaseType.linear, "ignoretimescale", false, "oncompletetarget", gameObject, "oncomplete", "destroyCollectBird", "oncompleteparams", new collectCandyComplete(BirdCollectAnim, ordObj, null)));

                        princessBlocks[plno].Clear();
                        AddScore(1000 * blocklist.Count, new Vector3());
                        addToMatchedBlock(blocklist, false, 0, false);
                        cleared = cleared + 1;
                    }
                }
            }
            // count holds only the groups that still have blocks, so the label shows how many
            // groups remain.
            princessCounter = count;
            // The goal is complete when no group is left: the label shows 0 and is hidden, and the
            // check mark animation runs on the panel's status image.
            if (princessCounter <= 0)
            {
                objectives[(int)ObjectiveType.Princess] = false;
                if (princessTxt != null)
                {
                    princessTxt.text = "0";
                    princessTxt.gameObject.SetActive(false);
                    StartCoroutine(rightMarkAnim(princessTxt.transform.parent.Find("img-objective/img-status").gameObject));
                }
            }
            else if (princessTxt != null)
            {
                princessTxt.text = princessCounter.ToString();
            }
        }


        // Follow-up work runs only if at least one group was cleared in this call.
        if (cleared > 0)
        {
            if (objectives[(int)ObjectiveType.Order])
            {
                List<int> removedIndex = new List<int>();
                removedIndex.Reverse();
                foreach (int i in removedIndex)
                {
                    orderNo.RemoveAt(i);
                    orderCounts.RemoveAt(i);
                }
                // An empty orderNo list turns the order objective off.
                if (orderNo.Count < 1)
                {
                    objectives[(int)ObjectiveType.Order] = false;
                }
            }
            // The matched-block update finishes before the column check starts, and a short 0.5 s
            // wait follows both, so the board settles before this coroutine returns.
            yield return StartCoroutine(UpdateMatchBlocks(0, false, 0, 0, false, true, false));
            yield return StartCoroutine(CheckAllAffectedColumns(true));
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Places the collected cake item at its spot: the target object is raised 0.3, shown, and
    /// moved back down 0.3 in local space over 0.3 s, while the small candy object is destroyed.
    /// After the drop ends, the hit animation plays at normal speed.
    /// </summary>
    IEnumerator decorativeCollect(collectCandyComplete ccc)
    {
        yield return new WaitForSeconds(0.2f);
        Transform coneObj = ccc.targetObj;
        // The 0.3 lift and the -0.3 drop that follows cancel out, so the object ends near where it
        // started.
        coneObj.transform.position = new Vector3(coneObj.transform.position.x, coneObj.transform.position.y + 0.3f, coneObj.transform.position.z);
        coneObj.gameObject.SetActive(true);
        iTween.MoveBy(coneObj.gameObject, iTween.Hash("y", -0.3f, "time", 0.3f, "isLocal", true));
        Destroy(ccc.candySmall);
        yield return new WaitForSeconds(0.3f);
        // Setting speed to 1 makes the "cakeHitAnim" trigger play at normal speed even if the
        // Animator had been slowed or paused.
        coneObj.GetComponent<Animator>().SetTrigger("cakeHitAnim");
        coneObj.GetComponent<Animator>().speed = 1;
    }
}
