/*
 * Runs one boss attack on a single board block. The coroutine first picks an attack case. The pick
 * is weighted through bossAttacksListProb and bossAttacksList, or uniform at random, or forced by
 * the help stage, or taken from the caller. Before the switch it removes or hides state that would
 * clash with the new obstacle: for some cases it recycles the candy, and for cases below 20 it
 * takes back jelly counted by the old block type. Each case then sets sprites, child prefabs and
 * particles, adds to jellyCounter or stoneCounter, refreshes their texts and writes the new
 * _BlockType number. Many cases finish by popping the outer sprite's parent in from zero scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;
using UnityEngine.EventSystems;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Coroutine that rebuilds block b as the obstacle for one attack case and updates the shared
    /// counters and goal texts; it yields no value. A caseId of 0 asks for a pick, and any other
    /// value is used as given unless the help override applies. jelly_bean_blastFlag only matters
    /// for cases 15, 29 and 33, where it trades the pop-in that otherwise starts after 1 s for
    /// pooled particle effects.
    /// </summary>
    public IEnumerator bossAttacksAsPerPro(BlockManager b, int caseId = 0, bool jelly_bean_blastFlag = false)
    {
        // Waits one frame before anything is chosen or changed, so the block is read as it stands
        // after that frame, not at the moment the coroutine was started.
        yield return 0;

        // Index into bossAttacksList chosen by the weighted roll. It stays 0 when no cumulative
        // weight exceeds the roll, so the first listed attack is the fallback.
        int objIndex = 0;
        // Pause in seconds that the stone cases 1 to 12, the layer cases 24 to 27 and the boss box
        // cases 31 and 32 wait before rebuilding the block; the other cases change it in the same
        // frame as the pick.
        float Blastdelay = 0.3f;

        // A caseId of 0, whether defaulted or passed, means pick an attack, so case 0 itself is
        // only reached when the pick yields 0.
        if (caseId == 0)
        {
            // bossAttacksListProb and bossAttacksList are read with the same index, so the weight
            // list must not be longer than the attack list.
            if (bossAttacksListProb.Count > 0)
            {
                // Both bounds are ints, so the int overload of Random.Range runs and pro is a
                // whole number from 0 to 99; weights summing to 100 cover every possible roll.
                float pro = UnityEngine.Random.Range(0, 100);
                // On each pass the inner loop rebuilds the running total of weights 0 through i,
                // so the loop stops at the first index whose cumulative weight exceeds the roll.
                // Example: weights 50, 30, 20 and a roll of 65 give totals 50 and then 80, so
                // objIndex becomes 1.
                for (int i = 0; i < bossAttacksListProb.Count; i++)
                {
                    float total = 0;
                    for (int j = i; j >= 0; j--)
                    {
                        total += bossAttacksListProb[j];
                    }

                    // The comparison is strict, so a roll equal to a running total falls to the
                    // next entry: with weights 50 and 30, a roll of 50 selects index 1, not 0.
                    if (pro < total)
                    {
                        objIndex = i;
                        break;
                    }
                }
                // The attack case is the value stored at the chosen entry, not the index itself.
                caseId = bossAttacksList[objIndex];
            }
            else
            {
                // Without weights, each case from 0 to 29 is equally likely because the upper
                // bound is exclusive. A value that matches no case below, such as 28, leaves only
                // the changes made before the switch.
                caseId = UnityEngine.Random.Range(0, 30);
            }
        }
        // While help is shown at help stage 2, case 31 replaces whatever was picked or passed,
        // including an explicit caseId.
        if (Constants.showHelp && helpMatchBossStage == 2)
        {
            caseId = 31;
        }
        // Cases 7 to 12 and 29 get rid of the cell's candy for good, whereas cases 1 to 6 only
        // hide it further down.
        List<int> dontGenerateCandy = new List<int> { 7, 8, 9, 10, 11, 12, 29 };
        if (dontGenerateCandy.Contains(caseId))
        {
            // The candy is held in a local before the field is cleared, so it can still be handed
            // to RecycleThisCandy afterwards. This happens before any Blastdelay wait, so the
            // candy leaves at once.
            var candy = b._Candy;
            if (b._Candy != null)
            {
                // With the field cleared, the candy checks inside cases 7 to 12 and 29 find
                // nothing to hide.
                b._Candy = null;
                if (candy != null)
                {
                    StartCoroutine(RecycleThisCandy(candy, false));
                }
            }
        }
        // Local handles on the block's outer and inner sprites; the block cases below draw through
        // these two.
        var BlockInnerSprite = b._BlockInnerSprite;
        var BlockOuterSprite = b._BlockOuterSprite;
        // Holds the layer prefab instance that cases 22 to 27 attach under the outer sprite.
        GameObject sixLayerObj = null;
        // For cases below 20 the inner sprite is hidden first, and only the cases that show jelly
        // turn it back on. A jelly-free case such as 3 or 15 therefore ends with no inner sprite.
        if (caseId < 20)
        {
            BlockInnerSprite.gameObject.SetActive(false);
            // Block types 42 to 45 are the ones cases 16 to 19 set, and the jelly they added to
            // jellyCounter is taken back here before the new case adds its own. Example: a type 42
            // block hit by case 17 loses 2 here and gains 1 below, a net change of -1, and becomes
            // type 43.
            if (b._BlockType == 42 || b._BlockType == 44)
            {

                jellyCounter -= 2;
                updateJellyTxt();
            }
            else if (b._BlockType == 43 || b._BlockType == 45)
            {

                jellyCounter -= 1;
                updateJellyTxt();
            }
        }
        // Local references to the wire effect of cases 13 to 15 and the pooled blast of cases 15
        // and 33; the objects themselves stay on as children of the block or in the pool.
        GameObject webDestroy1 = null;
        Transform jelly_bean_blast = null;
        // The block's rotation is reset so the new obstacle is drawn upright whatever rotation the
        // previous block had.
        b._Block.localEulerAngles = Vector3.zero;
        // Each case writes to _BlockType the number the rest of GamePlay uses for the new
        // obstacle. The sprites and counter changes in a case have to agree with that number.
        switch (caseId)
        {
            // Case 0 only sets type 47. Sprites, counters and candy stay as they were, apart from
            // the inner sprite hidden and the jelly taken back above.
            case 0:
                b._BlockType = 47;
                break;
            case 1:
                // Cases 1 to 12 wait Blastdelay, clear the outer sprite's children, show stone and
                // jelly sprites, add to the counters and pop the block in. Cases 1 to 6 keep the
                // candy object but hide it. Cases 7 to 12 use the same six sprite pairs with types
                // 27 to 32, after the candy was recycled.
                yield return new WaitForSeconds(Blastdelay);
                // Destroy only takes effect at the end of the frame, so childCount stays fixed
                // while this loop runs. Every existing child, such as a layer prefab or a shine,
                // is therefore removed.
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                // Resetting to opaque white keeps any tint or alpha left on the reused sprite from
                // carrying over to the new obstacle.
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                // The layer cases 22 to 27 switch this renderer off, so the stone cases turn it
                // back on explicitly.
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                // The sprite ids are looked up by name; the outer name sets the stone level and
                // the inner name sets the jelly level.
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
                // A double stone or double jelly adds 2 to its counter and a single one adds 1.
                // The texts are refreshed right after so the goal display matches the new totals.
                jellyCounter += 2; stoneCounter += 2;
                updateJellyTxt();
                updateStoneTxt();
                b._BlockType = 9;
                // The candy is hidden, not removed, so _Candy still points at it.
                if (b._Candy != null) { b._Candy.gameObject.SetActive(false); }
                // The parent is scaled to zero and tweened back to one over 0.5 s. Everything
                // under that parent grows in together.
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Double stone over single jelly: stone +2, jelly +1, type 10.
            case 2:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;

                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("Jelly");
                jellyCounter += 1; stoneCounter += 2;
                updateJellyTxt();
                updateStoneTxt();
                b._BlockType = 10;
                if (b._Candy != null) { b._Candy.gameObject.SetActive(false); }
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));

                break;
            // Double stone with no jelly: stone +2, type 11. Only stone is shown, so the inner
            // sprite is hidden again.
            case 3:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
                stoneCounter += 2;
                updateStoneTxt();
                b._BlockType = 11;
                if (b._Candy != null) { b._Candy.gameObject.SetActive(false); }
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Single stone over double jelly: stone +1, jelly +2, type 12.
            case 4:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("SingleStoneBlock");
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
                jellyCounter += 2; stoneCounter += 1;
                updateJellyTxt();
                updateStoneTxt();
                b._BlockType = 12;
                if (b._Candy != null) { b._Candy.gameObject.SetActive(false); }
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));

                break;
            // Single stone over single jelly: both counters +1, type 13.
            case 5:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("SingleStoneBlock");
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("Jelly");
                jellyCounter += 1; stoneCounter += 1;
                updateJellyTxt();
                updateStoneTxt();
                b._BlockType = 13;
                if (b._Candy != null) { b._Candy.gameObject.SetActive(false); }
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Single stone alone: stone +1, type 14, with the inner sprite hidden.
            case 6:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("SingleStoneBlock");
                stoneCounter += 1;
                updateStoneTxt();
                b._BlockType = 14;
                if (b._Candy != null) { b._Candy.gameObject.SetActive(false); }
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Same sprites and counts as case 1 but type 27; there is no candy to hide, because it
            // was recycled before the switch.
            case 7:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
                jellyCounter += 2; stoneCounter += 2;
                updateJellyTxt();
                updateStoneTxt();
                b._BlockType = 27;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Same as case 2, with type 28.
            case 8:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("Jelly");
                jellyCounter += 1; stoneCounter += 2;
                updateJellyTxt();
                updateStoneTxt();
                b._BlockType = 28;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Same as case 3, with type 29.
            case 9:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("DoubleStoneBlock");
                stoneCounter += 2;
                updateStoneTxt();
                b._BlockType = 29;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Same as case 4, with type 30.
            case 10:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("SingleStoneBlock");
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
                jellyCounter += 2; stoneCounter += 1;
                updateJellyTxt();
                updateStoneTxt();
                b._BlockType = 30;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Same as case 5, with type 31.
            case 11:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("SingleStoneBlock");
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("Jelly");
                jellyCounter += 1; stoneCounter += 1;
                updateJellyTxt();
                updateStoneTxt();
                b._BlockType = 31;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Same as case 6, with type 32.
            case 12:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("SingleStoneBlock");
                stoneCounter += 1;
                updateStoneTxt();
                b._BlockType = 32;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Cases 13 to 15 make a wired block at once, with no Blastdelay wait and no clearing
            // of children, and they keep the candy. Case 13 adds double jelly (+2, type 39), 14
            // adds single jelly (+1, type 40) and 15 adds no jelly (type 41).
            case 13:
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("WiredBlock");
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
                jellyCounter += 2;
                updateJellyTxt();
                b._BlockType = 39;
                // SetParent keeps the world transform by default, so the local position and scale
                // are set afterwards: local z -1 and unit scale relative to the block.
                webDestroy1 = (GameObject)Instantiate(Resources.Load("GamePlay/wire candy-white"));
                webDestroy1.transform.SetParent(b._Block.transform);
                webDestroy1.transform.localPosition = new Vector3(0, 0, -1f);
                webDestroy1.transform.localScale = Vector3.one;
                webDestroy1.transform.name = "WireCandyParticle";
                // Candy under the wire has its idle animation switched off. For tag 3 a nested
                // child and its Animator are disabled, and for tags 1, 2, 4, 37 and 38 the whole
                // soda idle child is hidden. Other tags are left as they are, and these lookups
                // expect a child named soda idle to exist.
                if (b._Candy != null)
                {
                    if (b._Candy.tag == "3")
                    {
                        b._Candy.transform.Find("soda idle").GetChild(0).GetChild(0).gameObject.SetActive(false);
                        b._Candy.transform.Find("soda idle").GetChild(0).GetComponent<Animator>().enabled = false;
                    }
                    else if (b._Candy.tag == "4" || b._Candy.tag == "1" || b._Candy.tag == "2" || b._Candy.tag == "37" || b._Candy.tag == "38")
                    {
                        b._Candy.transform.Find("soda idle").gameObject.SetActive(false);
                    }
                }
                break;
            // Single-jelly wired block, type 40; the remaining steps match case 13.
            case 14:
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("WiredBlock");
                BlockOuterSprite.gameObject.SetActive(true);
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("Jelly");
                jellyCounter += 1;
                updateJellyTxt();
                b._BlockType = 40;

                webDestroy1 = (GameObject)Instantiate(Resources.Load("GamePlay/wire candy-white"));
                webDestroy1.transform.SetParent(b._Block.transform);
                webDestroy1.transform.localPosition = new Vector3(0, 0, -1f);
                webDestroy1.transform.localScale = Vector3.one;
                webDestroy1.transform.name = "WireCandyParticle";
                if (b._Candy != null)
                {
                    if (b._Candy.tag == "3")
                    {
                        b._Candy.transform.Find("soda idle").GetChild(0).GetChild(0).gameObject.SetActive(false);
                        b._Candy.transform.Find("soda idle").GetChild(0).GetComponent<Animator>().enabled = false;
                    }
                    else if (b._Candy.tag == "4" || b._Candy.tag == "1" || b._Candy.tag == "2" || b._Candy.tag == "37" || b._Candy.tag == "38")
                    {
                        b._Candy.transform.Find("soda idle").gameObject.SetActive(false);
                    }
                }
                break;
            // Wired block with no jelly, type 41; the inner sprite stays hidden from the step
            // before the switch.
            case 15:
                // With the flag set, a pooled blast is spawned 0.9 units lower on z than the block
                // and the block shows without a pop. Otherwise the block pops in after a 1 s
                // delay.
                if (jelly_bean_blastFlag)
                {
                    jelly_bean_blast = ParticleSpawner.ParticlePool.Spawn("crystal_ball_blast (2)");
                    jelly_bean_blast.position = new Vector3(b._Block.position.x, b._Block.position.y, b._Block.position.z - 0.9f);
                }
                else
                {

                    BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                    iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f, "delay", 1f));
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("WiredBlock");
                BlockOuterSprite.gameObject.SetActive(true);
                b._BlockType = 41;
                webDestroy1 = (GameObject)Instantiate(Resources.Load("GamePlay/wire candy-white"));
                webDestroy1.transform.SetParent(b._Block.transform);
                webDestroy1.transform.localPosition = new Vector3(0, 0, -1f);
                webDestroy1.transform.localScale = Vector3.one;
                webDestroy1.transform.name = "WireCandyParticle";
                if (b._Candy != null)
                {
                    if (b._Candy.tag == "3")
                    {
                        b._Candy.transform.Find("soda idle").GetChild(0).GetChild(0).gameObject.SetActive(false);
                        b._Candy.transform.Find("soda idle").GetChild(0).GetComponent<Animator>().enabled = false;
                    }
                    else if (b._Candy.tag == "4" || b._Candy.tag == "1" || b._Candy.tag == "2" || b._Candy.tag == "37" || b._Candy.tag == "38")
                    {
                        b._Candy.transform.Find("soda idle").gameObject.SetActive(false);
                    }
                }
                break;
            // Cases 16 to 19 only set jelly on the inner sprite and leave the outer sprite, the
            // candy and the scale as they are. Cases 16 and 18 add double jelly with types 42 and
            // 44, and cases 17 and 19 add single jelly with types 43 and 45. These four types are
            // the ones the step before the switch takes back.
            case 16:
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
                jellyCounter += 2;
                updateJellyTxt();
                b._BlockType = 42;
                break;
            case 17:
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("Jelly");
                jellyCounter += 1;
                updateJellyTxt();
                b._BlockType = 43;
                break;
            case 18:
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("DoubleJelly");
                jellyCounter += 2;
                updateJellyTxt();
                b._BlockType = 44;
                break;
            case 19:
                BlockInnerSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockInnerSprite.gameObject.SetActive(true);
                BlockInnerSprite.spriteId = BlockInnerSprite.GetSpriteIdByName("Jelly");
                jellyCounter += 1;
                updateJellyTxt();
                b._BlockType = 45;
                break;
            // Cases 20 and 21 act on the candy rather than on the block sprites, and they expect
            // _Candy to be set. The candy's children are removed, its mesh is shown, and
            // GenerateObjectBreak is called with false here and with true in case 21.
            case 20:
                if (b._Candy.transform.childCount > 0)
                {
                    for (int i = 0; i < b._Candy.transform.childCount; i++)
                    {
                        Destroy(b._Candy.transform.GetChild(i).gameObject);
                    }
                }
                b._Candy.GetComponent<MeshRenderer>().enabled = true;
                GenerateObjectBreak(b._Candy, false);
                // When 21 is among the level's order goals, its required count grows by one and
                // the label shows what is left. Example: a count of 5 with ObjectBreakCounter at 2
                // becomes 6 and shows 4.
                if (orderNo.Contains(21))
                {
                    var index = orderNo.IndexOf(21);
                    orderCounts[index] = orderCounts[index] + 1;
                    var num = orderCounts[index];
                    objBreakTxt.text = (num - ObjectBreakCounter).ToString();
                }

                break;
            // Same as case 20 but passing true to GenerateObjectBreak. The renderer is enabled
            // before the children are cleared, which gives the same result because Destroy is
            // deferred.
            case 21:
                b._Candy.GetComponent<MeshRenderer>().enabled = true;
                if (b._Candy.transform.childCount > 0)
                {
                    for (int i = 0; i < b._Candy.transform.childCount; i++)
                    {
                        Destroy(b._Candy.transform.GetChild(i).gameObject);
                    }
                }
                GenerateObjectBreak(b._Candy, true);
                if (orderNo.Contains(21))
                {
                    var index = orderNo.IndexOf(21);
                    orderCounts[index] = orderCounts[index] + 1;
                    var num = orderCounts[index];
                    objBreakTxt.text = (num - ObjectBreakCounter).ToString();
                }
                break;
            // Cases 22 to 27 build a layered block: the outer sprite holds case1 with its renderer
            // off, and a layer prefab under it, at local z -0.01, does the drawing. The tag equals
            // six minus the layers in the prefab: sixLayer gets 0, fiveLayer 1, and so on down to
            // oneLayer with 5.
            case 22:
                BlockOuterSprite.tag = "0";
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("case1");
                // The outer sprite itself is not drawn; only the child prefab shows.
                BlockOuterSprite.GetComponent<Renderer>().enabled = false;

                // Every layer case gives its prefab the same name, sixLayerObj, whatever its layer
                // count.
                sixLayerObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/sixLayer"));
                sixLayerObj.name = "sixLayerObj";
                sixLayerObj.transform.SetParent(BlockOuterSprite.transform);
                sixLayerObj.transform.localPosition = new Vector3(0, 0, -0.01f);
                sixLayerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // By layer count the types are 35, 34, 33, 17, 16 and 15 for six layers down to
                // one.
                b._BlockType = 35;
                break;
            // Five layers, tag 1, type 34. Like case 22, it does not wait, does not clear children
            // and does not pop in.
            case 23:
                BlockOuterSprite.tag = "1";
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("case1");
                BlockOuterSprite.GetComponent<Renderer>().enabled = false;
                sixLayerObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/fiveLayer"));
                sixLayerObj.name = "sixLayerObj";
                sixLayerObj.transform.SetParent(BlockOuterSprite.transform);
                sixLayerObj.transform.localPosition = new Vector3(0, 0, -0.01f);
                sixLayerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                b._BlockType = 34;
                break;
            // Cases 24 to 27 add the steps that 22 and 23 skip: the Blastdelay wait, hiding the
            // inner sprite, clearing outer children so no older layer prefab remains, and the
            // pop-in. This case is four layers, tag 2, type 33.
            case 24:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.tag = "2";
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("case1");
                BlockOuterSprite.GetComponent<Renderer>().enabled = false;
                sixLayerObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/fourLayer"));
                sixLayerObj.name = "sixLayerObj";
                sixLayerObj.transform.SetParent(BlockOuterSprite.transform);
                sixLayerObj.transform.localPosition = new Vector3(0, 0, -0.01f);
                sixLayerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                b._BlockType = 33;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Three layers, tag 3, type 17.
            case 25:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.tag = "3";
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("case1");
                BlockOuterSprite.GetComponent<Renderer>().enabled = false;
                sixLayerObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/threeLayer"));
                sixLayerObj.name = "sixLayerObj";
                sixLayerObj.transform.SetParent(BlockOuterSprite.transform);
                sixLayerObj.transform.localPosition = new Vector3(0, 0, -0.01f);
                sixLayerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                b._BlockType = 17;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Two layers, tag 4, type 16.
            case 26:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.tag = "4";
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("case1");
                BlockOuterSprite.GetComponent<Renderer>().enabled = false;
                sixLayerObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/twoLayer"));
                sixLayerObj.name = "sixLayerObj";
                sixLayerObj.transform.SetParent(BlockOuterSprite.transform);
                sixLayerObj.transform.localPosition = new Vector3(0, 0, -0.01f);
                sixLayerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                b._BlockType = 16;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // One layer, tag 5, type 15.
            case 27:
                yield return new WaitForSeconds(Blastdelay);
                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.tag = "5";
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("case1");
                BlockOuterSprite.GetComponent<Renderer>().enabled = false;
                sixLayerObj = (GameObject)Instantiate(Resources.Load("Prefabs/GamePlay/oneLayer"));
                sixLayerObj.name = "sixLayerObj";
                sixLayerObj.transform.SetParent(BlockOuterSprite.transform);
                sixLayerObj.transform.localPosition = new Vector3(0, 0, -0.01f);
                sixLayerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                b._BlockType = 15;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                break;
            // Chocolate block, type 38; its candy was already recycled before the switch.
            case 29:
                // With the flag, the fall sound plays and two pooled particles appear 2.9 units
                // lower on z than the block, then the coroutine waits 0.3 s before the sprite
                // changes. Without the flag, the block pops in after 1 s.
                if (jelly_bean_blastFlag)
                {
                    StartCoroutine(PlayClip(GamePlaySounds.instance.LicoriceFallDown, 0f));
                    var licorise_bird = ParticleSpawner.ParticlePool.Spawn("licorise-bird");
                    licorise_bird.position = new Vector3(b._Block.position.x, b._Block.position.y, b._Block.position.z - 2.9f);
                    var licorise_Spread = ParticleSpawner.ParticlePool.Spawn("licorise_Spread");
                    licorise_Spread.position = new Vector3(b._Block.position.x, b._Block.position.y, b._Block.position.z - 2.9f);
                    yield return new WaitForSeconds(0.3f);
                }
                else
                {

                    BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                    iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f, "delay", 1f));
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("chocolate");
                // The block is added to InfectedBlocks, the list shared with the rest of GamePlay.
                InfectedBlocks.Add(b);
                b._BlockType = 38;
                break;
            // First boss box stage: after Blastdelay the outer children are cleared, boss_box_1 is
            // shown as type 55 and the candy is hidden. This is the case the help override forces.
            case 31:
                yield return new WaitForSeconds(Blastdelay);

                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("boss_box_1");
                b._BlockType = 55;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                if (b._Candy != null) { b._Candy.SetActive(false); }
                break;
            // Second boss box stage, boss_box_2 and type 56. The random pick never yields it, so
            // it is selected only by a passed caseId or by an entry in bossAttacksList.
            case 32:
                yield return new WaitForSeconds(Blastdelay);

                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("boss_box_2");
                b._BlockType = 56;
                BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                if (b._Candy != null) { b._Candy.SetActive(false); }
                break;
            // Five-layer rock candy, type 57, with tag 5 on the outer sprite. It has no Blastdelay
            // wait and, like case 32, is reached only through a passed caseId or bossAttacksList.
            case 33:
                if (BlockInnerSprite.gameObject.activeInHierarchy) { BlockInnerSprite.gameObject.SetActive(false); }
                StartCoroutine(PlayClip(GamePlaySounds.instance.LicoriceGrothSound, 1f));
                // The outer children are cleared before the shine further down is created, so the
                // shine is not among the children this loop removes.
                if (BlockOuterSprite.gameObject.transform.childCount > 0)
                {
                    for (int i = 0; i < BlockOuterSprite.gameObject.transform.childCount; i++)
                    {
                        Destroy(BlockOuterSprite.gameObject.transform.GetChild(i).gameObject);
                    }
                }
                // With the flag set, the blast particle spawns, the pop starts at once and the
                // candy is hidden now. Without it, the pop starts after 1 s and candyViewFalse is
                // started with 1.3 s.
                if (jelly_bean_blastFlag)
                {
                    jelly_bean_blast = ParticleSpawner.ParticlePool.Spawn("crystal_ball_blast (2)");
                    jelly_bean_blast.position = new Vector3(b._Block.position.x, b._Block.position.y, b._Block.position.z - 0.9f);
                    BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                    iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f));
                    if (b._Candy != null) { b._Candy.gameObject.SetActive(false); }
                }
                else
                {

                    BlockOuterSprite.transform.parent.localScale = Vector3.zero;
                    iTween.ScaleTo(BlockOuterSprite.transform.parent.gameObject, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.5f, "delay", 1f));
                    if (b._Candy != null) { StartCoroutine(candyViewFalse(b._Candy, 1.3f)); }
                }
                BlockOuterSprite.color = new Color(1f, 1f, 1f, 1f);
                BlockOuterSprite.gameObject.SetActive(true);
                BlockOuterSprite.GetComponent<Renderer>().enabled = true;
                // layer_5 is drawn by the outer sprite with its renderer on, unlike cases 22 to
                // 27, where a child prefab draws the layers.
                BlockOuterSprite.spriteId = BlockOuterSprite.GetSpriteIdByName("layer_5");
                BlockOuterSprite.tag = "5";
                b._BlockType = 57;

                // The shine is parented to the outer sprite at local z -1 and unit scale. Because
                // it is a child of that sprite, a later case on this block that clears outer
                // children destroys it.
                GameObject layer_shine = (GameObject)Instantiate(Resources.Load("GamePlay/rock_candy_5layer_shine"));
                layer_shine.name = "layer_shine";
                layer_shine.transform.SetParent(BlockOuterSprite.gameObject.transform);
                layer_shine.transform.localPosition = new Vector3(0, 0, -1f);
                layer_shine.transform.localScale = Vector3.one;
                // This hides the candy at once on both paths, including the path that also started
                // candyViewFalse.
                if (b._Candy != null) { b._Candy.SetActive(false); }
                break;
        }
    }
}
