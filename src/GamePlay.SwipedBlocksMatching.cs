/*
 * Resolves a move from a list of blocks whose first two entries carry the candies being combined.
 * It reads both candy tags and runs at most one special routine: stripe+stripe, wrapped+wrapped,
 * rainbow+rainbow, rainbow+plain, rainbow+wrapped, rainbow+stripe, stripe+wrapped or
 * stripe+special. Each routine scores, bumps combo counters, marks blocks through
 * addToMatchedBlock and waits on UpdateMatchBlocks. Otherwise the chain path clears the chain,
 * keeps one block back to become a power candy, and opens surprise candies. It then cascades
 * affected columns, re-swipes, or starts afterMove outside quest mode, sharing many GamePlay
 * fields across its yields.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Coroutine that expects at least two entries, since indexes 0 and 1 are read without a check,
    /// and every candy tag must parse as an int or int.Parse throws. The caller's list is changed
    /// in place: the rainbow branches remove the partner, and the chain path removes the block kept
    /// for a power and any tag-35 or tag-21 blocks. doReSwipe is a local copy. Every combination
    /// sets it false, so only moves that reach the end with no affected columns can call
    /// SwipeThisCandys again.
    /// </summary>
    public IEnumerator CheckMatchingForSwipedBlocks(List<BlockManager> UpdatedBlocks, bool doReSwipe)
    {
        // Stays true unless a combination claims the move. The stripe+stripe and stripe+wrapped
        // branches leave it true when the list has three or more blocks, so a chain made in the
        // same move is still cleared by the chain path after the combination blast.
        bool doCheckForNormalCase = true;
        // Both per-move fields are reset at the start of every call, so nothing from the previous
        // move carries into this one.
        hitbyuserhealthToDeduct = 0f;
        splashDone = false;

        //candyType for 1st block
        int FirstBlockTag = int.Parse(UpdatedBlocks[0]._Candy.tag);

        //candyType for 2nd block
        int SecondBlockTag = int.Parse(UpdatedBlocks[1]._Candy.tag);


        //if shaky block behind then we set "SecondBlockTag" as "0" because it is not candy block.
        if (UpdatedBlocks[1]._BlockType > 90)
        {
            // A zero here routes the pair to the rainbow-with-plain branch when the first block is
            // a rainbow, or to the chain path, because both of those test for a tag of 0.
            SecondBlockTag = 0;
        }

        //For when Stripe and another type of Stripe is dragged together
        if (FirstBlockTag == (int)CandyType.StripeHorizontal || FirstBlockTag == (int)CandyType.StripeVertical || FirstBlockTag == (int)CandyType.StripeSugarCrush || FirstBlockTag == (int)CandyType.StripeSugarCrushR)
        {
            // This is a standalone if, not part of the else-if chain that begins at the wrapped
            // pair. Its condition needs both tags to be one of the four stripe kinds, in either
            // order and in any mix, for example horizontal with sugar crush.
            if (SecondBlockTag == (int)CandyType.StripeHorizontal || SecondBlockTag == (int)CandyType.StripeVertical || SecondBlockTag == (int)CandyType.StripeSugarCrush || SecondBlockTag == (int)CandyType.StripeSugarCrushR)
            {
                // Flat bonus for the stripe pair, shown at the first block's position. Hits from
                // the line blast itself are handled by the match and update calls further down.
                AddScore(1000, UpdatedBlocks[0]._Block.position);
                doReSwipe = false;

                // Exactly two blocks means only the pair was moved, so the chain path is skipped.
                // With three or more, the same move also made an ordinary chain that still has to
                // be cleared after the blast.
                if (UpdatedBlocks.Count < 3)
                {
                    doCheckForNormalCase = false;
                }

                // stripeStripe counts the combinations, while stripeCounter counts the stripes
                // used, so it grows by 2 per pair.
                stripeStripe = stripeStripe + 1;
                stripeCounter = stripeCounter + 2;

                // Both candies feed the fire bar with their own tags, followed by a closing (0,
                // null) call. The same three-call pattern recurs in the wrapped and stripe+wrapped
                // branches.
                onFireBarFill(FirstBlockTag, UpdatedBlocks[0]);
                onFireBarFill(SecondBlockTag, UpdatedBlocks[1]);
                onFireBarFill(0, null);

                // Both tags are cleared to "0" before the blast lists are built, so any later tag
                // test on these two candies reads an ordinary candy.
                UpdatedBlocks[0]._Candy.tag = "0";
                UpdatedBlocks[1]._Candy.tag = "0";

                GamePlayUI.instance.PowerCombinationsWithoutRainbow++;

                // Transform.Find returns null when there is no such child, so each lookup is
                // guarded before the "soda idle" child object is destroyed.
                if (UpdatedBlocks[0]._Candy.transform.Find("soda idle") != null) Destroy(UpdatedBlocks[0]._Candy.transform.Find("soda idle").gameObject);
                if (UpdatedBlocks[1]._Candy.transform.Find("soda idle") != null) Destroy(UpdatedBlocks[1]._Candy.transform.Find("soda idle").gameObject);

                //*Jam*//
                if (UpdatedBlocks[0]._BlockType == (int)BlockType.Jam && UpdatedBlocks[0]._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
                {
                    // Spread only happens when the first block is a Jam block whose parent still
                    // has a "JamObj" child. The jam then goes onto the second block, where the
                    // blast is centred. The same test appears in most branches.
                    StartCoroutine(SpreadJam(null, UpdatedBlocks[1]));
                }


                // Collects every block the blast will hit, and is then handed to
                // addToMatchedBlock.
                List<BlockManager> BlockList = new List<BlockManager>();

                // The horizontal and vertical stripe cases build the same blast:
                // GetEntireLineByBlock around the second block with MatchVertical_Stripe. The
                // sugar-crush cases below use MatchSugarCrush_Stripe instead.
                if (FirstBlockTag == (int)CandyType.StripeHorizontal)
                {
                    BlockList.AddRange(GetEntireLineByBlock(UpdatedBlocks[1], (int)MatchType.MatchVertical_Stripe, FirstBlockTag, SecondBlockTag));
                    addToMatchedBlock(BlockList, false, (int)MatchType.Match2);
                    StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5, 0f));
                }

                if (FirstBlockTag == (int)CandyType.StripeVertical)
                {
                    BlockList.AddRange(GetEntireLineByBlock(UpdatedBlocks[1], (int)MatchType.MatchVertical_Stripe, FirstBlockTag, SecondBlockTag));
                    addToMatchedBlock(BlockList, false, (int)MatchType.Match2);
                    StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5, 0f));
                }

                //stripe sugarcrush
                if (FirstBlockTag == (int)CandyType.StripeSugarCrush)
                {
                    BlockList.AddRange(GetEntireLineByBlock(UpdatedBlocks[1], (int)MatchType.MatchSugarCrush_Stripe, FirstBlockTag, SecondBlockTag));

                    // Candy names start with "Candy_" and one digit, so Substring(0, 7) of
                    // "Candy_4,x" is "Candy_4". Looking up that sprite name switches both candies
                    // to the sprite named by their colour prefix before the blast. A name shorter
                    // than seven characters would throw here.
                    UpdatedBlocks[0]._Candy.GetComponent<tk2dSprite>().spriteId = UpdatedBlocks[0]._Candy.GetComponent<tk2dSprite>().GetSpriteIdByName(UpdatedBlocks[0]._Candy.name.Substring(0, 7));
                    UpdatedBlocks[1]._Candy.GetComponent<tk2dSprite>().spriteId = UpdatedBlocks[1]._Candy.GetComponent<tk2dSprite>().GetSpriteIdByName(UpdatedBlocks[1]._Candy.name.Substring(0, 7));

                    addToMatchedBlock(BlockList, false, (int)MatchType.Match2);
                    StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5, 0f));
                }

                //stripe sugarcrushR
                if (FirstBlockTag == (int)CandyType.StripeSugarCrushR)
                {
                    BlockList.AddRange(GetEntireLineByBlock(UpdatedBlocks[1], (int)MatchType.MatchSugarCrush_Stripe, FirstBlockTag, SecondBlockTag));

                    UpdatedBlocks[0]._Candy.GetComponent<tk2dSprite>().spriteId = UpdatedBlocks[0]._Candy.GetComponent<tk2dSprite>().GetSpriteIdByName(UpdatedBlocks[0]._Candy.name.Substring(0, 7));
                    UpdatedBlocks[1]._Candy.GetComponent<tk2dSprite>().spriteId = UpdatedBlocks[1]._Candy.GetComponent<tk2dSprite>().GetSpriteIdByName(UpdatedBlocks[1]._Candy.name.Substring(0, 7));

                    addToMatchedBlock(BlockList, false, (int)MatchType.Match2);
                    StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5, 0f));
                }

                // The matched blocks are resolved before a short 0.1 s pause. Only after both does
                // control reach the end-of-move handling.
                yield return StartCoroutine(UpdateMatchBlocks(0));
                yield return new WaitForSeconds(0.1f);
            }
        }

        ////For when 2 wrapped are dragged together
        if (FirstBlockTag == (int)CandyType.Wrapped && SecondBlockTag == (int)CandyType.Wrapped)
        {
            // First branch of the else-if chain. Unlike the stripe pair, two wrapped candies
            // always claim the whole move, whatever the chain length, because doCheckForNormalCase
            // is set false unconditionally.
            wrapWrap = wrapWrap + 1;
            AddScore(2500, UpdatedBlocks[0]._Block.position);
            doReSwipe = false;

            doCheckForNormalCase = false;
            GamePlayUI.instance.PowerCombinationsWithoutRainbow++;

            wrapCounter = wrapCounter + 2;

            onFireBarFill(FirstBlockTag, UpdatedBlocks[0]);
            onFireBarFill(SecondBlockTag, UpdatedBlocks[1]);
            onFireBarFill(0, null);

            List<BlockManager> block = new List<BlockManager>();
            // Only the first candy joins the first blast list directly; the second candy is the
            // centre of both blasts. In chains longer than two, every block whose candy tag is
            // "12" is also added.
            UpdatedBlocks[0]._Candy.tag = "0";
            block.Add(UpdatedBlocks[0]);
            if (UpdatedBlocks.Count > 2)
            {
                foreach (BlockManager block1 in UpdatedBlocks)
                {
                    if (block1._Candy.tag == "12")
                    {
                        block.Add(block1);
                    }
                }
            }
            // The moves counter text is refreshed here, before the blasts run.
            GamePlayUI.instance.updateMovesCountText(true);
            // Grows the second candy to double size over 0.8 s while the first blast is being
            // prepared.
            iTween.ScaleTo(UpdatedBlocks[1]._Candy, iTween.Hash("x", 2f, "y", 2f, "time", 0.8f, "easeType", iTween.EaseType.easeOutCirc));

            // Taken out of bombContainer so that container no longer lists the candy that is about
            // to blow up.
            if (bombContainer.Contains(UpdatedBlocks[1]._Candy))
            {
                bombContainer.Remove(UpdatedBlocks[1]._Candy);
            }

            //jam level spread jam case
            if (UpdatedBlocks[0]._BlockType == (int)BlockType.Jam && UpdatedBlocks[0]._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
            {
                StartCoroutine(SpreadJam(null, UpdatedBlocks[1]));
            }

            // Character 6 of the name is the colour digit. "Candy_2,x" gives "2" and spawns
            // "wobble_bear_blast_2". The x and y of the particle are scaled by aspectDiff, and it
            // sits at a fixed z of -8.55.
            string no = UpdatedBlocks[1]._Candy.name.Substring(6, 1);
            var sodaBlast1 = ParticleSpawner.ParticlePool.Spawn("wobble_bear_blast_" + no);
            sodaBlast1.position = new Vector3(UpdatedBlocks[1]._Block.transform.position.x * aspectDiff, UpdatedBlocks[1]._Block.transform.position.y * aspectDiff, -8.55f);
            // First blast: a 3-wide square around the second block, added after the first candy
            // and any tag-12 blocks.
            block.AddRange(GetSquareMatrix(UpdatedBlocks[1], 3, true, true));
            addToMatchedBlock(block, false, (int)MatchType.Match2);

            if (WrapBlastSoundCheck)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.WrapBlastClip, 0f));
            }

            yield return StartCoroutine(UpdateMatchBlocks(0));

            yield return StartCoroutine(CheckAllAffectedColumns(false));
            block.Clear();

            yield return new WaitForSeconds(0f);

            //additional blast to show wrap wrap blast effect

            string soda_blast_Name = "soda_blast_";
            // With more than five bombs, Bombcount picks the "soda_blast_low_" particle family
            // instead of "soda_blast_".
            if (Bombcount > 5)
            {
                soda_blast_Name = "soda_blast_low_";
            }

            if (totalUsebleBlockList.Contains(UpdatedBlocks[1]))
            {
                var sodaBlast = ParticleSpawner.ParticlePool.Spawn(soda_blast_Name + string.Empty + no);
                sodaBlast.position = new Vector3(UpdatedBlocks[1]._Block.transform.position.x * aspectDiff, UpdatedBlocks[1]._Block.transform.position.y * aspectDiff, -1.55f);
                block.AddRange(GetSquareMatrix(UpdatedBlocks[1], 5, true, false));

                if (UpdatedBlocks.Count > 2)
                {
                    foreach (var wrapwrap in block.ToList())
                    {
                        if (UpdatedBlocks[1]._Candy != null && UpdatedBlocks[1]._Candy.tag == "12")
                        {
                            block.Remove(UpdatedBlocks[1]);
                        }
                    }
                }

                // The second blast uses the same Match2 type as the first.
                addToMatchedBlock(block, false, (int)MatchType.Match2);

                // The clip only plays while WrapBlastSoundCheck is true. It is set false right
                // after playing, and EnableWrapBlastSound is started by name.
                if (WrapBlastSoundCheck)
                {
                    StartCoroutine(PlayClip(GamePlaySounds.instance.WrapBlastClip, 0f));
                    WrapBlastSoundCheck = false;
                    StartCoroutine("EnableWrapBlastSound");
                }

                // The second blast resolves and the cascade runs with true, unlike the false used
                // after the first blast.
                yield return StartCoroutine(UpdateMatchBlocks(0));
                yield return StartCoroutine(CheckAllAffectedColumns(true));
            }
        }

        ////For when 2 Rainbows are dragged together
        else if (FirstBlockTag == (int)CandyType.ColorBlastBomb && SecondBlockTag == (int)CandyType.ColorBlastBomb)
        {
            // Both candies are rainbows. This branch always claims the move and clears blocks
            // through wave effects from the board's middle, not through the swapped pair.
            if (GamePlayUI.instance.FairyCharacter)
            {
                FairyAnimationController.instance.OnRainbowBlast();
            }

            // One combination is counted, but chocolateCounter grows by 2, one for each rainbow
            // used.
            chocChoc = chocChoc + 1;
            AddScore(5000, UpdatedBlocks[0]._Block.position);
            doReSwipe = false;

            doCheckForNormalCase = false;

            chocolateCounter = chocolateCounter + 2;

            onFireBarFill(FirstBlockTag, UpdatedBlocks[0]);
            onFireBarFill(SecondBlockTag, UpdatedBlocks[1]);
            onFireBarFill(0, null);

            bool SpreadJamchangedSprite = false;

            GamePlayUI.instance.TwoRainbowCombined++;

            // Every listed block is stripped of its power. The tag becomes "0", and the name is
            // cut at its first comma, so "Candy_3,ab" becomes "Candy_3". Each candy is also pulled
            // 0.1 closer on z. A name with no comma gives IndexOf -1, and Remove then throws
            // ArgumentOutOfRangeException.
            foreach (BlockManager block in UpdatedBlocks)
            {
                //Jam
                if (block._BlockType == (int)BlockType.Jam || block._BlockType == (int)BlockType.Frozen)
                {
                    // Frozen blocks count here as well as Jam blocks, unlike in the other rainbow
                    // branches. The flag later lets jam spread across the whole current board.
                    if (block._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
                    {
                        SpreadJamchangedSprite = true;
                    }
                }

                block._Candy.tag = "0";
                block._Candy.name = block._Candy.name.Remove(block._Candy.name.IndexOf(','));
                block._Candy.transform.localPosition = new Vector3(block._Candy.transform.localPosition.x, block._Candy.transform.localPosition.y, block._Candy.transform.localPosition.z - .1f);
            }
            StartCoroutine(PlayClip(GamePlaySounds.instance.TwoStarDrag, 1f));
            // Both rainbows are placed at z -2.5 and tweened for 0.5 s to (1.2, -0.9) and (-1.2,
            // -0.9). The 0.5 s wait below matches that tween.
            UpdatedBlocks[1]._Candy.transform.localPosition = new Vector3(UpdatedBlocks[1]._Candy.transform.localPosition.x, UpdatedBlocks[1]._Candy.transform.localPosition.y, -2.5f);
            UpdatedBlocks[0]._Candy.transform.localPosition = new Vector3(UpdatedBlocks[0]._Candy.transform.localPosition.x, UpdatedBlocks[0]._Candy.transform.localPosition.y, -2.5f);
            iTween.MoveTo(UpdatedBlocks[1]._Candy.gameObject, iTween.Hash("x", 1.2f, "y", -0.9f, "time", 0.5f, "easeType", iTween.EaseType.linear));
            iTween.MoveTo(UpdatedBlocks[0]._Candy.gameObject, iTween.Hash("x", -1.2f, "y", -0.9f, "time", 0.5f, "easeType", iTween.EaseType.linear));
            StartCoroutine(BlackBgAnimForButterfly(3, "0", "0"));
            yield return new WaitForSeconds(.5f);

            Transform butterBlast = ParticleSpawner.ParticlePool.Spawn("Rainbow+Rainbow");

            GameObject middleBlock;
            // Quest mode takes the centre column of the row just below TakeBoundry.LowerBoundry.
            // Otherwise the outer index is offset by nine per board. For example, with
            // TotalColumnCount 9, TotalRowCount 9 and CurrentBoard 2, it reads _BlockList[4 +
            // 9][4], which is _BlockList[13][4].
            if (LevelReader.instance.CheckQuestMode)
            {
                middleBlock = _BlockList[TakeBoundry.LowerBoundry - 1][TotalColumnCount / 2]._Block.gameObject;
            }
            else
            {
                middleBlock = _BlockList[(TotalColumnCount / 2) + ((GamePlayUI.instance.CurrentBoard - 1) * 9)][TotalRowCount / 2]._Block.gameObject;
            }

            // Seven rings spread out from the middle block. Each ring fires a column and a row
            // wave, with delays rising from 1.0 to 1.3 in steps of 0.05, so ring 4 uses 1.15.
            StartCoroutine(columnWaveEffect(middleBlock.GetComponent<BlockManager>(), 1, 1f));
            StartCoroutine(rowWaveEffect(middleBlock.GetComponent<BlockManager>(), 1, 1f));

            StartCoroutine(columnWaveEffect(middleBlock.GetComponent<BlockManager>(), 2, 1.05f));
            StartCoroutine(rowWaveEffect(middleBlock.GetComponent<BlockManager>(), 2, 1.05f));

            StartCoroutine(columnWaveEffect(middleBlock.GetComponent<BlockManager>(), 3, 1.1f));
            StartCoroutine(rowWaveEffect(middleBlock.GetComponent<BlockManager>(), 3, 1.1f));

            StartCoroutine(columnWaveEffect(middleBlock.GetComponent<BlockManager>(), 4, 1.15f));
            StartCoroutine(rowWaveEffect(middleBlock.GetComponent<BlockManager>(), 4, 1.15f));

            StartCoroutine(columnWaveEffect(middleBlock.GetComponent<BlockManager>(), 5, 1.2f));
            StartCoroutine(rowWaveEffect(middleBlock.GetComponent<BlockManager>(), 5, 1.2f));

            StartCoroutine(columnWaveEffect(middleBlock.GetComponent<BlockManager>(), 6, 1.25f));
            StartCoroutine(rowWaveEffect(middleBlock.GetComponent<BlockManager>(), 6, 1.25f));

            StartCoroutine(columnWaveEffect(middleBlock.GetComponent<BlockManager>(), 7, 1.3f));
            StartCoroutine(rowWaveEffect(middleBlock.GetComponent<BlockManager>(), 7, 1.3f));


            // This 1 s wait covers the wave start delays before the middle block is handled.
            yield return new WaitForSeconds(1f);
            List<BlockManager> listToRemove = new List<BlockManager>();

            // The middle block is matched only if its type is 42 to 51 (above 41 and below 52).
            // Its candy must also be missing, or have a tag below 9 or equal to 14, 17, 20 or 21.
            // The ternary yields true for a null candy. A block already in downgradedBlocks is
            // skipped.
            if (middleBlock.GetComponent<BlockManager>()._BlockType > 41 && middleBlock.GetComponent<BlockManager>()._BlockType < 52)
            {
                if ((middleBlock.GetComponent<BlockManager>()._Candy != null) ? int.Parse(middleBlock.GetComponent<BlockManager>()._Candy.tag) < 9 || int.Parse(middleBlock.GetComponent<BlockManager>()._Candy.tag) == 14 || int.Parse(middleBlock.GetComponent<BlockManager>()._Candy.tag) == 17 || int.Parse(middleBlock.GetComponent<BlockManager>()._Candy.tag) == 20 || int.Parse(middleBlock.GetComponent<BlockManager>()._Candy.tag) == 21 : true)
                {
                    if (!downgradedBlocks.Contains(middleBlock.GetComponent<BlockManager>()))
                    {
                        listToRemove.Add(middleBlock.GetComponent<BlockManager>());
                    }
                }
            }

            // In quest mode the centre block of the row at TakeBoundry.HigherBoundry is always
            // matched as well, with no type or tag check.
            if (LevelReader.instance.CheckQuestMode)
            {
                listToRemove.Add(_BlockList[TakeBoundry.HigherBoundry][TotalColumnCount / 2]);
            }

            // The middle block's energy is downgraded and the collected list matched.
            // callMatch5Togather is then started from the second swapped block without waiting for
            // it, and a fixed 1 s pause follows.
            DowngradeBlockEnergy(middleBlock.GetComponent<BlockManager>(), false);
            addToMatchedBlock(listToRemove, false, (int)MatchType.Match2);
            StartCoroutine(callMatch5Togather(UpdatedBlocks[1]));
            yield return new WaitForSeconds(1f);
            //jam downgrade in jewel level, not in quest
            if (!LevelReader.instance.CheckQuestMode)
            {
                // The outer index covers the current board only, from (CurrentBoard - 1) * 9 up to
                // TotalRowCount past that. With board 3 and 9 rows, that is 18 to 26.
                for (int f = (GamePlayUI.instance.CurrentBoard - 1) * 9; f < TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9); f++)
                {
                    for (int k = 0; k < TotalColumnCount; k++)
                    {
                        BlockManager temp = _BlockList[f][k];
                        if ((temp._BlockType > 41 && temp._BlockType < 52))
                        {
                            // Same type and tag filter as the middle block, plus the two
                            // sugar-crush stripe tags. Jam spreads to a block only when one of the
                            // swapped blocks held a "JamObj".
                            if ((temp._Candy != null) ? int.Parse(temp._Candy.tag) < 9 || int.Parse(temp._Candy.tag) == 14 || int.Parse(temp._Candy.tag) == 17 || int.Parse(temp._Candy.tag) == 20 || int.Parse(temp._Candy.tag) == 21 || int.Parse(temp._Candy.tag) == (int)CandyType.StripeSugarCrush || int.Parse(temp._Candy.tag) == (int)CandyType.StripeSugarCrushR : true)
                            {
                                //Jam spread
                                if (SpreadJamchangedSprite)
                                {
                                    StartCoroutine(SpreadJam(null, temp));
                                }
                            }
                        }
                    }
                }
            }



            SpreadJamchangedSprite = false;
            yield return StartCoroutine(UpdateMatchBlocks(0, true, (int)MatchType.Match1, 0, SpreadJamchangedSprite));
        }

        ////For when rainbow and a normal candy or blocker are dragged together
        else if (FirstBlockTag == (int)CandyType.ColorBlastBomb && (SecondBlockTag == 0 || SecondBlockTag == 27 || SecondBlockTag == Mathf.Clamp(SecondBlockTag, 5, 7)) || (FirstBlockTag == 0 || FirstBlockTag == 27 || FirstBlockTag == Mathf.Clamp(FirstBlockTag, 5, 7)) && SecondBlockTag == (int)CandyType.ColorBlastBomb)
        {
            // && binds tighter than ||, so the condition reads as (first is rainbow and second is
            // 0, 27 or 5–7) or (first is 0, 27 or 5–7 and second is rainbow). x == Mathf.Clamp(x,
            // 5, 7) holds only for 5, 6 and 7; for example 9 clamps to 7 and fails.
            if (GamePlayUI.instance.FairyCharacter)
            {
                FairyAnimationController.instance.OnRainbowBlast();
            }
            doReSwipe = false;

            doCheckForNormalCase = false;

            chocolateCounter = chocolateCounter + 1;

            // Only one fire-bar call is made, with the rainbow tag and the first block, whichever
            // side the rainbow was on.
            onFireBarFill((int)CandyType.ColorBlastBomb, UpdatedBlocks[0]);

            // candyNo holds the rainbow's colour digit and keeps "1" until a rainbow block sets
            // it. candyName takes the "Candy_N" prefix of the last non-rainbow block in the list.
            string candyNo = "1";
            string candyName = string.Empty;

            var block1 = new List<BlockManager>();
            var block2 = new List<BlockManager>();
            Vector3 butterfliesGenerarion = Vector3.zero;
            BlockManager butterfly = null;
            bool changedSprite = false;

            bool SpreadJamchangedSprite = false;

            // The walk records where the rainbow sits and its jam state, strips its power, and
            // puts it into the first or second clear list. Every other block only updates
            // candyName.
            foreach (BlockManager block in UpdatedBlocks)
            {

                //Jam
                if (block._BlockType == (int)BlockType.Jam)
                {
                    if (block._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
                    {
                        SpreadJamchangedSprite = true;
                    }
                }

                if (block._Candy.tag == ((int)CandyType.ColorBlastBomb).ToString())
                {
                    // The rainbow's position, moved 0.1 toward the camera, is the origin for every
                    // particle and trail spawned below.
                    butterfliesGenerarion = new Vector3(block._Candy.transform.position.x, block._Candy.transform.position.y, block._Candy.transform.position.z - .1f);
                    butterfly = block;
                    block._Candy.tag = "0";
                    block._Candy.name = block._Candy.name.Remove(block._Candy.name.IndexOf(','));

                    // A rainbow whose sprite is not "butterflyMain" is coloured. It also clears
                    // its own colour, so it goes into block2, and RainbowTapCounts counts it. A
                    // plain rainbow goes into block1.
                    if (!block._Candy.transform.GetComponent<tk2dSprite>().CurrentSprite.name.Equals("butterflyMain"))
                    {
                        changedSprite = true;
                        GamePlayUI.instance.RainbowTapCounts++;
                        block2.Add(block);
                    }
                    else
                    {
                        block1.Add(block);
                    }

                    // Read after the comma trim, so "Candy_5,x" becomes "Candy_5" and candyNo is
                    // "5".
                    candyNo = block._Candy.name.Substring(6, 1);
                }
                else
                {
                    candyName = block._Candy.name.Substring(0, 7);
                }

            }

            // A coloured rainbow swapped with a candy of its own colour has nothing extra to
            // clear. For example, candyName "Candy_5" equals "Candy_" + "5", so it falls back to
            // the single blast.
            if (candyName.Equals("Candy_" + candyNo))
            {
                changedSprite = false;
            }

            // Mode 2 passes both colour digits to the dark-background animation; mode 1 passes
            // only the partner's colour.
            if (changedSprite)
            {
                StartCoroutine(BlackBgAnimForButterfly(2, candyName.Substring(6, 1), candyNo));
            }
            else
            {
                StartCoroutine(BlackBgAnimForButterfly(1, candyName.Substring(6, 1)));
            }

            // Double blast. block1 gets every candy of the rainbow's colour and block2 every candy
            // of the partner's colour. The particle sprites are indexed by digit minus one, so
            // colour "3" uses element 2 of RainbowSprites and RainbowBreakSprites.
            if (changedSprite)
            {
                block1.AddRange(GetAllSameTypedObject("Candy_" + candyNo));
                block2.AddRange(GetAllSameTypedObject(candyName));

                Transform butterBlast = ParticleSpawner.ParticlePool.Spawn("rainbow_double_blast");
                var pointpos_double = butterfliesGenerarion;
                butterBlast.transform.position = new Vector3(pointpos_double.x, pointpos_double.y, pointpos_double.z);
                butterBlast.transform.localPosition = new Vector3(butterBlast.transform.localPosition.x, butterBlast.transform.localPosition.y, -2.3f);
                butterBlast.Find("Candy_1_Fish_Wrapper").GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.RainbowSprites[int.Parse(candyName.Substring(6, 1)) - 1];
                butterBlast.Find("Candy_3_Fish_Wrapper").GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.RainbowSprites[int.Parse(candyNo) - 1];
                butterBlast.Find("Candy_1_Fish_Wrapper-break").GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.RainbowBreakSprites[int.Parse(candyName.Substring(6, 1)) - 1];
                butterBlast.Find("Candy_1_Fish_Wrapper-p-break").GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.RainbowBreakSprites[int.Parse(candyNo) - 1];

                StartCoroutine(PlayClip(GamePlaySounds.instance.WhooshTwoStarDrag, 0f));
                StartCoroutine(PlayClip(GamePlaySounds.instance.DoubleBlast, 1.5f));
                StartCoroutine(PlayClip(GamePlaySounds.instance.RainbowTrailEffect, 1.5f));
                StartCoroutine(PlayClip(GamePlaySounds.instance.DoubleBlast, 3f));
                StartCoroutine(PlayClip(GamePlaySounds.instance.RainbowTrailEffect, 3f));

                // The clips are queued at 1.5 s and 3 s offsets, and this 1.5 s wait lines the
                // first rainbow_blast particle up with them.
                yield return new WaitForSeconds(1.5f);
                Transform butterBlast1 = ParticleSpawner.ParticlePool.Spawn("rainbow_blast_" + candyNo);
                butterBlast1.transform.position = new Vector3(butterfliesGenerarion.x, butterfliesGenerarion.y, butterfliesGenerarion.z - .21f);

            }
            else
            {
                // Single blast: block1 gets every candy of the partner's colour, and the wait is a
                // longer 3 s before the coloured blast particle.
                block1.AddRange(GetAllSameTypedObject(candyName));

                Transform butterBlast = ParticleSpawner.ParticlePool.Spawn("rainbow_single_blast");

                var pointpos = butterfliesGenerarion;

                butterBlast.transform.position = new Vector3(pointpos.x, pointpos.y,
                    pointpos.z);
                butterBlast.transform.localPosition = new Vector3(butterBlast.transform.localPosition.x, butterBlast.transform.localPosition.y, -2.3f);
                butterBlast.Find("rainbow_ani_testing/blue rainbow star").GetComponent<SpriteRenderer>().sprite = GamePlayUI.instance.RainbowSprites[int.Parse(candyName.Substring(6, 1)) - 1];
                StartCoroutine(PlayClip(GamePlaySounds.instance.StarNormalDrag, 0f));
                StartCoroutine(PlayClip(GamePlaySounds.instance.RainbowTrailEffect, 3f));
                yield return new WaitForSeconds(3f);
                Transform butterBlast1 = ParticleSpawner.ParticlePool.Spawn("rainbow_blast_" + candyName.Substring(6, 1));
                butterBlast1.transform.position = new Vector3(butterfliesGenerarion.x, butterfliesGenerarion.y, butterfliesGenerarion.z - .21f);
            }


            block1 = block1.Distinct().ToList();
            block2 = block2.Distinct().ToList();

            foreach (var Column in _BlockList)
            {
                foreach (var block in Column)
                {
                    block._Block.Find("root").gameObject.SetActive(false);

                    if (!block1.Contains(block) && !block2.Contains(block) && !colorBlastContainer.Contains(block._Candy)
                            && !LockContainer.Contains(block._Candy))
                    {
                        if (block._Candy != null)
                        {
                            block._Candy.SetActive(false);

                        }
                    }
                    else if (SpreadJamchangedSprite && block._BlockType == (int)BlockType.Jam)
                    {
                        StartCoroutine(SpreadJam(null, block));
                    }
                }
            }


            SpreadJamchangedSprite = false;

            string id = "1";
            bool foundId = false;
            // Each target, apart from the rainbow's own block, gets a dots particle in its own
            // colour. The particle starts at the rainbow and is sent by SlerpTest1 to the target's
            // x and y, keeping its z.
            foreach (var block in block1)
            {
                if (block._Candy != null && block != butterfly)
                {
                    Transform go = ParticleSpawner.ParticlePool.Spawn("rainbow_blast_dots_" + block._Candy.name.Substring(6, 1));
                    go.transform.position = new Vector3(butterfliesGenerarion.x, butterfliesGenerarion.y, butterfliesGenerarion.z - .011f);

                    go.gameObject.AddComponent<SlerpTest1>().startAnimation(go.transform.position, new Vector3(block._Candy.transform.position.x, block._Candy.transform.position.y, go.transform.position.z));

                }
            }

            if (changedSprite)
            {
                yield return new WaitForSeconds(1f);
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }

            // id is still "1" at this point; it is reassigned only for the second wave.
            AddScore(block1.Count * 100, UpdatedBlocks[0]._Block.position, id);
            // The first wave is matched as Match20, while the second wave below passes 0.
            addToMatchedBlock(block1, false, (int)MatchType.Match20);

            yield return StartCoroutine(UpdateMatchBlocks(0, false, 0, 0, false, true, true));

            if (changedSprite)
            {

                // Second wave, coloured rainbow only. The score id becomes the colour digit of the
                // first live candy in block2 other than the rainbow's own block.
                Transform butterBlast1 = ParticleSpawner.ParticlePool.Spawn("rainbow_blast_" + candyName.Substring(6, 1));

                butterBlast1.transform.position = new Vector3(butterfliesGenerarion.x, butterfliesGenerarion.y, butterfliesGenerarion.z - .21f);

                foundId = false;
                foreach (var block in block2)
                {
                    if (block._Candy != null && block != butterfly)
                    {
                        if (!foundId)
                        {
                            foundId = true;
                            id = block._Candy.name.Substring(6, 1);
                        }

                        Transform go = ParticleSpawner.ParticlePool.Spawn("rainbow_blast_dots_" + block._Candy.name.Substring(6, 1));

                        go.transform.position = new Vector3(butterfliesGenerarion.x, butterfliesGenerarion.y, butterfliesGenerarion.z - .011f);

                        go.gameObject.AddComponent<SlerpTest1>().startAnimation(go.transform.position, new Vector3(block._Candy.transform.position.x, block._Candy.transform.position.y, go.transform.position.z));
                    }
                }
                yield return new WaitForSeconds(1f);

                AddScore(block2.Count * 100, UpdatedBlocks[0]._Block.position, id);
                addToMatchedBlock(block2, false, 0);

                yield return StartCoroutine(UpdateMatchBlocks(0, false, 0, 0, false, true, true));
            }
            // Only blocks in totalUsebleBlockList are restored. Their "root" is re-enabled with
            // zero rotation, and candies outside the clear lists are shown again unless the
            // block's type is listed in BlockCandyNoDisplay.
            foreach (var b in totalUsebleBlockList)
            {
                b._Block.Find("root").gameObject.SetActive(true);
                b._Block.Find("root").eulerAngles = new Vector3(0f, 0f, 0f);
                if (!block1.Contains(b) && !block2.Contains(b))
                {
                    if (b._Candy != null)
                    {
                        if (!BlockCandyNoDisplay.Contains(b._BlockType))
                        {
                            b._Candy.SetActive(true);

                        }
                    }
                }
            }
        }

        ////For when rainbow and wrapped are dragged together
        else if (
                (FirstBlockTag == (int)CandyType.ColorBlastBomb && SecondBlockTag == (int)CandyType.Wrapped)
                || (FirstBlockTag == (int)CandyType.Wrapped && SecondBlockTag == (int)CandyType.ColorBlastBomb)
        )
        {
            // Rainbow with wrapped, in either order. Every matching candy on the board is turned
            // into a wrapped candy one by one, and then the remaining swapped blocks are matched.
            if (GamePlayUI.instance.FairyCharacter)
            {
                FairyAnimationController.instance.OnRainbowBlast();
            }
            GamePlayUI.instance.PowerCombinationsWithRainbow++;
            wrapChoc++;
            AddScore(2500, UpdatedBlocks[0]._Block.position);
            doReSwipe = false;

            doCheckForNormalCase = false;

            wrapCounter = wrapCounter + 1;
            chocolateCounter = chocolateCounter + 1;

            onFireBarFill((int)CandyType.ColorBlastBomb, UpdatedBlocks[0]);
            onFireBarFill(0, null);

            //jam level
            if (UpdatedBlocks.Count == 2 && UpdatedBlocks[0]._BlockType == (int)BlockType.Jam && UpdatedBlocks[0]._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
            {
                // The jam step here is limited to exactly two blocks, and a second, board-wide jam
                // pass follows through SpreadJamchangedSprite.
                StartCoroutine(SpreadJam(null, UpdatedBlocks[1]));
            }


            //Per combination code start//
            bool changedSprite = false;
            bool SpreadJamchangedSprite = false;

            BlockManager Rainbow, wrap;

            foreach (BlockManager block in UpdatedBlocks)
            {
                //Jam
                if (block._BlockType == (int)BlockType.Jam)
                {
                    if (block._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
                    {
                        SpreadJamchangedSprite = true;
                    }
                }
            }

            // Works out which block of the pair holds the rainbow, so the rest of the branch does
            // not depend on the swap direction.
            if (FirstBlockTag == (int)CandyType.ColorBlastBomb)
            {
                Rainbow = UpdatedBlocks[0];
                wrap = UpdatedBlocks[1];
            }
            else
            {
                Rainbow = UpdatedBlocks[1];
                wrap = UpdatedBlocks[0];
            }

            // The rainbow's tag is cleared and its candy counters updated before the name is cut
            // at the comma. Its name later serves as the colour to match when the rainbow is
            // coloured.
            Rainbow._Candy.tag = "0";

            UpdateCandyCounter(Rainbow, false);

            UpdateNewCandyCounter(Rainbow, false);


            Rainbow._Candy.name = Rainbow._Candy.name.Remove(Rainbow._Candy.name.IndexOf(','));


            affectedBlock.Add(wrap);
            affectedBlock.Add(Rainbow);

            UpdatedBlocks.Remove(wrap);

            if (!Rainbow._Candy.transform.GetComponent<tk2dSprite>().CurrentSprite.name.Equals("butterflyMain"))
            {
                changedSprite = true;
                GamePlayUI.instance.RainbowTapCounts += 1;
            }
            //Per combination code end//
            StartCoroutine(PlayClip(GamePlaySounds.instance.RainbowPowerCombSound, .1f));
            string candyName = wrap._Candy.name;
            string rainbowName = Rainbow._Candy.name;

            // Scans the rows from Departure up to, but not including, Boarding, across every
            // column, skipping the rainbow's block. A match on the wrapped candy's name takes
            // precedence over one on the rainbow's name. Only candies with tag "0" are converted,
            // so existing power candies are left alone. For example, 8 conversions add 8 × 500 =
            // 4000 on top of the 2500 bonus.
            for (int i = Departure; i < Boarding; i++)
            {
                for (int j = 0; j < TotalColumnCount; j++)
                {
                    if (!_BlockList[i][j].Equals(Rainbow))
                    {
                        if (AddToListIfValidAndMatch(_BlockList[i][j], candyName, 0))
                        {
                            if (_BlockList[i][j]._Candy != null)
                            {
                                if (_BlockList[i][j]._Candy.tag == "0")
                                {
                                    powerGenerated = false;

                                    //jam level spread jam case
                                    if (SpreadJamchangedSprite && _BlockList[i][j]._BlockType == (int)BlockType.Jam)
                                    {
                                        StartCoroutine(SpreadJam(null, _BlockList[i][j]));
                                    }

                                    // Each conversion is awaited and followed by a 0.01 s pause,
                                    // so candies turn one after another rather than all at once.
                                    yield return StartCoroutine(AddPowerEffectToCandy(_BlockList[i][j], (int)CandyType.Wrapped));
                                    AddScore(500, _BlockList[i][j]._Block.position, "" + candyName.Substring(6, 1));

                                    yield return new WaitForSeconds(0.01f);
                                }
                            }
                        }
                        else if (changedSprite && AddToListIfValidAndMatch(_BlockList[i][j], rainbowName, 0))
                        {
                            if (_BlockList[i][j]._Candy != null)
                            {
                                if (_BlockList[i][j]._Candy.tag == "0")
                                {
                                    powerGenerated = false;

                                    //jam level spread jam case
                                    if (SpreadJamchangedSprite && _BlockList[i][j]._BlockType == (int)BlockType.Jam)
                                    {
                                        StartCoroutine(SpreadJam(null, _BlockList[i][j]));
                                    }

                                    yield return StartCoroutine(AddPowerEffectToCandy(_BlockList[i][j], (int)CandyType.Wrapped));
                                    AddScore(500, _BlockList[i][j]._Block.position, "" + rainbowName.Substring(6, 1));
                                    yield return new WaitForSeconds(0.01f);
                                }
                            }
                        }
                    }
                }
            }

            SpreadJamchangedSprite = false;
            // UpdatedBlocks no longer holds the wrapped partner, so this clears the rainbow and
            // any further chain blocks.
            addToMatchedBlock(UpdatedBlocks, false, (int)MatchType.Match2);
            yield return StartCoroutine(UpdateMatchBlocks(0));

        }

        ////For when rainbow and stripe are dragged together
        else if (
                (FirstBlockTag == (int)CandyType.ColorBlastBomb && (SecondBlockTag == (int)CandyType.StripeHorizontal || SecondBlockTag == (int)CandyType.StripeVertical || SecondBlockTag == (int)CandyType.StripeSugarCrush || SecondBlockTag == (int)CandyType.StripeSugarCrushR))
                || ((FirstBlockTag == (int)CandyType.StripeHorizontal || FirstBlockTag == (int)CandyType.StripeVertical || FirstBlockTag == (int)CandyType.StripeSugarCrush || FirstBlockTag == (int)CandyType.StripeSugarCrushR) && SecondBlockTag == (int)CandyType.ColorBlastBomb)
        )
        {
            // Rainbow with any of the four stripe kinds, in either order. It mirrors the
            // rainbow+wrapped branch, but each converted candy gets a random stripe kind and
            // scores 200.
            if (GamePlayUI.instance.FairyCharacter)
            {
                FairyAnimationController.instance.OnRainbowBlast();
            }
            stripeChoc = stripeChoc + 1;
            AddScore(2000, UpdatedBlocks[0]._Block.position);
            doReSwipe = false;

            doCheckForNormalCase = false;

            stripeCounter = stripeCounter + 1;
            chocolateCounter = chocolateCounter + 1;
            GamePlayUI.instance.PowerCombinationsWithRainbow++;
            onFireBarFill((int)CandyType.ColorBlastBomb, UpdatedBlocks[0]);
            onFireBarFill(0, null);

            //jam level
            if (UpdatedBlocks.Count == 2 && UpdatedBlocks[0]._BlockType == (int)BlockType.Jam && UpdatedBlocks[0]._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
            {
                StartCoroutine(SpreadJam(null, UpdatedBlocks[1]));
            }

            bool changedSprite = false;

            bool SpreadJamchangedSprite = false;

            foreach (BlockManager block in UpdatedBlocks)
            {
                //Jam
                if (block._BlockType == (int)BlockType.Jam)
                {
                    if (block._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
                    {
                        SpreadJamchangedSprite = true;
                    }
                }
            }

            //Per combination code start//
            BlockManager Rainbow, stripe;
            if (FirstBlockTag == (int)CandyType.ColorBlastBomb)
            {
                Rainbow = UpdatedBlocks[0];
                stripe = UpdatedBlocks[1];
            }
            else
            {
                Rainbow = UpdatedBlocks[1];
                stripe = UpdatedBlocks[0];
            }

            Rainbow._Candy.tag = "0";



            UpdateCandyCounter(Rainbow, false);


            Rainbow._Candy.name = Rainbow._Candy.name.Remove(Rainbow._Candy.name.IndexOf(','));


            affectedBlock.Add(stripe);
            affectedBlock.Add(Rainbow);

            UpdatedBlocks.Remove(stripe);

            if (!Rainbow._Candy.transform.GetComponent<tk2dSprite>().CurrentSprite.name.Equals("butterflyMain"))
            {
                changedSprite = true;
                GamePlayUI.instance.RainbowTapCounts += 1;
            }

            //Per combination code end//
            StartCoroutine(PlayClip(GamePlaySounds.instance.RainbowPowerCombSound, .1f));
            string candyName = stripe._Candy.name;
            string rainbowName = Rainbow._Candy.name;

            // Random.Range(0, 4) with ints returns 0 to 3, so each conversion independently picks
            // one of these four stripe kinds.
            List<int> Randomvalue = new List<int> { (int)CandyType.StripeHorizontal, (int)CandyType.StripeVertical, (int)CandyType.StripeSugarCrush, (int)CandyType.StripeSugarCrushR };



            // Same scan as the rainbow+wrapped branch: rows Departure to Boarding - 1, every
            // column, the rainbow excluded. Only candies with tag "0" that match the stripe's or
            // the coloured rainbow's name are converted.
            for (int i = Departure; i < Boarding; i++)
            {
                for (int j = 0; j < TotalColumnCount; j++)
                {
                    if (!_BlockList[i][j].Equals(Rainbow))
                    {
                        if (AddToListIfValidAndMatch(_BlockList[i][j], candyName, 0))
                        {
                            if (_BlockList[i][j]._Candy != null)
                            {
                                if (_BlockList[i][j]._Candy.tag == "0")
                                {
                                    powerGenerated = false;

                                    //jam level spread jam case
                                    if (SpreadJamchangedSprite && _BlockList[i][j]._BlockType == (int)BlockType.Jam)
                                    {
                                        StartCoroutine(SpreadJam(null, _BlockList[i][j]));
                                    }

                                    yield return StartCoroutine(AddPowerEffectToCandy(_BlockList[i][j], Randomvalue[UnityEngine.Random.Range(0, 4)]));
                                    AddScore(200, _BlockList[i][j]._Block.position, "" + candyName.Substring(6, 1));

                                    yield return new WaitForSeconds(0.01f);
                                }
                            }
                        }
                        else if (changedSprite && AddToListIfValidAndMatch(_BlockList[i][j], rainbowName, 0))
                        {
                            if (_BlockList[i][j]._Candy != null)
                            {
                                if (_BlockList[i][j]._Candy.tag == "0")
                                {
                                    powerGenerated = false;

                                    //jam level spread jam case
                                    if (SpreadJamchangedSprite && _BlockList[i][j]._BlockType == (int)BlockType.Jam)
                                    {
                                        StartCoroutine(SpreadJam(null, _BlockList[i][j]));
                                    }

                                    yield return StartCoroutine(AddPowerEffectToCandy(_BlockList[i][j], Randomvalue[UnityEngine.Random.Range(0, 4)]));
                                    AddScore(200, _BlockList[i][j]._Block.position, "" + rainbowName.Substring(6, 1));
                                    yield return new WaitForSeconds(0.01f);
                                }
                            }
                        }
                    }
                }
            }

            SpreadJamchangedSprite = false;
            addToMatchedBlock(UpdatedBlocks, false, (int)MatchType.Match2);
            yield return StartCoroutine(UpdateMatchBlocks(0));

        }






        #region _Stripe__+__Wrap_
        ////For when Stripe and wrapped are dragged together
        else if ((FirstBlockTag == (int)CandyType.Wrapped && (SecondBlockTag == (int)CandyType.StripeHorizontal || SecondBlockTag == (int)CandyType.StripeVertical || SecondBlockTag == (int)CandyType.StripeSugarCrush || SecondBlockTag == (int)CandyType.StripeSugarCrushR))
            || ((FirstBlockTag == (int)CandyType.StripeHorizontal || FirstBlockTag == (int)CandyType.StripeVertical || FirstBlockTag == (int)CandyType.StripeSugarCrush || FirstBlockTag == (int)CandyType.StripeSugarCrushR) && SecondBlockTag == (int)CandyType.Wrapped))
        {
            // stripeStripe is also incremented here, next to stripeWrap, and wrapCounter grows by
            // one.
            stripeWrap = stripeWrap + 1;
            wrapCounter = wrapCounter + 1;
            stripeStripe = stripeStripe + 1;
            GamePlayUI.instance.PowerCombinationsWithoutRainbow++;
            onFireBarFill(FirstBlockTag, UpdatedBlocks[0]);
            onFireBarFill(SecondBlockTag, UpdatedBlocks[1]);
            onFireBarFill(0, null);
            AddScore(2000, UpdatedBlocks[0]._Block.position);
            doReSwipe = false;

            // As with the stripe pair, a list of three or more keeps the chain path enabled for
            // the rest of the chain.
            if (UpdatedBlocks.Count < 3)
            {
                doCheckForNormalCase = false;
            }

            UpdatedBlocks[0]._Candy.tag = "0";
            UpdatedBlocks[1]._Candy.tag = "0";

            //jam level
            if (UpdatedBlocks.Count == 2 && UpdatedBlocks[0]._BlockType == (int)BlockType.Jam && UpdatedBlocks[0]._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
            {
                StartCoroutine(SpreadJam(null, UpdatedBlocks[1]));
            }

            List<BlockManager> BlockList = new List<BlockManager>();
            // The second candy is the blast centre whichever of the two was the wrapped one.
            // GetBlockFromCandy maps it back to its block for the square.
            GameObject bomb = UpdatedBlocks[1]._Candy;

            if (WrapBlastSoundCheck)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.WrapBlastClip, 0f));
                WrapBlastSoundCheck = false;
                StartCoroutine("EnableWrapBlastSound");
            }

            //remove bomb from list on match
            if (bombContainer.Contains(bomb))
            {
                bombContainer.Remove(bomb);
            }

            // The colour digit of the second candy picks the particle, for example "soda_blast_2",
            // or "soda_blast_low_2" when there are more than five bombs.
            string no = UpdatedBlocks[1]._Candy.name.Substring(6, 1);

            string soda_blast_Name = "soda_blast_";
            if (Bombcount > 5)
            {
                soda_blast_Name = "soda_blast_low_";
            }

            Transform sodaBlast = ParticleSpawner.ParticlePool.Spawn(soda_blast_Name + string.Empty + no);
            sodaBlast.position = new Vector3(UpdatedBlocks[1]._Block.transform.position.x * aspectDiff, UpdatedBlocks[1]._Block.transform.position.y * aspectDiff, -1.55f);

            BlockList.AddRange(GetSquareMatrix(GetBlockFromCandy(bomb), 5, true));
            addToMatchedBlock(BlockList, false, (int)MatchType.Match2);

            if (WrapBlastSoundCheck)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.WrapBlastClip, 0f));
                WrapBlastSoundCheck = false;
                StartCoroutine("EnableWrapBlastSound");
            }

            // Either straight stripe kind gives the MatchVertical_Stripe line. Otherwise the
            // stripe was a sugar-crush kind, which gives the MatchSugarCrush_Stripe line. Both are
            // centred on the second block.
            if (FirstBlockTag == (int)CandyType.StripeHorizontal || FirstBlockTag == (int)CandyType.StripeVertical
                    || SecondBlockTag == (int)CandyType.StripeHorizontal || SecondBlockTag == (int)CandyType.StripeVertical)
            {
                BlockList.AddRange(GetEntireLineByBlock(UpdatedBlocks[1], (int)MatchType.MatchVertical_Stripe, 0, 0));
            }
            else
            {
                BlockList.AddRange(GetEntireLineByBlock(UpdatedBlocks[1], (int)MatchType.MatchSugarCrush_Stripe, 0, 0));
            }

            addToMatchedBlock(BlockList, false, (int)MatchType.Match2);

            StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5, 0f));

            yield return StartCoroutine(UpdateMatchBlocks(0));
        }
        #endregion
        ////For when Stripe and Special are dragged together
        else if (
            (FirstBlockTag == (int)CandyType.StripeSpecial && (SecondBlockTag == (int)CandyType.StripeHorizontal || SecondBlockTag == (int)CandyType.StripeVertical))
            || ((FirstBlockTag == (int)CandyType.StripeHorizontal || FirstBlockTag == (int)CandyType.StripeVertical) && SecondBlockTag == (int)CandyType.StripeSpecial)
        )
        {
            // Stripe with the special candy. It is limited to horizontal and vertical stripes, so
            // a sugar-crush stripe with a special candy does not match this branch.
            stripeSpec = stripeSpec + 1;
            ScoreOld(1000, UpdatedBlocks[0]._Block.position);
            specialCounter = specialCounter + 1;
            ScoreOld(100, UpdatedBlocks[0]._Block.position);//score 4 twice
            doReSwipe = false;

            doCheckForNormalCase = false;

            stripeCounter = stripeCounter + 1;

            // StripePosition and SpecialPosition index opposite members of the pair: 1 and 0 when
            // the special candy came first, 0 and 1 otherwise.
            int StripePosition = (FirstBlockTag == (int)CandyType.StripeSpecial) ? 1 : 0;
            // The stripe's tag is read as the line direction before the tag is cleared on the next
            // line; reversing these two lines would always give 0.
            int Direction = int.Parse(UpdatedBlocks[StripePosition]._Candy.tag);
            UpdatedBlocks[StripePosition]._Candy.tag = "0";

            List<BlockManager> MatchBlockList = new List<BlockManager>();
            int SpecialPosition = (FirstBlockTag == (int)CandyType.StripeSpecial) ? 0 : 1;
            BlockManager SpecialCandy = UpdatedBlocks[SpecialPosition];
            SpecialCandy._Candy.tag = "0";

            // The special candy is counted and its name cut at the comma, and it joins the match
            // list before the line blocks are added.
            UpdateCandyCounter(SpecialCandy, false);
            //update target in new UI
            UpdateNewCandyCounter(SpecialCandy, false);

            SpecialCandy._Candy.name = SpecialCandy._Candy.name.Remove(SpecialCandy._Candy.name.IndexOf(','));
            MatchBlockList.Add(SpecialCandy);
            // A temporary plain candy of the stripe's colour. Colour digit "4" loads
            // PrefabCandy[3]; an unparsable digit gives 0 through TryParseInt, which would index
            // -1.
            GameObject candyToScale = Instantiate(GamePlayUI.instance.PrefabCandy[((UpdatedBlocks[StripePosition]._Candy.name).Substring(6, 1)).TryParseInt(0) - 1]);
            candyToScale.transform.SetParent(transform);

            // The copy is given the same stripe orientation as the real stripe. A current sprite
            // name containing "_Stripe_Side" gets "_Stripe_Side" appended, and anything else gets
            // "_Stripe_Up".
            if (UpdatedBlocks[StripePosition]._Candy.GetComponent<tk2dSprite>().CurrentSprite.name.Contains("_Stripe_Side"))
            {
                candyToScale.GetComponent<tk2dSprite>().SetSprite(candyToScale.GetComponent<tk2dSprite>().CurrentSprite.name + "_Stripe_Side");
            }
            else
            {
                candyToScale.GetComponent<tk2dSprite>().SetSprite(candyToScale.GetComponent<tk2dSprite>().CurrentSprite.name + "_Stripe_Up");
            }



            // The copy sits 0.001 nearer the camera than the real stripe so it draws on top while
            // it grows.
            candyToScale.transform.position = new Vector3(UpdatedBlocks[StripePosition]._Candy.transform.position.x, UpdatedBlocks[StripePosition]._Candy.transform.position.y, UpdatedBlocks[StripePosition]._Candy.transform.position.z - 0.001f);
            yield return new WaitForSeconds(0.2f);


            StartCoroutine(BlackBgAnim());

            // Scales the copy to double size over 0.2 s with a short shake. The 0.6 s wait lets
            // both finish before the copy is destroyed.
            iTween.ScaleTo(candyToScale, iTween.Hash("x", 2f, "y", 2f, "time", .2f, "easeType", iTween.EaseType.easeOutCirc));
            iTween.ShakePosition(candyToScale, iTween.Hash("delay", 0.1f, "x", .15f, "y", .15f, "speed", 0.3f, "easeType", iTween.EaseType.easeOutCirc, "loopType", iTween.LoopType.none));
            yield return new WaitForSeconds(0.6f);

            Destroy(candyToScale);

            // A stripe tag of 1 selects the MatchCandyUp_StripeSpecial line; any other tag selects
            // MatchCandyLeft_StripeSpecial.
            if (Direction == 1)
            {
                MatchBlockList.AddRange(GetEntireLineByBlock(UpdatedBlocks[StripePosition], (int)MatchType.MatchCandyUp_StripeSpecial, 0, 0));
            }
            else
            {
                MatchBlockList.AddRange(GetEntireLineByBlock(UpdatedBlocks[StripePosition], (int)MatchType.MatchCandyLeft_StripeSpecial, 0, 0));
            }

            addToMatchedBlock(MatchBlockList, false, (int)MatchType.Match2);

            StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5, 0f));

            yield return StartCoroutine(UpdateMatchBlocks(0));
        }
        // Chain path, run when no combination claimed the move, or when a stripe-based combination
        // came with a chain of three or more.
        if (doCheckForNormalCase)
        {
            // The chain path runs when the pair is exactly tags 35 then 36, or the list has more
            // than two blocks, or either tag is 0, 27, 5 to 7, or one of the listed values. Two
            // power candies outside these sets, with no longer chain, fall through to the
            // end-of-move handling without matching.
            if ((UpdatedBlocks.Count == 2 && (FirstBlockTag == 35 && SecondBlockTag == 36)) || ((UpdatedBlocks.Count > 2) || FirstBlockTag == 33 || FirstBlockTag == 31 || FirstBlockTag == 21 || FirstBlockTag == 22 || FirstBlockTag == 16 || FirstBlockTag == 24 || FirstBlockTag == 28 || FirstBlockTag == 29 || FirstBlockTag == 17 || FirstBlockTag == 19 || FirstBlockTag == 27 || FirstBlockTag == 12 || FirstBlockTag == 14 || FirstBlockTag == 0 || FirstBlockTag == Mathf.Clamp(FirstBlockTag, 5, 7) || SecondBlockTag == 33 || SecondBlockTag == 31 || SecondBlockTag == 21 || SecondBlockTag == 22 || SecondBlockTag == 16 || SecondBlockTag == 17 || SecondBlockTag == 24 || SecondBlockTag == 28 || SecondBlockTag == 29 || SecondBlockTag == 19 || SecondBlockTag == 12 || SecondBlockTag == 14 || SecondBlockTag == 27 || SecondBlockTag == 0 || SecondBlockTag == Mathf.Clamp(SecondBlockTag, 5, 7)))

            {
                int isCandyPowerCase = 0;
                //remove isCandyPowerList previous blocks
                isCandyPowerCaseBlock.Clear();
                // Chains of up to three blocks get a flat 70 points, shown at the origin.
                if (UpdatedBlocks.Count <= 3)
                {
                    int normalScore = 70;
                    AddScore(normalScore, new Vector3());
                }
                if (UpdatedBlocks[0]._Candy != null && UpdatedBlocks[0]._Candy.tag == "35")
                {
                    StrawberryFlag = true;
                }

                // A snapshot taken before any removal, so indexes such as PowerBlockflag still
                // point at the original chain order after UpdatedBlocks shrinks.
                List<BlockManager> CandyPowerBlocks = new List<BlockManager>();
                CandyPowerBlocks.AddRange(UpdatedBlocks);

                selectedBlocks = new List<BlockManager>(UpdatedBlocks);
                DragMatchBlocksList = new List<BlockManager>(UpdatedBlocks);

                LastCandyBlocks.Clear();

                //jam level spread jam case
                bool jamTest = false;
                // jamTest stays true once set, until a block that is neither Jam nor Frozen resets
                // it. For [Jam with JamObj, Frozen, plain, Jam without JamObj], jam spreads to
                // blocks 0 and 1, is reset at 2, and block 3 gets none.
                for (int v = 0; v < UpdatedBlocks.Count; v++)
                {
                    BlockManager jamBlock = UpdatedBlocks[v];

                    if (jamBlock._BlockType == (int)BlockType.Jam && jamBlock._BlockInnerSprite.gameObject.transform.parent.Find("JamObj"))
                    {
                        jamTest = true;
                    }

                    if (jamBlock._BlockType != (int)BlockType.Jam && jamBlock._BlockType != (int)BlockType.Frozen)
                    {
                        jamTest = false;
                    }

                    if (jamTest)
                    {
                        StartCoroutine(SpreadJam(null, jamBlock));
                    }
                }

                // The original chain length, taken before any removal; the tag-21 handling only
                // applies when it exceeds 6.
                int WobbleToycount = UpdatedBlocks.Count;
                bool WobbleToy = false;
                List<BlockManager> WobbleToyBlk = new List<BlockManager>();



                bool convert = true;

                int PowerBlockflag = 0;

                // Gates for keeping a block back as a power candy. The chain must be at least
                // NoOfMatchStripe long. The last block's type must lie in the range from
                // WhippedCream_39 to CandyStack_51 or be above Rocket_90. Its candy tag must not
                // be 33, 31, 34, 21 or 39. The first candy must not carry tag 35.
                if (convert && (UpdatedBlocks.Count > Constants.NoOfMatchStripe - 1) && CandyPowerBlocks[CandyPowerBlocks.Count - 1]._Block != null)
                {
                    if (CandyPowerBlocks[CandyPowerBlocks.Count - 1]._BlockType == Mathf.Clamp(CandyPowerBlocks[CandyPowerBlocks.Count - 1]._BlockType, (int)BlockType.WhippedCream_39, (int)BlockType.CandyStack_51) || CandyPowerBlocks[CandyPowerBlocks.Count - 1]._BlockType > (int)BlockType.Rocket_90)
                    {
                        //candy could not created from head and tail if last block is marmalade

                        if (UpdatedBlocks[UpdatedBlocks.Count - 1]._Candy != null && CandyPowerBlocks[CandyPowerBlocks.Count - 1]._Candy != null && UpdatedBlocks[UpdatedBlocks.Count - 1]._Candy.tag != "33" && CandyPowerBlocks[CandyPowerBlocks.Count - 1]._Candy.tag != "31"
                            && CandyPowerBlocks[CandyPowerBlocks.Count - 1]._Candy.tag != "34"
                            && CandyPowerBlocks[CandyPowerBlocks.Count - 1]._Candy.tag != "21"
                            && CandyPowerBlocks[CandyPowerBlocks.Count - 1]._Candy.tag != "39")
                        {
                            if (DragMatchBlocksList[0]._Candy==null || DragMatchBlocksList[0]._Candy.tag != "35")
                            { 
                            //water balloon match in quest must not generate power
                            if (DragMatchBlocksList[DragMatchBlocksList.Count - 1]._BlockType != Mathf.Clamp(DragMatchBlocksList[DragMatchBlocksList.Count - 1]._BlockType, (int)BlockType.CoverNew_91, (int)BlockType.Cover2_93) || DragMatchBlocksList[DragMatchBlocksList.Count - 1]._Candy == null || !PowerCandyWithRainbowList.Contains(int.Parse(DragMatchBlocksList[DragMatchBlocksList.Count - 1]._Candy.tag)))
                            {

                                if (UpdatedBlocks.Count > (Constants.NoOfMatchRainbow - 1))//check for power candy case
                                {
                                    // Walks back from the last block to the first one that has a
                                    // candy and either tag "0" or a type outside the three listed.
                                    // That index is recorded. If its candy is already a power, its
                                    // tag is kept in isCandyPowerCase and it stays to be matched.
                                    // Otherwise it leaves UpdatedBlocks for LastCandyBlocks,
                                    // unless it is a Surprise candy. The break means only one
                                    // block is chosen.
                                    for (int i = (UpdatedBlocks.Count - 1); i >= 0; i--)
                                    {
                                        BlockManager b = UpdatedBlocks[i];
                                        if (b._Candy != null)
                                        {
                                            if (b._Candy.tag == "0" || (b._BlockType != (int)BlockType.WhippedCream_39 && b._BlockType != (int)BlockType.JellyFish_40 && b._BlockType != (int)BlockType.BlastSugar_41))
                                            {
                                                PowerBlockflag = i;
                                                if (int.Parse(b._Candy.tag) == Mathf.Clamp(int.Parse(b._Candy.tag), (int)CandyType.StripeHorizontal, (int)CandyType.ColorBlastBomb) || int.Parse(b._Candy.tag) == (int)CandyType.StripeSugarCrush || int.Parse(b._Candy.tag) == ((int)CandyType.StripeSugarCrushR))
                                                {
                                                    isCandyPowerCase = int.Parse(b._Candy.tag);
                                                    isCandyPowerCaseBlock.Add(b);
                                                }
                                                if (isCandyPowerCase == 0 && UpdatedBlocks[i]._Candy.tag != ((int)CandyType.Surprise_Candy).ToString())
                                                {
                                                    UpdatedBlocks.RemoveAt(i);
                                                    LastCandyBlocks.Add(CandyPowerBlocks[i]);
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }

                                else if (UpdatedBlocks.Count > Constants.NoOfMatchBomb - 1)
                                {
                                    for (int i = UpdatedBlocks.Count - 1; i >= 0; i--)
                                    {
                                        BlockManager b = UpdatedBlocks[i];
                                        if (b._Candy != null)
                                        {
                                            if (b._Candy.tag == "0" || (b._BlockType != (int)BlockType.WhippedCream_39 && b._BlockType != (int)BlockType.JellyFish_40 && b._BlockType != (int)BlockType.BlastSugar_41))
                                            {
                                                PowerBlockflag = i;
                                                if (int.Parse(b._Candy.tag) == Mathf.Clamp(int.Parse(b._Candy.tag), (int)CandyType.StripeHorizontal, (int)CandyType.ColorBlastBomb) || int.Parse(b._Candy.tag) == (int)CandyType.StripeSugarCrush || int.Parse(b._Candy.tag) == ((int)CandyType.StripeSugarCrushR))
                                                {
                                                    isCandyPowerCase = int.Parse(b._Candy.tag);
                                                    isCandyPowerCaseBlock.Add(b);
                                                }
                                                if (isCandyPowerCase == 0 && UpdatedBlocks[i]._Candy.tag != ((int)CandyType.Surprise_Candy).ToString())
                                                {
                                                    UpdatedBlocks.RemoveAt(i);
                                                    LastCandyBlocks.Add(CandyPowerBlocks[i]);
                                                }
                                                break;
                                            }
                                        }
                                    }


                                }

                                else if (UpdatedBlocks.Count > Constants.NoOfMatchStripe - 1)
                                {
                                    for (int i = UpdatedBlocks.Count - 1; i >= 0; i--)
                                    {
                                        BlockManager b = UpdatedBlocks[i];
                                        if (b._Candy != null)
                                        {
                                            if (b._Candy.tag == "0" || (b._BlockType != (int)BlockType.WhippedCream_39 && b._BlockType != (int)BlockType.JellyFish_40 && b._BlockType != (int)BlockType.BlastSugar_41))
                                            {
                                                PowerBlockflag = i;
                                                if (int.Parse(b._Candy.tag) == Mathf.Clamp(int.Parse(b._Candy.tag), (int)CandyType.StripeHorizontal, (int)CandyType.ColorBlastBomb) || int.Parse(b._Candy.tag) == (int)CandyType.StripeSugarCrush || int.Parse(b._Candy.tag) == ((int)CandyType.StripeSugarCrushR))
                                                {
                                                    isCandyPowerCase = int.Parse(b._Candy.tag);
                                                    isCandyPowerCaseBlock.Add(b);
                                                }
                                                if (isCandyPowerCase == 0 && UpdatedBlocks[i]._Candy.tag != ((int)CandyType.Surprise_Candy).ToString())
                                                {
                                                    UpdatedBlocks.RemoveAt(i);
                                                    LastCandyBlocks.Add(CandyPowerBlocks[i]);
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            }
                        }
                    }
                }



                // A tag-35 candy is always removed from UpdatedBlocks. If the last block holds a
                // Surprise candy at that moment, the surprise is opened and converted into a
                // random power. Tag-21 candies are collected separately when the original chain
                // was longer than 6.
                for (int i = 0; i < UpdatedBlocks.Count; i++)
                {
                    BlockManager b = UpdatedBlocks[i];
                    if (b._Candy != null)
                    {
                        if (b._Candy.tag == "35")
                        {
                            if (UpdatedBlocks[UpdatedBlocks.Count - 1]._Candy != null && UpdatedBlocks[UpdatedBlocks.Count - 1]._Candy.tag == ((int)CandyType.Surprise_Candy).ToString())
                            {
                                GameObject g = UpdatedBlocks[UpdatedBlocks.Count - 1]._Candy;
                                // The surprise candy leaves surprisePowerCandyContainer and has
                                // its tag cleared and its "hide" child destroyed. It scores 2500
                                // with its colour digit, and its tween is stopped at unit scale
                                // before the gift-box particle plays.
                                surprisePowerCandyContainer.Remove(g);
                                g.tag = "0";
                                surprisePowerCandyCounter = surprisePowerCandyCounter + 1;
                                BlockManager blk = GetBlockFromCandy(g);
                                string no = g.name.Substring(6, 1);
                                if (g.transform.Find("hide") != null)
                                {
                                    Destroy(g.transform.Find("hide").gameObject);
                                }
                                AddScore(2500, g.transform.position, no);
                                Destroy(g.transform.Find("Candy_" + no + "_Selected").gameObject);

                                //Chest sound
                                StartCoroutine(PlayClip(GamePlaySounds.instance.SurprisePowerBoxOpen, 0f));

                                Transform SurprisePowerBlast = ParticleSpawner.ParticlePool.Spawn("gift_box_open_" + no);

                                iTween.Stop(g);
                                g.transform.localScale = Vector3.one;

                                StartCoroutine(BlackBgAnimForSurprise());

                                Transform juj = SurprisePowerBlast;
                                juj.position = new Vector3(g.transform.position.x, g.transform.position.y, g.transform.position.z - 0.9f);


                                #region CalculatingPercentage
                                // Picks a power by cumulative percentages on a draw from 0 to 99
                                // (integer Range excludes 100). With weights [20, 30, 50] and a
                                // draw of 35, index 0 totals 20 and fails, and index 1 totals 50
                                // and wins. If the weights sum to less than the draw, powerIndex
                                // stays -1.
                                int powerIndex = -1;
                                if (surprisePowersProb.Count > 0)
                                {
                                    float randomPercentage = UnityEngine.Random.Range(0, 100);
                                    for (int index = 0; index < surprisePowersProb.Count; index++)
                                    {
                                        float totalPercentage = 0;
                                        for (int index2 = index; index2 >= 0; index2--)
                                        {
                                            totalPercentage += surprisePowersProb[index2];
                                        }
                                        if (randomPercentage < totalPercentage)
                                        {
                                            powerIndex = index;
                                            break;
                                        }
                                    }
                                }
                                #endregion
                                int powerType;
                                // With no weighted pick, the power is chosen uniformly from
                                // surprisePowersList. If that list is empty, it is picked from the
                                // first six entries of PowerCandyWithRainbowList, which must
                                // therefore hold at least six.
                                if (powerIndex != -1)
                                {
                                    powerType = surprisePowersList[powerIndex];
                                }
                                else if (surprisePowersList.Count > 0)
                                {
                                    powerType = surprisePowersList[UnityEngine.Random.Range(0, surprisePowersList.Count)];
                                }
                                else
                                {
                                    powerType = PowerCandyWithRainbowList[UnityEngine.Random.Range(0, 6)];
                                }

                                if (g.transform.Find("extraMove(Clone)") != null)
                                {
                                    Destroy(g.transform.Find("extraMove(Clone)").gameObject);
                                }

                                GameObject fromGiftTear = new GameObject();
                                fromGiftTear.name = "fromGiftTear";
                                fromGiftTear.transform.SetParent(g.transform);

                                // Conversion of the surprise block is awaited before the scan
                                // continues, so its power is in place before the chain is matched.
                                yield return StartCoroutine(AddPowerEffectToCandy(blk, powerType, false, false, true, false, 0, "R", true));
                            }
                            UpdatedBlocks.RemoveAt(i);
                        }

                        //box on Wobbletoy with Powerup
                        if (b._Candy != null && b._Candy.tag == "21" && WobbleToycount > 6)
                        {
                            WobbleToy = true;
                            WobbleToyBlk.Add(b);
                        }

                    }
                }

                foreach (BlockManager b in WobbleToyBlk)
                {
                    // Removal compares the _Block transform, so every entry for the same board
                    // cell is dropped, not just the one object collected.
                    UpdatedBlocks.RemoveAll(o => o._Block == b._Block);
                }

                selectedBlocks.Clear();
                selectedBlocks = new List<BlockManager>(UpdatedBlocks);
                if (WobbleToy && WobbleToycount > 6)
                {

                }
                else
                {
                    addToMatchedBlock(UpdatedBlocks, true, (int)MatchType.Match1);
                    yield return StartCoroutine(UpdateMatchBlocks(0, false, 0, isCandyPowerCase));
                }

                // PowerBlockflag stays 0 when the gates failed, and also when the scan ended at
                // index 0, so index 0 never receives a power. Index i - 1 is therefore always
                // valid for the neighbour test below.
                if (PowerBlockflag > 0)
                {
                    int i = PowerBlockflag;

                    if (CandyPowerBlocks.Count > Constants.NoOfMatchStripe - 1 && CandyPowerBlocks[i] != null
                            && CandyPowerBlocks[i]._Candy != null && CandyPowerBlocks[i]._Candy.tag != "33"
                            && CandyPowerBlocks[i]._Candy.tag != "31"
                            && CandyPowerBlocks[i]._Candy.tag != "21")
                    {

                        // The power comes from the length of the untrimmed chain, tested in the
                        // same order as before: rainbow, then wrapped, then stripe. The conversion
                        // is started without waiting for it.
                        if (CandyPowerBlocks.Count > Constants.NoOfMatchRainbow - 1)
                        {
                            StartCoroutine(AddPowerEffectToCandy(CandyPowerBlocks[i], (int)CandyType.ColorBlastBomb, true, true, true));
                        }
                        else if (CandyPowerBlocks.Count > Constants.NoOfMatchBomb - 1)
                        {
                            StartCoroutine(AddPowerEffectToCandy(CandyPowerBlocks[i], (int)CandyType.Wrapped, true, true, true));
                        }
                        else if (CandyPowerBlocks.Count > Constants.NoOfMatchStripe - 1)
                        {
                            // The stripe kind follows the step from the previous chain block. A
                            // vertical neighbour gives StripeHorizontal and a horizontal neighbour
                            // gives StripeVertical. The upper-left or lower-right diagonal gives
                            // StripeSugarCrush, and the other diagonal gives StripeSugarCrushR. If
                            // none of these fit, integer Random.Range(1, 3) yields 1 or 2.
                            if (CandyPowerBlocks[i]._UpAdjacentBlock == CandyPowerBlocks[i - 1] || CandyPowerBlocks[i]._DownAdjacentBlock == CandyPowerBlocks[i - 1])
                            {
                                StartCoroutine(AddPowerEffectToCandy(CandyPowerBlocks[i], (int)CandyType.StripeHorizontal, true, true, true));
                            }
                            else if (CandyPowerBlocks[i]._LeftAdjacentBlock == CandyPowerBlocks[i - 1] || CandyPowerBlocks[i]._RightAdjacentBlock == CandyPowerBlocks[i - 1])
                            {
                                StartCoroutine(AddPowerEffectToCandy(CandyPowerBlocks[i], (int)CandyType.StripeVertical, true, true, true));
                            }
                            else if (CandyPowerBlocks[i]._LeftUpperAdjacentBlock == CandyPowerBlocks[i - 1] || CandyPowerBlocks[i]._RightDownAdjacentBlock == CandyPowerBlocks[i - 1])
                            {
                                StartCoroutine(AddPowerEffectToCandy(CandyPowerBlocks[i], (int)CandyType.StripeSugarCrush, true, true, true));
                            }
                            else if (CandyPowerBlocks[i]._LeftDownAdjacentBlock == CandyPowerBlocks[i - 1] || CandyPowerBlocks[i]._RightUpperAdjacentBlock == CandyPowerBlocks[i - 1])
                            {
                                StartCoroutine(AddPowerEffectToCandy(CandyPowerBlocks[i], (int)CandyType.StripeSugarCrushR, true, true, true));
                            }
                            else
                            {
                                StartCoroutine(AddPowerEffectToCandy(CandyPowerBlocks[i], UnityEngine.Random.Range(1, 3), true, true, true));
                            }
                        }
                    }
                }

                // Deferred tag-21 case. The trimmed chain is matched and cascaded, then each
                // set-aside candy gets a particle in its own colour at its position, and
                // WobbleToyanimation is awaited for them.
                if (WobbleToy && WobbleToycount > 6)
                {
                    addToMatchedBlock(UpdatedBlocks, false, (int)MatchType.Match2);
                    yield return StartCoroutine(UpdateMatchBlocks(0));
                    yield return StartCoroutine(CheckAllAffectedColumns(false));

                    foreach (BlockManager boxBlock in WobbleToyBlk)
                    {
                        Transform SurprisePowerBlast1 = ParticleSpawner.ParticlePool.Spawn("wobble_bear_blast_" + boxBlock._Candy.name.Substring(6, 1));

                        SurprisePowerBlast1.position = new Vector3(boxBlock._Candy.transform.position.x, boxBlock._Candy.transform.position.y, boxBlock._Candy.transform.position.z - .9f);
                    }
                    yield return new WaitForSeconds(0f);

                    yield return StartCoroutine(WobbleToyanimation(WobbleToyBlk));
                }
            }
        }

        // End of the move. If any columns were affected, they cascade after the moves text is
        // refreshed, with an extra clip when fewer than six moves remain. Otherwise a re-swipe
        // runs after 0.1 s if still allowed, or afterMove starts outside quest mode. In quest mode
        // with neither, nothing further is started here.
        if (affectedColumns.Count > (0))
        {
            if (GamePlayUI.instance.moveCount < 6)
            {
                StartCoroutine(PlayClip(GamePlaySounds.instance.MatchClipFiveRemain, 0f));
            }

            GamePlayUI.instance.updateMovesCountText(true);
            yield return StartCoroutine(CheckAllAffectedColumns(true));
        }
        else if (doReSwipe)
        {
            yield return new WaitForSeconds(.1f);
            SwipeThisCandys();
        }
        else if (!LevelReader.instance.CheckQuestMode)
        {

            StartCoroutine(afterMove(false));
        }
    }

}
