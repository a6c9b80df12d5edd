/*
 * Runs one settle pass after the board changes. It clears per-pass lists and flags, refreshes
 * objective counters and their labels, and may set gameComplete once the tracked objective flags
 * are all off. It then scans the holders of special pieces and moves any piece whose covering
 * child is gone into a "ready" list. Those lists are worked through in a fixed order: gum ball,
 * ingredients, locks, honey jars, spreading wrappers, party packs and gift boxes. Touched blocks
 * land in affectedColumns; if there are any, the pass hands off to CheckAllAffectedColumns, and
 * otherwise it finishes the move through afterMove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.SceneManagement;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// finishMove is passed on to CheckAllAffectedColumns when columns still need work; otherwise
    /// it decides here whether the move is finished, and false skips the finish unless gameComplete
    /// has been set.
    /// </summary>
    IEnumerator CheckMatchingAutoUpdatedBlocks(bool finishMove = true)
    {

        // Delays, counters and scratch lists are zeroed at the start of every pass so values from
        // an earlier pass do not leak into this one; the ready lists, affectedColumns and the
        // piece containers are not cleared here and carry over.
        delay = 0;
        HoneyCombDelay = 0;
        CandyCollectDelay = 0;

        chkforbirdBlock.Clear();

        powerGenerated = false;
        hitCount = 0;

        // speedCount restarts at 0.6 each pass and grows by 0.2 for each collected ingredient
        // while it is below 2.4; for example, three ingredients take it to about 1.2.
        speedCount = 0.6f;

        matchedBlock.Clear();
        AllElementList.Clear();
        StoneJamAllElementList.Clear();
        downgradedBlocks.Clear();
        downgradedBlocksList.Clear();
        downgradedSticksList.Clear();
        downgradedSticks.Clear();
        GetEntireLineBlockList.Clear();
        destroyedObject.Clear();
        colsWithRays.Clear();
        rowsWithRays.Clear();
        LeftWithRays.Clear();
        RightWithRays.Clear();

        checkedForAdding.Clear();
        preDowngradedBlocks.Clear();
        columnWithUpdate.Clear();
        shownBlackBg = false;
        ping = false;
        haveMatch = false;
        splashDone = false;
        wallnutBreakFullDone = false;
        wallnutBreakHalfDone = false;
        webBlastLowDone = false;
        webBlastHighDone = false;
        delayForMixer = 0;
        colorblastSoundCounter = 1;
        completedHoneyComb.Clear();

        // A true entry in objectives means that goal is still open, and each block below turns its
        // entry false once the goal is met. Slot 0 closes when levelScore reaches targetScore; for
        // example, 10000 against a 10000 target closes it.
        if (objectives[0])
        {
            if (levelScore >= targetScore)
            {
                objectives[0] = false;
            }
        }
        // When the jelly count reaches zero or below, the label is forced to "0" and hidden, and
        // rightMarkAnim is started on the parent's "img-objective/img-status" without waiting;
        // otherwise the label just shows the current count.
        if (objectives[1])
        {
            if (jellyCounter <= 0)
            {
                objectives[1] = false;
                if (jellyTxt != null)
                {
                    jellyTxt.text = "0";
                    jellyTxt.gameObject.SetActive(false);
                    StartCoroutine(rightMarkAnim(jellyTxt.transform.parent.Find("img-objective/img-status").gameObject));
                }
            }
            else
            {
                if (jellyTxt != null)
                {
                    jellyTxt.text = jellyCounter.ToString();
                }
            }
        }
        // The Length guards let a level use a shorter objectives array; a missing slot is treated
        // as already met, both here and in the completion test below.
        if (objectives.Length > 3)
        {
            if (objectives[3])
            {
                if (stoneCounter <= 0)
                {
                    objectives[3] = false;
                    if (stoneTxt != null)
                    {
                        stoneTxt.text = "0";
                        stoneTxt.gameObject.SetActive(false);
                        StartCoroutine(rightMarkAnim(stoneTxt.transform.parent.Find("img-objective/img-status").gameObject));
                    }
                }
                else
                {
                    if (stoneTxt != null)
                    {
                        stoneTxt.text = stoneCounter.ToString();
                    }
                }
            }
        }
        if (objectives.Length > 5)
        {
            if (objectives[5])
            {
                if (ingCounter <= 0)
                {
                    objectives[5] = false;
                    if (ingTxt != null)
                    {
                        ingTxt.text = "0";
                        ingTxt.gameObject.SetActive(false);
                        // Unlike the jelly and stone goals, the ingredient goal waits 1.5 s before
                        // starting its tick animation, and that wait holds up every later step of
                        // this pass.
                        yield return new WaitForSeconds(1.5f);
                        StartCoroutine(rightMarkAnim(ingTxt.transform.parent.Find("img-objective/img-status").gameObject));
                    }
                }
                else
                {
                    if (ingTxt != null)
                    {
                        ingTxt.text = ingCounter.ToString();
                    }
                }
            }
        }
        // On bird levels the pass does not continue until checkForPrincessObjectiveCompletion has
        // run to its end.
        if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Bird)
        {
            yield return StartCoroutine(checkForPrincessObjectiveCompletion());
        }
        // On boss levels a 0.5 s pause is added while moveCount is below 2.
        if (this.bossNo > 0 && GamePlayUI.instance.moveCount < 2)
        {
            yield return new WaitForSeconds(0.5f);
        }
        // Each open order is matched by its orderNo code to a counter and a label, then passed to
        // UpdateOrderStatus together with completedOrderIds, which collects the positions of
        // finished orders. Codes 0-6 and the boss codes 45-51 use the four-argument form, and the
        // rest pass true as a fifth argument. Codes with no branch, such as 26 or 41, are left
        // untouched.
        if (objectives[2])
        {
            List<int> completedOrderIds = new List<int>();

            for (int i = 0; i < orderNo.Count; ++i)
            {
                if (orderNo[i] == 0)
                {// Candy 1
                    UpdateOrderStatus(i, candy1Counter, candy1Txt, completedOrderIds);
                }
                else if (orderNo[i] == 1)
                {// Candy 2
                    UpdateOrderStatus(i, candy2Counter, candy2Txt, completedOrderIds);
                }
                else if (orderNo[i] == 2)
                {// Candy 3
                    UpdateOrderStatus(i, candy3Counter, candy3Txt, completedOrderIds);
                }
                else if (orderNo[i] == 3)
                {// Candy 4
                    UpdateOrderStatus(i, candy4Counter, candy4Txt, completedOrderIds);
                }
                else if (orderNo[i] == 4)
                {// Candy 5
                    UpdateOrderStatus(i, candy5Counter, candy5Txt, completedOrderIds);
                }
                else if (orderNo[i] == 5)
                {// Candy 6
                    UpdateOrderStatus(i, candy6Counter, candy6Txt, completedOrderIds);
                }
                else if (orderNo[i] == 6)
                {// Candy 7
                    UpdateOrderStatus(i, candy7Counter, candy7Txt, completedOrderIds);
                }

                // This chain starts with a fresh if rather than else-if, so codes 0-6 are tested
                // again here but match none of its branches; each code still reaches
                // UpdateOrderStatus at most once.
                if (orderNo[i] == 7)
                {// Stripe Stripe
                    UpdateOrderStatus(i, stripeStripe, stripeStripeTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 8)
                {// Stripe Wrap
                    UpdateOrderStatus(i, stripeWrap, stripeWrapTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 9)
                {// Stripe Choc
                    UpdateOrderStatus(i, stripeChoc, stripeChocTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 10)
                {// Stripe Special
                    UpdateOrderStatus(i, stripeSpec, stripeSpecTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 11)
                {// Wrap Wrap
                    UpdateOrderStatus(i, wrapWrap, wrapWrapTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 12)
                {// Wrap Choc
                    UpdateOrderStatus(i, wrapChoc, wrapChocTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 13)
                {// Wrap Special
                    UpdateOrderStatus(i, wrapSpec, wrapSpecTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 14)
                {// Choc Choc
                    UpdateOrderStatus(i, chocChoc, chocChocTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 15)
                {// Choc Special
                    UpdateOrderStatus(i, chocSpec, chocSpecTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 16)
                {// Special Special
                    UpdateOrderStatus(i, specSpec, specSpecTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 17)
                {// Stripe
                    UpdateOrderStatus(i, stripeCounter, stripeTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 18)
                {// Wrapper
                    UpdateOrderStatus(i, wrapCounter, wrapTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 19)
                {// Chocolate
                    UpdateOrderStatus(i, chocolateCounter, chocTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 20)
                {// Surprise Power Candy
                    UpdateOrderStatus(i, surprisePowerCandyCounter, surPowTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 21)
                {// Object Break
                    UpdateOrderStatus(i, ObjectBreakCounter, objBreakTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 22)
                {// Color Blast
                    UpdateOrderStatus(i, colorBlastCounter, colBlastTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 23)
                {// Key
                    UpdateOrderStatus(i, keyCounter, keyTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 24)
                {// Lock
                    UpdateOrderStatus(i, lockCounter, lockTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 25)
                {// Special Candy
                    UpdateOrderStatus(i, specialCounter, specTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 30)
                {// Object B
                    UpdateOrderStatus(i, objBCounter, objBTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 31)
                {// Object A
                    UpdateOrderStatus(i, objACounter, objATxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 32)
                {// Cherry
                    UpdateOrderStatus(i, CherryCounter, CherryTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 34)
                {// 6 Layer
                    UpdateOrderStatus(i, sixLayerCounter, sixLayerTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 39)
                {// Partypack obj
                    UpdateOrderStatus(i, partypackObjCounter, partypackTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 40)
                {
                    UpdateOrderStatus(i, colorDiamondCounter, colDiamondTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 42 || orderNo[i] == 54)
                {
                    UpdateOrderStatus(i, collectibleCounter, collectibleTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 43)
                {//Jam Split
                    UpdateOrderStatus(i, totalJam, jamTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 44)
                {//Goal Group 
                    UpdateOrderStatus(i, goalCounter, goalTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 45)
                {//Boss1 Group 
                    UpdateOrderStatus(i, boss1Counter, boss1Txt, completedOrderIds);
                }
                else if (orderNo[i] == 46)
                {//Boss2 Group 
                    UpdateOrderStatus(i, boss2Counter, boss2Txt, completedOrderIds);
                }
                else if (orderNo[i] == 47)
                {//Boss3 Group 
                    UpdateOrderStatus(i, boss3Counter, boss3Txt, completedOrderIds);
                }
                else if (orderNo[i] == 48)
                {//Boss4 Group 
                    UpdateOrderStatus(i, boss4Counter, boss4Txt, completedOrderIds);
                }
                else if (orderNo[i] == 49)
                {//Boss5 Group 
                    UpdateOrderStatus(i, boss5Counter, boss5Txt, completedOrderIds);
                }
                else if (orderNo[i] == 50)
                {//Boss6 Group 
                    UpdateOrderStatus(i, boss6Counter, boss6Txt, completedOrderIds);
                }
                else if (orderNo[i] == 51)
                {//Boss7 Group 
                    UpdateOrderStatus(i, boss7Counter, boss7Txt, completedOrderIds);
                }
                else if (orderNo[i] == 52)
                {//Strawberry Group 
                    UpdateOrderStatus(i, strawberryCounter, strawberryTxt, completedOrderIds, true);
                }
                else if (orderNo[i] == 53)
                {//Parachute Group 
                    UpdateOrderStatus(i, parachuteCounter, parachuteTxt, completedOrderIds, true);
                }
            }

            // Positions are removed highest first so that an earlier RemoveAt does not shift one
            // that is still waiting to be removed. For example, with positions 1 and 3 gathered in
            // loop order, 3 goes before 1. orderNo and orderCounts lose the same index each time,
            // which keeps the two lists aligned.
            completedOrderIds.Reverse();
            foreach (int id in completedOrderIds)
            {
                orderNo.RemoveAt(id);
                orderCounts.RemoveAt(id);
            }

            // When every order has been removed, slot 2 is closed.
            if (orderNo.Count < 1)
            {
                objectives[2] = false;
            }
        }

        // The level counts as finished only when slots 0-8 and slot 10 are all false, with absent
        // slots counting as false; slot 9 is not checked. It also needs keepOn to be false, or a
        // "Time" mode whose timeCounter is exactly 0.
        if (!objectives[0] && !objectives[1] && !objectives[2] && !(objectives.Length > 3 && objectives[3]) && !(objectives.Length > 4 && objectives[4]) && !(objectives.Length > 5 && objectives[5]) && !(objectives.Length > 6 && objectives[6]) && !(objectives.Length > 7 && objectives[7]) && !(objectives.Length > 8 && objectives[8]))
        {
            if (!(objectives.Length > 10 && objectives[10]))
            {
                if ((!keepOn) || (mode.Equals("Time") && timeCounter == 0))
                {
                    gameComplete = true;
                    // Once set, gameComplete also forces the finish branch at the end of this
                    // pass, even if the finish has already run for this move.
                    GamePlayUI.instance.ClosePausedScreen();
                }
            }
        }

        // A honey jar is ready once its "main" child has been removed; the Contains check stops a
        // jar that is already waiting from being queued twice across passes.
        if (colorBlastContainer.Count > 0)
        {
            foreach (GameObject cb in colorBlastContainer)
            {
                if (cb.transform.Find("main") == null && !generateColorBlast.Contains(cb))
                {
                    generateColorBlast.Add(cb);
                }
            }
        }
        // Diamonds are judged by a "counter" child instead of "main".
        if (colorDiamondContainer.Count > 0)
        {
            foreach (GameObject cb in colorDiamondContainer)
            {
                if (cb.transform.Find("counter") == null && !generateColorDiamond.Contains(cb))
                {
                    generateColorDiamond.Add(cb);
                }
            }
        }

        if (partypackContainer.Count > 0)
        {
            foreach (GameObject cb in partypackContainer)
            {
                if (cb.transform.Find("main") == null && !generatePartypack.Contains(cb))
                {
                    generatePartypack.Add(cb);
                }
            }
        }

        // An ingredient is ready when its block is in ingExit and the block type lies between 42
        // and 51 inclusive, since the bounds 41 and 52 are excluded.
        if (ingList.Count > 0)
        {
            foreach (GameObject cb in ingList)
            {
                if (ingExit.Contains(GetBlockFromCandy(cb)) &&
                    GetBlockFromCandy(cb)._BlockType > 41 &&
                     GetBlockFromCandy(cb)._BlockType < 52 && !ingReadyToGet.Contains(cb)
                    )
                {
                    ingReadyToGet.Add(cb);
                }
            }
        }

        if (LockContainer.Count > 0)
        {
            foreach (GameObject cb in LockContainer)
            {
                if (cb.transform.Find("main") == null && !locksReadyToBlast.Contains(cb))
                {
                    locksReadyToBlast.Add(cb);
                }
            }
        }
        // Gift box entries are tested for null first. When a box becomes ready, its
        // "gift_box_anim_stripe" animator inside the "_Selected" child gets the "giftBoxShake"
        // trigger at once. The child name is built from the seventh character of the candy name,
        // so names must be at least seven characters long.
        if (surprisePowerCandyContainer.Count > 0)
        {
            foreach (GameObject cb in surprisePowerCandyContainer)
            {
                if (cb != null && cb.transform.Find("main") == null && !generateSurprisePower.Contains(cb))
                {
                    cb.transform.Find("Candy_" + cb.name.Substring(6, 1) + "_Selected/gift_box_anim_stripe").GetComponent<Animator>().SetTrigger("giftBoxShake");
                    generateSurprisePower.Add(cb);
                }
            }
        }

        // Only the first queued gum ball is animated and waited for; the whole list is then
        // emptied.
        if (gumBallReadyToBlast.Count > 0)
        {
            yield return StartCoroutine(destroyGumBallAnim(gumBallReadyToBlast[0]));

            gumBallReadyToBlast.Clear();
        }
        if (ingReadyToGet.Count > 0)
        {

            // The loop walks a copy so it stays valid if the ready list changes while the loop
            // yields.
            List<GameObject> ingReadyToGetTemp = new List<GameObject>(ingReadyToGet);
            foreach (GameObject cb in ingReadyToGetTemp)
            {
                ingList.Remove(cb);
                BlockManager blk = GetBlockFromCandy(cb);
                if (blk != null)
                {
                    if (objectives.Length > 5)
                    {
                        if (objectives[5])
                        {
                            Transform ordObj = null;

                            GameObject candySmall = null;

                            // The full fly-to-character sequence runs when multi-ingredient mode
                            // is off, or when it is on and this is the last board. On earlier
                            // boards the column is only recorded in MultiIngredientColList and the
                            // candy is destroyed.
                            if ((MultiIngredientEnable && GamePlayUI.instance.CurrentBoard == GamePlayUI.instance.TotalBoard) || !MultiIngredientEnable)
                            {
                                yield return new WaitForSeconds(0.2f);
                                ordObj = ObjectiveRootContainer.Find("ObjIng").Find("img-objective");
                                candySmall = Singleton<LannoLin.Controllers.StackManager>.Instance.SpawnPrefabFromResources("Prefabs/GamePlay/FishIngradient", false);
                                blk._Candy.SetActive(false);
                                StartCoroutine(PlayClip(GamePlaySounds.instance.FruitSkewerDip, 0.4f));
                                candySmall.name = "ingredient";
                                candySmall.transform.SetParent(transform);
                                // The flying copy takes the candy's x and y scaled by aspectDiff
                                // and is set to z -5.
                                candySmall.transform.position = new Vector3(cb.transform.position.x * aspectDiff, cb.transform.position.y * aspectDiff, -5f);
                                yield return StartCoroutine(DestroyThisCandy(blk, 0, false, 0, true, false));
                                candySmall.SetLayerRecursively(9);
                                // The score grows with the collect combo: with fishCollectCombo at
                                // 1, the first ingredient adds 2000, the next 4000 and the next
                                // 6000.
                                AddScore((2000 * fishCollectCombo), blk._Block.position, "-1", 0);
                                fishCollectCombo++;

                                yield return new WaitForSeconds(0.25f);
                                // The bowl is found under the block by its clone name and told to
                                // jump.
                                Transform chocolate_bowl = blk._Block.Find("chocolate_bowl_anim_f(Clone)");
                                chocolate_bowl.Find("bowl").GetComponent<Animator>().SetTrigger("BowlJump");

                                // The splash object is switched off and then on again so its
                                // effect restarts even if it is still active from before.
                                chocolate_bowl.Find("choclate_bowl_splash").gameObject.SetActive(false);
                                chocolate_bowl.Find("choclate_bowl_splash").gameObject.SetActive(true);



                                // The two waits add up to 0.75 s between the bowl splash and the
                                // start of the flight.
                                yield return new WaitForSeconds(0.3f);

                                yield return new WaitForSeconds(0.45f);
                                if (speedCount < 2.4f)
                                {
                                    speedCount = speedCount + 0.2f; ;
                                }
                                // The flight path runs from the copy's position, through a point
                                // 0.2 to the right and 0.3 below it, to 0.5 above the character at
                                // z -7. At the end of the 1.1 s move, iTween calls
                                // destroyCollectFish on this object with a collectCandyComplete
                                // built from the copy and the objective icon.
                                Vector3 Startpoint = new Vector3(candySmall.transform.position.x, candySmall.transform.position.y, candySmall.transform.position.z);
                                Vector3 point = new Vector3(candySmall.transform.position.x + 0.2f, candySmall.transform.position.y - 0.3f, candySmall.transform.position.z);

                                Vector3 target = new Vector3(GamePlayUI.instance.RabbitCharacter.transform.position.x, GamePlayUI.instance.RabbitCharacter.transform.position.y + 0.5f, -7f);
                                StartCoroutine(PlayClip(GamePlaySounds.instance.NewChocolateStickTrailEffect, 0f));

                                iTween.MoveTo(candySmall, iTween.Hash("path", new Vector3[] { Startpoint, point, target }, "time", 1.1f, "easeType", iTween.EaseType.easeOutSine, "oncompletetarget", gameObject, "oncomplete", "destroyCollectFish", "oncompleteparams", new collectCandyComplete(candySmall, ordObj, null, 0, null, null), "ignoretimescale", false));
                                candySmall.transform.GetChild(0).GetComponent<Animator>().enabled = false;
                                candySmall.transform.GetComponent<Animator>().SetTrigger("Collection");
                                StartCoroutine(RabbitObjectiveCompleteAnim(candySmall));

                                // The 1.2 s wait is just longer than the 1.1 s flight, so
                                // ingredients leave one after another rather than together.
                                yield return new WaitForSeconds(1.2f);
                            }
                            else
                            {
                                MultiIngredientColList.Add(blk._ColumnID);

                                yield return StartCoroutine(DestroyThisCandy(blk, 0, false, 0, true, false));
                            }
                        }
                    }
                    // Blocks of type 42-51 are recorded in affectedBlockTemp and affectedColumns
                    // without duplicates; a non-empty affectedColumns is what sends the end of
                    // this pass into CheckAllAffectedColumns.
                    if (blk._BlockType > 41 && blk._BlockType < 52)
                    {
                        if (!affectedBlockTemp.Contains(blk))
                        {
                            affectedBlockTemp.Add(blk);
                        }
                        if (!affectedColumns.Contains(blk._ColumnID))
                        {
                            affectedColumns.Add(blk._ColumnID);
                        }
                    }
                }
            }
            ingReadyToGet.Clear();
        }
        if (locksReadyToBlast.Count > 0)
        {
            // Each lock adds one to lockCounter and scores 2000 through ScoreOld, using the
            // seventh name character as its id. Its sprite is reset to the one matching the sprite
            // object's name and it is retagged "0". Its candy is then destroyed, and the loop
            // waits for that before moving to the next lock.
            List<GameObject> locksReadyToBlastTemp = new List<GameObject>(locksReadyToBlast);
            foreach (GameObject cb in locksReadyToBlastTemp)
            {
                lockCounter++;
                LockContainer.Remove(cb);
                BlockManager blk = GetBlockFromCandy(cb);
                string id = cb.name.Substring(6, 1);
                ScoreOld(2000, blk._Block.position, id, 0);
                tk2dSprite lockSprite = cb.GetComponent<tk2dSprite>();
                lockSprite.spriteId = lockSprite.GetSpriteIdByName(lockSprite.name);
                cb.tag = "0";
                yield return StartCoroutine(DestroyThisCandy(blk, 0, false, 0, true, false));
                if (blk._BlockType > 41 && blk._BlockType < 52)
                {
                    if (!affectedBlockTemp.Contains(blk))
                    {
                        affectedBlockTemp.Add(blk);
                    }
                    if (!affectedColumns.Contains(blk._ColumnID))
                    {
                        affectedColumns.Add(blk._ColumnID);
                    }
                }
            }
            locksReadyToBlast.Clear();
        }

        if (generateColorBlast.Count > 0)
        {

            // block gathers the area around every ready jar across the whole loop, so the match
            // update below runs once for all jars together.
            List<BlockManager> ColorBlastEffected = new List<BlockManager>();
            List<BlockManager> block = new List<BlockManager>();
            List<GameObject> generateColorBlastTemp = new List<GameObject>(generateColorBlast);

            int ColorBlastSoundCout = 0;
            if (generateColorBlastTemp.Count > 0)
            {
                // All jars start their blast and shake animations at the same time and share a
                // single 0.2 s wait, rather than waiting once per jar.
                foreach (GameObject cb in generateColorBlastTemp)
                {
                    cb.transform.Find("Candy_" + cb.name.Substring(6, 1) + "_Blast").GetComponent<Animator>().SetTrigger("HoneyBlast");
                    cb.transform.Find("Candy_" + cb.name.Substring(6, 1) + "_Blast/honey_comb_jarTop_anim_f").GetComponent<Animator>().SetTrigger("Honey_Jar_Shake");
                }
                yield return new WaitForSeconds(.2f);
            }
            foreach (GameObject cb in generateColorBlastTemp)
            {
                colorBlastContainer.Remove(cb);
                completedHoneyComb.Add(cb);
                cb.tag = "0";
                colorBlastCounter++;
                BlockManager blk = GetBlockFromCandy(cb);
                bool type40AndCheckRow = false;
                // Scoring, the layer change and the particle happen only for jars whose block is
                // in totalUsebleBlockList while onfirechangesboardFlag is off. Other jars are
                // still removed from the container, counted and passed to UpdateCandyCounter.
                if (totalUsebleBlockList.Contains(blk) && !onfirechangesboardFlag)
                {
                    string num = cb.name.Substring(6, 1);
                    AddScore((2500), blk._Block.position, num, 0);
                    string num5 = cb.name.Substring(6, 1);
                    if (cb.transform.Find("Candy_" + num5 + "_Blast") != null)
                        cb.transform.Find("Candy_" + num5 + "_Blast").gameObject.layer = 5;

                    string num8 = cb.name.Substring(6, 1);
                    // The blast sound plays for at most two jars per pass, however many burst.
                    if (ColorBlastSoundCout < 2)
                    {
                        ColorBlastSoundCout++;
                        StartCoroutine(PlayClip(GamePlaySounds.instance.honeyCombBlastSound, 0.0f));
                    }
                    Transform blastAnimPrefab = ParticleSpawner.ParticlePool.Spawn("honey_blast_" + num8);
                    blastAnimPrefab.position = new Vector3(cb.transform.position.x, cb.transform.position.y, cb.transform.position.z - .9f);

                    // A value equals its Mathf.Clamp only when it lies inside the range, so this
                    // tests for 39-41 or 91-93 inclusive. For example, 40 clamps to 40 and
                    // matches, while 42 clamps to 41 and does not.
                    if (blk._BlockType == Mathf.Clamp(blk._BlockType, 39, 41) || blk._BlockType == Mathf.Clamp(blk._BlockType, 91, 93))
                    {
                        type40AndCheckRow = true;
                    }

                    // The blocks returned by GetSquareMatrix, called with a size argument of 3,
                    // are added to block.
                    block.AddRange(GetSquareMatrix(blk, 3, false, true));
                }
                LastCandyBlocks.Clear();
                isCandyPowerCaseBlock.Clear();
                // Candies tagged "13" are taken out of block and kept in ColorBlastEffected, so
                // they are not handed to addToMatchedBlock. The scan covers everything gathered so
                // far, not only this jar's area.
                List<BlockManager> candyPowerCaseBlocks = new List<BlockManager>();
                foreach (var b in block)
                {
                    if (b._Candy != null && b._Candy.tag == "13")
                    {
                        candyPowerCaseBlocks.Add(b);
                    }
                }
                foreach (var b in candyPowerCaseBlocks)
                {
                    block.Remove(b);
                    ColorBlastEffected.Add(b);
                }

                UpdateCandyCounter(blk);
                // For jars on block types 39-41 or 91-93, the candy is detached from its block and
                // recycled straight away, and the column is queued for refill.
                if (type40AndCheckRow)
                {
                    blk._Candy = null;
                    if (cb != null)
                    {
                        StartCoroutine(RecycleThisCandy(cb));
                    }
                    if (!affectedColumns.Contains(blk._ColumnID))
                    {
                        affectedColumns.Add(blk._ColumnID);
                    }
                }
            }

            // All gathered blocks go to addToMatchedBlock in one call, and the pass waits for
            // UpdateMatchBlocks before clearing the ready list.
            addToMatchedBlock(block);
            yield return StartCoroutine(UpdateMatchBlocks());
            generateColorBlast.Clear();
        }

        // Each spreading candy wraps its own block with the centre sprite and a wire particle. It
        // then wraps each neighbour of type 42-51 with a sprite facing that neighbour's side.
        if (spreadPlusDestroy.Count > 0)
        {
            foreach (GameObject cb in spreadPlusDestroy)
            {
                BlockManager blk2 = GetBlockFromCandy(cb);
                blk2._Candy = null;

                Transform wireSpecialEffect = ParticleSpawner.ParticlePool.Spawn("jelly_bean_blast (1)");
                wireSpecialEffect.position = new Vector3(blk2._Block.position.x, blk2._Block.transform.position.y, blk2._Block.transform.position.z - .9f);

                tk2dSprite outerSprite = blk2._BlockOuterSprite;
                outerSprite.color = new Color(1, 1, 1, 1);
                outerSprite.spriteId = outerSprite.GetSpriteIdByName("villian_wraper_center");
                outerSprite.gameObject.SetActive(true);
                GameObject wireParticle = (GameObject)Instantiate(Resources.Load("GamePlay/wire candy-white"));
                wireParticle.transform.SetParent(blk2._Block.transform);
                wireParticle.transform.localPosition = new Vector3(0f, 0f, -1);
                wireParticle.transform.localScale = Vector3.one;
                wireParticle.transform.name = "WireCandyParticle";
                // The block type is remapped so that 42 becomes 39, 43 becomes 40, and every other
                // type becomes 41.
                if (blk2._BlockType == 42)
                {
                    blk2._BlockType = 39;
                }
                else if (blk2._BlockType == 43)
                {
                    blk2._BlockType = 40;
                }
                else
                {
                    blk2._BlockType = 41;
                }
                foreach (BlockManager bl in blk2._AdjacentBlocks)
                {
                    if (bl._BlockType > 41 && bl._BlockType < 52)
                    {
                        tk2dSprite outerSpriteAdj = bl._BlockOuterSprite;
                        outerSpriteAdj.color = new Color(1, 1, 1, 1);
                        // A neighbour that matches none of the four named sides keeps the default
                        // "up" sprite.
                        string spriteName = "villian_wraper_up";
                        if (bl == blk2._UpAdjacentBlock)
                        {
                            spriteName = "villian_wraper_up";
                        }
                        else if (bl == blk2._LeftAdjacentBlock)
                        {
                            spriteName = "villian_wraper_left";
                        }
                        else if (bl == blk2._RightAdjacentBlock)
                        {
                            spriteName = "villian_wraper_right";
                        }
                        else if (bl == blk2._DownAdjacentBlock)
                        {
                            spriteName = "villian_wraper_down";
                        }
                        outerSpriteAdj.spriteId = outerSpriteAdj.GetSpriteIdByName(spriteName);
                        outerSpriteAdj.gameObject.SetActive(true);
                        GameObject wireParticleAdj = (GameObject)Instantiate(Resources.Load("GamePlay/wire candy-white"));
                        wireParticleAdj.transform.SetParent(bl._Block.transform);
                        wireParticleAdj.transform.localPosition = new Vector3(0f, 0f, -1);
                        wireParticleAdj.transform.localScale = Vector3.one; ;
                        wireParticleAdj.transform.name = "WireCandyParticle";
                        if (bl._BlockType == 42)
                        {
                            bl._BlockType = 39;
                        }
                        else if (bl._BlockType == 43)
                        {
                            bl._BlockType = 40;
                        }
                        else
                        {
                            bl._BlockType = 41;
                        }

                        // A covered neighbour's candy is reset to local z 0 and to unit scale.
                        if (bl._Candy != null)
                        {
                            Vector3 origpos = bl._Candy.transform.localPosition;
                            bl._Candy.transform.localPosition = new Vector3(origpos.x, origpos.y, 0f);
                            bl._Candy.transform.localScale = new Vector3(1, 1, 1);
                        }
                    }
                }
                if (blk2._BlockType == 42)
                {
                    blk2._BlockType = 44;
                }
                else if (blk2._BlockType == 43)
                {
                    blk2._BlockType = 45;
                }
                else if (blk2._BlockType == 46)
                {
                    blk2._BlockType = 47;
                }
                // The old candy is recycled, and the candy from GetNewCandy is placed at the block
                // centre at z 0.
                if (cb != null)
                {
                    StartCoroutine(RecycleThisCandy(cb));
                }
                blk2._Candy = GetNewCandy(blk2._Candy);
                blk2._Candy.transform.position = new Vector3(blk2._Block.position.x, blk2._Block.position.y, 0f);
            }
            spreadPlusDestroy.Clear();
        }

        // Each party pack adds to partypackObjCounter, scores 3000 through ScoreOld, plays the
        // open particle, stops its tween and removes its "spleshObj" child before a power is
        // chosen.
        if (generatePartypack.Count > 0)
        {
            foreach (GameObject cb in generatePartypack)
            {
                if (cb != null)
                {
                    partypackContainer.Remove(cb);
                    partypackObjCounter++;
                    int score = 3000;
                    ScoreOld(score, new Vector3(), "-1", 0);
                    string num = cb.name.Substring(6, 1);
                    Transform SurprisePowerBlast = ParticleSpawner.ParticlePool.Spawn("gift_box_open_" + num);
                    SurprisePowerBlast.position = new Vector3(cb.transform.position.x, cb.transform.position.y, cb.transform.position.z - .9f);
                    iTween.Stop(cb);
                    StartCoroutine(BlackBgAnimForSurprise());
                    int powerIndex = -1;
                    Destroy(cb.transform.Find("spleshObj").gameObject);

                    // This is a weighted pick: roll is an integer from 0 to 99, and the first
                    // index whose running sum of surprisePowersProb exceeds it wins. With weights
                    // [20, 30, 50], a roll of 35 fails at 20, passes at 50 and gives index 1. If
                    // the weights total less than 100 and the roll lands above them, powerIndex
                    // stays -1.
                    if (surprisePowersProb.Count > 0)
                    {
                        float roll = UnityEngine.Random.Range(0, 100);
                        for (int i = 0; i < surprisePowersProb.Count; ++i)
                        {
                            float sumPower = 0.0f;
                            for (int j = i; j >= 0; --j)
                            {
                                sumPower += surprisePowersProb[j];
                            }
                            if (roll < sumPower)
                            {
                                powerIndex = i;
                                break;
                            }
                        }
                    }

                    // With no weighted hit, the power is drawn uniformly from surprisePowersList.
                    int powerType = (powerIndex != -1) ? surprisePowersList[powerIndex] : surprisePowersList[UnityEngine.Random.Range(0, surprisePowersList.Count)];

                    if (cb.transform.Find("extraMove(Clone)") != null)
                    {
                        Destroy(cb.transform.Find("extraMove(Clone)").gameObject);
                    }
                    // Cutting the name to its first seven characters drops anything appended after
                    // the candy id.
                    cb.name = cb.name.Substring(0, 7);
                    // A rolled power 10 is replaced by 11 before it is applied.
                    if (powerType == 10)
                    {
                        powerType = 11;
                    }

                    // During the help flow, stage 3 forces power 1, and stage 4 forces power 4 and
                    // resets the stage to 0; both override the roll.
                    if (Constants.showHelp && helpMatchNewGiftStage == 3)
                    {
                        powerType = 1;
                    }
                    else if (Constants.showHelp && helpMatchNewGiftStage == 4)
                    {
                        powerType = 4;
                        helpMatchNewGiftStage = 0;
                    }
                    // Power 9 is applied as power 5, and power 3 is applied with "T" instead of
                    // "R"; all other powers pass through unchanged. The pass waits for each effect
                    // and then 0.2 s before the next pack.
                    if (powerType == 9)
                    {
                        yield return StartCoroutine(AddPowerEffectToCandy(GetBlockFromCandy(cb), 5, false, false, true, false, 0, "R", false, false, false));
                    }
                    else if (powerType == 3)
                    {
                        yield return StartCoroutine(AddPowerEffectToCandy(GetBlockFromCandy(cb), 3, false, false, true, false, 0, "T", false, false, false));
                    }
                    else
                    {
                        yield return StartCoroutine(AddPowerEffectToCandy(GetBlockFromCandy(cb), powerType, false, false, true, false, 0, "R", false, false, false));
                    }
                    yield return new WaitForSeconds(0.2f);

                    // The pack's block is recorded in affectedBlockTemp once.
                    if (!affectedBlockTemp.Contains(GetBlockFromCandy(cb)))
                    {
                        affectedBlockTemp.Add(GetBlockFromCandy(cb));
                    }
                }
            }
            generatePartypack.Clear();
        }


        //Gift Box Opening
        if (generateSurprisePower.Count > 0)
        {
            // Gift boxes follow the party-pack flow with a few differences. Each one is retagged
            // "0", counted in surprisePowerCandyCounter and scores 2500 through AddScore. It also
            // loses its "hide" and "_Selected" children and has its scale reset to one after its
            // tween is stopped.
            List<GameObject> generateSurprisePowerTemp = new List<GameObject>(generateSurprisePower);
            foreach (GameObject cb in generateSurprisePowerTemp)
            {
                if (cb != null)
                {
                    surprisePowerCandyContainer.Remove(cb);
                    cb.tag = "0";
                    surprisePowerCandyCounter++;
                    BlockManager blk = GetBlockFromCandy(cb);
                    string num = cb.name.Substring(6, 1);
                    if (cb.transform.Find("hide") != null)
                    {
                        Destroy(cb.transform.Find("hide").gameObject);
                    }
                    AddScore((2500), cb.transform.position, num, 0);
                    Destroy(cb.transform.Find("Candy_" + num + "_Selected").gameObject);
                    StartCoroutine(PlayClip(GamePlaySounds.instance.SurprisePowerBoxOpen, 0.0f));
                    Transform SurprisePowerBlast = ParticleSpawner.ParticlePool.Spawn("gift_box_open_" + num);
                    iTween.Stop(cb);
                    cb.transform.localScale = UnityEngine.Vector3.one;
                    StartCoroutine(BlackBgAnimForSurprise());
                    SurprisePowerBlast.position = new Vector3(cb.transform.position.x, cb.transform.position.y, cb.transform.position.z - .9f);
                    int powerIndex = -1;
                    if (surprisePowersProb.Count > 0)
                    {
                        float roll = UnityEngine.Random.Range(0, 100);
                        for (int i = 0; i < surprisePowersProb.Count; ++i)
                        {
                            float sumPower = 0.0f;
                            for (int j = i; j >= 0; --j)
                            {
                                sumPower += surprisePowersProb[j];
                            }
                            if (roll < sumPower)
                            {
                                powerIndex = i;
                                break;
                            }
                        }
                    }
                    // The power is chosen by the weighted pick first, then by a uniform pick from
                    // surprisePowersList. If that list is empty, a random entry is taken from the
                    // first six of PowerCandyWithRainbowList, because Random.Range with int
                    // arguments excludes 6.
                    int powerType;
                    if (powerIndex != -1)
                    {
                        powerType = surprisePowersList[powerIndex];
                    }
                    else if (surprisePowersList.Count > 0)
                    {
                        powerType = surprisePowersList[UnityEngine.Random.Range(0, surprisePowersList.Count)];
                    }
                    else
                    { //random for a rainbow new candy
                        powerType = PowerCandyWithRainbowList[UnityEngine.Random.Range(0, 6)];
                    }



                    if (cb.transform.Find("extraMove(Clone)") != null)
                    {
                        Destroy(cb.transform.Find("extraMove(Clone)").gameObject);
                    }
                    // An empty child named "fromGiftTear" is attached to the candy before
                    // AddPowerEffectToCandy runs, here with true as its ninth argument.
                    GameObject fromGiftTear = new GameObject();
                    fromGiftTear.name = "fromGiftTear";
                    fromGiftTear.transform.SetParent(cb.transform);
                    yield return StartCoroutine(AddPowerEffectToCandy(blk, powerType, false, false, true, false, 0, "R", true, false, false));
                }
            }
            generateSurprisePower.Clear();
        }

        // matches goes up once for each pass that still has affected columns, and the pass then
        // waits for CheckAllAffectedColumns with the same finishMove value.
        if (affectedColumns.Count > 0)
        {
            matches++;
            yield return StartCoroutine(CheckAllAffectedColumns(finishMove));
        }
        else
        {
            // finishMoveCalled lets the finish run once per move; gameComplete overrides it.
            if ((finishMove && !finishMoveCalled) || gameComplete)
            {
                finishMoveCalled = true;
                // boardGenerateMove schedules pieces that drop from the top before
                // afterMove(false, true) runs. When every topCounts entry is 0 and nothing is
                // queued in fromTopIdToFall, the three top lists are cleared instead.
                if (boardGenerateMove)
                {
                    boardGenerateMove = false;
                    adddealy = true;
                    if (topCounts.Count > 0)
                    {
                        bool allTypeIsZero = true;
                        for (int TypeIndex = 0; TypeIndex < topCounts.Count; TypeIndex++)
                        {
                            if (topCounts[TypeIndex] != 0)
                            {
                                allTypeIsZero = false;
                                break;
                            }
                        }
                        if (allTypeIsZero && fromTopIdToFall.Count == 0)
                        {
                            topNo.Clear();
                            topCounts.Clear();
                            topInterval.Clear();
                        }
                        else
                        {
                            // newCandyCounter is totalMoves minus moveCount plus one; for example,
                            // 20 and 15 give 6.
                            newCandyCounter = (GamePlayUI.instance.totalMoves - GamePlayUI.instance.moveCount) + 1;
                            for (int TypeIndex = 0; TypeIndex < topCounts.Count; TypeIndex++)
                            {
                                List<int> intervalList = new List<int>();
                                bool isMultipleInterval = false;
                                // An interval longer than two characters is read as a
                                // "/"-separated list, so "3/5/8" gives [3, 5, 8]; a short one such
                                // as "4" or "12" is a single value.
                                if (topInterval[TypeIndex].ToString().Length > 2)
                                {
                                    intervalList = (topInterval[TypeIndex].Split('/').Select(int.Parse).ToArray()).ToList<int>();
                                    isMultipleInterval = true;
                                }
                                else
                                {
                                    intervalList.Add(int.Parse(topInterval[TypeIndex]));
                                }
                                // A type is queued when newCandyCounter is a multiple of its first
                                // interval and the type is not already queued. For example, a
                                // counter of 6 with "3/5/8" queues it and strips "3/", leaving
                                // "5/8", so the next check uses 5.
                                if (newCandyCounter % intervalList[0] == 0 && !fromTopIdToFall.Contains(TypeIndex))
                                {
                                    if (isMultipleInterval == true)
                                    {
                                        topInterval[TypeIndex] = topInterval[TypeIndex].Remove(0, (intervalList[0].ToString().Length) + 1);
                                    }
                                    fromTopIdToFall.Add(TypeIndex);
                                }
                            }
                        }
                    }
                    StartCoroutine(afterMove(false, true));
                }
                else if (checkAgainAfterMove)
                {
                    // checkAgainAfterMove is consumed here and also leads to afterMove(false,
                    // true); a plain finish calls afterMove(true, true).
                    checkAgainAfterMove = false;
                    StartCoroutine(afterMove(false, true));
                }
                else
                {
                    StartCoroutine(afterMove(true, true));
                }
            }
            // affectedBlock is cleared only on this branch, after the finish has been started.
            affectedBlock.Clear();
        }
    }

}
