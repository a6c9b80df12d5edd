/*
 * Keeps per-colour candy tallies for the objective panel and turns board events into collect
 * animations for honeycomb jars, lock boxes, gumball machines and licorice objectives. A candy's
 * colour is read from the first seven characters of its object name (for example "Candy_3"), and
 * its digit from the character at index 6. UpdateCandyCounter changes the candyN and bossN
 * counters at once and, when honeycomb jars are on the board, spends the candy on the jar with the
 * smallest remaining count and sends a particle toward it. UpdateNewCandyCounter later copies
 * those counters into the display fields, so the shown values lag the real ones until a collect
 * animation lands. Shared state includes HoneyCombDelay, colorblastSoundCounter, splashDone,
 * generateColorBlast, gumBallReadyToBlast and affectedColumns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

using DG.Tweening;
using Firebase.Analytics;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This Script is used to control all the animations and all the blast routines in game
/// </summary>
public partial class GamePlay : MonoBehaviour
{
    #region Helper Functions

    /// <summary>
    /// Alters the counter values to show on Objective UI 
    /// </summary>
    /// <param name="b">candy to be added</param>
    /// <param name="increase">should increase in counter</param>
    void UpdateCandyCounter(BlockManager b, bool increase = false)
    {
        // Only candies tagged "0" are counted, and Substring(0, 7) throws on names shorter than
        // seven characters, so any counted candy must have a name such as "Candy_5...".
        if (b != null && b._Candy != null && b._Candy.tag == "0")
        {
            // Increasing raises both the candyN and bossN tallies for the colour, while decreasing
            // lowers only candyN, so the boss tallies only grow here.
            if (increase)
            {
                // count always ends up as 1, so each call moves a tally by exactly one.
                var count = 0;
                count++;

                if (b._Candy.name.Substring(0, 7).Equals("Candy_1"))
                {
                    candy1Counter = candy1Counter + count;
                    boss1Counter = boss1Counter + count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_2"))
                {
                    candy2Counter = candy2Counter + count;
                    boss2Counter = boss2Counter + count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_3"))
                {
                    candy3Counter = candy3Counter + count;
                    boss3Counter = boss3Counter + count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_4"))
                {
                    candy4Counter = candy4Counter + count;
                    boss4Counter = boss4Counter + count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_5"))
                {
                    candy5Counter = candy5Counter + count;
                    boss5Counter = boss5Counter + count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_6"))
                {
                    candy6Counter = candy6Counter + count;
                    boss6Counter = boss6Counter + count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_7"))
                {
                    candy7Counter = candy7Counter + count;
                    boss7Counter = boss7Counter + count;
                }
            }
            else
            {
                // A name whose prefix is none of Candy_1 to Candy_7 matches no branch and leaves
                // every tally unchanged.
                var count = 0;
                count++;

                if (b._Candy.name.Substring(0, 7).Equals("Candy_1"))
                {
                    candy1Counter = candy1Counter - count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_2"))
                {
                    candy2Counter = candy2Counter - count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_3"))
                {
                    candy3Counter = candy3Counter - count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_4"))
                {
                    candy4Counter = candy4Counter - count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_5"))
                {
                    candy5Counter = candy5Counter - count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_6"))
                {
                    candy6Counter = candy6Counter - count;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_7"))
                {
                    candy7Counter = candy7Counter - count;
                }
            }

            // Honeycomb handling is skipped for candies already in completedHoneyComb and when
            // there are no jars.
            if (colorBlastContainer.Count > 0 && !(completedHoneyComb.Contains(b._Candy)))
            {
                // Collects the jars whose names share the candy's seven-character colour prefix; a
                // "Candy_2" candy only feeds jars whose names begin with "Candy_2".
                List<GameObject> matchingColorBlasts = new List<GameObject>();
                GameObject colorBlastWithLeastCount = null;
                // 9999 acts as a ceiling above any jar count, so the first jar with a positive
                // count always replaces it.
                var leastVal = 9999;
                foreach (GameObject h in colorBlastContainer)
                {
                    //this is honeycomb
                    if (b._Candy.name.Substring(0, 7).Equals(h.name.Substring(0, 7)))
                    {
                        matchingColorBlasts.Add(h);
                    }
                }

                // Holds the matching jars in rising order of their remaining count; each outer
                // pass adds the in-range jar with the smallest positive "hide" number and removes
                // it from matchingColorBlasts so the next pass finds the next smallest.
                List<GameObject> ColorBlastContainer = new List<GameObject>();
                //in honey comb there are some sets with number 1 and some with number 2 and some with number 3 or so on..
                //this is for quest board completion calculation..
                //if the block candy has number 2 on its set and number of boards are 3, then when all the blocks of number 1 are destroyed on all the baords,then
                //it will blast block of number 2 in current board, then it blocks of number 3 in current board and if it is last current board,it will continue blasting block of number 1 in from all boards.
                for (int i = 0; i < matchingColorBlasts.Count; i++)
                {
                    //this is matching set for honey comb
                    foreach (GameObject h in matchingColorBlasts)
                    {
                        // The child named "hide" holds a jar's remaining count as text, and it is
                        // parsed with int.Parse, so it has to stay a plain integer.
                        TextMesh displayText = h.transform.Find("hide").GetComponent<TextMesh>();

                        // In quest mode a jar counts only if its row lies between
                        // TakeBoundry.HigherBoundry and TakeBoundry.LowerBoundry inclusive; a jar
                        // at zero or below is never picked.
                        if (LevelReader.instance.CheckQuestMode && displayText != null && GetBlockFromCandy(h)._RowID <= TakeBoundry.LowerBoundry && GetBlockFromCandy(h)._RowID >= TakeBoundry.HigherBoundry)
                        {

                            if (int.Parse(displayText.text) > 0)
                            {
                                int tempCounter = int.Parse(displayText.text);
                                if (tempCounter < leastVal)
                                {
                                    leastVal = tempCounter;
                                    colorBlastWithLeastCount = h;
                                }
                            }
                        }
                        //this is for endless boards
                        else if (!LevelReader.instance.CheckQuestMode && displayText != null && GetBlockFromCandy(h)._RowID >= ((GamePlayUI.instance.CurrentBoard - 1) * 9) && GetBlockFromCandy(h)._RowID < TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9))
                        {
                            // Endless mode uses a window of TotalRowCount rows starting nine rows
                            // per board; on board 2 that is rows 9 up to 9 + TotalRowCount - 1.
                            if (int.Parse(displayText.text) > 0)
                            {
                                int tempCounter = int.Parse(displayText.text);
                                if (tempCounter < leastVal)
                                {
                                    leastVal = tempCounter;
                                    colorBlastWithLeastCount = h;
                                }
                            }
                        }
                    }
                    // If no jar qualified on this pass, null is added; the loop below skips null
                    // entries.
                    ColorBlastContainer.Add(colorBlastWithLeastCount);
                    matchingColorBlasts.Remove(colorBlastWithLeastCount);
                    colorBlastWithLeastCount = null;
                    leastVal = 9999;
                }
                // _count is the amount still to spend, starting at one candy; IsCountReducing is
                // set once a jar absorbs it so the loop can stop.
                int _count = 1;
                bool IsCountReducing = false;
                // Jars are visited from smallest to largest count, so the candy goes to the jar
                // closest to completion first.
                foreach (GameObject hm in ColorBlastContainer)
                {
                    // __count is the leftover passed on to the next jar; it stays 0 when a jar
                    // absorbs everything or the entry is null.
                    int __count = 0;
                    if (hm != null)
                    {
                        // The "main" child is the jar's objective visual, destroyed below once the
                        // jar's count reaches zero.
                        GameObject ColorB_blatsUI = hm.transform.Find("main").gameObject;

                        // Particles come from the pool under the key "Candy_1", and the sprite is
                        // switched to the candy's own colour on the next lines.
                        GameObject candyParticle = ParticleSpawner.ParticlePool.Spawn("Candy_1").gameObject;
                        tk2dSprite candyParticleSprite = candyParticle.GetComponent<tk2dSprite>();

                        // The particle starts at the candy's position with z set to -7.5.
                        candyParticleSprite.spriteId = candyParticleSprite.GetSpriteIdByName(b._Candy.name.Substring(0, 7));
                        candyParticle.transform.position = new Vector3(b._Candy.transform.position.x, b._Candy.transform.position.y, -7.5f);
                        // If the jar has a child named for the candy's digit, for example
                        // "Candy_4_Blast", its lid animation opens and the lid sound plays before
                        // the particle arrives.
                        if (hm.transform.Find("Candy_" + b._Candy.name.Substring(6, 1) + "_Blast") != null)
                        {
                            Transform colorblastObject = hm.transform.Find("Candy_" + b._Candy.name.Substring(6, 1) + "_Blast").transform;
                            colorblastObject.transform.Find("honey_comb_jarTop_anim_f").GetComponent<Animator>().SetBool("Honey_Jar_Up", true);
                            StartCoroutine(PlayClip(GamePlaySounds.instance.LidOpenSound));
                        }

                        // Staggers successive particles by 0.05 s and wraps to 0 once past 1.5;
                        // from 1.5 it becomes 1.55, and the next call resets it to 0.
                        HoneyCombDelay = HoneyCombDelay > 1.5f ? 0f : HoneyCombDelay + 0.05f;
                        Vector3 tempobject_pos = hm.transform.position;
                        tempobject_pos.y = tempobject_pos.y + 0.15f;
                        candyParticle.gameObject.AddComponent<SlerpTest9>();
                        candyParticle.gameObject.GetComponent<SlerpTest9>().delay = HoneyCombDelay;
                        candyParticle.gameObject.GetComponent<SlerpTest9>().startAnimation(candyParticle.transform.position, tempobject_pos, new collectCandyComplete(candyParticle, ColorB_blatsUI.transform, null, _count, null, hm));

                        // delayForMixer grows by 0.2 s for every particle sent to a jar.
                        delayForMixer = delayForMixer + 0.2f;

                        #region collider
                        // The count is lowered here, at once, while the particle is still in
                        // flight, so the next candy's smallest-count search already sees the new
                        // value.
                        TextMesh displayText = hm.transform.Find("hide").GetComponent<TextMesh>();
                        if (displayText != null)
                        {
                            // Example: with "hide" at 3 and _count 1, the text becomes "2" and the
                            // loop stops after this jar.
                            int currentNewCount = int.Parse(displayText.text);
                            // When the jar holds less than _count, __count keeps the excess, and
                            // the expression below sets the jar's text to 0.
                            if (_count <= currentNewCount)
                            {
                                displayText.text = (currentNewCount - _count).ToString();
                                IsCountReducing = true;
                            }
                            else
                            {
                                // The excess carried to the next jar is _count minus the jar's
                                // remaining count.
                                __count = _count - currentNewCount;
                                displayText.text = (currentNewCount - (_count - __count)).ToString();
                            }

                            // A jar at zero or below loses its "main" visual and is queued once in
                            // generateColorBlast; the Contains check keeps duplicates out.
                            if (int.Parse(displayText.text) <= 0)
                            {
                                Destroy(ColorB_blatsUI);
                                if (!generateColorBlast.Contains(hm))
                                {
                                    generateColorBlast.Add(hm);
                                }

                            }
                        }

                    }

                    // Stops after the first jar that absorbed the whole amount; otherwise the
                    // leftover becomes the amount for the next jar.
                    if (IsCountReducing)
                        break;
                    // After a null entry the amount carried on is 0, and the next jar then absorbs
                    // it with no change to its text.
                    _count = __count;
                }
            }
            #endregion
        }
    }
    /// <summary>
    /// Copies the real tallies into the display fields for the candy's colour, following the same
    /// tag "0" and name-prefix rules as UpdateCandyCounter; with increase set, the boss display
    /// values are copied as well.
    /// </summary>
    void UpdateNewCandyCounter(BlockManager b, bool increase = false)
    {
        if (b != null && b._Candy != null && b._Candy.tag == "0")
        {
            if (increase)
            {
                // Each branch copies the current tally, so calling this twice changes nothing the
                // second time.
                if (b._Candy.name.Substring(0, 7).Equals("Candy_1"))
                {
                    candy1Display = candy1Counter;
                    boss1Display = boss1Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_2"))
                {
                    candy2Display = candy2Counter;
                    boss2Display = boss2Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_3"))
                {
                    candy3Display = candy3Counter;
                    boss3Display = boss3Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_4"))
                {
                    candy4Display = candy4Counter;
                    boss4Display = boss4Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_5"))
                {
                    candy5Display = candy5Counter;
                    boss5Display = boss5Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_6"))
                {
                    candy6Display = candy6Counter;
                    boss6Display = boss6Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_7"))
                {
                    candy7Display = candy7Counter;
                    boss7Display = boss7Counter;
                }
            }
            else
            {
                // The decrease branch copies the candyN displays, plus boss4Display in the Candy_4
                // case.
                if (b._Candy.name.Substring(0, 7).Equals("Candy_1"))
                {
                    candy1Display = candy1Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_2"))
                {
                    candy2Display = candy2Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_3"))
                {
                    candy3Display = candy3Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_4"))
                {
                    candy4Display = candy4Counter;
                    boss4Display = boss4Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_5"))
                {
                    candy5Display = candy5Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_6"))
                {
                    candy6Display = candy6Counter;
                }
                else if (b._Candy.name.Substring(0, 7).Equals("Candy_7"))
                {
                    candy7Display = candy7Counter;
                }
            }
        }
    }
    /// <summary>
    /// For each matched block it gathers the eight neighbours that hold a tag "0" candy, then keeps
    /// those neighbours that are not themselves matched, are not gathered twice, and sit on a block
    /// type from 42 to 51.
    /// </summary>
    void AddCountInAdjacents(List<BlockManager> MatchedBlocks)
    {
        // dists spans every matched block, so a neighbour shared by two matched blocks is added
        // only once.
        List<BlockManager> dists = new List<BlockManager>();

        foreach (BlockManager bB in MatchedBlocks)
        {
            List<BlockManager> dist = new List<BlockManager>();

            if (bB._UpAdjacentBlock != null && bB._UpAdjacentBlock._Candy != null && bB._UpAdjacentBlock._Candy.tag == "0")
            {
                dist.Add(bB._UpAdjacentBlock);
            }
            if (bB._RightAdjacentBlock != null && bB._RightAdjacentBlock._Candy != null && bB._RightAdjacentBlock._Candy.tag == "0")
            {
                dist.Add(bB._RightAdjacentBlock);
            }
            if (bB._DownAdjacentBlock != null && bB._DownAdjacentBlock._Candy != null && bB._DownAdjacentBlock._Candy.tag == "0")
            {
                dist.Add(bB._DownAdjacentBlock);
            }
            if (bB._LeftAdjacentBlock != null && bB._LeftAdjacentBlock._Candy != null && bB._LeftAdjacentBlock._Candy.tag == "0")
            {
                dist.Add(bB._LeftAdjacentBlock);
            }
            if (bB._LeftUpperAdjacentBlock != null && bB._LeftUpperAdjacentBlock._Candy != null && bB._LeftUpperAdjacentBlock._Candy.tag == "0")
            {
                dist.Add(bB._LeftUpperAdjacentBlock);
            }
            if (bB._RightUpperAdjacentBlock != null && bB._RightUpperAdjacentBlock._Candy != null && bB._RightUpperAdjacentBlock._Candy.tag == "0")
            {
                dist.Add(bB._RightUpperAdjacentBlock);
            }
            if (bB._LeftDownAdjacentBlock != null && bB._LeftDownAdjacentBlock._Candy != null && bB._LeftDownAdjacentBlock._Candy.tag == "0")
            {
                dist.Add(bB._LeftDownAdjacentBlock);
            }
            if (bB._RightDownAdjacentBlock != null && bB._RightDownAdjacentBlock._Candy != null && bB._RightDownAdjacentBlock._Candy.tag == "0")
            {
                dist.Add(bB._RightDownAdjacentBlock);
            }

            // Example: a neighbour holding "Candy_3" gives Candytype 3, and it is kept only if
            // orderNo contains 2.
            foreach (BlockManager b in dist)
            {
                if (!dists.Contains(b) && !MatchedBlocks.Contains(b))
                {
                    // The block type range 42 to 51 is checked on the neighbour, not on the
                    // matched block.
                    if (b != null && b._Candy != null && b._Candy.tag == "0" && b._BlockType > 41 && b._BlockType < 52)
                    {
                        // The digit at index 6 must parse as an integer, or int.Parse throws.
                        int Candytype = int.Parse(b._Candy.name.Substring(6, 1));
                        if (orderNo.Contains(Candytype - 1))
                            dists.Add(b);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Yields once before acting, so the candy is destroyed and counted on a later frame rather
    /// than in the caller's current step.
    /// </summary>
    private IEnumerator GeneratePowerBlock(BlockManager b)
    {
        yield return new WaitForSeconds(0);

        // StartCoroutine runs DestroyThisCandy up to its first yield before returning, and the
        // counter increase follows it in the same frame.
        StartCoroutine(DestroyThisCandy(b, 0, false, 0, true));
        UpdateCandyCounter(b, true);
    }

    /// <summary>
    /// Returns a pooled candy particle to ParticleSpawner's pool instead of destroying it.
    /// </summary>
    void destroyCandiesForKey(GameObject candy)
    {
        ParticleSpawner.ParticlePool.Despawn(candy.transform);
    }

    /// <summary>
    /// Runs when a collected piece reaches a gumball machine objective; it checks whether the
    /// machine's order is now met and then starts the coin-in animation.
    /// </summary>
    void destroyStrawberry(collectCandyComplete ccc)
    {
        if (ccc.targetObj != null)
        {
            StartCoroutine(PlayClip(GamePlaySounds.instance.CoinGoToGumMachine));
            if (strawberryTxt != null)
            {
                // The order number is parsed from the parent's name starting at character 18, so
                // that part of the name must be an integer.
                int orderNo = int.Parse(strawberryTxt.transform.parent.name.Substring(18));
                // This local orderNo hides the field; this.orderNo is the list of active orders,
                // and its index picks the matching entry in orderCounts.
                int count = this.orderNo.IndexOf(orderNo);
                if (count > -1 && count < orderCounts.Count)
                {
                    int orderCount = orderCounts[count];
                    // Uses strawberryCounter + 1 because this piece is not counted yet; with an
                    // order count of 5 and a counter of 4, the block is queued in
                    // gumBallReadyToBlast.
                    if (strawberryCounter + 1 >= orderCount)
                    {
                        gumBallReadyToBlast.Add(ccc.blk);
                    }
                }
            }
            StartCoroutine(strawberryBallAnim(ccc));
        }
    }

    /// <summary>
    /// Waits 1.6 s, plays the blast sound and trigger, waits another second, then detaches the
    /// candy, switches the block to its follow-on type and records the column.
    /// </summary>
    IEnumerator destroyGumBallAnim(BlockManager b)
    {
        // The two waits give 2.6 s in all before the candy object is released.
        yield return new WaitForSeconds(1.6f);
        StartCoroutine(PlayClip(GamePlaySounds.instance.GumBallMachinBlast));
        b._Candy.transform.Find("soda idle/gumball_machine").GetComponent<Animator>().SetTrigger("gumBallBlast");
        yield return new WaitForSeconds(1f);

        // The block's candy reference is cleared before recycling, so nothing else reads it while
        // RecycleThisCandy runs.
        GameObject candyObj = b._Candy;
        b._Candy = null;
        // Mappings: type 42 becomes 44, 43 becomes 45 and 46 becomes 47; any other type is left as
        // it is.
        if (b._BlockType == 42)
        {
            b._BlockType = 44;
        }
        else if (b._BlockType == 43)
        {
            b._BlockType = 45;
        }
        else if (b._BlockType == 46)
        {
            b._BlockType = 47;
        }
        if (candyObj != null)
        {
            StartCoroutine(RecycleThisCandy(candyObj));
        }

        // A column is added to affectedColumns only once.
        if (!affectedColumns.Contains(b._ColumnID))
        { 
            affectedColumns.Add(b._ColumnID);
        }
    }

    /// <summary>
    /// Waits 0.4 s, then moves the flying gumball to sorting order 2.
    /// </summary>
    IEnumerator gumballsortingOrder(GameObject candySmall)
    {
        yield return new WaitForSeconds(0.4f);
        candySmall.GetComponent<SpriteRenderer>().sortingOrder = 2;
    }

    /// <summary>
    /// Plays the coin-in trigger, then replaces the machine's first inner child with a copy that
    /// scales up, rises, and flies to the rabbit character, ending in destroyCollectGumBall.
    /// </summary>
    IEnumerator strawberryBallAnim(collectCandyComplete ccc)
    {
        // Waits one second after the coin-in trigger so the animation shows before the gumball
        // leaves.
        ccc.candySmall.transform.Find("soda idle/gumball_machine").GetComponent<Animator>().SetTrigger("gumBallCoinIn");
        yield return new WaitForSeconds(1f);

        // The destination handed to destroyCollectGumBall is the objective image under the
        // "img-gameobjective-52" panel.
        Transform ordObj = ObjectiveRootContainer.Find("img-gameobjective-52").Find("img-objective");
        // The copy is made before the original child is destroyed, so the flight uses a fresh
        // object with the same look.
        var candySmall = (GameObject)Instantiate(ccc.candySmall.transform.Find("soda idle/gumball_machine/").GetChild(0).gameObject);
        Destroy(ccc.candySmall.transform.Find("soda idle/gumball_machine/").GetChild(0).gameObject);
        // The copy goes to layer 9 and starts at half scale, 0.3 above the machine, with z at -5.
        candySmall.layer = 9;
        StartCoroutine(gumballsortingOrder(candySmall));
        candySmall.transform.position = new Vector3(ccc.candySmall.transform.position.x, ccc.candySmall.transform.position.y + 0.3f, -5f);
        candySmall.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        // For the first 0.2 s it grows to 1.5 and rises 0.5; the move to the rabbit waits out that
        // 0.2 s and lasts 0.6 s.
        iTween.ScaleTo(candySmall, iTween.Hash("x", 1.5f, "y", 1.5f, "time", 0.2f, "easeType", iTween.EaseType.linear));
        iTween.MoveTo(candySmall, iTween.Hash("y", candySmall.transform.position.y + 0.5f, "easeType", iTween.EaseType.linear, "time", 0.2f));

        // The target is 0.5 above the rabbit character, with z kept at -5 so the gumball stays at
        // the same depth.
        Vector3 target = new Vector3(GamePlayUI.instance.RabbitCharacter.transform.position.x, GamePlayUI.instance.RabbitCharacter.transform.position.y + 0.5f, -5f);
        StartCoroutine(PlayClip(GamePlaySounds.instance.GumBallCollectUp));
        // The shrink to 0.8 starts at 0.4 s and ends at 0.7 s, close to the 0.8 s arrival.
        iTween.MoveTo(candySmall, iTween.Hash("x", target.x, "y", target.y, "delay", 0.2f, "time", 0.6f, "easeType", iTween.EaseType.linear,
                                           "oncompletetarget", gameObject, "oncomplete", "destroyCollectGumBall", "oncompleteparams", new collectCandyComplete(candySmall, ordObj, GetBlockFromCandy(ccc.candySmall), 0), "ignoretimescale", false));
        iTween.ScaleTo(candySmall, iTween.Hash("x", 0.8f, "y", 0.8f, "delay", 0.4f, "time", 0.3f, "easeType", iTween.EaseType.linear));
        StartCoroutine(GumBallObjectiveCompleteAnim(candySmall));

        // The target's name is passed to delayCall2 before Destroy is called on its object.
        StartCoroutine(delayCall2(ccc.targetObj.gameObject.name));
        Destroy(ccc.targetObj.gameObject);
    }

    /// <summary>
    /// Handles a candy reaching a lock box: the box punch-scales, its remaining count drops by one,
    /// and its sprite moves through damage stages as the share destroyed grows.
    /// </summary>
    private void destroyCandiesForLock(collectCandyComplete ccc)
    {
        if (ccc.targetObj != null)
        {
            // The punch scale acts on the count's parent, which is the box, and resetTransforms
            // receives that same object when it ends.
            Transform obj = ccc.targetObj.parent;

            // The effect scales by 1.1 for half a second, then calls resetTransforms on this
            // GamePlay.
            iTween.PunchScale(obj.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", .5f, "oncompletetarget", gameObject, "oncomplete", "resetTransforms", "oncompleteparams", obj.gameObject));

            TextMesh tm = ccc.targetObj.GetComponent<TextMesh>();

            if (tm != null)
            {
                // When the count would reach zero or below, the count object is destroyed instead
                // of being updated.
                int t = int.Parse(tm.text) - 1;
                if (t > 0)
                {
                    tm.text = t.ToString();

                    Transform boxTotalTransform = obj.Find("total");
                    string BlocktinyObjtype = boxTotalTransform.tag;

                    // The "total" child holds the starting count, and its tag records the damage
                    // stage already shown, from "0" to "3".
                    int TotalPopconObj = int.Parse(boxTotalTransform.GetComponent<TextMesh>().text);
                    // The integer division runs before the cast to float; with a total of 8 and 4
                    // left, r = 4 * 100 / 8 = 50.
                    float r = (TotalPopconObj - t) * 100 / TotalPopconObj;

                    tk2dSprite objSprite = obj.GetComponent<tk2dSprite>();
                    // Each stage applies only if the stored stage is lower, so the sprite never
                    // goes back; r = 50 at stage 0 meets the first test and sets stage 1 with
                    // sprite suffix "2".
                    if (((int.Parse(BlocktinyObjtype) < 1) && (r >= 25 && r < 51)))
                    {
                        boxTotalTransform.tag = "1";
                        objSprite.SetSprite(objSprite.CurrentSprite.name.Substring(0, 12) + "2");
                    }
                    else if (((int.Parse(BlocktinyObjtype) < 2) && (r >= 50 && r < 75)))
                    {
                        boxTotalTransform.tag = "2";
                        objSprite.SetSprite(objSprite.CurrentSprite.name.Substring(0, 12) + "3");
                    }
                    else if (((int.Parse(BlocktinyObjtype) < 3) && (r >= 75)))
                    {
                        boxTotalTransform.tag = "3";
                        objSprite.SetSprite(objSprite.CurrentSprite.name.Substring(0, 12) + "4");
                    }
                }
                else
                {
                    // The pooled candy is despawned in every case, even when the target is null.
                    Destroy(ccc.targetObj.gameObject);
                }
            }
        }
        // The candy particle goes back to the pool once the box has been updated.
        ParticleSpawner.ParticlePool.Despawn(ccc.candySmall.transform);
    }

    /// <summary>
    /// Spawns the splash for the candy's colour on the jar, triggers the honey jump, and removes
    /// the splash after one second.
    /// </summary>
    private IEnumerator mixerCollectAnimation(Transform ccc, int candyType)
    {
        // The splash prefab path ends in the candy digit, so "honey_splash_3" is used for colour
        // 3.
        GameObject spleshObj = StackManager.Instance.SpawnPrefabFromResources("GamePlay/honey_splash_" + candyType, true);
        spleshObj.transform.SetParent(ccc.transform);
        spleshObj.transform.localPosition = new Vector3(0, 0.1f, -1f);
        // The animated child is named from the jar's seven-character prefix plus "_Blast", for
        // example "Candy_3_Blast".
        ccc.transform.Find(ccc.transform.name.Substring(0, 7) + "_Blast").GetComponent<Animator>().SetTrigger("HoneyJumpIn");
        yield return new WaitForSeconds(1f);
        // The null check covers a splash that was destroyed along with its jar during the wait.
        if (spleshObj != null)
        {
            Destroy(spleshObj);
        }
    }

    /// <summary>
    /// Runs when a candy particle reaches a honeycomb jar: it plays a rotating collect sound,
    /// starts a splash once per splashDone cycle, lowers the jar's shown count and returns the
    /// particle to the pool.
    /// </summary>
    public void destroyCandiesForColorBlast(collectCandyComplete ccc)
    {
        // The sounds cycle 1, 2, 3, 4, 5, 1: at 5 the counter resets to 0 and the increment below
        // makes it 1, while any value outside 1 to 5 plays nothing and only increments.
        if (colorblastSoundCounter == 1)
        {
            StartCoroutine(PlayClip(GamePlaySounds.instance.honeyCombCandyCollect1));
        }
        else if (colorblastSoundCounter == 2)
        {
            StartCoroutine(PlayClip(GamePlaySounds.instance.honeyCombCandyCollect2));
        }
        else if (colorblastSoundCounter == 3)
        {
            StartCoroutine(PlayClip(GamePlaySounds.instance.honeyCombCandyCollect3));
        }
        else if (colorblastSoundCounter == 4)
        {
            StartCoroutine(PlayClip(GamePlaySounds.instance.honeyCombCandyCollect4));
        }
        else if (colorblastSoundCounter == 5)
        {
            StartCoroutine(PlayClip(GamePlaySounds.instance.honeyCombCandyCollect5));
            colorblastSoundCounter = 0;
        }
        // The increment runs on every call, after any sound.
        colorblastSoundCounter = colorblastSoundCounter + 1;

        // splashDone lets only the first arrival start the splash; later arrivals skip it until
        // the flag is reset.
        if (!splashDone)
        {
            splashDone = true;
            // The colour digit comes from the particle's current sprite name, which
            // UpdateCandyCounter set to the candy's "Candy_N" prefix.
            string candyType = ccc.candySmall.GetComponent<tk2dSprite>().CurrentSprite.name.Substring(6, 1);
            if (ccc.candySmall.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("Candy_" + candyType))
            {
                if (ccc.ColorBlast != null)
                {
                    Transform tr = ccc.ColorBlast.transform;
                    if (tr != null)
                    {
                        StartCoroutine(mixerCollectAnimation(tr, int.Parse(candyType)));
                    }
                }
            }
        }
        // Lowers the text on the target object, which may differ from the jar's "hide" count that
        // UpdateCandyCounter lowers at once.
        if (ccc.targetObj != null)
        {

            TextMesh tm = ccc.targetObj.GetComponent<TextMesh>();
            if (tm != null)
            {
                // Lowers by countToReduce when it is positive, otherwise by one.
                int ci = 1;
                if (ccc.countToReduce > 0)
                {
                    ci = ccc.countToReduce;
                }
                // Example: text "4" with countToReduce 2 gives "2".
                int t = int.Parse(tm.text) - ci;

                // A result of zero or below leaves the text unchanged.
                if (t > 0)
                {
                    tm.text = t.ToString();
                }
            }
        }
        // The particle is always despawned, even when there is no target.
        ParticleSpawner.ParticlePool.Despawn(ccc.candySmall.transform);
    }


    /// <summary>
    /// Polls every 0.1 s until input is allowed and b2 holds a replaceable candy, then replaces it
    /// once, loads the next count from the "array" list, and stops.
    /// </summary>
    IEnumerator checkReplaceThisCandy(BlockManager b, BlockManager b2, TextMesh count1)
    {

        // Yields once before the first check, so the poll begins on a later frame.
        yield return new WaitForSeconds(0);
        while (true)
        {
            // b2 must have a block type from 42 to 51 and a candy whose tag is none of the eight
            // listed values.
            if (InputController.canInput && count1 != null && b2._BlockType > 41 && b2._BlockType < 52 && b2._Candy != null && (b2._Candy.tag != "8" && b2._Candy.tag != "10" && b2._Candy.tag != "11" && b2._Candy.tag != "15" && b2._Candy.tag != "36" && b2._Candy.tag != "18" && b2._Candy.tag != "26" && b2._Candy.tag != "30"))
            {
                StartCoroutine(ReplaceThisCandys(b, b2));
                // "array" is a comma list of counts; the first entry that is not "0" is shown and
                // then set to "0", so each one is used once.
                string element7SplitOptions = ((GameObject)count1.transform.parent.Find("array").gameObject).GetComponent<TextMesh>().text;
                string[] element7CountOptions = element7SplitOptions.Split(',');

                int k = 0;
                // Example: "3,0,2" shows 3 and saves "0,0,2"; the next run shows 2.
                foreach (string cloudNos in element7CountOptions)
                {
                    if (cloudNos != "0")
                    {
                        count1.gameObject.GetComponent<Renderer>().enabled = true;
                        count1.text = cloudNos.ToString();
                        count1.transform.Find("check(Clone)").gameObject.SetActive(false);
                        element7CountOptions[k] = "0";
                        break;
                    }
                    k++;
                }

                // The default list is split on both ',' and '-', and a random entry is taken from
                // it.
                string element7SplitOptionsDefault = ((GameObject)count1.transform.parent.Find("arrayDefault").gameObject).GetComponent<TextMesh>().text;
                string[] element7CountOptionsDefault = element7SplitOptionsDefault.Split(',', '-');
                var index = UnityEngine.Random.Range(0, element7CountOptionsDefault.Length);
                // The default is used only if the count still reads "0" after the loop.
                if (count1.text == "0")
                {
                    count1.gameObject.GetComponent<Renderer>().enabled = true;
                    count1.text = "" + element7CountOptionsDefault[index];
                    count1.transform.Find("check(Clone)").gameObject.SetActive(false);
                }

                // Writes the used-up list back with commas, matching the Split(',') above, and
                // sets "total" to "5".
                string joinArray = ConvertStringArrayToStringJoin(element7CountOptions);
                ((GameObject)count1.transform.parent.Find("array").gameObject).GetComponent<TextMesh>().text = joinArray;
                ((GameObject)count1.transform.parent.Find("total").gameObject).GetComponent<TextMesh>().text = "5";
                // The break ends the polling loop after one replacement.
                break;
            }
            // Between checks the coroutine waits 0.1 s.
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Joins with commas so the output can be split again with Split(',').
    /// </summary>
    string ConvertStringArrayToStringJoin(string[] array)
    {
        string str = String.Join(",", array);
        return str;
    }
    /// <summary>
    /// Same join, using "@" as the separator.
    /// </summary>
    string ConvertStringArrayToStringJoin2(string[] array)
    {
        string str = String.Join("@", array);
        return str;
    }

    /// <summary>
    /// Waits 0.1 s before returning the trail to the pool, so it stays visible briefly after its
    /// candy is despawned.
    /// </summary>
    IEnumerator destroyTrails(Transform trail)
    {
        yield return new WaitForSeconds(0.1f);
        ParticleSpawner.ParticlePool.Despawn(trail);
    }
    /// <summary>
    /// Maps a candy number to an order number by subtracting one, with a result of 0 mapped to 32;
    /// candy 1 gives 32 and candy 5 gives 4.
    /// </summary>
    int getCherryObjectOrderNo(int candyNo)
    {
        candyNo = candyNo - 1;

        if (candyNo == 0)
        {
            candyNo = 32;
        }
        return candyNo;
    }
    /// <summary>
    /// In LandscapeLeft the object is mirrored on x; then the jump trigger plays, and after 0.7 s
    /// the object is moved to layer 5.
    /// </summary>
    IEnumerator AftercookieManAnimation(Transform Cookieman)
    {
        // Other orientations keep the current scale, so the mirroring is not undone here.
        if (OrientationDetector.Instance.currentOrientation == ScreenOrientation.LandscapeLeft)
        {
            Cookieman.transform.localScale = new Vector3(-1f, 1f, 1f);
        }
        Cookieman.transform.Find("cookieMan1" + "/child/" + "cookieMan").GetComponent<Animator>().SetTrigger("JellyJump");
        yield return new WaitForSeconds(0.7f);
        // The final two-second wait follows the layer change, and nothing runs after it.
        Cookieman.gameObject.SetLayerRecursively(5);
        yield return new WaitForSeconds(2f);

    }
    void AnimationComplete(Transform Cookieman)
    {

    }
    #endregion

    #region Collect Animation for Chocolate, Licorice, Candy

    /// <summary>
    /// Called when the object has to be destroyed completely
    /// </summary>
    /// <param name="b">Block</param>
    private void collectChocolate(BlockManager b)
    {
    }
    private void CollectChocolateStart()
    {

    }
    private void destroyCollectChocolate(collectCandyComplete ccc)
    {
    }

    /// <summary>
    /// Called when only the count has to be destroyed
    /// </summary>
    /// <param name="b">Block</param>
    private void collectLicorice(BlockManager b)
    {
        // Sets speedCount back to 1.6; collectAnimCherry lowers it by 2 only while it is above 10.
        speedCount = 1.6f;
    }

    void destroyCollectLicorice()
    {
    }

    /// <summary>
    /// Runs when a licorice or candy piece reaches its objective: it syncs the displayed tallies,
    /// starts the matching delayed call, plays hit effects, and returns the piece and its trail to
    /// the pool.
    /// </summary>
    private void destroyCollectLicorice1(collectCandyComplete ccc)
    {
        // The name is saved before the piece is renamed below, so delayCall2 gets its original
        // name.
        string str = ccc.candySmall.name;
        if (ccc.blk != null)
        {
            UpdateNewCandyCounter(ccc.blk, true);
            StartCoroutine(delayCall(ccc.blk._Candy.name));
        }
        else
        {
            StartCoroutine(delayCall2(str));
        }
        StartCoroutine(PlayClip(GetObjHitSound()));

        objectiveHitAnim(ccc.targetObj.parent);
        if (ccc.targetObj.GetComponent<Animator>() != null)
        {
            ccc.targetObj.GetComponent<Animator>().SetTrigger("ObjAnim");
        }

        // The first child, the trail effect, is moved to the pool root before the piece is
        // despawned, so it outlives the piece and is despawned 0.1 s later by destroyTrails.
        Transform vfx = ccc.candySmall.transform.GetChild(0);
        vfx.SetParent(ParticleSpawner.PartiplePoolRoot);

        // The name and scale are reset so the pooled object matches the state of a new "Candy_1"
        // spawn when it is reused.
        ccc.candySmall.name = "Candy_1";
        ccc.candySmall.transform.localScale = new Vector3(1, 1, 1);
        ParticleSpawner.ParticlePool.Despawn(ccc.candySmall.transform);
        StartCoroutine(destroyTrails(vfx));
    }

    /// <summary>
    /// Works only when a cherry child exists and order 33 is active; it lowers the candy tally and
    /// then copies it to the display.
    /// </summary>
    private void collectAnimCherry(BlockManager b, int candyNo, string name, Transform childCherry)
    {
        if ((childCherry != null) && (orderNo.Contains(33)))
        {
            // speedCount drops by 2 only while above 10, so from 11 it becomes 9, and it stays at
            // 9 on later calls.
            if (speedCount > 10.0f)
            {
                speedCount = speedCount - 2.0f;
            }
            UpdateCandyCounter(b, false);
            UpdateNewCandyCounter(b, false);
        }
    }
    #endregion
}
