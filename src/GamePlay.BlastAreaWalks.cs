/*
 * Builds the sets of grid blocks that a blast or power-up clears, and runs the power-up coroutines
 * that use them. The four *SideElements methods each start from one block and walk in one
 * direction: straight along a row or column, then diagonally from every block reached. All walks
 * are clipped by a boundary taken from the spread size. Walls on block sides (the _*Stick flags)
 * stop a walk, and the canGo* checks reject a diagonal step when two walls together seal the
 * corner. Results go into one shared list passed by ref and are added without duplicates, and
 * GetBlockFromIndex returns null outside the current board's row window. The power coroutines play
 * an effect, record power usage in the saved level data, score, and hand the cleared blocks to
 * addToMatchedBlock.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LannoLin.Controllers;


using LannoLin;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;


public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Reports whether a walk may step from this cell to its down-left diagonal (row + 1, column -
    /// 1). It uses the same wall-pair tests as canGoDownLeft, and also refuses when the candy's tag
    /// is in noSpreadJamCandyTag or the block type is in noSpreadJamBlockType. A cell with no candy
    /// passes the candy test.
    /// </summary>
    private bool StoneJamcanGoLeftDown(BlockManager thisBlockData)
    {
        // A cell walled on both its left and bottom sides is closed toward the diagonal, so it
        // fails at once.
        if (!(thisBlockData._LeftStick && thisBlockData._BottomStick))
        {
            if (thisBlockData._Candy == null || !noSpreadJamCandyTag.Contains(thisBlockData._Candy.tag))
            {
                if (!noSpreadJamBlockType.Contains(thisBlockData._BlockType))
                {
                    // leftBlock is the cell directly below (row + 1, same column). Its left wall
                    // paired with this cell's left wall closes the corner.
                    var leftBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID);
                    if (leftBlock != null && leftBlock._LeftStick && thisBlockData._LeftStick)
                    {
                        return false;
                    }
                    // otherBlock is the down-left target itself. Its top wall paired with this
                    // cell's bottom wall is the next blocking pair.
                    var otherBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID - 1);
                    if (otherBlock != null && otherBlock._TopStick && thisBlockData._BottomStick)
                    {
                        return false;
                    }

                    // otherBlock1 is the same-row left neighbour. Its bottom wall paired with the
                    // target's right wall seals the corner from the far side, so this test fires
                    // only when the target exists.
                    var otherBlock1 = GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1);
                    if (otherBlock1 != null && otherBlock1._BottomStick && otherBlock != null && otherBlock._RightStick)
                    {
                        return false;
                    }

                }
                else
                {
                    return false;
                }
            }
            else
            {
                
                return false;
            }

        }
        else
        {
            return false;
        }

        // Reached only when no blocking pair matched; a single wall on its own never blocks the
        // step.
        return true;
    }

    /// <summary>
    /// Collects the downward part of a blast into AllElementList. The fresh call walks straight
    /// down from thisBlock, then from each block reached it repeats a short straight walk and
    /// starts down-left and down-right diagonal walks. The list is only appended to, so walks in
    /// other directions can share it.
    /// </summary>
    private void GetBottomSideElements(BlockManager thisBlock, ref List<BlockManager> AllElementList, int _spreadSize, bool isFresh = true)
    {
        // Rows grow downward, so this is the first row past the area: from row 3 with spread 2 it
        // is 5.
        int lowerBoundary = thisBlock._RowID + _spreadSize; //Lower Boundry for Rows

        var bottonList = new List<BlockManager>();
        // Worked case, fresh call with spread 2 from row 3: end row 5 scans rows 3 and 4. Every
        // other case uses an end row one lower. A fresh spread-3 call from row 3 therefore also
        // scans rows 3 and 4, and a nested spread-2 call from row 4 scans only row 4.
        if (isFresh && _spreadSize == 2)
        {
            bottonList = GetBottomElements(thisBlock, lowerBoundary);
        }
        else
        {
            bottonList = GetBottomElements(thisBlock, lowerBoundary - 1);
        }
        // The same cell can be reached by several walks, so each is added only if not yet present.
        foreach (var m in bottonList)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
        // Only the fresh call branches. The nested calls pass isFresh false, so the recursion is
        // one level deep.
        if (isFresh)
        {
            foreach (var m in bottonList)
            {
                GetBottomSideElements(m, ref AllElementList, _spreadSize, false);
                // The diagonal walks receive lowerBoundary from the starting block, not one
                // recomputed from m, so every branch stops at the same row.
                GetBottomLeftElements(m, ref AllElementList, lowerBoundary);
                GetBottomRightElements(m, ref AllElementList, lowerBoundary);
            }
        }
    }

    // Function to find Bottom row block data.
    List<BlockManager> GetBottomElements(BlockManager currentCenterBlock, int endRow)
    {
        // The start block is always the first entry. If it has a bottom wall, it is the only
        // entry.
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);

        int column = currentCenterBlock._ColumnID;
        if (!currentCenterBlock._BottomStick)
        {
            // Scans the column from the start row up to, but not including, endRow. The start row
            // is included, so the start block is met again but not duplicated. A null cell is
            // skipped and the scan continues past it.
            for (int row = currentCenterBlock._RowID; row < endRow; row++)
            {
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    // A block with a bottom wall is still included, and the scan stops after it.
                    // Example: endRow 6 from row 3 with a wall under row 4 yields rows 3 and 4.
                    if (currentReferenceBlock._BottomStick)
                    {
                        break;
                    }
                }
            }
        }
        return thisRow;

    }


    // Function to find Bottom Left row block data.
    void GetBottomLeftElements(BlockManager currentCenterBlock, ref List<BlockManager> AllElementList, int endRow)
    {
        // Walks the down-left diagonal from the start block and merges the cells it reaches into
        // AllElementList. The start block is merged even when no step is possible.
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);
        int column = currentCenterBlock._ColumnID;
        if (canGoDownLeft(currentCenterBlock))
        {

            // Each pass moves one row down. The column moves left only after the block just added
            // can itself step down-left. Trace from (3,5) with endRow 5: row 3 reads the start and
            // the column becomes 4; row 4 adds (4,4); row 5 ends the loop.
            for (int row = currentCenterBlock._RowID; row < endRow; row++)
            {
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                // A null cell leaves the column unchanged while the row still advances, so after a
                // gap the walk goes straight down.
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    if (canGoDownLeft(currentReferenceBlock))
                    {
                        column--;
                        continue;
                    }
                    else
                    {

                        // The first block that cannot step further ends the walk but stays in the
                        // result.
                        break;
                    }

                }

            }
        }
        foreach (var m in thisRow)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
    }

    /// <summary>
    /// Decides whether a walk may step from this cell to (row + 1, column - 1). It returns false
    /// when any of four wall pairs seals that corner, and true otherwise. Each pair closes both
    /// two-step routes: through the left neighbour and through the cell below.
    /// </summary>
    private bool canGoDownLeft(BlockManager thisBlockData)
    {
        if (!(thisBlockData._LeftStick && thisBlockData._BottomStick))
        {
            // originaUpRightttomBlock is here the same-row left neighbour. Its bottom wall
            // together with this cell's bottom wall blocks the step.
            var originaUpRightttomBlock = GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1);
            if (originaUpRightttomBlock != null && originaUpRightttomBlock._BottomStick && thisBlockData._BottomStick)
            {
                return false;
            }

            // originaleftDiagonalBlock is the down-left target. Its right wall together with this
            // cell's left wall blocks the step.
            var originaleftDiagonalBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID - 1);
            if (originaleftDiagonalBlock != null && originaleftDiagonalBlock._RightStick && thisBlockData._LeftStick)
            {
                return false;
            }

            // originaleftSideBlock is the cell directly below. Its left wall together with the
            // target's top wall closes the last route, and the target must exist for this to
            // apply.
            var originaleftSideBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID);
            if (originaleftSideBlock != null && originaleftSideBlock._LeftStick && originaleftDiagonalBlock != null && originaleftDiagonalBlock._TopStick)
            {
                return false;
            }

        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Mirror of GetBottomLeftElements that steps one column right per row. Trace from (2,1) with
    /// endRow 4: row 2 reads the start and the column becomes 2; row 3 adds (3,2); the loop ends.
    /// </summary>
    void GetBottomRightElements(BlockManager currentCenterBlock, ref List<BlockManager> AllElementList, int endRow)
    {
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);
        int column = currentCenterBlock._ColumnID;
        if (canGoDownRight(currentCenterBlock))
        {

            for (int row = currentCenterBlock._RowID; row < endRow; row++)
            {
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    // The column moves only when the block just read can step again, so a walled
                    // block ends the walk as its last entry.
                    if (canGoDownRight(currentReferenceBlock))
                    {
                        column++;
                        continue;
                    }
                    else
                    {

                        break;
                    }

                }

            }
        }
        foreach (var m in thisRow)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
    }

    /// <summary>
    /// Mirror of canGoDownLeft for the target (row + 1, column + 1). It fails when the cell is
    /// walled right and bottom, or when any neighbour pair seals the corner.
    /// </summary>
    private bool canGoDownRight(BlockManager thisBlockData)
    {
        if (!(thisBlockData._RightStick && thisBlockData._BottomStick))
        {
            // Here originaUpRightttomBlock is the same-row right neighbour. Its bottom wall paired
            // with this cell's bottom wall blocks the step.
            var originaUpRightttomBlock = GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1);
            if (originaUpRightttomBlock != null && originaUpRightttomBlock._BottomStick && thisBlockData._BottomStick)
            {
                return false;
            }

            // The down-right target blocks when its left wall faces this cell's right wall.
            var originaleftDiagonalBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1);
            if (originaleftDiagonalBlock != null && originaleftDiagonalBlock._LeftStick && thisBlockData._RightStick)
            {
                return false;
            }

            // The cell below blocks together with the target when its right wall and the target's
            // top wall are both set.
            var originaleftSideBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID);
            if (originaleftSideBlock != null && originaleftSideBlock._RightStick && originaleftDiagonalBlock != null && originaleftDiagonalBlock._TopStick)
            {
                return false;
            }

        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Upward counterpart of GetBottomSideElements, with rows decreasing. From row 6 with spread 2,
    /// upperBoundary is 4: the fresh call scans rows 6 and 5, and a nested call from row 5 scans
    /// only row 5. The up-left and up-right walks from each block reached share upperBoundary.
    /// </summary>
    void GetTopSideElements(BlockManager thisBlock, ref List<BlockManager> AllElementList, int _spreadSize, bool isFresh = true)
    {
        int upperBoundary = thisBlock._RowID - _spreadSize; //Upper Boundry for Rows

        var topList = new List<BlockManager>();
        if (isFresh && _spreadSize == 2)
        {
            topList = GetTopElements(thisBlock, upperBoundary);
        }
        else
        {
            // The boundary is raised by one here because upward scans run while row is greater
            // than the end row.
            topList = GetTopElements(thisBlock, upperBoundary + 1);
        }
        foreach (var m in topList)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
        if (isFresh)
        {
            foreach (var m in topList)
            {
                GetTopSideElements(m, ref AllElementList, _spreadSize, false);
                GetTopLeftElements(m, ref AllElementList, upperBoundary);
                GetTopRightElements(m, ref AllElementList, upperBoundary);
            }
        }
    }

    // Function to find Top row block data.
    List<BlockManager> GetTopElements(BlockManager currentCenterBlock, int endRow)
    {
        // The start block always comes first. If it has a top wall, nothing else is scanned.
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);

        int column = currentCenterBlock._ColumnID;
        if (!currentCenterBlock._TopStick)
        {
            // The scan counts down while row is above endRow. A block with a top wall is added and
            // then ends the scan.
            for (int row = currentCenterBlock._RowID; row > endRow; row--)
            {
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    if (currentReferenceBlock._TopStick)
                    {
                        break;
                    }
                }
            }
        }
        return thisRow;

    }

    // Function to find Top Left row block data.
    void GetTopLeftElements(BlockManager currentCenterBlock, ref List<BlockManager> AllElementList, int endRow)
    {
        // Walks the up-left diagonal, one row up per pass and one column left whenever the block
        // just added allows it. Trace from (6,3) with endRow 4: row 6 reads the start; row 5 adds
        // (5,2); the loop ends at row 4.
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);
        int column = currentCenterBlock._ColumnID;
        if (canGoUpLeft(currentCenterBlock))
        {

            for (int row = currentCenterBlock._RowID; row > endRow; row--)
            {
                // A null cell leaves the column as is while the row keeps rising.
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    if (canGoUpLeft(currentReferenceBlock))
                    {
                        column--;
                        continue;
                    }
                    else
                    {

                        break;
                    }

                }

            }
        }
        foreach (var m in thisRow)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
    }

    /// <summary>
    /// Checks the step to (row - 1, column - 1). A cell walled left and top fails outright, and
    /// three neighbour wall pairs can also seal the corner.
    /// </summary>
    private bool canGoUpLeft(BlockManager thisBlockData)
    {
        if (!(thisBlockData._LeftStick && thisBlockData._TopStick))
        {
            // Same-row left neighbour: its top wall with this cell's top wall blocks the step.
            var originaUpRightttomBlock = GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1);
            if (originaUpRightttomBlock != null && originaUpRightttomBlock._TopStick && thisBlockData._TopStick)
            {
                return false;
            }

            // Up-left target: its right wall with this cell's left wall blocks the step.
            var originaleftDiagonalBlock = GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1);
            if (originaleftDiagonalBlock != null && originaleftDiagonalBlock._RightStick && thisBlockData._LeftStick)
            {
                return false;
            }

            // Cell above: its left wall with the target's bottom wall blocks the step, provided
            // the target exists.
            var originaleftSideBlock = GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID);
            if (originaleftSideBlock != null && originaleftSideBlock._LeftStick && originaleftDiagonalBlock != null && originaleftDiagonalBlock._BottomStick)
            {
                return false;
            }

        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Walks the up-right diagonal. Trace from (6,3) with endRow 4: row 6 reads the start and the
    /// column becomes 4; row 5 adds (5,4); the loop ends.
    /// </summary>
    void GetTopRightElements(BlockManager currentCenterBlock, ref List<BlockManager> AllElementList, int endRow)
    {
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);
        int column = currentCenterBlock._ColumnID;
        if (canGoUpRight(currentCenterBlock))
        {

            for (int row = currentCenterBlock._RowID; row > endRow; row--)
            {
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    if (canGoUpRight(currentReferenceBlock))
                    {
                        column++;
                        continue;
                    }
                    else
                    {

                        break;
                    }

                }

            }
        }
        foreach (var m in thisRow)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
    }

    /// <summary>
    /// Checks the step to (row - 1, column + 1), using the same four wall-pair rule mirrored to the
    /// right.
    /// </summary>
    private bool canGoUpRight(BlockManager thisBlockData)
    {
        if (!(thisBlockData._RightStick && thisBlockData._TopStick))
        {
            // Same-row right neighbour: its top wall with this cell's top wall blocks the step.
            var originaUpRightttomBlock = GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1);
            if (originaUpRightttomBlock != null && originaUpRightttomBlock._TopStick && thisBlockData._TopStick)
            {
                return false;
            }

            // Up-right target: its left wall with this cell's right wall blocks the step.
            var originaleftDiagonalBlock = GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1);
            if (originaleftDiagonalBlock != null && originaleftDiagonalBlock._LeftStick && thisBlockData._RightStick)
            {
                return false;
            }

            // Cell above: its right wall with the target's bottom wall blocks the step.
            var originaleftSideBlock = GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID);
            if (originaleftSideBlock != null && originaleftSideBlock._RightStick && originaleftDiagonalBlock != null && originaleftDiagonalBlock._BottomStick)
            {
                return false;
            }

        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Column version of the side walk, going right. From column 2 with spread 2, rightBoundary is
    /// 4: the fresh call scans columns 2 and 3. Each block reached then gets the right-up and
    /// right-down diagonal walks, bounded by rightBoundary.
    /// </summary>
    void GetRightSideElements(BlockManager thisBlock, ref List<BlockManager> AllElementList, int _spreadSize, bool isFresh = true)
    {
        int rightBoundary = thisBlock._ColumnID + _spreadSize; //Right Boundry for Columns

        var rightList = new List<BlockManager>();
        if (isFresh && _spreadSize == 2)
        {
            rightList = GetRightElements(thisBlock, rightBoundary);
        }
        else
        {
            rightList = GetRightElements(thisBlock, rightBoundary - 1);
        }
        foreach (var m in rightList)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
        // As in the other directions, only the fresh call branches, so nested calls add at most
        // their straight run.
        if (isFresh)
        {
            foreach (var m in rightList)
            {
                GetRightSideElements(m, ref AllElementList, _spreadSize, false);
                GetRightTopElements(m, ref AllElementList, rightBoundary);
                GetRightBottomElements(m, ref AllElementList, rightBoundary);
            }
        }
    }

    // Function to find Right row block data.
    List<BlockManager> GetRightElements(BlockManager currentCenterBlock, int endColumn)
    {
        // The row stays fixed and the column counts up to, but not including, endColumn.
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);

        int row = currentCenterBlock._RowID;
        if (!currentCenterBlock._RightStick)
        {
            for (int column = currentCenterBlock._ColumnID; column < endColumn; column++)
            {
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    // A block with a right wall is included and then ends the run.
                    if (currentReferenceBlock._RightStick)
                    {
                        break;
                    }
                }
            }
        }
        return thisRow;

    }

    // Function to find Right Top row block data.
    void GetRightTopElements(BlockManager currentCenterBlock, ref List<BlockManager> AllElementList, int endColumn)
    {
        // Walks right one column per pass and moves up one row whenever the block just added
        // allows it. Trace from (5,2) with endColumn 4: column 2 reads the start and the row
        // becomes 4; column 3 adds (4,3).
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);
        int row = currentCenterBlock._RowID;
        if (canGoRightUp(currentCenterBlock))
        {

            for (int column = currentCenterBlock._ColumnID; column < endColumn; column++)
            {
                // A null cell keeps the row unchanged while the column still advances.
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    if (canGoRightUp(currentReferenceBlock))
                    {
                        row--;
                        continue;
                    }
                    else
                    {


                     
                        break;
                    }

                }

            }
        }
        foreach (var m in thisRow)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
    }

    /// <summary>
    /// Checks the step to (row - 1, column + 1), testing walls from the column-first point of view.
    /// It fails when the cell is walled right and top, or when a neighbour pair seals the corner.
    /// </summary>
    private bool canGoRightUp(BlockManager thisBlockData)
    {
        if (!(thisBlockData._RightStick && thisBlockData._TopStick))
        {
            // Cell above: its right wall with this cell's right wall blocks the step.
            var originaUpRightttomBlock = GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID);
            if (originaUpRightttomBlock != null && originaUpRightttomBlock._RightStick && thisBlockData._RightStick)
            {
                return false;
            }

            // Up-right target: its bottom wall with this cell's top wall blocks the step.
            var originaleftDiagonalBlock = GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID + 1);
            if (originaleftDiagonalBlock != null && originaleftDiagonalBlock._BottomStick && thisBlockData._TopStick)
            {
                return false;
            }

            // Same-row right neighbour: its top wall with the target's left wall blocks the step.
            var originaleftSideBlock = GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1);
            if (originaleftSideBlock != null && originaleftSideBlock._TopStick && originaleftDiagonalBlock != null && originaleftDiagonalBlock._LeftStick)
            {
                return false;
            }

        }
        else
        {
            return false;
        }
        return true;
    }

    // Function to find Right Bottom row block data.
    void GetRightBottomElements(BlockManager currentCenterBlock, ref List<BlockManager> AllElementList, int endColumn)
    {
        // Walks right and moves down a row per step where allowed. Trace from (5,2) with endColumn
        // 4 gives (5,2) then (6,3).
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);
        int row = currentCenterBlock._RowID;
        if (canGoRightDown(currentCenterBlock))
        {

            for (int column = currentCenterBlock._ColumnID; column < endColumn; column++)
            {
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    if (canGoRightDown(currentReferenceBlock))
                    {
                        row++;
                        continue;
                    }
                    else
                    {
                        break;
                    }

                }

            }
        }
        foreach (var m in thisRow)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
    }

    /// <summary>
    /// Checks the step to (row + 1, column + 1) for the column-first walk, using the same pair rule
    /// with the cell below and the right neighbour.
    /// </summary>
    private bool canGoRightDown(BlockManager thisBlockData)
    {
        if (!(thisBlockData._RightStick && thisBlockData._BottomStick))
        {
            // Cell below: its right wall with this cell's right wall blocks the step.
            var originaUpRightttomBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID);
            if (originaUpRightttomBlock != null && originaUpRightttomBlock._RightStick && thisBlockData._RightStick)
            {
                return false;
            }

            // Down-right target: its top wall with this cell's bottom wall blocks the step.
            var originaleftDiagonalBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID + 1);
            if (originaleftDiagonalBlock != null && originaleftDiagonalBlock._TopStick && thisBlockData._BottomStick)
            {
                return false;
            }

            // Right neighbour: its bottom wall with the target's left wall blocks the step.
            var originaleftSideBlock = GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID + 1);
            if (originaleftSideBlock != null && originaleftSideBlock._BottomStick && originaleftDiagonalBlock != null && originaleftDiagonalBlock._LeftStick)
            {
                return false;
            }

        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Leftward column walk. leftBoundary is the column just past the area: from column 5 with
    /// spread 2 it is 3, and the fresh call scans columns 5 and 4.
    /// </summary>
    void GetLeftSideElements(BlockManager thisBlock, ref List<BlockManager> AllElementList, int _spreadSize, bool isFresh = true)
    {
        int leftBoundary = thisBlock._ColumnID - _spreadSize; //Lower Boundry for Columns

        var leftList = new List<BlockManager>();
        if (isFresh && _spreadSize == 2)
        {
            leftList = GetLeftElements(thisBlock, leftBoundary);
        }
        else
        {
            // Leftward scans run while the column is above the end column, so the non-fresh
            // boundary is raised by one.
            leftList = GetLeftElements(thisBlock, leftBoundary + 1);
        }
        foreach (var m in leftList)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
        if (isFresh)
        {
            foreach (var m in leftList)
            {
                GetLeftSideElements(m, ref AllElementList, _spreadSize, false);
                GetLeftTopElements(m, ref AllElementList, leftBoundary);
                GetLeftBottomElements(m, ref AllElementList, leftBoundary);
            }
        }
    }

    // Function to find Left column block data.
    List<BlockManager> GetLeftElements(BlockManager currentCenterBlock, int endColumn)
    {
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);

        int row = currentCenterBlock._RowID;
        if (!currentCenterBlock._LeftStick)
        {
            // Counts columns down while above endColumn. A block with a left wall is added and
            // then stops the run.
            for (int column = currentCenterBlock._ColumnID; column > endColumn; column--)
            {
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    if (currentReferenceBlock._LeftStick)
                    {
                        break;
                    }
                }
            }
        }
        return thisRow;

    }

    // Function to find left Top column block data.
    void GetLeftTopElements(BlockManager currentCenterBlock, ref List<BlockManager> AllElementList, int endColumn)
    {
        // Walks left and moves up a row whenever the block just added can step. Trace from (5,5)
        // with endColumn 3: column 5 reads the start and the row becomes 4; column 4 adds (4,4).
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);
        int row = currentCenterBlock._RowID;
        if (canGoLeftUp(currentCenterBlock))
        {

            for (int column = currentCenterBlock._ColumnID; column > endColumn; column--)
            {


                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    if (canGoLeftUp(currentReferenceBlock))
                    {
                        row--;
                        continue;
                    }
                    else
                    {
                        break;
                    }

                }

            }
        }
        foreach (var m in thisRow)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
    }

    /// <summary>
    /// Checks the step to (row - 1, column - 1) for the column-first walk.
    /// </summary>
    private bool canGoLeftUp(BlockManager thisBlockData)
    {
        if (!(thisBlockData._LeftStick && thisBlockData._TopStick))
        {
            // Cell above: its left wall with this cell's left wall blocks the step.
            var originaUpRightttomBlock = GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID);
            if (originaUpRightttomBlock != null && originaUpRightttomBlock._LeftStick && thisBlockData._LeftStick)
            {
                return false;
            }

            // Up-left target: its bottom wall with this cell's top wall blocks the step.
            var originaleftDiagonalBlock = GetBlockFromIndex(thisBlockData._RowID - 1, thisBlockData._ColumnID - 1);
            if (originaleftDiagonalBlock != null && originaleftDiagonalBlock._BottomStick && thisBlockData._TopStick)
            {
                return false;
            }

            // Left neighbour: its top wall with the target's right wall blocks the step.
            var originaleftSideBlock = GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1);
            if (originaleftSideBlock != null && originaleftSideBlock._TopStick && originaleftDiagonalBlock != null && originaleftDiagonalBlock._RightStick)
            {
                return false;
            }

        }
        else
        {
            return false;
        }
        return true;
    }

    // Function to find the Left Bottom column block data.
    void GetLeftBottomElements(BlockManager currentCenterBlock, ref List<BlockManager> AllElementList, int endColumn)
    {
        
        // Walks left and moves down a row whenever the block just added can step. Trace from (5,5)
        // with endColumn 3: (5,5) then (6,4).
        var thisRow = new List<BlockManager>();
        thisRow.Add(currentCenterBlock);
        int row = currentCenterBlock._RowID;
        if (canGoLeftDown(currentCenterBlock))
        {

            for (int column = currentCenterBlock._ColumnID; column > endColumn; column--)
            {
                var currentReferenceBlock = GetBlockFromIndex(row, column);
                if (currentReferenceBlock != null)
                {
                    if (!thisRow.Contains(currentReferenceBlock))
                    {
                        thisRow.Add(currentReferenceBlock);
                    }

                    if (canGoLeftDown(currentReferenceBlock))
                    {
                        row++;
                        continue;
                    }
                    else
                    {

                        break;
                    }

                }

            }
        }
        foreach (var m in thisRow)
        {
            if (!AllElementList.Contains(m))
            {
                AllElementList.Add(m);
            }
        }
    }

    /// <summary>
    /// Checks the step to (row + 1, column - 1). The wall tests are identical to those of
    /// StoneJamcanGoLeftDown, without its candy and block-type filters.
    /// </summary>
    private bool canGoLeftDown(BlockManager thisBlockData)
    {
        if (!(thisBlockData._LeftStick && thisBlockData._BottomStick))
        {
            var originaUpRightttomBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID);
            if (originaUpRightttomBlock != null && originaUpRightttomBlock._LeftStick && thisBlockData._LeftStick)
            {
                return false;
            }

            var originaleftDiagonalBlock = GetBlockFromIndex(thisBlockData._RowID + 1, thisBlockData._ColumnID - 1);
            if (originaleftDiagonalBlock != null && originaleftDiagonalBlock._TopStick && thisBlockData._BottomStick)
            {
                return false;
            }

            var originaleftSideBlock = GetBlockFromIndex(thisBlockData._RowID, thisBlockData._ColumnID - 1);
            if (originaleftSideBlock != null && originaleftSideBlock._BottomStick && originaleftDiagonalBlock != null && originaleftDiagonalBlock._RightStick)
            {
                return false;
            }

        }
        else
        {
            return false;
        }
        return true;
    }

    #region Function for explicit Row and Column
    /// <summary>
    /// Returns the block at a grid position, or null when the position is outside the current
    /// board's window. The window starts at row (CurrentBoard - 1) * 9 and spans TotalRowCount
    /// rows. Example: with CurrentBoard 2 and TotalRowCount 9, rows 9 to 17 are valid and row 18
    /// gives null. Walk callers rely on this null to run off the edge.
    /// </summary>
    BlockManager GetBlockFromIndex(int rowIndex, int columnIndex)
    {
        if (rowIndex >= (GamePlayUI.instance.CurrentBoard - 1) * 9 && rowIndex < TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9) && columnIndex >= 0 && columnIndex < TotalColumnCount)
        {
            return _BlockList[rowIndex][columnIndex];
        }
        else
        {
            return null;
        }
    }
    #endregion
    #region Princesss MerryGoRound Function
    bool isPrincessBlock(BlockManager b)
    {
        bool temp = false;
        // Checks every list without stopping early, returning true if b appears in any of them.
        foreach (List<BlockManager> blocks in princessBlocksList)
        {
            if (blocks.Contains(b))
            {
                temp = true;
            }
        }
        return temp;
    }
    #endregion
    #region Bomb Effect Function
    /// <summary>
    /// Finds every block whose candy matches the given block's candy. The given block is included,
    /// and its candy's tag and name are changed in place.
    /// </summary>
    List<BlockManager> GetAllSameTypedObject(BlockManager block)
    {
        List<BlockManager> MatchFoundBlocks = new List<BlockManager>();
        if (block != null)
        {
            if (block._Candy != null)
            {
                // With the tag set to "0", the tag-"21" filter in findAndAddSameInList cannot drop
                // this block.
                block._Candy.tag = "0";
                if (!MatchFoundBlocks.Contains(block))
                {
                    MatchFoundBlocks.Add(block);
                }

                // Drops everything from the first comma onward and keeps the shortened name. The
                // name must contain a comma; otherwise IndexOf returns -1 and Remove throws.
                block._Candy.name = block._Candy.name.Remove(block._Candy.name.IndexOf(','));
                string tempName = block._Candy.name;
                findAndAddSameInList(MatchFoundBlocks, tempName);

            }

        }
        return MatchFoundBlocks;
    }

    /// <summary>
    /// Awards 2000 at b, then 250 for each block holding a candy with b's name. It only scores and
    /// does not pass the list on for clearing. b must have a candy.
    /// </summary>
    public void OnPlusOnePower(BlockManager b)
    {
        ScoreOld(2000, b._Block.position);
        List<BlockManager> blocksToDestroy = GetAllSameTypedObject(b._Candy.name);

        foreach (BlockManager _block in blocksToDestroy)
        {
            ScoreOld(250, _block._Block.position);
        }
    }



    /// <summary>
    /// Coroutine for the bomb power. It waits for the candy effect, disables input, scores, records
    /// the power use, and after half a second clears the line from GetEntireLineByBlock with mode
    /// 1.
    /// </summary>
    public IEnumerator OnBombBlastPower(BlockManager b)
    {
        yield return StartCoroutine(AddPowerEffectToCandy(b, 1, false, false, false, false, 0, "R", false, false));
        InputController.Instance.DisableInput();
        ScoreOld(2000, b._Block.position);

        // Outside cage mode, usage is saved in the current level's data. VerticleStripe holds
        // "count_uses"; the part after the underscore is incremented, so "5_2" becomes
        // "<GetPowerCount(3)>_3". The string must contain an underscore, or Split('_')[1] throws.
        if (UserProfile.instance.levelmode != UserProfile.LevelMode.Cage)
        {
            LevelData levelData = UserProfile.instance.GetLevelData(UserProfile.CurrentLevel);
            levelData.InGamePowerUsed += 1;
            int Count = levelData.VerticleStripe.Split('_')[1].TryParseInt();
            Count += 1;
            // GetPowerCount(3) is read before UpdatePowerCount(3), so the saved first part is the
            // value from before the update.
            levelData.VerticleStripe = UserProfile.instance.GetPowerCount(3) + "_" + Count;
            UserProfile.instance.UpdatePowerCount(3);
            UserProfile.instance.UpdateLevelData(levelData, true, EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData._isSpecialEpisode);
        }
        else
        {
            // Cage mode keys its data by the current UTC date as yyyy-MM-dd. When there is no
            // entry for today, usage is not recorded.
            CageModeLevelData levelData = UserProfile.instance.GetCageModeLeveldata(System.DateTime.UtcNow.ToString("yyyy-MM-dd"));
            if (levelData != null)
            {
                levelData.InGamePowerUsed += 1;
                int Count = levelData.VerticleStripe.Split('_')[1].TryParseInt();
                Count += 1;
                levelData.VerticleStripe = UserProfile.instance.GetPowerCount(3) + "_" + Count;
                UserProfile.instance.UpdatePowerCount(3);
                UserProfile.instance.UpdateCageModeLevelData(levelData, true);
            }
        }

        yield return new WaitForSeconds(0.5f);
        List<BlockManager> blocksToDestroy= new List<BlockManager>();
        // The blocks to clear are computed after the delay, so the board is read after the effect
        // has played.
        blocksToDestroy = GetEntireLineByBlock(b, 1);
        StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5));
        ScoreOld(10000, b._Block.position);
        addToMatchedBlock(blocksToDestroy, false, 0, false);
        
        yield return new WaitForSeconds(0.5f);
    }

#endregion

    #region Striped Effect
   
    /// <summary>
    /// Same flow as OnBombBlastPower, but with effect mode 2, power index 4, the HorizontalStripe
    /// counter and line mode 2.
    /// </summary>
    public IEnumerator OnHorizontalStripePower(BlockManager b)
    {
        yield return StartCoroutine(AddPowerEffectToCandy(b, 2, false, false, false, false, 0, "R", false, false));
        InputController.Instance.DisableInput();
        ScoreOld(2000, b._Block.position);

        if (UserProfile.instance.levelmode != UserProfile.LevelMode.Cage)
        {
            LevelData levelData = UserProfile.instance.GetLevelData(UserProfile.CurrentLevel);
            levelData.InGamePowerUsed += 1;
            // The HorizontalStripe value follows the same "count_uses" layout; only the part after
            // the underscore is incremented.
            int Count = levelData.HorizontalStripe.Split('_')[1].TryParseInt();
            Count += 1;
            levelData.HorizontalStripe = UserProfile.instance.GetPowerCount(4) + "_" + Count;
            UserProfile.instance.UpdatePowerCount(4);
            UserProfile.instance.UpdateLevelData(levelData, true, EpisodeScreenManager.instance != null && EpisodeScreenManager.instance.EpisodeData._isSpecialEpisode);
        }
        else
        {
            CageModeLevelData levelData = UserProfile.instance.GetCageModeLeveldata(System.DateTime.UtcNow.ToString("yyyy-MM-dd"));
            if (levelData != null)
            {
                levelData.InGamePowerUsed += 1;
                int Count = levelData.HorizontalStripe.Split('_')[1].TryParseInt();
                Count += 1;
                levelData.HorizontalStripe = UserProfile.instance.GetPowerCount(4) + "_" + Count;
                UserProfile.instance.UpdatePowerCount(4);
                UserProfile.instance.UpdateCageModeLevelData(levelData, true);
            }
        }

        yield return new WaitForSeconds(0.5f);
        List<BlockManager> blocksToDestroy = new List<BlockManager>();

        blocksToDestroy = GetEntireLineByBlock(b, 2);
        StartCoroutine(PlayClip(GamePlaySounds.instance.StripeBlastClip5));
        ScoreOld(10000, b._Block.position);
        addToMatchedBlock(blocksToDestroy, false, 0, false);
        yield return new WaitForSeconds(0.5f);
    }


    #endregion



    #region Explicit Utility Function for values
    /// <summary>
    /// Builds a fresh list of the blocks whose candy matches name, with blocks tagged "21" removed.
    /// </summary>
    List<BlockManager> GetAllSameTypedObject(string name)
    {
        List<BlockManager> MatchFoundBlocks = new List<BlockManager>();

        findAndAddSameInList(MatchFoundBlocks, name);

        return MatchFoundBlocks;
    }


    void findAndAddSameInList(List<BlockManager> MatchFoundBlocks, string name)
    {
        // In quest mode, the rows scanned are TakeBoundry.HigherBoundry up to LowerBoundry;
        // otherwise the scan uses the same board window as GetBlockFromIndex.
        if (LevelReader.instance.CheckQuestMode)
        {
            for (int row = TakeBoundry.HigherBoundry; row < TakeBoundry.LowerBoundry; row++)
            {
                for (int column = 0; column < TotalColumnCount; column++)
                {
                    // A cell is passed to AddToListIfValid only when AddToListIfValidAndMatch
                    // reports a match for name.
                    if (AddToListIfValidAndMatch(_BlockList[row][column], name, 1))
                    {
                        AddToListIfValid(_BlockList[row][column], MatchFoundBlocks, 1);
                    }
                }
            }
        }
        else
        {
            for (int row = (GamePlayUI.instance.CurrentBoard - 1) * 9; row < TotalRowCount + ((GamePlayUI.instance.CurrentBoard - 1) * 9); row++)
            {
                for (int column = 0; column < TotalColumnCount; column++)
                {
                    if (AddToListIfValidAndMatch(_BlockList[row][column], name, 1))
                    {
                        AddToListIfValid(_BlockList[row][column], MatchFoundBlocks, 1);
                    }
                }
            }
        }

        // Blocks whose candy tag is "21" are removed afterwards, including any that were in the
        // list before the call. Every entry therefore needs a candy.
        List<int> IndexToBeRemoved = new List<int>();

        foreach (BlockManager m in MatchFoundBlocks)
        {
            if (m._Candy.tag == "21")
            {
                IndexToBeRemoved.Add(MatchFoundBlocks.IndexOf(m));
            }
        }

        // Removal runs from the last collected index back to the first, so each removal leaves the
        // earlier indices valid.
        for (int i = IndexToBeRemoved.Count - 1; i >= 0; i--)
        {
            MatchFoundBlocks.RemoveAt(IndexToBeRemoved[i]);
        }

    }


    // To Check if Stick is there or not 
    bool checkForStickBlock(BlockManager emptyBlock, BlockManager fillingBlock)
    {
        // Returns true when walls block the diagonal fill from fillingBlock into emptyBlock. Any
        // block that is not the upper-right neighbour is checked against the left-side walls. Both
        // blocks must be non-null, otherwise the result is false.
        bool temp = false;
        if (fillingBlock != null && emptyBlock != null)
        {
            if (fillingBlock == emptyBlock._RightUpperAdjacentBlock)
            {
                // && binds tighter than ||, so each line is one wall pair, and any pair makes the
                // result true. emptyBlock's up and right neighbours must exist, because the first
                // pair reads them unconditionally.
                if (emptyBlock._UpAdjacentBlock._RightStick && emptyBlock._RightAdjacentBlock._TopStick ||
                    emptyBlock._TopStick && emptyBlock._RightAdjacentBlock._TopStick ||
                    emptyBlock._TopStick && emptyBlock._RightStick ||
                    emptyBlock._RightStick && emptyBlock._UpAdjacentBlock._RightStick
                    )
                {
                    temp = true;
                }
            }
            else
            {
                // Left-side mirror of the upper-right test, using the up and left neighbours,
                // which must both exist.
                if (emptyBlock._UpAdjacentBlock._LeftStick && emptyBlock._LeftAdjacentBlock._TopStick ||
                    emptyBlock._TopStick && emptyBlock._LeftAdjacentBlock._TopStick ||
                    emptyBlock._TopStick && emptyBlock._LeftStick ||
                    emptyBlock._LeftStick && emptyBlock._UpAdjacentBlock._LeftStick)
                {
                    temp = true;
                }
            }


        }
        return temp;
    }
    #endregion
}
