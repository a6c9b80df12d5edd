/*
 * Clears a region of the board when the selected chain of blocks touches the board's edges. The
 * coroutine sorts the selected blocks by the edges they sit on. It then picks one edge pairing in
 * a fixed priority: first and last row, first and last column, then the four corners. For that
 * pairing it gathers the cells the selection cuts off. It compares that set with the rest of the
 * board and clears the smaller side, breaking ties at random only in the straight cases. The
 * chosen cells and the selection are flashed, striped and blasted with particles, passed through
 * addToMatchedBlock and UpdateMatchBlocks, and the columns are then checked again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

public partial class GamePlay : MonoBehaviour
{
    /// <summary>
    /// Runs as a coroutine that yields across many frames, so callers must start it with
    /// StartCoroutine. It reads selectedBlocks, _BlockList, totalBlockList and the board size
    /// fields, and leaves the actual removal to UpdateMatchBlocks.
    /// </summary>
    IEnumerator onEdgeMatchBlast()
    {
        // Each selected block lands in zero or more of these four edge lists. A block in a corner
        // cell of the board lands in both a row list and a column list.
        List<BlockManager> RowStart = new List<BlockManager>();
        List<BlockManager> RowEnd = new List<BlockManager>();
        List<BlockManager> ColumnStart = new List<BlockManager>();
        List<BlockManager> ColumnEnd = new List<BlockManager>();
        // Once filled, each pair list holds exactly two entries, one block from each edge, and a
        // count of 2 later selects the branch. Inside the chosen branch the same list is cleared
        // and reused to hold the cut-off cells.
        List<BlockManager> RowStartColumnStart = new List<BlockManager>();
        List<BlockManager> RowStartColumnEnd = new List<BlockManager>();
        List<BlockManager> ColumnStartRowEnd = new List<BlockManager>();
        List<BlockManager> RowEndColomnEnd = new List<BlockManager>();
        List<BlockManager> RowStartRowEnd = new List<BlockManager>();
        List<BlockManager> ColumnStartColumnEnd = new List<BlockManager>();

        // Snapshot of the selection taken before UpgradeSelectedBlocks runs. The stripe step
        // further down tests membership against this copy rather than against selectedBlocks.
        List<BlockManager> SetLineBlockList = new List<BlockManager>(selectedBlocks);
        // Collects every block that will be flashed and cleared: first the side chosen by a branch
        // below, then each selected block as it is appended in the effect loop.
        List<BlockManager> InLineBlocks = new List<BlockManager>();

        // Runs after the snapshot and before the edge tests, so the edge tests see selectedBlocks
        // as it stands after this call.
        UpgradeSelectedBlocks(false);
        foreach (BlockManager blocks in selectedBlocks)
        {
            // The first row of the current board is (CurrentBoard - 1) * 9, so CurrentBoard 2
            // gives row 9. The last row and last column subtract the added space counts. For
            // example, TotalRowCount 9, CurrentBoard 2 and CurrentAddedSpaceRow 1 give a last row
            // of 9 - 1 + 9 - 1 = 16.
            if (blocks._RowID == (GamePlayUI.instance.CurrentBoard - 1) * 9)
                RowStart.Add(blocks);
            if (blocks._ColumnID == 0)
                ColumnStart.Add(blocks);
            if (blocks._RowID == TotalRowCount - 1 + (GamePlayUI.instance.CurrentBoard - 1) * 9 - CurrentAddedSpaceRow)
                RowEnd.Add(blocks);
            if (blocks._ColumnID == TotalColumnCount - 1 - CurrentAddedSpaceColumn)
                ColumnEnd.Add(blocks);
        }

        // Counts the edge pairings that meet at one shared block. A value of 4 or more blocks
        // every branch except the first-and-last-row one.
        int allConditionTrueflag = 0;

        if (RowStart.Count > 0 && ColumnStart.Count > 0)
        {
            // Names are compared as strings, not numbers, which makes the chosen representative
            // deterministic. Index 0 is the lowest name and the last index is the highest.
            RowStart.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            ColumnStart.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            RowStartColumnStart.Add(RowStart[0]);
            RowStartColumnStart.Add(ColumnStart[0]);

            // Compares the underlying _Block objects, so the flag rises only when the same
            // selected block comes first in both sorted lists, meaning one block sits on both
            // edges.
            if (RowStart[0]._Block == ColumnStart[0]._Block)
                allConditionTrueflag++;
        }

        if (RowStart.Count > 0 && ColumnEnd.Count > 0)
        {
            RowStart.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            ColumnEnd.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            RowStartColumnEnd.Add(RowStart[0]);
            RowStartColumnEnd.Add(ColumnEnd[0]);

            if (RowStart[0]._Block == ColumnEnd[0]._Block)
                allConditionTrueflag++;
        }

        if (RowEnd.Count > 0 && ColumnStart.Count > 0)
        {
            RowEnd.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            ColumnStart.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            ColumnStartRowEnd.Add(RowEnd[0]);
            // This pairing takes the highest-named ColumnStart block rather than the lowest, and
            // the shared-block check below uses that same block.
            ColumnStartRowEnd.Add(ColumnStart[ColumnStart.Count - 1]);
            if (RowEnd[0]._Block == ColumnStart[ColumnStart.Count-1]._Block)
                allConditionTrueflag++;
        }

        if (RowEnd.Count > 0 && ColumnEnd.Count > 0)
        {
            RowEnd.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            ColumnEnd.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            // Both ends of this pairing take the highest-named block.
            RowEndColomnEnd.Add(RowEnd[RowEnd.Count - 1]);
            RowEndColomnEnd.Add(ColumnEnd[ColumnEnd.Count - 1]);
            if (RowEnd[RowEnd.Count - 1]._Block == ColumnEnd[ColumnEnd.Count - 1]._Block)
                allConditionTrueflag++;
        }

        // The two straight pairings add to the flag only when at least two corner pairings already
        // matched. The flag therefore tops out at 6.
        if (RowStart.Count > 0 && RowEnd.Count > 0)
        {
            RowStart.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            RowEnd.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            RowStartRowEnd.Add(RowStart[0]);
            RowStartRowEnd.Add(RowEnd[0]);

            if (allConditionTrueflag > 1)
                allConditionTrueflag++;
        }

        if (ColumnStart.Count > 0 && ColumnEnd.Count > 0)
        {
            ColumnStart.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            ColumnEnd.Sort((a, b) => a._Block.name.CompareTo(b._Block.name));
            ColumnStartColumnEnd.Add(ColumnStart[0]);
            ColumnStartColumnEnd.Add(ColumnEnd[0]);

            if (allConditionTrueflag > 1)
                allConditionTrueflag++;
        }


        // Two candidate sets whose intersection becomes the cut-off region. The corner branches
        // fill them from different directions; the straight branches fill both the same way.
        List<BlockManager> ProblableRemovingBlockListForRows = new List<BlockManager>();
        List<BlockManager> ProblableRemovingBlockListForColumns = new List<BlockManager>();

        bool blockcheckMaster = false;
        // These flags decide whether the flash loop lights blocks sharing a row, a column, or both
        // with each selected block.
        bool RowAnimation = false;
        bool ColomnAnimation = false;

        // Highest priority: this branch runs whenever the selection touches both the first and
        // last rows, without consulting allConditionTrueflag.
        if (RowStartRowEnd.Count == 2)
        {
            RowAnimation = true;
            RowStartRowEnd.Clear();
            ProblableRemovingBlockListForRows.Clear();
            ProblableRemovingBlockListForColumns.Clear();


            // For each selected block, takes every cell in its row with a smaller column index. A
            // selected block at column 3 contributes columns 0, 1 and 2 of its row. Both lists
            // receive the same cells, so their intersection equals this set.
            foreach (BlockManager item in selectedBlocks)
            {
                for (int i = 0; i < item._ColumnID; i++)
                {
                    BlockManager thisBlock = _BlockList[item._RowID][i];
                    if (!ProblableRemovingBlockListForRows.Contains(thisBlock))
                        ProblableRemovingBlockListForRows.Add(thisBlock);
                    if (!ProblableRemovingBlockListForColumns.Contains(thisBlock))
                        ProblableRemovingBlockListForColumns.Add(thisBlock);
                }
            }

            // Intersect also drops duplicates and keeps the order of first occurrence.
            List<BlockManager> RemovingBlockListForRowAndColumns = ProblableRemovingBlockListForRows.Intersect(ProblableRemovingBlockListForColumns).ToList();

            // Records each non-selected candidate that has a neighbour outside both the candidate
            // set and the selection. Such a candidate is added once per qualifying neighbour, so
            // it can appear several times.
            List<BlockManager> WrongRemovingBlockList = new List<BlockManager>();
            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    List<BlockManager> adjacentBlock = new List<BlockManager>(item._AdjacentBlocks);
                    foreach (BlockManager adjBlock in adjacentBlock)
                    {
                        if (!RemovingBlockListForRowAndColumns.Contains(adjBlock) && !selectedBlocks.Contains(adjBlock))
                        {
                            WrongRemovingBlockList.Add(item);
                        }
                    }
                }

            }
            foreach (BlockManager item in WrongRemovingBlockList)
            {
                // checkBlocks receives the region by ref, so it can change or replace
                // RemovingBlockListForRowAndColumns before the next loop reads it.
                checkBlocks(item, ref RemovingBlockListForRowAndColumns, selectedBlocks);
            }

            // Selected blocks are left out here; the effect loop adds them to InLineBlocks
            // separately.
            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    RowStartRowEnd.Add(item);
                }
            }


            // Size of the other side: every block that is neither in the cut-off region nor
            // selected. For example, 40 blocks with 10 in the region and 5 selected leave 25.
            int potentialMatchBlock = totalBlockList.Count - RowStartRowEnd.Count - selectedBlocks.Count;
            // 1 means the other side is smaller, 2 means the region is smaller, 3 means they are
            // equal. Tracing 25 against 10 gives 2, so the 10 region cells are cleared. With 25
            // blocks in total, the other side is 10 and ties.
            int test = potentialMatchBlock < RowStartRowEnd.Count ? 1 : potentialMatchBlock == RowStartRowEnd.Count ? 3 : 2;
            // Random.Range with int bounds excludes the upper bound, so a tie becomes 1 or 2 with
            // equal chance.
            test = test == 3 ? Random.Range(1, 3) : test;
            
            Debug.Log("totalBlockList : " + test + " : " + totalBlockList.Count + " : " + RowStartRowEnd.Count + " : " + selectedBlocks.Count);
            if (test == 1 || blockcheckMaster)
            {
                // Builds the complement: each block in totalBlockList that is neither in the
                // region nor selected.
                List<BlockManager> totalPotentailMatchingBlocks = new List<BlockManager>();
                foreach (var item in totalBlockList)
                {
                    if (!RowStartRowEnd.Exists((BlockManager o) => o == item) && !selectedBlocks.Exists((BlockManager o) => o == item))
                    {
                        totalPotentailMatchingBlocks.Add(item);
                    }
                }
                InLineBlocks.AddRange(totalPotentailMatchingBlocks);

            }
            else
            {
                InLineBlocks.AddRange(RowStartRowEnd);
            }

            // Emptied after use; InLineBlocks already holds its entries.
            RowStartRowEnd.Clear();
        }
        else if (ColumnStartColumnEnd.Count == 2 && allConditionTrueflag<4)
        {

            // Runs when the selection touches both the first and last columns and fewer than four
            // pairings met at a shared block. Only column flashing is turned on.
            ColomnAnimation = true;

            ColumnStartColumnEnd.Clear();
            ProblableRemovingBlockListForRows.Clear();
            ProblableRemovingBlockListForColumns.Clear();

            foreach (BlockManager item in selectedBlocks)
            {
                // Each selected block contributes the cells in its column from the board's first
                // row up to, but not including, its own row.
                for (int i = ((GamePlayUI.instance.CurrentBoard - 1) * 9); i < item._RowID; i++)
                {
                    BlockManager thisBlock = _BlockList[i][item._ColumnID];
                    if (!ProblableRemovingBlockListForRows.Contains(thisBlock))
                        ProblableRemovingBlockListForRows.Add(thisBlock);
                    if (!ProblableRemovingBlockListForColumns.Contains(thisBlock))
                        ProblableRemovingBlockListForColumns.Add(thisBlock);
                }
            }

            List<BlockManager> RemovingBlockListForRowAndColumns = ProblableRemovingBlockListForRows.Intersect(ProblableRemovingBlockListForColumns).ToList();

            List<BlockManager> WrongRemovingBlockList = new List<BlockManager>();
            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    List<BlockManager> adjacentBlock = new List<BlockManager>(item._AdjacentBlocks);
                    foreach (BlockManager adjBlock in adjacentBlock)
                    {
                        if (!RemovingBlockListForRowAndColumns.Contains(adjBlock) && !selectedBlocks.Contains(adjBlock))
                        {
                            WrongRemovingBlockList.Add(item);
                        }
                    }
                }
            }
            foreach (BlockManager item in WrongRemovingBlockList)
            {
                checkBlocks(item, ref RemovingBlockListForRowAndColumns, selectedBlocks);
            }

            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    ColumnStartColumnEnd.Add(item);
                }
            }


            // Same size comparison and random tie-break as the row branch, applied to the column
            // region.
            int potentialMatchBlock = totalBlockList.Count - ColumnStartColumnEnd.Count - selectedBlocks.Count;
            int test = potentialMatchBlock < ColumnStartColumnEnd.Count ? 1 : potentialMatchBlock == ColumnStartColumnEnd.Count ? 3 : 2;
            test = test == 3 ? Random.Range(1, 3) : test;

            if (test == 1 || blockcheckMaster)
            {
                
                List<BlockManager> totalPotentailMatchingBlocks = new List<BlockManager>();
                foreach (var item in totalBlockList)
                {
                    if (!ColumnStartColumnEnd.Exists((BlockManager o) => o == item) && !selectedBlocks.Exists((BlockManager o) => o == item))
                    {
                        totalPotentailMatchingBlocks.Add(item);
                    }
                }
                InLineBlocks.AddRange(totalPotentailMatchingBlocks);
            }
            else
            {
                InLineBlocks.AddRange(ColumnStartColumnEnd);
            }
            ColumnStartColumnEnd.Clear();

            
        }
        else if (RowStartColumnStart.Count == 2 && allConditionTrueflag < 4)
        {
            // Corner branch for the first row and first column, with both flash directions on.
            ColomnAnimation = true;
            RowAnimation = true;

            RowStartColumnStart.Clear();
            ProblableRemovingBlockListForRows.Clear();
            ProblableRemovingBlockListForColumns.Clear();

            foreach (BlockManager item in selectedBlocks)
            {
                // The row set takes cells with a smaller column index in each selected block's
                // row. The column set takes cells from the board's first row up to just before
                // each selected block's row.
                for (int i = 0; i < item._ColumnID; i++)
                {
                    BlockManager thisBlock = _BlockList[item._RowID][i];
                    if (!ProblableRemovingBlockListForRows.Contains(thisBlock))
                        ProblableRemovingBlockListForRows.Add(thisBlock);
                }
                for (int i = ((GamePlayUI.instance.CurrentBoard - 1) * 9); i < item._RowID; i++)
                {
                    BlockManager thisBlock = _BlockList[i][item._ColumnID];
                    if (!ProblableRemovingBlockListForColumns.Contains(thisBlock))
                        ProblableRemovingBlockListForColumns.Add(thisBlock);
                }
            }

            // A cell survives only if it is in both sets. For example, cell (r, 1) is kept when
            // some selected block in row r has a column greater than 1, and some selected block in
            // column 1 has a row greater than r.
            List<BlockManager> RemovingBlockListForRowAndColumns = ProblableRemovingBlockListForRows.Intersect(ProblableRemovingBlockListForColumns).ToList();

            List<BlockManager> WrongRemovingBlockList = new List<BlockManager>();
            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    List<BlockManager> adjacentBlock = new List<BlockManager>(item._AdjacentBlocks);
                    foreach (BlockManager adjBlock in adjacentBlock)
                    {
                        if (!RemovingBlockListForRowAndColumns.Contains(adjBlock) && !selectedBlocks.Contains(adjBlock))
                        {
                            WrongRemovingBlockList.Add(item);
                        }
                    }
                }
            }
            foreach (BlockManager item in WrongRemovingBlockList)
            {
                checkBlocks(item, ref RemovingBlockListForRowAndColumns, selectedBlocks);
            }

            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    RowStartColumnStart.Add(item);
                }
            }

            // Corner branches have no random tie-break. On a tie the comparison is false, so the
            // region itself is cleared.
            var test = ((totalBlockList.Count - RowStartColumnStart.Count - selectedBlocks.Count) < RowStartColumnStart.Count) ? true: false;

            Debug.Log("totalBlockList : " +test +" : "+ totalBlockList.Count + " : " + RowStartColumnStart.Count + " : " + selectedBlocks.Count);
            if (test || blockcheckMaster)
            {
               
                List<BlockManager> totalPotentailMatchingBlocks = new List<BlockManager>();
                foreach (var item in totalBlockList)
                {
                    if (!RowStartColumnStart.Exists((BlockManager o) => o == item) && !selectedBlocks.Exists((BlockManager o) => o == item))
                    {
                        totalPotentailMatchingBlocks.Add(item);
                    }
                }
                InLineBlocks.AddRange(totalPotentailMatchingBlocks);

            }
            else
            {
                InLineBlocks.AddRange(RowStartColumnStart);
            }

            RowStartColumnStart.Clear();
        }
        else if (RowStartColumnEnd.Count == 2 && allConditionTrueflag < 4)
        {
            // Corner branch for the first row and last column.
            ColomnAnimation = true;
            RowAnimation = true;
            RowStartColumnEnd.Clear();
            ProblableRemovingBlockListForRows.Clear();
            ProblableRemovingBlockListForColumns.Clear();

            foreach (BlockManager item in selectedBlocks)
            {
                // Row cells run from the selected block's own column to TotalColumnCount - 1, so
                // the selected cell is included. The later loop still drops selected blocks from
                // the result.
                for (int i = item._ColumnID; i < TotalColumnCount; i++)
                {
                    BlockManager thisBlock = _BlockList[item._RowID][i];
                    if (!ProblableRemovingBlockListForRows.Contains(thisBlock))
                        ProblableRemovingBlockListForRows.Add(thisBlock);
                }
                // Column cells run from the board's first row up to, but not including, each
                // selected block's row.
                for (int i = ((GamePlayUI.instance.CurrentBoard - 1) * 9); i < item._RowID; i++)
                {
                    BlockManager thisBlock = _BlockList[i][item._ColumnID];
                    if (!ProblableRemovingBlockListForColumns.Contains(thisBlock))
                        ProblableRemovingBlockListForColumns.Add(thisBlock);
                }
            }

            List<BlockManager> RemovingBlockListForRowAndColumns = ProblableRemovingBlockListForRows.Intersect(ProblableRemovingBlockListForColumns).ToList();

            List<BlockManager> WrongRemovingBlockList = new List<BlockManager>();
            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    List<BlockManager> adjacentBlock = new List<BlockManager>(item._AdjacentBlocks);
                    foreach (BlockManager adjBlock in adjacentBlock)
                    {
                        if (!RemovingBlockListForRowAndColumns.Contains(adjBlock) && !selectedBlocks.Contains(adjBlock))
                        {
                            WrongRemovingBlockList.Add(item);
                        }
                    }
                }

            }
            foreach (BlockManager item in WrongRemovingBlockList)
            {
                checkBlocks(item, ref RemovingBlockListForRowAndColumns, selectedBlocks);
            }

            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    RowStartColumnEnd.Add(item);
                }
            }


            var test = ((totalBlockList.Count - RowStartColumnEnd.Count - selectedBlocks.Count) < RowStartColumnEnd.Count)?true: false;


            Debug.Log("totalBlockList : " + test + " : " + totalBlockList.Count + " : " + RowStartColumnEnd.Count + " : " + selectedBlocks.Count);
            if (test || blockcheckMaster)
            {
               
                List<BlockManager> totalPotentailMatchingBlocks = new List<BlockManager>();
                foreach (var item in totalBlockList)
                {
                    if (!RowStartColumnEnd.Exists((BlockManager o) => o == item) && !selectedBlocks.Exists((BlockManager o) => o == item))
                    {
                        totalPotentailMatchingBlocks.Add(item);
                    }
                }
                InLineBlocks.AddRange(totalPotentailMatchingBlocks);

            }
            else
            {
                InLineBlocks.AddRange(RowStartColumnEnd);
            }
            RowStartColumnEnd.Clear();

      
        }
        else if (ColumnStartRowEnd.Count == 2 && allConditionTrueflag < 4)
        {
            // Corner branch for the first column and last row.
            ColomnAnimation = true;
            RowAnimation = true;
            ColumnStartRowEnd.Clear();
            ProblableRemovingBlockListForRows.Clear();
            ProblableRemovingBlockListForColumns.Clear();

            foreach (BlockManager item in selectedBlocks)
            {
                for (int i = 0; i < item._ColumnID; i++)
                {
                    BlockManager thisBlock = _BlockList[item._RowID][i];
                    if (!ProblableRemovingBlockListForRows.Contains(thisBlock))
                        ProblableRemovingBlockListForRows.Add(thisBlock);
                }
                // Column cells run from the selected block's own row to TotalRowCount - 1 plus the
                // board offset.
                for (int i = item._RowID; i < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9; i++)
                {
                    BlockManager thisBlock = _BlockList[i][item._ColumnID];
                    if (!ProblableRemovingBlockListForColumns.Contains(thisBlock))
                        ProblableRemovingBlockListForColumns.Add(thisBlock);
                }
            }

            List<BlockManager> RemovingBlockListForRowAndColumns = ProblableRemovingBlockListForRows.Intersect(ProblableRemovingBlockListForColumns).ToList();

            List<BlockManager> WrongRemovingBlockList = new List<BlockManager>();
            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    List<BlockManager> adjacentBlock = new List<BlockManager>(item._AdjacentBlocks);
                    foreach (BlockManager adjBlock in adjacentBlock)
                    {
                        if (!RemovingBlockListForRowAndColumns.Contains(adjBlock) && !selectedBlocks.Contains(adjBlock))
                        {
                            WrongRemovingBlockList.Add(item);
                        }
                    }
                }

            }
            foreach (BlockManager item in WrongRemovingBlockList)
            {
                checkBlocks(item, ref RemovingBlockListForRowAndColumns, selectedBlocks);
            }

            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    ColumnStartRowEnd.Add(item);
                }
            }


            var test = ((totalBlockList.Count - ColumnStartRowEnd.Count - selectedBlocks.Count) < ColumnStartRowEnd.Count) ? true : false;


            Debug.Log("totalBlockList : " + test + " : " + totalBlockList.Count + " : " + ColumnStartRowEnd.Count + " : " + selectedBlocks.Count);
            if (test || blockcheckMaster)
            {
                List<BlockManager> totalPotentailMatchingBlocks = new List<BlockManager>();
                foreach (var item in totalBlockList)
                {
                    if (!ColumnStartRowEnd.Exists((BlockManager o) => o == item) && !selectedBlocks.Exists((BlockManager o) => o == item))
                    {
                        totalPotentailMatchingBlocks.Add(item);
                    }
                }
                InLineBlocks.AddRange(totalPotentailMatchingBlocks);

            }
            else
            {
                InLineBlocks.AddRange(ColumnStartRowEnd);
            }
            ColumnStartRowEnd.Clear();
           

        }
        else if (RowEndColomnEnd.Count == 2 && allConditionTrueflag < 4)
        {
            // Corner branch for the last row and last column. It takes cells at or after the
            // selected column in the row and at or after the selected row in the column.
            ColomnAnimation = true;
            RowAnimation = true;
            RowEndColomnEnd.Clear();
            ProblableRemovingBlockListForRows.Clear();
            ProblableRemovingBlockListForColumns.Clear();

            foreach (BlockManager item in selectedBlocks)
            {
                for (int i = item._ColumnID; i < TotalColumnCount; i++)
                {
                    BlockManager thisBlock = _BlockList[item._RowID][i];
                    if (!ProblableRemovingBlockListForRows.Contains(thisBlock))
                        ProblableRemovingBlockListForRows.Add(thisBlock);
                }
                for (int i = item._RowID; i < TotalRowCount + (GamePlayUI.instance.CurrentBoard - 1) * 9; i++)
                {
                    BlockManager thisBlock = _BlockList[i][item._ColumnID];
                    if (!ProblableRemovingBlockListForColumns.Contains(thisBlock))
                        ProblableRemovingBlockListForColumns.Add(thisBlock);
                }
            }

            List<BlockManager> RemovingBlockListForRowAndColumns = ProblableRemovingBlockListForRows.Intersect(ProblableRemovingBlockListForColumns).ToList();

            List<BlockManager> WrongRemovingBlockList = new List<BlockManager>();
            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    List<BlockManager> adjacentBlock = new List<BlockManager>(item._AdjacentBlocks);
                    foreach (BlockManager adjBlock in adjacentBlock)
                    {
                        if (!RemovingBlockListForRowAndColumns.Contains(adjBlock) && !selectedBlocks.Contains(adjBlock))
                        {
                            WrongRemovingBlockList.Add(item);
                        }
                    }
                }

            }
            foreach (BlockManager item in WrongRemovingBlockList)
            {
                checkBlocks(item, ref RemovingBlockListForRowAndColumns, selectedBlocks);
            }

            foreach (BlockManager item in RemovingBlockListForRowAndColumns)
            {
                if (!selectedBlocks.Contains(item))
                {
                    RowEndColomnEnd.Add(item);
                }
            }


            // Same strict comparison as the other corner branches, without the debug log.
            var test = ((totalBlockList.Count - RowEndColomnEnd.Count - selectedBlocks.Count) < RowEndColomnEnd.Count) ? true : false;
            if (test || blockcheckMaster)
            {
               
                List<BlockManager> totalPotentailMatchingBlocks = new List<BlockManager>();
                foreach (var item in totalBlockList)
                {
                    if (!RowEndColomnEnd.Exists((BlockManager o) => o == item) && !selectedBlocks.Exists((BlockManager o) => o == item))
                    {
                        totalPotentailMatchingBlocks.Add(item);
                    }
                }
                InLineBlocks.AddRange(totalPotentailMatchingBlocks);

            }
            else
            {
                InLineBlocks.AddRange(RowEndColomnEnd);
            }
            RowEndColomnEnd.Clear();
        }

       
        // The effect phase runs whether or not any branch matched. With no branch, InLineBlocks
        // receives only the selected blocks, and nothing flashes because both animation flags stay
        // false.
        GamePlayUI.instance.Power_Active_Sky.SetActive(true);
        GamePlayUI.instance.BlackBG.transform.localPosition = new Vector3(0, 0, 0.21f);
        GamePlayUI.instance.BlackBG.FadeInAlpha(0.3f,0.7f);

        // Emptied before this blast's stripe calls run.
        candyStripesBlocks.Clear();

        // Grows by one selected block per iteration, so each SetStripeBetweenCandies call sees the
        // chain up to and including the current block.
        List<BlockManager> InLine = new List<BlockManager>();
        int OnFire = 0;
        float onfire_area_effectremove = 1.0f;
        foreach (BlockManager item in selectedBlocks)
        {
            // OnFire makes the two sound coroutines start once, on the first selected block.
            if (OnFire == 0)
            {
                OnFire = 1;
                StartCoroutine(PlayClip(GamePlaySounds.instance.OnFirePower));
                StartCoroutine(PlayClip(GamePlaySounds.instance.SparkLoop));
            }

            InLine.Add(item);
            if ((item._Candy != null))
            {
                // The stripe number is the seventh character of the candy's name, parsed as a
                // digit. The name must be at least seven characters long and have a digit there.
                SetStripeBetweenCandies(InLine, int.Parse(item._Candy.name.Substring(6, 1)));
            }
            else if (SetLineBlockList.Contains(item))
            {
                // Blocks without a candy that were in the original selection get a random number
                // from 1 to 7, because the upper bound 8 is excluded.
                SetStripeBetweenCandies(InLine, (Random.Range(1, 8)));
            }

            // Adding the selected block here puts it into both the later blast and the match
            // lists.
            InLineBlocks.Add(item);
            foreach (var block in InLineBlocks)
            {
                // Each pass rescans all of InLineBlocks. A block sharing a row or column with
                // several selected blocks has its flash started once per such block.
                if (((block._RowID == item._RowID) && RowAnimation) || ((block._ColumnID == item._ColumnID) && ColomnAnimation))
                {
                    // The null checks keep blocks without these children from being touched; Find
                    // is repeated on the next line to fetch the component.
                    if (block._Block.transform.Find("BgBox(Clone)/BgBoxFlash") != null)
                    {
                        block._Block.transform.Find("BgBox(Clone)/BgBoxFlash").gameObject.GetComponent<OnBoxFlashEffect>().StartAnimation();
                    }
                    if (block._Block.transform.Find("BgBox(Clone)") != null)
                    {
                        block._Block.transform.Find("BgBox(Clone)").gameObject.GetComponent<OnFireEffect>().StartAnimation(block);
                    }

                    for (int i = 0; i < block._Block.transform.childCount; i++)
                    {
                        Transform child = block._Block.transform.GetChild(i);
                        if(child.name.Contains("Border"))
                        {
                            child.GetComponent<OnFireEffect>().StartAnimation();
                            child.Find("BorderLineThickness").GetComponent<OnFireEffect>().StartAnimation();
                        }
                    }
                }
            }

            // Only special blocks slow the sequence, by 0.1 s each. Default and unbreakable blocks
            // pass without a wait.
            if (item._BlockType != (int)BlockType.Default_Block && item._BlockType != (int)BlockType.Unbreakable_Block)
            {
                onfire_area_effectremove = onfire_area_effectremove + 1.0f;
                yield return new WaitForSeconds(0.1f);
            }
            
        }
        // Gives the flash animations time to play before the effect objects are destroyed.
        yield return new WaitForSeconds(1.5f);

        // Each field is set to null after Destroy, so later null checks on these fields see them
        // as gone.
        Destroy(onfireElectricB);
        onfireElectricB = null;
        Destroy(onfireElectricB1);
        onfireElectricB1 = null;
        Destroy(onfirePowerBlue);
        onfirePowerBlue = null;
        Destroy(onfirePowerBlue1);
        onfirePowerBlue1 = null;

        // Index of the first area blast, 3 to 5, because Range(3, 6) excludes 6.
        int onfire_area_effectvalue = Random.Range(3, 6);
        for (int i=0; i < InLineBlocks.Count; i++)
        {

            // Expects every special block to carry both area effect children, which are hidden
            // here.
            if (InLineBlocks[i]._BlockType != (int)BlockType.Default_Block && InLineBlocks[i]._BlockType != (int)BlockType.Unbreakable_Block)
            {
                InLineBlocks[i]._Block.Find("onfire_area_effect-1").gameObject.SetActive(false);
                InLineBlocks[i]._Block.Find("onfire_area_effect-2").gameObject.SetActive(false);
            }

            // When the loop reaches the scheduled index, a particle spawns at this block and the
            // next blast is scheduled 3 to 6 cells later. Starting at 4 and drawing 5 puts the
            // next blast at index 9. A list shorter than the first index gets no blast.
            if (onfire_area_effectvalue == i)
            {

                if (i != 0)
                {
                    onfire_area_effectvalue = Random.Range(3, 7);
                    onfire_area_effectvalue += i;

                    // Spawned from the pool at the block's x and y, with a fixed z of -1.55.
                    Transform onfire_area_blast = ParticleSpawner.ParticlePool.Spawn("onfire_area_blast");
                    onfire_area_blast.position = new Vector3(InLineBlocks[i]._Block.transform.position.x, InLineBlocks[i]._Block.transform.position.y, -1.55f);
                }
            }
        }

        // Blocks whose candy tag appears in this list are kept out of the match and only
        // downgraded.
        List<string> removeEdgcandyTag = new List<string>() {
            "12",
            "13",
            "16",
            "31",
            "32",
            "34",
            "35"
        };

        List <BlockManager> InLineBlocksFinal = new List<BlockManager>();
        InLineBlocksFinal.AddRange(InLineBlocks);
        // The predicate both filters and calls DowngradeBlockEnergy, so a matching block is
        // downgraded once per list entry as RemoveAll visits it.
        InLineBlocksFinal.RemoveAll((BlockManager o) =>
        {
            if (o._Candy != null && removeEdgcandyTag.Contains(o._Candy.tag))
            {
                DowngradeBlockEnergy(o); return true;
            }
            return false;
        });

        // Only the filtered list goes to the match pipeline. InLineBlocks keeps every block for
        // the reverse animations below.
        addToMatchedBlock(InLineBlocksFinal);

        // Yielding on StartCoroutine waits for the match update to finish before stripes and the
        // overlay are cleared.
        yield return StartCoroutine(UpdateMatchBlocks(0,false,0,0,false,true));

        StripeRemoveAll();

        OnFireAreaBlastSound(1);
        GamePlayUI.instance.Power_Active_Sky.SetActive(false);
        GamePlayUI.instance.BlackBG.FadeOutAlpha(0.3f,0.0f);

        // Reverses the fire animation on every block in InLineBlocks, including those the tag
        // filter kept out of the match.
        foreach (var block in InLineBlocks)
        {
            if (block._Block.transform.Find("BgBox(Clone)") != null)
            {
                block._Block.transform.Find("BgBox(Clone)").gameObject.GetComponent<OnFireEffect>().RevAnimation();
            }

            for (int i = 0; i < block._Block.transform.childCount; i++)
            {
                Transform child = block._Block.transform.GetChild(i);
                if (child.name.Contains("Border"))
                {
                    child.GetComponent<OnFireEffect>().RevAnimation();
                    child.Find("BorderLineThickness").GetComponent<OnFireEffect>().RevAnimation();
                }
            }
        }

        // A second update pass with one extra argument, awaited before the columns are checked.
        yield return StartCoroutine(UpdateMatchBlocks(0, false, 0, 0, false, true,false));
        yield return StartCoroutine(CheckAllAffectedColumns(true)); // to add remaining space blocks to their column ...


    }
}
