/*
 * After a move clears candies, CheckAllAffectedColumns unlinks stick pairs queued for removal,
 * runs objective-specific follow-ups and then refills every column of the board. ColumnHaveUpdate
 * does a read-only pass over a column to tell whether any candy would fall, which decides a short
 * wait. UpdateThisColumn does the real refill: it moves candies into holes, passes the holes still
 * open at the end of the scan to AddNewCandy, and records cut-off holes in EmptyBlockTopStack.
 * Blocks that received a candy collect in the affectedBlock field and are sent to
 * CheckMatchingAutoUpdatedBlocks; when none remain, the flow goes on to checkForSideFill.
 * CheckHard_SoftSpace fills FruitTrapList once on Rabbit levels, and the refill reads that list to
 * slide candies diagonally through moveBlocked. The shared lists are class fields changed in
 * place, so the order of these calls matters, and PlayClip and PlayClipWithoutDelay play sound
 * effects through the attached AudioSource.
 */
using LannoLin.Controllers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public partial class GamePlay : MonoBehaviour
{
    #region Method
    /// <summary>
    /// Hands the candy of block b to moveToThis with a falling animation toward moveToThis's local
    /// x and y, keeping the candy's own z. The animation runs as a separate coroutine lasting
    /// BlockMoveTime - 0.1f, while this one waits only BlockMoveTime / 3, so a caller that yields
    /// on it goes on before the fall ends. Ownership changes at once: moveToThis takes the candy
    /// and b is left with none.
    /// </summary>
    IEnumerator moveBlocked(BlockManager b, BlockManager moveToThis)
    {
        Vector3 pos = new Vector3(moveToThis._Block.localPosition.x, moveToThis._Block.localPosition.y, b._Candy.transform.localPosition.z);
        StartCoroutine(b._Candy.GetComponent<CandyEffect>().FallingAnimation(pos, 0, BlockMoveTime - 0.1f));
        moveToThis._Candy = b._Candy;
        b._Candy = null;
        // b is now empty and moveToThis is filled, so they trade places in matchedBlock: b joins
        // it and moveToThis leaves it, and matchedBlock keeps listing the cleared, empty blocks.
        matchedBlock.Add(b);
        matchedBlock.Remove(moveToThis);
        yield return new WaitForSeconds(BlockMoveTime / 3);
    }
    /// <summary>
    /// Runs as a coroutine after candies are removed. finishMove is only passed on to
    /// checkForSideFill. The steps run in this order: stick unlinking, objective coroutines, an
    /// optional wait, diagonal slides, refill of affected columns and then of the other columns, a
    /// second wait, and finally the match check or side fill.
    /// </summary>
    public IEnumerator CheckAllAffectedColumns(bool finishMove = true)
    {
        if (afterRemoveGroupOfStick.Count > 0)
        {
            foreach (var item in afterRemoveGroupOfStick)
            {
                string[] first = new string[2];
                string[] second = new string[2];
                // Each block name is split on '_' into two parts that are parsed with int.Parse,
                // so a name without '_' or with non-numeric parts throws here. Example: "3_4" and
                // "3_5" share the first part and 4 < 5, so the first block loses its right stick
                // and the second loses its left stick.
                first = item._FirstBlock._Block.name.Split('_');
                second = item._SecondBlock._Block.name.Split('_');
                if (first[0] == second[0])
                {
                    if (int.Parse(first[1]) < int.Parse(second[1]))
                    {
                        item._FirstBlock._RightStick = false;
                        item._SecondBlock._LeftStick = false;
                    }
                    else
                    {
                        item._FirstBlock._LeftStick = false;
                        item._SecondBlock._RightStick = false;
                    }
                }
                else if (first[1] == second[1])
                {
                    // The pair shares the second part, so the block with the larger first part
                    // loses its top stick and the other loses its bottom stick. A pair that shares
                    // neither part is still removed from groupOfStick, but its flags stay
                    // unchanged.
                    if (int.Parse(first[0]) > int.Parse(second[0]))
                    {
                        item._FirstBlock._TopStick = false;
                        item._SecondBlock._BottomStick = false;
                    }
                    else
                    {
                        item._FirstBlock._BottomStick = false;
                        item._SecondBlock._TopStick = false;
                    }
                }
                // Removing from groupOfStick inside this loop does not disturb the loop, because
                // the loop runs over the other list. That list is emptied afterwards, so each pair
                // is unlinked only once.
                groupOfStick.Remove(item);
            }
            afterRemoveGroupOfStick.Clear();
        }

        // The objective coroutines are started by method name, and each one is awaited in full
        // before any column is touched.
        if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Gumball)
        {
            yield return StartCoroutine("AfterMovesCompleteForStrawberry");
        }

        if (GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Cat)
        {
            yield return StartCoroutine("AfterMovesCompleteForGoal");
        }

        bool delayed = false;

        if (affectedColumns.Count > 0)
        {
            // In the first pass, each column that ColumnHaveUpdate reports is added to
            // columnWithUpdate. ColumnHaveUpdate only reads the board, so calling it again in the
            // next loop gives the same answer.
            for (int i = 0; i < affectedColumns.Count; i++)
            {
                if (ColumnHaveUpdate(affectedColumns[i]))
                {
                    columnWithUpdate.Add(affectedColumns[i]);
                }
            }
            // This takes at most one 0.49 s wait, as soon as any affected column will have a
            // falling candy or haveMatch is set. With haveMatch set, the wait happens on the first
            // column. It also sets delayed, which adds a second wait after the refill.
            for (int i = 0; i < affectedColumns.Count; i++)
            {
                if (ColumnHaveUpdate(affectedColumns[i]) || haveMatch)
                {
                    delayed = true;
                    yield return new WaitForSeconds(.49f);
                    break;
                }
            }

            // Before columns refill, the block above each FruitTrapList entry may slide its candy
            // diagonally into a cleared neighbour. The upper block must have a type from 42 to 51
            // and hold a candy tagged "16". The neighbour must be in matchedBlock, have type 47
            // and be empty. Right-down is tried before left-down, and each entry makes at most one
            // slide.
            foreach (var item in FruitTrapList)
            {
                BlockManager target = item._UpAdjacentBlock;
                // Comparing a value with Mathf.Clamp of itself is an inclusive range test, since
                // the two are equal only inside the bounds. For example, 47 clamps to 47 and
                // passes, while 52 clamps to 51 and fails.
                if (target != null && target._BlockType == Mathf.Clamp(target._BlockType, 42, 51))
                {
                    if (target._Candy != null && target._Candy.tag == "16")
                    {
                        if (matchedBlock.Contains(target._RightDownAdjacentBlock) && target._RightDownAdjacentBlock._BlockType == 47 && target._RightDownAdjacentBlock._Candy == null)
                        {
                            // Awaiting moveBlocked spaces consecutive slides BlockMoveTime / 3
                            // apart.
                            yield return StartCoroutine(moveBlocked(target, target._RightDownAdjacentBlock));
                        }
                        else if (matchedBlock.Contains(target._LeftDownAdjacentBlock) && target._LeftDownAdjacentBlock._BlockType == 47 && target._LeftDownAdjacentBlock._Candy == null)
                        {
                            yield return StartCoroutine(moveBlocked(target, target._LeftDownAdjacentBlock));
                        }
                    }
                }
            }
            // Affected columns are refilled first, so their MoveCandyToPosition calls start before
            // those of the other columns.
            for (int i = 0; i < affectedColumns.Count; i++)
            {
                UpdateThisColumn(affectedColumns[i]);
            }
            // This is a one-time setup for Rabbit levels: IsRabbitLevel becomes 1 so later calls
            // skip it. Only the first TotalColumnCount - CurrentAddedSpaceColumn columns are
            // scanned. Because it runs after the diagonal-slide pass, trap entries found here are
            // first used on the next call.
            if (IsRabbitLevel == 0 && GamePlayUI.instance.thisLevelObjective == ObjectiveMode.Rabbit)
            {
                IsRabbitLevel = 1;
                for (int i = 0; i < (TotalColumnCount - CurrentAddedSpaceColumn); i++)
                {
                    CheckHard_SoftSpace(i);
                }
            }
            // Every column not listed in affectedColumns is refilled as well, so no column of the
            // board is skipped in a pass.
            List<int> remaining = new List<int>();
            for (int i = 0; i < TotalColumnCount; i++)
            {
                if (!affectedColumns.Contains(i))
                {
                    remaining.Add(i);
                }
            }
            for (int i = 0; i < remaining.Count; i++)
            {
                UpdateThisColumn(remaining[i]);
            }
        }
        // The list is emptied for the next move, so callers must fill it again before this
        // coroutine next runs.
        affectedColumns.Clear();
        if (delayed)
        {
            // This second wait lets the falls started by UpdateThisColumn play out; quest mode
            // waits half of BlockMoveTime instead of all of it.
            if (LevelReader.instance.CheckQuestMode)
            {
                yield return new WaitForSeconds(BlockMoveTime / 2);
            }
            else
            {
                yield return new WaitForSeconds(BlockMoveTime);
            }

        }
        // affectedBlock holds the blocks that received a moved candy, and these are checked for
        // new matches. The count is read again afterwards, so if that coroutine leaves the list
        // empty, side fill still runs in this same pass; otherwise side fill is skipped here.
        if (affectedBlock.Count > 0)
        {
            yield return StartCoroutine(CheckMatchingAutoUpdatedBlocks(false));
        }
        if (affectedBlock.Count == 0)
        {
            yield return StartCoroutine(checkForSideFill(finishMove));
        }
    }
    /// <summary>
    /// Read-only version of the top-fed scan in UpdateThisColumn: it returns true when some candy
    /// in the column would fall into a hole, but moves nothing. It scans rows Boarding - 1 down to
    /// 0 and uses the same stick, princess and goal-path tests. In quest mode, a candy tagged "8"
    /// also stays in place.
    /// </summary>
    bool ColumnHaveUpdate(int ColumnID)
    {
        bool selected_column = false;
        List<int> UpdatedRows = new List<int>();
        BlockManager _block;
        bool blockInStick = false;
        bool princess = false;
        bool TreePlace = false;
        // An empty block in row 0 whose type passes this test marks the column as updated at once,
        // without the scan.
        if (_BlockList[0][ColumnID]._Candy == null)
        {
            if ((_BlockList[0][ColumnID]._BlockType > 38 && _BlockList[0][ColumnID]._BlockType > 52) || _BlockList[0][ColumnID]._BlockType == Mathf.Clamp(_BlockList[0][ColumnID]._BlockType, 91, 93))
            {
                selected_column = true;
                return selected_column;
            }
        }
        // UpdatedRows works as a queue of hole rows: a falling candy takes the first entry and
        // adds its own row at the end, and a blocker empties the queue. Only the boolean result
        // leaves this method.
        for (int i = Boarding - 1; i >= 0; i--)
        {
            _block = _BlockList[i][ColumnID];
            blockInStick = false;
            princess = false;
            TreePlace = false;
            if (isStickUsed)
            {
                foreach (var item in groupOfStick)
                {
                    if (item._Direction == Direction.Horizontal)
                    {
                        // Of each Horizontal stick, only the block with the greater world y counts
                        // as held; when both y values are equal, the second block counts.
                        if (item._FirstBlock._Block.position.y > item._SecondBlock._Block.position.y)
                        {
                            if (_block == item._FirstBlock)
                            {
                                blockInStick = true;
                            }
                        }
                        else
                        {
                            if (_block == item._SecondBlock)
                            {
                                blockInStick = true;
                            }
                        }
                    }
                }
            }
            // fillPrincess chooses which collection of princess groups is searched. The block is
            // flagged only when some group contains it and its row is below Boarding.
            if (!fillPrincess)
            {
                bool princessFalse = false;
                foreach (var item in princessBlocks)
                {
                    if (item.Contains(_BlockList[_block._RowID][ColumnID]))
                    {
                        princessFalse = true;
                        break;
                    }
                }
                if (_block._RowID < Boarding)
                {
                    if (princessFalse)
                    {
                        princess = true;
                    }
                }
            }
            else
            {
                bool princessFalse = false;
                foreach (var item in princessBlocksList)
                {
                    if (item.Contains(_BlockList[_block._RowID][ColumnID]))
                    {
                        princessFalse = true;
                        break;
                    }
                }
                if (_block._RowID < Boarding)
                {
                    if (princessFalse)
                    {
                        princess = true;
                    }
                }
            }

            // The goal-path test runs only for blocks not held by a stick, and only when
            // NewGoalPathBlockList has an entry for the current board, which is read at index
            // CurrentBoard - 1.
            if (!blockInStick && NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard)
            {
                if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(_block))
                {
                    TreePlace = true;
                }
            }

            // This branch takes every block with a candy, plus blocks of type 1, 2 or 21 to 38
            // even when they are empty. Any other empty block with a positive type falls to the
            // hole branch below.
            if (_block._Candy != null || _block._BlockType == 1 || _block._BlockType == 2 || _block._BlockType == Mathf.Clamp(_block._BlockType, 21, 38))
            {
                if (LevelReader.instance.CheckQuestMode)
                {
                    // A candy in a block of type 42 to 51 or 91 to 93 would fall when its tag is
                    // allowed, the block is not held or on a princess or goal-path cell, and a
                    // hole is queued. That alone makes the result true.
                    if (((_block._BlockType > 41 && _block._BlockType < 52) || _block._BlockType == Mathf.Clamp(_block._BlockType, 91, 93))
                        && _block._Candy.tag != "32" && _block._Candy.tag != "8" && _block._Candy.tag != "23" && _block._Candy.tag != "15" && _block._Candy.tag != "36" && _block._Candy.tag != "26" && _block._Candy.tag != "21" && _block._Candy.tag != "18"
                        && !blockInStick && !princess && !TreePlace && UpdatedRows.Count > 0)
                    {
                        selected_column = true;
                        UpdatedRows.RemoveAt(0);
                        UpdatedRows.Add(i);
                    }
                    else if (_block._BlockType == Mathf.Clamp(_block._BlockType, 1, 41) || _block._BlockType == Mathf.Clamp(_block._BlockType, 91, 93) || blockInStick || _block._Candy.tag == "32" || _block._Candy.tag == "8" || _block._Candy.tag == "23" || _block._Candy.tag == "15" || _block._Candy.tag == "36" || _block._Candy.tag == "30" || _block._Candy.tag == "21" || _block._Candy.tag == "18")
                    {
                        // Operator precedence makes this (!princess && !TreePlace) ||
                        // blockInStick, so a held block clears the queue even on a princess or
                        // goal-path cell.
                        if (!princess && !TreePlace || blockInStick)
                        {
                            UpdatedRows.Clear();
                        }
                    }
                }
                else
                {
                    if (((_block._BlockType > 41 && _block._BlockType < 52) || _block._BlockType == Mathf.Clamp(_block._BlockType, 91, 93))
                        && _block._Candy.tag != "32" && _block._Candy.tag != "23" && _block._Candy.tag != "15" && _block._Candy.tag != "36" && _block._Candy.tag != "26" && _block._Candy.tag != "21" && _block._Candy.tag != "18"
                        && !blockInStick && !princess && !TreePlace && UpdatedRows.Count > 0)
                    {
                        selected_column = true;
                        UpdatedRows.RemoveAt(0);
                        UpdatedRows.Add(i);
                    }
                    else if (_block._BlockType == Mathf.Clamp(_block._BlockType, 1, 41) || _block._BlockType == Mathf.Clamp(_block._BlockType, 91, 93) || blockInStick || _block._Candy.tag == "32" || _block._Candy.tag == "23" || _block._Candy.tag == "15" || _block._Candy.tag == "36" || _block._Candy.tag == "30" || _block._Candy.tag == "21" || _block._Candy.tag == "18")
                    {
                        if (!princess && !TreePlace || blockInStick)
                        {
                            UpdatedRows.Clear();
                        }
                    }
                }

            }
            else if (_block._BlockType > 0)
            {
                // An empty block with a positive type is queued as a hole unless it lies on a
                // princess or goal-path cell. A held hole first drops the earlier entries and then
                // starts the queue with its own row.
                if (!princess && !TreePlace)
                {
                    if (_block._Candy != null ? _block._Candy.tag != "26" : true)
                    {
                        if (blockInStick)
                        {
                            UpdatedRows.Clear();
                            UpdatedRows.Add(i);
                        }
                        else
                        {
                            UpdatedRows.Add(i);
                        }
                    }
                }
            }
        }

        return selected_column;
    }
    /// <summary>
    /// Adds blocks of one column to FruitTrapList, skipping any already listed. The first pass
    /// finds the first type 0 block from Departure + 1 onward whose later rows up to Boarding are
    /// all type 0 too. Example: with Departure 0, Boarding 6 and types 5, 0, 3, 0, 0 for rows 1 to
    /// 5, row 2 is rejected because of row 3, and row 4 is accepted. The second pass adds type 1
    /// blocks whose upper diagonal neighbours are neither type 0 nor type 1.
    /// </summary>
    void CheckHard_SoftSpace(int ColumnID)
    {
        BlockManager _block;
        BlockManager emptyBlock = null;
        for (int i = Departure + 1; i < Boarding; i++)
        {
            _block = _BlockList[i][ColumnID];
            if (_block._BlockType == 0)
            {
                emptyBlock = _block;
                // The inner search stops at the first non-empty row, so item equals Boarding only
                // when every later row is type 0.
                int item = _block._RowID + 1;
                for (; item < Boarding; item++)
                {
                    BlockManager temp = _BlockList[item][ColumnID];
                    if (temp._BlockType != 0)
                    {
                        break;
                    }
                }
                if (item == Boarding)
                {
                    emptyBlock = _block;
                    break;
                }
                // A candidate followed by a non-empty row is dropped, and the outer loop keeps
                // looking.
                emptyBlock = null;
            }
        }
        if (emptyBlock != null)
        {
            if (!FruitTrapList.Contains(emptyBlock))
            {
                FruitTrapList.Add(emptyBlock);
            }
        }
        for (int i = Departure + 1; i < Boarding; i++)
        {
            _block = _BlockList[i][ColumnID];
            // In the first and last columns only the diagonal neighbour on the board side is
            // checked, so the one beyond the edge is never read.
            if (ColumnID == 0)
            {
                if (_block._BlockType == 1)
                {
                    if (_block._RightUpperAdjacentBlock._BlockType != 0 && _block._RightUpperAdjacentBlock._BlockType != 1)
                    {
                        if (!FruitTrapList.Contains(_block))
                        {
                            FruitTrapList.Add(_block);
                        }
                    }
                }
            }
            else if (ColumnID == TotalColumnCount - 1)
            {
                if (_block._BlockType == 1)
                {
                    if (_block._LeftUpperAdjacentBlock._BlockType != 0 && _block._LeftUpperAdjacentBlock._BlockType != 1)
                    {
                        if (!FruitTrapList.Contains(_block))
                        {
                            FruitTrapList.Add(_block);
                        }
                    }
                }
            }
            else
            {
                if (_block._BlockType == 1)
                {
                    if (_block._LeftUpperAdjacentBlock._BlockType != 0 && _block._LeftUpperAdjacentBlock._BlockType != 1 && _block._RightUpperAdjacentBlock._BlockType != 0 && _block._RightUpperAdjacentBlock._BlockType != 1)
                    {
                        if (!FruitTrapList.Contains(_block))
                        {
                            FruitTrapList.Add(_block);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Moves candies within one column into holes and passes any holes still open to AddNewCandy.
    /// With TopGenerateCandy set, rows are scanned from Boarding - 1 toward Departure; with
    /// BottomGenerateCandy, from TakeBoundry.HigherBoundry up to LowerBoundry; with neither set,
    /// nothing happens. The local AffectedBlock, which differs from the affectedBlock field only in
    /// case, collects holes cut off by a blocker and feeds EmptyBlockTopStack at the end.
    /// </summary>
    void UpdateThisColumn(int ColumnID)
    {
        List<int> UpdatedRows = new List<int>();
        BlockManager _block;
        List<BlockManager> AffectedBlock = new List<BlockManager>();
        bool blockInStick = false;
        bool princess = false;
        bool TreePlace = false;
        if (TopGenerateCandy)
        {
            // Example with Boarding 8, empty type 42 holes at rows 7 and 6, and type 42 candies at
            // rows 5 and 4. After row 6 the queue is [7, 6]. Row 5's candy moves to 7, leaving [6,
            // 5], and row 4's candy moves to 6, leaving [5, 4]. If the scan finds nothing more,
            // rows 5 and 4 go to AddNewCandy.
            for (int i = Boarding - 1; i >= Departure; i--)
            {
                _block = _BlockList[i][ColumnID];
                blockInStick = false;
                princess = false;
                TreePlace = false;
                if (isStickUsed)
                {
                    foreach (var item in groupOfStick)
                    {
                        if (item._Direction == Direction.Horizontal)
                        {
                            if (item._FirstBlock._Block.position.y > item._SecondBlock._Block.position.y)
                            {
                                if (_block == item._FirstBlock)
                                {
                                    blockInStick = true;
                                }
                            }
                            else
                            {
                                if (_block == item._SecondBlock)
                                {
                                    blockInStick = true;
                                }
                            }
                        }
                    }
                }
                if (!fillPrincess)
                {
                    bool princessFalse = false;
                    foreach (var item in princessBlocks)
                    {
                        if (item.Contains(_BlockList[_block._RowID][ColumnID]))
                        {
                            princessFalse = true;
                            break;
                        }
                    }
                    if (_block._RowID < Boarding)
                    {
                        if (princessFalse)
                        {
                            princess = true;
                        }
                    }
                }
                else
                {
                    bool princessFalse = false;
                    foreach (var item in princessBlocksList)
                    {
                        if (item.Contains(_BlockList[_block._RowID][ColumnID]))
                        {
                            princessFalse = true;
                            break;
                        }
                    }
                    if (_block._RowID < Boarding)
                    {
                        if (princessFalse)
                        {
                            princess = true;
                        }
                    }
                }

                if (!blockInStick && NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard)
                {
                    if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(_block))
                    {
                        TreePlace = true;
                    }
                }


                // A candy leaves its block only when the block type is 42 to 51, the tag is not in
                // the list, the block is not held or on a princess or goal-path cell, and a hole
                // is queued.
                if (_block._Candy != null || _block._BlockType == 1 || _block._BlockType == 2 || _block._BlockType == Mathf.Clamp(_block._BlockType, 21, 38))
                {
                    if ((_block._BlockType > 41 && _block._BlockType < 52))
                    {
                        if (_block._Candy.tag != "32" && _block._Candy.tag != "23" && _block._Candy.tag != "15" && _block._Candy.tag != "36" && _block._Candy.tag != "26" && _block._Candy.tag != "30" && _block._Candy.tag != "21" && _block._Candy.tag != "18")
                        {
                            if (!blockInStick)
                            {
                                if (!princess)
                                {
                                    if (!TreePlace)
                                    {
                                        if (UpdatedRows.Count > 0)
                                        {
                                            // The candy moves from this row to the oldest queued
                                            // hole, the first one found in scan order. That target
                                            // block is added once to affectedBlock for the later
                                            // match check.
                                            MoveCandyToPosition(ColumnID, _block._RowID, UpdatedRows[0], BlockMoveTime);
                                            if (!affectedBlock.Contains(_BlockList[UpdatedRows[0]][ColumnID]))
                                            {
                                                affectedBlock.Add(_BlockList[UpdatedRows[0]][ColumnID]);
                                            }
                                            UpdatedRows.RemoveAt(0);
                                            UpdatedRows.Add(i);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // This is a separate if, not an else. A block that just handed its candy down
                    // is still checked here as a blocker for the holes queued above it, by its type
                    // and stick only, as it holds no candy now.
                    if (_block._BlockType == Mathf.Clamp(_block._BlockType, 1, 41) || _block._BlockType == Mathf.Clamp(_block._BlockType, 91, 93) || _block._BlockType == Mathf.Clamp(_block._BlockType, 52, 57) || blockInStick || _block._Candy != null && (_block._Candy.tag == "32" || _block._Candy.tag == "23" || _block._Candy.tag == "15" || _block._Candy.tag == "36" || _block._Candy.tag == "30" || _block._Candy.tag == "21" || _block._Candy.tag == "18"))
                    {
                        // Holes queued before a blocker can no longer be filled from this side, so
                        // they are copied into the local AffectedBlock before the queue is
                        // cleared.
                        if (!princess && !TreePlace || blockInStick)
                        {
                            foreach (int item in UpdatedRows)
                            {
                                AffectedBlock.Add(_BlockList[item][ColumnID]);
                            }
                            UpdatedRows.Clear();
                        }
                    }
                }
                else if (_block._BlockType > 0)
                {
                    if (!princess && !TreePlace)
                    {
                        if (_block._Candy != null ? _block._Candy.tag != "26" : true)
                        {
                            // In top-fed mode, an empty hole of type 48 or above acts as a blocker
                            // itself: it flushes the queue and is not queued.
                            if (_block._BlockType >= 48)
                            {
                                if (!princess && !TreePlace || blockInStick)
                                {
                                    foreach (int item in UpdatedRows)
                                    {
                                        AffectedBlock.Add(_BlockList[item][ColumnID]);
                                    }
                                    UpdatedRows.Clear();
                                }
                            }
                            else if (blockInStick)
                            {
                                foreach (int item in UpdatedRows)
                                {
                                    AffectedBlock.Add(_BlockList[item][ColumnID]);
                                }
                                UpdatedRows.Clear();
                                UpdatedRows.Add(i);
                            }
                            else
                            {
                                UpdatedRows.Add(i);
                            }
                        }
                    }
                }
            }
        }
        else if (BottomGenerateCandy)
        {
            // The bottom-fed scan moves toward higher row numbers and differs from the top-fed one
            // in a few rules. The stick block with the smaller world y counts as held, candies
            // move only out of types 42 to 50, candies tagged "8" or "40" also stay in place, and
            // only an empty hole of type exactly 48 acts as a blocker.
            for (int i = TakeBoundry.HigherBoundry; i <= TakeBoundry.LowerBoundry; i++)
            {
                _block = _BlockList[i][ColumnID];
                blockInStick = false;
                princess = false;
                TreePlace = false;
                if (isStickUsed)
                {
                    foreach (var item in groupOfStick)
                    {
                        if (item._Direction == Direction.Horizontal)
                        {
                            if (item._FirstBlock._Block.position.y < item._SecondBlock._Block.position.y)
                            {
                                if (_block == item._FirstBlock)
                                {
                                    blockInStick = true;
                                }
                            }
                            else
                            {
                                if (_block == item._SecondBlock)
                                {
                                    blockInStick = true;
                                }
                            }
                        }
                    }
                }
                if (!fillPrincess)
                {
                    bool princessFalse = false;
                    foreach (var item in princessBlocks)
                    {
                        if (item.Contains(_BlockList[_block._RowID][ColumnID]))
                        {
                            princessFalse = true;
                            break;
                        }
                    }
                    if (_block._RowID < Boarding)
                    {
                        if (princessFalse)
                        {
                            princess = true;
                        }
                    }
                }
                else
                {
                    bool princessFalse = false;
                    foreach (var item in princessBlocksList)
                    {
                        if (item.Contains(_BlockList[_block._RowID][ColumnID]))
                        {
                            princessFalse = true;
                            break;
                        }
                    }
                    if (_block._RowID < Boarding)
                    {
                        if (princessFalse)
                        {
                            princess = true;
                        }
                    }
                }

                if (!blockInStick && NewGoalPathBlockList != null && NewGoalPathBlockList.Count >= GamePlayUI.instance.CurrentBoard)
                {
                    if (NewGoalPathBlockList[GamePlayUI.instance.CurrentBoard - 1].Contains(_block))
                    {
                        TreePlace = true;
                    }
                }

                if (_block._Candy != null || _block._BlockType == 1 || _block._BlockType == 2 || _block._BlockType == Mathf.Clamp(_block._BlockType, 21, 38))
                {
                    if (_block._BlockType > 41 && _block._BlockType < 51)
                    {
                        if (_block._Candy.tag != "32" && _block._Candy.tag != "8" && _block._Candy.tag != "23" && _block._Candy.tag != "15" && _block._Candy.tag != "36" && _block._Candy.tag != "26" && _block._Candy.tag != "30" && _block._Candy.tag != "21" && _block._Candy.tag != "40" && _block._Candy.tag != "18")
                        {
                            if (!blockInStick)
                            {
                                if (!princess)
                                {
                                    if (!TreePlace)
                                    {
                                        if (UpdatedRows.Count > 0)
                                        {
                                            MoveCandyToPosition(ColumnID, _block._RowID, UpdatedRows[0], BlockMoveTime);
                                            if (!affectedBlock.Contains(_BlockList[UpdatedRows[0]][ColumnID]))
                                            {
                                                affectedBlock.Add(_BlockList[UpdatedRows[0]][ColumnID]);
                                            }
                                            UpdatedRows.RemoveAt(0);
                                            UpdatedRows.Add(i);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // This is a separate test, as in the top-fed scan: blocker types, a held
                    // block, or a candy with one of these tags flushes the queued holes into
                    // AffectedBlock.
                    if (_block._BlockType == Mathf.Clamp(_block._BlockType, 1, 41) || _block._BlockType == Mathf.Clamp(_block._BlockType, 91, 93) || _block._BlockType == Mathf.Clamp(_block._BlockType, 52, 57) || blockInStick || _block._Candy != null && (_block._Candy.tag == "32" || _block._Candy.tag == "8" || _block._Candy.tag == "23" || _block._Candy.tag == "15" || _block._Candy.tag == "36" || _block._Candy.tag == "30" || _block._Candy.tag == "21" || _block._Candy.tag == "40" || _block._Candy.tag == "18"))
                    {
                        if (!princess && !TreePlace || blockInStick)
                        {
                            foreach (int item in UpdatedRows)
                            {
                                AffectedBlock.Add(_BlockList[item][ColumnID]);
                            }
                            UpdatedRows.Clear();
                        }
                    }
                }
                else if (_block._BlockType > 0)
                {
                    if (!princess && !TreePlace)
                    {
                        if (_block._Candy != null ? _block._Candy.tag != "26" : true)
                        {
                            if (_block._BlockType == 48)
                            {
                                if (!princess && !TreePlace || blockInStick)
                                {
                                    foreach (int item in UpdatedRows)
                                    {
                                        AffectedBlock.Add(_BlockList[item][ColumnID]);
                                    }
                                    UpdatedRows.Clear();
                                }
                            }
                            else if (blockInStick)
                            {
                                foreach (int item in UpdatedRows)
                                {
                                    AffectedBlock.Add(_BlockList[item][ColumnID]);
                                }
                                UpdatedRows.Clear();
                                UpdatedRows.Add(i);
                            }
                            else
                            {
                                UpdatedRows.Add(i);
                            }
                        }
                    }
                }

            }
        }
        // Holes still queued when the scan ends have no candy left on this side to fill them, so
        // their rows go to AddNewCandy.
        if (UpdatedRows.Count > 0)
        {
            AddNewCandy(ColumnID, UpdatedRows);
        }
        // Each cut-off hole of type 42 to 51 joins EmptyBlockTopStack once. So does every type 42
        // to 51 block in the other columns up to TotalColumnCount / 2 away on either side, in rows
        // from the hole's row index down to Departure. Example: with 9 columns the reach is 4, so
        // a hole in column 2 covers columns 0, 1 and 3 to 6.
        if (AffectedBlock.Count > 0)
        {
            foreach (var item in AffectedBlock)
            {
                if ((item._BlockType > 41 && item._BlockType < 52))
                {
                    if (!EmptyBlockTopStack.Contains(item))
                    {
                        EmptyBlockTopStack.Add(item);
                    }
                    for (int y = 0; y < 2; y++)
                    {
                        for (int i = item._RowID; i >= Departure; i--)
                        {
                            for (int j = 1; j <= TotalColumnCount / 2; j++)
                            {
                                if (item._ColumnID - j >= 0)
                                {
                                    if (_BlockList[i][item._ColumnID - j]._BlockType > 41 && _BlockList[i][item._ColumnID - j]._BlockType < 52)
                                    {
                                        if (!EmptyBlockTopStack.Contains(_BlockList[i][item._ColumnID - j]))
                                        {
                                            EmptyBlockTopStack.Add(_BlockList[i][item._ColumnID - j]);
                                        }
                                    }
                                }
                                if (item._ColumnID + j < TotalColumnCount)
                                {
                                    if (_BlockList[i][item._ColumnID + j]._BlockType > 41 && _BlockList[i][item._ColumnID + j]._BlockType < 52)
                                    {
                                        if (!EmptyBlockTopStack.Contains(_BlockList[i][item._ColumnID + j]))
                                        {
                                            EmptyBlockTopStack.Add(_BlockList[i][item._ColumnID + j]);
                                        }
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
    /// This method must be started with StartCoroutine, because a direct call only builds the
    /// iterator and plays nothing. The sound setting is read once, before any wait, and an
    /// AudioSource is expected on the same GameObject.
    /// </summary>
    public IEnumerator PlayClip(AudioClip CurrentClip, float Delay = 0)
    {
        if (AudioManager.isSoundEnabled)
        {
            // A zero delay plays the clip in the same frame; any other value waits that many
            // seconds first.
            if (Delay != 0)
            {
                yield return new WaitForSeconds(Delay);
                GetComponent<AudioSource>().PlayOneShot(CurrentClip);
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(CurrentClip);
            }
        }
    }
    /// <summary>
    /// Plays the clip immediately when sound is enabled. As an ordinary method, it needs no
    /// StartCoroutine.
    /// </summary>
    public void PlayClipWithoutDelay(AudioClip CurrentClip)
    {
        if (AudioManager.isSoundEnabled)
        {
            GetComponent<AudioSource>().PlayOneShot(CurrentClip);
        }
    }
    #endregion Method
}
