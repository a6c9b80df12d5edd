/*
 * Advances pieces one slot at a time along the current board's goal path whenever a slot has
 * emptied, animating CatAnimationController walks for the piece tagged "32", then trims emptied
 * slots and either carries that piece to the next board's path or scores the goal.
 * AfterMovesCompleteForGoal is the driver: it shifts pieces through SwipeGoalPath, waits on the
 * catMoveAnim flag that CatMoveComplete clears, and hands the last block to DestroyGoalPath.
 * SwipeStrawberry and destroyStrawberryTrail form a second pair: a DOTween flight along
 * DragMatchBlocksList whose completion callback settles the pieces and clears CoinTrailAnim,
 * ending the flight's wait loop. The other helpers show a punch-line banner, turn a matched candy
 * into a power piece with its score, and compute a factorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using DG.Tweening;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Invoked by name after the "32" piece's tween starts. It undoes the 1.2 speed-up set for fast
    /// shifts and clears catMoveAnim, which releases the wait loop in AfterMovesCompleteForGoal.
    /// </summary>
    private void CatMoveComplete()
    {
        CatAnimationController.instance.skeletonAnimation.timeScale = 1;
        catMoveAnim = false;
    }

    /// <summary>
    /// Works on the path of the current board only, at index CurrentBoard - 1. A first pass
    /// measures how many pieces will shift and where the path first breaks. A second pass shifts
    /// each piece one slot toward every empty slot. Afterwards empty blocks are removed from the
    /// path, and when only the final block or final pair remains, DestroyGoalPath runs.
    /// </summary>
    private IEnumerator AfterMovesCompleteForGoal()
    {
        // Counts the pieces that sit on unbroken links behind an empty slot. The first pass never
        // breaks out of its inner loop, so a piece behind several empty slots is counted once for
        // each of them. Any value above 3 switches the second pass to its fast timings.
        int Count = 0;
        // Index of the first link in the path that cannot be crossed. It stays 0 when every link
        // is passable, and 0 is read later as "no break".
        int NotMoveCandy = 0;
        NotMoveCandyList = new List<BlockManager>();
        if (ReachGoalEnabled)
        {
            if (NewGoalPathBlockList != null)
            {
                // The path list must hold an entry for the current board. Boards are numbered from
                // 1, so board 1 reads index 0.
                if (NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard)
                {
                    if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1] != null)
                    {
                        if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count > 0)
                        {
                            // First pass. It only measures and records; it moves nothing.
                            for (int k = 0; k < NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count; k++)
                            {
                                if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][k]._Candy == null)
                                {
                                    catMoveAnim = false;
                                    // Walks back from the empty slot toward the start of the path.
                                    // Each link j to j+1 is counted when both blocks are of path
                                    // types 42 to 47 or 49 and StickInbetween reports nothing
                                    // between them.
                                    for (int j = k - 1; j >= 0; j--)
                                    {
                                        if (((NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][j]._BlockType <= 47 && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][j]._BlockType >= 42) || NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][j]._BlockType == 49))
                                        {
                                            if ((NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][j + 1]._BlockType <= 47 && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][j + 1]._BlockType >= 42) || NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][j + 1]._BlockType == 49)
                                            {
                                                if (!MatchIndicator.instance.StickInbetween(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][j], NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][j + 1]))
                                                {
                                                    GameObject startBlockCandy = null;
                                                    startBlockCandy = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][j]._Candy;
                                                    if (startBlockCandy)
                                                    {
                                                        Count++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Records the first k whose link back to k - 1 fails: block k not
                                // of a path type, block k - 1 not of a path type, or a stick
                                // between them. Because of the NotMoveCandy == 0 test, only the
                                // first such link is kept.
                                if (NotMoveCandy == 0 && k > 0)
                                {
                                    if (((NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][k]._BlockType <= 47 && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][k]._BlockType >= 42) || NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][k]._BlockType == 49))
                                    {
                                        if (((NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][k - 1]._BlockType <= 47 && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][k - 1]._BlockType >= 42) || NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][k - 1]._BlockType == 49))
                                        {
                                            if (MatchIndicator.instance.StickInbetween(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][k], NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][k - 1]))
                                            {
                                                NotMoveCandy = k;
                                            }
                                        }
                                        else
                                        {
                                            NotMoveCandy = k;
                                        }
                                    }
                                    else
                                    {
                                        NotMoveCandy = k;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // On a non-final board of a multi-goal level, if at most one path block is left uncounted,
        // Count is forced to 5 so the final shift runs at the fast speed. For example, 4 blocks
        // with Count 3 gives 4 - 3 = 1, so Count becomes 5.
        if (ReachGoalEnabled && MultiGoalEnable && GamePlayUI.instance.CurrentBoard < GamePlayUI.instance.TotalBoard && (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count - Count) <= 1)
        {
            Count = 5;
        }
        if (ReachGoalEnabled)
        {
            if (NewGoalPathBlockList != null)
            {
                if (NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard)
                {
                    if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1] != null)
                    {
                        if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count > 0)
                        {
                            // Second pass. For each empty slot t, pieces move forward one block
                            // each, starting from t - 1, so the block ahead is always emptied
                            // before the one behind moves into it.
                            for (int t = 0; t < NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count; t++)
                            {
                                if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][t]._Candy == null)
                                {
                                    catMoveAnim = false;
                                    // Unlike the first pass, this loop stops at the first link
                                    // that fails the type or stick test, so no piece ever crosses
                                    // a broken link.
                                    for (int i = t - 1; i >= 0; i--)
                                    {
                                        if (((NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._BlockType <= 47 && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._BlockType >= 42) || NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._BlockType == 49))
                                        {
                                            if ((NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1]._BlockType <= 47 && NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1]._BlockType >= 42) || NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1]._BlockType == 49)
                                            {
                                                if (!MatchIndicator.instance.StickInbetween(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i], NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1]))
                                                {
                                                    GameObject startBlockCandy = null;
                                                    startBlockCandy = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._Candy;
                                                    // Count comes from the first pass. Above 3 the walk
                                                    // animation runs 20% faster.
                                                    if (Count > 3)
                                                    {
                                                        CatAnimationController.instance.skeletonAnimation.timeScale = 1.2f;
                                                    }
                                                    if (startBlockCandy)
                                                    {
                                                        // Pieces move only when the path has no recorded
                                                        // break or the break lies at or beyond this empty
                                                        // slot. This keeps a gap behind a broken link from
                                                        // pulling pieces across it.
                                                        if (NotMoveCandy >= t || NotMoveCandy == 0)
                                                        {
                                                            catMoveAnim = true;
                                                            // Only the "32" piece gets a walk. The direction
                                                            // code passed to CatWalk follows which neighbour of
                                                            // block i is block i + 1: 4 down, 2 up, 6 left, 0
                                                            // right. The code is kept in catmovesideFlag so
                                                            // DestroyGoalPath can repeat the last direction.
                                                            if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._Candy.tag == "32")
                                                            {
                                                                if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._DownAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1])
                                                                {
                                                                    yield return StartCoroutine(CatAnimationController.instance.CatWalk(4, -1, Count));
                                                                    catmovesideFlag = 4;
                                                                }
                                                                else if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._UpAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1])
                                                                {
                                                                    yield return StartCoroutine(CatAnimationController.instance.CatWalk(2, -1, Count));
                                                                    catmovesideFlag = 2;
                                                                }
                                                                else if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._LeftAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1])
                                                                {
                                                                    yield return StartCoroutine(CatAnimationController.instance.CatWalk(6, -1, Count));
                                                                    catmovesideFlag = 6;
                                                                }
                                                                else if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._RightAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1])
                                                                {
                                                                    yield return StartCoroutine(CatAnimationController.instance.CatWalk(0, -1, Count));
                                                                    catmovesideFlag = 0;
                                                                }
                                                                // Plays the effect on the block being left. It runs
                                                                // only when the block has a "goalpath" child, and it
                                                                // then also looks up the child's "goalpatthFlash"
                                                                // object.
                                                                if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._Block.Find("goalpath") != null)
                                                                {
                                                                    NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._Block.Find("goalpath").gameObject.GetComponent<GoalPathEffect>().StartAnimation();
                                                                    NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._Block.Find("goalpath/goalpatthFlash").gameObject.GetComponent<OnBoxFlashEffect>().StartAnimation();

                                                                }
                                                            }
                                                            // z is fixed at -1.2 rather than taken from the
                                                            // block, so the moving piece is drawn in front.
                                                            Vector3 target = new Vector3(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1]._Block.position.x, NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1]._Block.position.y, -1.2f);
                                                            // Takes 0.25 s in fast mode and 0.5 s otherwise. The
                                                            // delays for CatMoveComplete below, 0.2 s and 0.45
                                                            // s, are slightly shorter, so the flag clears just
                                                            // before the tween ends.
                                                            iTween.MoveTo(startBlockCandy, iTween.Hash("x", target.x, "y", target.y, "time", Count > 3 ? 0.25f : 0.5f, "easeType", iTween.EaseType.linear));
                                                            if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i]._Candy.tag == "32")
                                                            {
                                                                // The tag is read from block i, which still holds
                                                                // the piece here, because SwipeGoalPath has not been
                                                                // started yet.
                                                                Invoke("CatMoveComplete", Count > 3 ? 0.2f : 0.45f);
                                                            }
                                                            // SwipeGoalPath swaps the two blocks' pieces before
                                                            // its first yield, so block i is already empty when
                                                            // the loop goes on to i - 1. The "7" argument is not
                                                            // read by SwipeGoalPath.
                                                            StartCoroutine(SwipeGoalPath(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i], NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][i + 1], "7"));
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    // Polls each frame until CatMoveComplete clears the flag, so
                                    // the shifts toward one empty slot finish before the next
                                    // empty slot is handled.
                                    while (catMoveAnim)
                                    {
                                        yield return null;
                                    }
                                }
                            }
                            // After the shifts, finds the first block holding the "32" piece,
                            // lowers type 47 to 46 on every block that holds a piece, and turns
                            // the walker toward a path neighbour.
                            BlockManager catBlock = null;
                            foreach (BlockManager itemBlock in NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1])
                            {
                                if (itemBlock._Candy != null && itemBlock._Candy.tag == "32" && catBlock == null)
                                {
                                    catBlock = itemBlock;
                                }
                                if (itemBlock._Candy != null && itemBlock._BlockType == 47)
                                {
                                    itemBlock._BlockType = 46;
                                }
                                // Only blocks that come after catBlock in the path are checked. A
                                // left neighbour triggers CatWalk(-1, 2, 0) and a right neighbour
                                // CatWalk(-1, 1, 0). The foreach waits for each walk before going
                                // on.
                                if (catBlock != null)
                                {
                                    if (catBlock._LeftAdjacentBlock == itemBlock)
                                    {
                                        yield return StartCoroutine(CatAnimationController.instance.CatWalk(-1, 2, 0));
                                    }
                                    else if (catBlock._RightAdjacentBlock == itemBlock)
                                    {
                                        yield return StartCoroutine(CatAnimationController.instance.CatWalk(-1, 1, 0));
                                    }
                                }
                            }
                            // If the walker is not yet on the last path block, a neutral
                            // CatWalk(-1, -1, 0) is started without waiting for it.
                            if (catBlock != null)
                            {
                                if (catBlock != NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count - 1])
                                {
                                    StartCoroutine(CatAnimationController.instance.CatWalk(-1, -1, 0));
                                }
                            }
                            // A copy is iterated because blocks are removed from the live path
                            // list inside the loop.
                            List<BlockManager> listToRemove = new List<BlockManager>(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1]);
                            for (int i = 0; i < listToRemove.Count; i++)
                            {
                                if (listToRemove[i]._Candy == null)
                                {
                                    NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Remove(listToRemove[i]);
                                }
                                else
                                {
                                    // Stops at the first "32" piece, so blocks after it are never
                                    // removed, even if they are empty.
                                    if (listToRemove[i]._Candy.tag == "32")
                                    {
                                        // Counts from the snapshot, so blocks after the walker are
                                        // included even if empty. With 5 blocks and the walker at
                                        // index 2, 5 - 2 = 3 triggers CatOneObjectiveLeft.
                                        if ((listToRemove.Count - i) == 3)
                                        {
                                            CatAnimationController.instance.CatOneObjectiveLeft();
                                        }
                                        if ((listToRemove.Count - i) > 1)
                                        {
                                            // Picks the sprite of the first remaining path block's
                                            // "goalpath" child from the direction to the second
                                            // block. A left link flips "h_start" horizontally.
                                            // Indexes 0 and 1 are read from the live list after
                                            // the removals made so far.
                                            if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._DownAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1])
                                            {
                                                Transform goalTest = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._Block.transform.Find("goalpath");
                                                goalTest.GetComponent<tk2dSprite>().SetSprite("v_start");
                                            }
                                            else if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._UpAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1])
                                            {
                                                Transform goalTest = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._Block.transform.Find("goalpath");
                                                goalTest.GetComponent<tk2dSprite>().SetSprite("v_end");
                                            }
                                            else if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._LeftAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1])
                                            {
                                                Transform goalTest = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._Block.transform.Find("goalpath");
                                                goalTest.GetComponent<tk2dSprite>().SetSprite("h_start");
                                                goalTest.GetComponent<tk2dSprite>().FlipX = true;
                                            }
                                            else if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._RightAdjacentBlock == NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][1])
                                            {
                                                Transform goalTest = NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0]._Block.transform.Find("goalpath");
                                                goalTest.GetComponent<tk2dSprite>().SetSprite("h_start");
                                                goalTest.GetComponent<tk2dSprite>().FlipX = false;
                                            }
                                        }
                                        break;
                                    }

                                }
                            }
                            if (ReachGoalEnabled)
                            {
                                // A non-final board of a multi-goal level is done when one block
                                // is left, and the walker then moves on to the next board.
                                // Otherwise the goal is reached when two blocks remain.
                                if (MultiGoalEnable && GamePlayUI.instance.CurrentBoard < GamePlayUI.instance.TotalBoard)
                                {
                                    if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count == 1)
                                    {
                                        yield return StartCoroutine(DestroyGoalPath(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0], true));
                                        NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Clear();
                                    }
                                }
                                else
                                {
                                    // Reaching the goal adds 1 to goalCounter, adds a fixed 15000
                                    // score and starts the eating animation without waiting for
                                    // it. The first block is then destroyed without a board
                                    // change, and the path is cleared.
                                    if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Count == 2)
                                    {
                                        goalCounter++;
                                        AddScore(15000, new Vector3(), "-1", 0);
                                        StartCoroutine(CatAnimationController.instance.CatEatingFish());
                                        yield return StartCoroutine(DestroyGoalPath(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1][0], false));
                                        NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Clear();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes the walker's block at the end of a board's path. When ExecuteThis is true it first
    /// carries the walker over to the next board's path, animates the board change and hides the
    /// old board. In both cases it waits about 2.1 s before destroying the piece on bm.
    /// </summary>
    private IEnumerator DestroyGoalPath(BlockManager bm, bool ExecuteThis)
    {
        float AnimationTime = 2f;
        if (ExecuteThis)
        {
            CatAnimationController.instance.skeletonAnimation.timeScale = 1.3f;
            // Repeats the last walk direction recorded in AfterMovesCompleteForGoal, at 1.3 speed,
            // before the walker starts sliding.
            yield return StartCoroutine(CatAnimationController.instance.CatWalk(catmovesideFlag, -1, 0));
            Vector3 Startpoint = new Vector3(bm._Block.position.x, bm._Block.position.y, -1.2f);
            // Index CurrentBoard is the next board's path, because paths are stored from index 0
            // for board 1. That list must already hold at least one block.
            Vector3 target = new Vector3(NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard][0]._Block.position.x, NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard][0]._Block.position.y, -1.2f);
            Vector2 difference = new Vector2(target.x - Startpoint.x, target.y - Startpoint.y);
            // The cat's parent is moved by the offset rather than to an absolute point, with
            // isLocal set. It takes the same 2 s as the board animation, so both finish together.
            iTween.MoveBy(GamePlayUI.instance.CatCharacter.transform.parent.gameObject, iTween.Hash("isLocal", true, "x", difference.x, "y", difference.y, "time", AnimationTime, "easeType", iTween.EaseType.linear, "oncomplete", "OnGoalPathCatBoardChange", "oncompletetarget", gameObject, "oncompleteparams", bm));

            // The board-change animation runs only for Cat objectives on multi-goal levels, and
            // only when a next board exists.
            if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Cat && MultiGoalEnable && ReachGoalEnabled)
            {
                if (GamePlayUI.instance.TotalBoard >= (GamePlayUI.instance.CurrentBoard + 1))
                {
                    onfirechangesboardFlag = true;
                    GamePlayUI.instance.CallBoardAnimationAnimation(GamePlayUI.instance.CurrentBoard + 1, AnimationTime);
                }
            }
        }
        // Waits out the 2 s move plus 0.1 s margin. This happens even when ExecuteThis is false,
        // where nothing moves.
        yield return new WaitForSeconds((AnimationTime + 0.1f));
        CatAnimationController.instance.skeletonAnimation.timeScale = 1;
        if (GamePlayUI.instance.TotalBoard != GamePlayUI.instance.CurrentBoard)
        {
            if (MultiGoalEnable)
            {
                yield return StartCoroutine(CatAnimationController.instance.CatWalk(-1, -1, 0));
            }
        }
        // Board 1's object is named "Board" and later boards are named "Board_N". This uses
        // CurrentBoard as it stands when the method reaches this point.
        GameObject BordObj = null;
        if (GamePlayUI.instance.CurrentBoard == 1)
        {
            BordObj = GameProcess.instance.transform.Find("Board").gameObject;
        }
        else
        {
            BordObj = GameProcess.instance.transform.Find("Board_" + (GamePlayUI.instance.CurrentBoard)).gameObject;
        }

        if (GamePlayUI.instance.CatCharacter != null)
        {
            // Detaches the cat from the board object before that board may be deactivated below.
            GamePlayUI.instance.CatCharacter.transform.SetParent(GamePlayUI.instance.GamePlayRootPanel.transform);
        }
        // The old board is hidden and its local position reset only after a board change.
        if (ExecuteThis)
        {
            BordObj.gameObject.SetActive(false);
            BordObj.transform.localPosition = new Vector3(0, -1.2f, 0f);
        }
        yield return new WaitForSeconds(0.1f);
        // Destroys the piece still on bm, then waits 0.5 s so callers that yield on this coroutine
        // resume after it settles.
        yield return StartCoroutine(DestroyThisCandy(bm, 0, false, 0, true, false));
        yield return new WaitForSeconds(0.5f);
    }
    /// <summary>
    /// iTween's oncomplete target for the board move. It only waits 0.1 s and does nothing else
    /// with bm.
    /// </summary>
    private IEnumerator OnGoalPathCatBoardChange(BlockManager bm)
    {
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Moves startBlock's piece onto endBlock in the board data. It runs synchronously up to its
    /// 0.01 s wait, so callers see the swap as soon as StartCoroutine returns. Any piece already on
    /// endBlock is recycled first. dir is not read.
    /// </summary>
    private IEnumerator SwipeGoalPath(BlockManager startBlock, BlockManager endBlock, string dir)
    {
        InputController.Instance.DisableInput();
        if (startBlock._Candy)
        {
            // Pulls the moving piece slightly forward in local z so it draws over the block it
            // enters.
            startBlock._Candy.transform.localPosition = new Vector3(startBlock._Candy.transform.localPosition.x, startBlock._Candy.transform.localPosition.y, -0.0002f);
            GameObject _Candy = endBlock._Candy;
            // A piece on endBlock is cleared and recycled, and its column is marked affected.
            // Because of this, the swap below always leaves startBlock empty.
            if (endBlock._Candy != null)
            {
                endBlock._Candy = null;
                if (_Candy != null)
                {
                    StartCoroutine(RecycleThisCandy(_Candy, false));
                }

                if (!affectedColumns.Contains(endBlock._ColumnID))
                {
                    affectedColumns.Add(endBlock._ColumnID);
                }
            }
            GameObject _TempCandy = startBlock._Candy;
            startBlock._Candy = endBlock._Candy;
            endBlock._Candy = _TempCandy;
            yield return new WaitForSeconds(0.01f);

            // Both blocks are added to affectedBlockTemp only if not already present, so it never
            // holds duplicates.
            if (!affectedBlockTemp.Contains(startBlock))
            {
                affectedBlockTemp.Add(startBlock);
            }
            if (!affectedBlockTemp.Contains(endBlock))
            {
                affectedBlockTemp.Add(endBlock);
            }
        }
    }

    /// <summary>
    /// Flies startBlock's piece along every block of DragMatchBlocksList, then hands off to
    /// destroyStrawberryTrail through the tween's OnComplete. The coroutine itself only waits until
    /// CoinTrailAnim is cleared.
    /// </summary>
    IEnumerator SwipeStrawberry(BlockManager startBlock, BlockManager endBlock, string dir)
    {
        InputController.Instance.DisableInput();
        if (startBlock._Candy)
        {
            // Set before the tween starts; only destroyStrawberryTrail clears it, and that ends
            // the wait loop below.
            CoinTrailAnim = true;

            startBlock._Candy.transform.localPosition = new Vector3(startBlock._Candy.transform.localPosition.x, startBlock._Candy.transform.localPosition.y, -0.0002f);

            // One waypoint per dragged block. A block holding a "36" piece gets a point 0.4 lower
            // at z -0.2; the others use the block centre at z -1.2.
            Vector3[] pos = new Vector3[DragMatchBlocksList.Count];
            for (int i = 0; i < DragMatchBlocksList.Count; i++)
            {
                if (DragMatchBlocksList[i]._Candy != null && DragMatchBlocksList[i]._Candy.tag == "36")
                {
                    pos[i] = new Vector3(DragMatchBlocksList[i]._Block.transform.position.x, DragMatchBlocksList[i]._Block.transform.position.y - .4f, -.2f);
                }
                else
                {
                    pos[i] = new Vector3(DragMatchBlocksList[i]._Block.transform.position.x, DragMatchBlocksList[i]._Block.transform.position.y, -1.2f);
                }
            }
            startBlock._Candy.transform.Find("soda idle/coin_trail_sprite").gameObject.SetActive(true);
            // The Animator and CandyEffect are switched off so they do not fight the path tween.
            // OnComplete switches them back on.
            startBlock._Candy.GetComponent<Animator>().enabled = false;
            startBlock._Candy.GetComponent<CandyEffect>().enabled = false;
            // Because of SetSpeedBased, the 5 is a speed in units per second, not a duration, so
            // longer drags take longer. CatmullRom smooths the corners between waypoints.
            startBlock._Candy.GetComponent<Transform>().DOPath(pos, 5f, PathType.CatmullRom).SetSpeedBased().SetEase(Ease.Linear).OnComplete(delegate
            {
                startBlock._Candy.GetComponent<CandyEffect>().enabled = true;
                startBlock._Candy.GetComponent<Animator>().enabled = true;
            destroyStrawberryTrail(new collectCandyComplete(startBlock._Candy, startBlock._Candy.transform, endBlock, 0, startBlock, null));
            });
            // Yields only on even counter values, so the flag is checked up to twice per frame.
            // WaitForSeconds(0) resumes on a later frame.
            while (CoinTrailAnim)
            {
                StrawberrycountFlag++;
                if (StrawberrycountFlag % 2 == 0)
                {
                    yield return new WaitForSeconds(0);
                }
            }
        }
    }

    /// <summary>
    /// Settles the pieces once the flight ends. If ccc.blk holds a "36" piece, a Strawberry effect
    /// is spawned, 5000 is scored, ccc.blk2's piece is destroyed and no swap is made. Otherwise any
    /// piece on ccc.blk is recycled, and the pieces of ccc.blk2 and ccc.blk are swapped.
    /// </summary>
    private void destroyStrawberryTrail(collectCandyComplete ccc)
    {
        if (ccc.targetObj != null)
        {
            ccc.targetObj.transform.Find("soda idle/coin_trail_sprite").gameObject.SetActive(false);
            // Clearing this ends the wait loop in SwipeStrawberry.
            CoinTrailAnim = false;
            bool flag = true;
            if (ccc.blk._Candy != null)
            {
                GameObject temp = ccc.blk._Candy;
                if (temp != null)
                {
                    // A "36" piece on the target sets flag to false, so the swap below is skipped
                    // for this case.
                    if (temp.tag == "36")
                    {
                        flag = false;

                        ccc.targetObj.gameObject.SetActive(false);
                        // Loads the prefab from Resources each time. It is placed at the flown
                        // piece's position with z -0.9, ahead of the board.
                        GameObject go = (GameObject)Instantiate(Resources.Load("GamePlay/Strawberry"));
                        go.transform.SetParent(go.transform);
                        go.name = "Strawberry";
                        go.transform.Find("coin_trail_sprite").gameObject.SetActive(false);
                        go.transform.localScale = Vector3.one;
                        go.transform.position = new Vector3(ccc.targetObj.position.x, ccc.targetObj.position.y, -0.9f);
                        go.transform.Find("coin_anim_f").GetComponent<Animator>().SetTrigger("CoinScaleAnim");
                        int score = 5000;
                        AddScore(score, new Vector3(), "-1", 0);
                        StartCoroutine(DestroyThisCandy(ccc.blk2, 0, false, 0, true, false));
                        // A 0.1 s slide to 0.2 below the target piece, after which iTween calls
                        // destroyStrawberry on this object with a new collectCandyComplete.
                        iTween.MoveTo(go, iTween.Hash("x", temp.transform.position.x, "y", temp.transform.position.y - .2f, "time", .1f, "easeType", iTween.EaseType.linear, "oncompletetarget", this.gameObject, "oncomplete", "destroyStrawberry", "oncompleteparams", new collectCandyComplete(ccc.blk._Candy, go.transform, ccc.blk, 0, null, null), "ignoretimescale", false));
                    }
                    else
                    {
                        // The target's piece is removed before the swap below, so the swap leaves
                        // ccc.blk2 empty.
                        ccc.blk._Candy = null;
                        StartCoroutine(RecycleThisCandy(temp, false));
                    }
                }
                if (!affectedColumns.Contains(ccc.blk._ColumnID))
                {
                    affectedColumns.Add(ccc.blk._ColumnID);
                }
            }
            if (flag)
            {
                GameObject _TempCandy = ccc.blk2._Candy;
                ccc.blk2._Candy = ccc.blk._Candy;
                ccc.blk._Candy = _TempCandy;
                // Bounces the moved piece back to scale 1 over 0.9 s.
                iTween.ScaleTo(ccc.blk._Candy, iTween.Hash("x", 1f, "y", 1f, "time", .9f, "easeType", iTween.EaseType.easeOutBounce));
                if (!affectedBlockTemp.Contains(ccc.blk2))
                {
                    affectedBlockTemp.Add(ccc.blk2);
                }
                if (!affectedColumns.Contains(ccc.blk2._ColumnID))
                {
                    affectedColumns.Add(ccc.blk2._ColumnID);
                }
            }
        }
    }
    /// <summary>
    /// Shows the punch-line text for id 1, 2 or 3 ("sweet", "yummy", "delicious") with its sound.
    /// It lasts about 2.1 s: a splash sound, 0.5 s later the word's sound, then 1.6 s later the
    /// screen object is destroyed.
    /// </summary>
    private IEnumerator showSatisfaction(int id)
    {
        GameObject satText = null;
        AudioClip satSound = null;
        satText = StackManager.Instance.GetUIScreen("punch_line");
        if (id == 1)
        {
            satText.transform.Find("sweet").gameObject.SetActive(true);
            satSound = GamePlaySounds.instance.sweetSound;
        }
        else if (id == 2)
        {
            satText.transform.Find("yummy").gameObject.SetActive(true);
            satSound = GamePlaySounds.instance.yummySound;
        }
        else if (id == 3)
        {
            satText.transform.Find("delicious").gameObject.SetActive(true);
            satSound = GamePlaySounds.instance.deliciousSound;
        }
        if (satText != null)
        {
            satText.transform.SetParent(transform);
            // Uses the "Board" child's x and y, at z -2.5 so the text draws in front of the board.
            satText.transform.localPosition = new Vector3(transform.Find("Board").localPosition.x, transform.Find("Board").localPosition.y, -2.5f);
            satText.SetActive(true);
            StartCoroutine(PlayClip(GamePlaySounds.instance.textSplashSound, 0f));
            yield return new WaitForSeconds(.5f);
            StartCoroutine(PlayClip(satSound, 0f));
            yield return new WaitForSeconds(1.6f);
            Destroy(satText);
        }
    }



    /// <summary>
    /// Turns one candy of a match into the power piece PowerType, with its score. blockItem is
    /// preferred if its candy has tag "0". Otherwise the first tag "0" candy found in
    /// MatchBlockList is upgraded, and blockItem takes that block's place in its group.
    /// wrapperShape is forwarded unchanged.
    /// </summary>
    private IEnumerator AddPowerEffectToProperCandy(BlockManager blockItem, int PowerType, bool Downgrade, bool isSwipe, List<List<BlockManager>> MatchBlockList,string wrapperShape="R")
    {
        bool convert = true;
        if (convert)
        {
            // isSwipe only selects the fourth argument of AddPowerEffectToCandy; the remaining
            // arguments are the same in both calls.
            if (blockItem._Candy != null && blockItem._Candy.tag == "0")
            {
                scoringForPowerGeneration(PowerType, blockItem);
                if (isSwipe)
                {
                    yield return StartCoroutine(AddPowerEffectToCandy(blockItem, PowerType, Downgrade, true, true, false, 0, wrapperShape));
                }
                else
                {
                    yield return StartCoroutine(AddPowerEffectToCandy(blockItem, PowerType, Downgrade, false, true,false,0, wrapperShape));
                }

            }
            else
            {
                bool found = false;
                foreach (List<BlockManager> bList in MatchBlockList)
                {
                    foreach (BlockManager b in bList)
                    {
                        // Every block in MatchBlockList is expected to hold a candy here, since
                        // its tag is read without a null check.
                        if (b._Candy.tag == "0")
                        {
                            scoringForPowerGeneration(PowerType, b);
                            if (isSwipe)
                            {
                                yield return StartCoroutine(AddPowerEffectToCandy(b, PowerType, Downgrade, true, true, false, 0, wrapperShape));
                            }
                            else
                            {
                                yield return StartCoroutine(AddPowerEffectToCandy(b, PowerType, Downgrade, false, true, false, 0, wrapperShape));
                            }
                            // Swaps the upgraded block out of its group for blockItem, which is
                            // appended at the end. The break right after Remove stops the foreach
                            // before the changed list is enumerated again.
                            bList.Remove(b);
                            bList.Add(blockItem);
                            found = true;
                            break;
                        }
                    }
                    if (found) { break; }
                }
                // With no tag "0" candy anywhere, blockItem joins the first group, so
                // MatchBlockList needs at least one group.
                if (!found)
                {
                    MatchBlockList[0].Add(blockItem);
                }
            }
        }
        else
        {
            MatchBlockList[0].Add(blockItem);
        }
    }

    /// <summary>
    /// Awards the creation score for a power piece: 120 for types 1 and 2, 250 for 3, 200 for 4 and
    /// 400 for 5. Any other type scores nothing.
    /// </summary>
    private void scoringForPowerGeneration(int PowerType, BlockManager Block)
    {
        if (PowerType == 1 || PowerType == 2)
        {
            // Substring(6, 1) passes the seventh character of the candy's name, so the name must
            // be at least 7 characters long.
            ScoreOld(120, Block._Block.position, Block._Candy.name.Substring(6, 1), 0);
        }
        else if (PowerType == 3)
        {
            ScoreOld(250, Block._Block.position, Block._Candy.name.Substring(6, 1), 0);
        }
        else if (PowerType == 4)
        {
            ScoreOld(200, Block._Block.position, Block._Candy.name.Substring(6, 1), 0);
        }
        else if (PowerType == 5)
        {
            ScoreOld(400, Block._Block.position, Block._Candy.name.Substring(6, 1), 0);
        }
    }





    /// <summary>
    /// Multiplies number down to 1, for example 4 gives 4 × 3 × 2 × 1 = 24. Zero and negative
    /// inputs return 1. int holds results up to 12! = 479001600; 13! is above int.MaxValue and, in
    /// the default unchecked context, wraps.
    /// </summary>
    private int getFactorial(int number)
    {
        if (number > 0)
        {
            int result = 1;
            for (int i = number; i >= 1; i--)
            {
                result = result * i;
            }
            return result;
        }
        else
        {
            return 1;
        }
    }
}
