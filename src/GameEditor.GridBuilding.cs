/*
 * Builds and edits the level editor's board from prefabs: each cell is a Block_Editor at z 0 plus
 * a Candy_Editor at z −1, named "Block_r_c" and "Candy_r_c" so later edits find them by name under
 * their containers. GenerateGrid lays out the full board at 0.7-unit spacing from (−7, 1.2),
 * drawing sticks and goal-path markers from loaded lists; the Add and Remove methods grow or
 * shrink it by one row or column, keeping NoOfRows, NoOfColumns, CurrentAddedRow and
 * CurrentAddedColumn in step. Boards are nine rows high, and the Space methods retag edge rows or
 * columns of the displayed board.
 */
using LannoLin.Controllers;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameEditor : MonoBehaviour
{
    /// <summary>
    /// Row and column counts are re-parsed from their strings on every loop test. num is the
    /// nine-row board index used to pick the goal path: rows 0–8 give 0, rows 9–17 give 1, and so
    /// on.
    /// </summary>
    private void GenerateGrid()
    {
        int num = 0;
        for (int i = 0; i < int.Parse(this.NoOfRows); i++)
        {
            if (i > 8 && i % 9 == 0)
            {
                num++;
            }
            for (int j = 0; j < int.Parse(this.NoOfColumns); j++)
            {
                // Blocks start tagged "46" and candies "0"; the Space methods later switch block
                // tags between "46" with the window sprite and "0" with the case0 sprite.
                this.Block = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Block_Editor")) as GameObject);
                this.Block.transform.tag = "46";
                this.Block.transform.position = new Vector3(this.BlockPosition_X, this.BlockPosition_Y, 0f);
                this.Block.name = "Block_" + i + "_" + j;
                this.Block.transform.SetParent(this.BlockContainer.transform);
                // The sprite collection of the first block ever created is cached and kept, by
                // both this method and GenerateInnerGrid.
                if (this.baseCollection == null)
                {
                    this.baseCollection = this.Block.GetComponent<tk2dSprite>().Collection;
                }
                this.Candy = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Candy_Editor")) as GameObject);
                this.Candy.transform.tag = "0";
                this.Candy.transform.position = new Vector3(this.BlockPosition_X, this.BlockPosition_Y, -1f);
                this.Candy.name = "Candy_" + i + "_" + j;
                this.Candy.transform.SetParent(this.CandyContainer.transform);
                // Stick data is held in parallel lists sharing one index (first-end row and
                // column, second-end row and column, breakable flag and break count); every stick
                // whose first end is at (i, j) is drawn on this block.
                if (this.stickBlock1RowId != null && this.stickBlock1RowId.Count > 0)
                {
                    List<int> list = new List<int>();
                    int num2 = 0;
                    // Collects the indices of sticks whose first-end row equals i; their first-end
                    // column is compared with j below.
                    foreach (string current in this.stickBlock1RowId)
                    {
                        if (int.Parse(current) == i)
                        {
                            list.Add(num2);
                        }
                        num2++;
                    }
                    if (list != null && list.Count > 0)
                    {
                        foreach (int current2 in list)
                        {
                            if (current2 != -1 && int.Parse(this.stickBlock1ColId[current2]) == j)
                            {
                                // A larger second-end row shows stickH; otherwise a larger
                                // second-end column shows stickV. E.g. first end 3_4 and second
                                // end 4_4 give stickH on Block_3_4; a stick with neither
                                // coordinate larger draws nothing.
                                if (int.Parse(this.stickBlock2RowId[current2]) > int.Parse(this.stickBlock1RowId[current2]))
                                {
                                    this.Block.transform.Find("stickH").gameObject.SetActive(true);
                                    if (this.isStickBreakable[current2])
                                    {
                                        // Breakable sticks pick a sprite from their count: "1" and
                                        // "2" have their own sprites, and any other count uses the
                                        // generic breakable one.
                                        if (this.stickBreakCount[current2] == "1")
                                        {
                                            this.Block.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable1");
                                        }
                                        else if (this.stickBreakCount[current2] == "2")
                                        {
                                            this.Block.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable2");
                                        }
                                        else
                                        {
                                            this.Block.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable");
                                        }
                                    }
                                    else
                                    {
                                        this.Block.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stick");
                                    }
                                }
                                else if (int.Parse(this.stickBlock2ColId[current2]) > int.Parse(this.stickBlock1ColId[current2]))
                                {
                                    this.Block.transform.Find("stickV").gameObject.SetActive(true);
                                    if (this.isStickBreakable[current2])
                                    {
                                        if (this.stickBreakCount[current2] == "1")
                                        {
                                            this.Block.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable1");
                                        }
                                        else if (this.stickBreakCount[current2] == "2")
                                        {
                                            this.Block.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable2");
                                        }
                                        else
                                        {
                                            this.Block.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable");
                                        }
                                    }
                                    else
                                    {
                                        this.Block.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stick");
                                    }
                                }
                            }
                        }
                    }
                }
                // Goalpath holds one list of "row_col" strings per board; the marker is set only
                // when this cell's board has a non-empty list, otherwise the prefab's default
                // state is left as is.
                if (this.Goalpath != null && this.Goalpath.Count >= num + 1 && this.Goalpath[num] != null && this.Goalpath[num].Count > 0)
                {
                    // Entries are matched by the text before and after the first '_' against i and
                    // j, so "10_3" matches row 10, column 3.
                    int num3 = this.Goalpath[num].FindIndex((string o) => o.Split(new char[]
                    {
                        '_'
                    })[0] == i.ToString() && o.Split(new char[]
                    {
                        '_'
                    })[1] == j.ToString());
                    if (num3 != -1)
                    {
                        this.Block.transform.Find("goalPath").gameObject.SetActive(true);
                    }
                    else
                    {
                        this.Block.transform.Find("goalPath").gameObject.SetActive(false);
                    }
                }
                // Columns step right by 0.7; after each row X resets to −7 and Y steps down 0.7,
                // so Block_2_3 sits at (−4.9, −0.2).
                this.BlockPosition_X += 0.7f;
            }
            this.BlockPosition_X = -7f;
            this.BlockPosition_Y -= 0.7f;
        }
        // The origin is restored for the Add methods, which expect it on entry, and the counters
        // record the built size they extend from.
        this.BlockPosition_X = -7f;
        this.BlockPosition_Y = 1.2f;
        this.CurrentAddedColumn = int.Parse(this.NoOfColumns);
        this.CurrentAddedRow = int.Parse(this.NoOfRows);
    }

    /// <summary>
    /// Builds blocks only, with no candies, for one nine-row board at origin (1.5, 4.5), keeping
    /// global row numbers in the names: with multiboard on, board 2 creates rows 9–17, otherwise
    /// rows 0–8. BlockToCheck is then passed on to the bird reset and, when princess is set, to the
    /// bird coroutine.
    /// </summary>
    private void GenerateInnerGrid(int BlockToCheck)
    {
        this.InnerGridID.SetActive(true);
        int num = (!this.MultiboardEnabled) ? 0 : (9 * (BlockToCheck - 1));
        for (int i = num; i < num + 9; i++)
        {
            for (int j = 0; j < int.Parse(this.NoOfColumns); j++)
            {
                this.Block = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Block_Editor")) as GameObject);
                this.Block.transform.tag = "46";
                this.Block.transform.position = new Vector3(this.InnerBlockPosition_X, this.InnerBlockPosition_Y, 0f);
                this.Block.name = "Block_" + i + "_" + j;
                this.Block.transform.SetParent(this.InnerGridContainer.transform);
                if (this.baseCollection == null)
                {
                    this.baseCollection = this.Block.GetComponent<tk2dSprite>().Collection;
                }
                this.InnerBlockPosition_X += 0.7f;
            }
            this.InnerBlockPosition_X = 1.5f;
            this.InnerBlockPosition_Y -= 0.7f;
        }
        this.InnerBlockPosition_X = 1.5f;
        this.InnerBlockPosition_Y = 4.5f;
        this.resetVisualBird(BlockToCheck);
        if (this.princess)
        {
            base.StartCoroutine(this.setBirdVisually(BlockToCheck));
        }
    }

    /// <summary>
    /// Hides the inner grid and destroys its blocks; Unity's Destroy takes effect at the end of the
    /// frame, so the children can still be found by name until then.
    /// </summary>
    private void ClearInnerGrid()
    {
        this.InnerGridID.SetActive(false);
        foreach (Transform transform in this.InnerGridContainer.transform)
        {
            UnityEngine.Object.Destroy(transform.gameObject);
        }
    }

    /// <summary>
    /// Empties the block, candy and extra containers but leaves the position fields and size
    /// counters unchanged.
    /// </summary>
    private void ClearGrid()
    {
        foreach (Transform transform in this.BlockContainer.transform)
        {
            UnityEngine.Object.Destroy(transform.gameObject);
        }
        foreach (Transform transform2 in this.CandyContainer.transform)
        {
            UnityEngine.Object.Destroy(transform2.gameObject);
        }
        foreach (Transform transform3 in this.ExtraContainer.transform)
        {
            UnityEngine.Object.Destroy(transform3.gameObject);
        }
    }

    /// <summary>
    /// Appends column CurrentAddedColumn on the right: X jumps to −7 + columns × 0.7 and one block
    /// and candy is placed per existing row, going down. E.g. with 9 columns the new cells are
    /// Block_r_9 at X −0.7.
    /// </summary>
    private void AddColumn()
    {
        this.BlockPosition_X += this.CurrentAddedColumn * 0.7f;
        for (int i = 0; i < this.CurrentAddedRow; i++)
        {
            this.Block = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Block_Editor")) as GameObject);
            this.Block.transform.tag = "46";
            this.Block.transform.position = new Vector3(this.BlockPosition_X, this.BlockPosition_Y, 0f);
            this.Block.name = "Block_" + i + "_" + this.CurrentAddedColumn;
            this.Block.transform.SetParent(this.BlockContainer.transform);
            this.Candy = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Candy_Editor")) as GameObject);
            this.Candy.transform.tag = "0";
            this.Candy.transform.position = new Vector3(this.BlockPosition_X, this.BlockPosition_Y, -1f);
            this.Candy.name = "Candy_" + i + "_" + this.CurrentAddedColumn;
            this.Candy.transform.SetParent(this.CandyContainer.transform);
            this.BlockPosition_Y -= 0.7f;
        }
        // The size string and the counter both grow by one so RemoveColumn finds this column by
        // name.
        this.NoOfColumns = (int.Parse(this.NoOfColumns) + 1).ToString();
        this.CurrentAddedColumn++;
        this.BlockPosition_X = -7f;
        this.BlockPosition_Y = 1.2f;
    }

    /// <summary>
    /// Reverts the most recent SpaceAddRow on the displayed board b, whose rows run from 9b−9 to
    /// 9b−1: the row reset is 9b − CurrentAddedSpaceRow, over columns 0 to 8 −
    /// CurrentAddedSpaceColumn so space columns keep their state. E.g. board 1 with 2 space rows
    /// and 1 space column resets Block_7_0 to Block_7_7.
    /// </summary>
    private void SpaceRemoveRow()
    {
        int num = this.CurrentDisplayBoard * 9 - 9;
        int num2 = num + 9;
        for (int i = num; i < num2 - this.CurrentAddedSpaceColumn; i++)
        {
            this.BlockContainer.transform.Find("Block_" + (num2 - this.CurrentAddedSpaceRow) + "_" + (i - (this.CurrentDisplayBoard * 9 - 9))).GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            this.BlockContainer.transform.Find("Block_" + (num2 - this.CurrentAddedSpaceRow) + "_" + (i - (this.CurrentDisplayBoard * 9 - 9))).GetComponent<tk2dSprite>().SetSprite("window");
            this.BlockContainer.transform.Find("Block_" + (num2 - this.CurrentAddedSpaceRow) + "_" + (i - (this.CurrentDisplayBoard * 9 - 9))).transform.tag = "46";
        }
        this.CurrentAddedSpaceRow--;
    }

    /// <summary>
    /// Turns the next row up from the bottom of the displayed board into case0 cells tagged "0"
    /// across all nine columns: on board 1 the first call sets row 8, the next row 7.
    /// </summary>
    private void SpaceAddRow()
    {
        int num = this.CurrentDisplayBoard * 9 - 9;
        int num2 = num + 9;
        for (int i = num; i < num2; i++)
        {
            this.BlockContainer.transform.Find("Block_" + (num2 - this.CurrentAddedSpaceRow - 1) + "_" + (i - (this.CurrentDisplayBoard * 9 - 9))).GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            this.BlockContainer.transform.Find("Block_" + (num2 - this.CurrentAddedSpaceRow - 1) + "_" + (i - (this.CurrentDisplayBoard * 9 - 9))).GetComponent<tk2dSprite>().SetSprite("case0");
            this.BlockContainer.transform.Find("Block_" + (num2 - this.CurrentAddedSpaceRow - 1) + "_" + (i - (this.CurrentDisplayBoard * 9 - 9))).transform.tag = "0";
        }
        this.CurrentAddedSpaceRow++;
    }

    /// <summary>
    /// Reverts column 9 − CurrentAddedSpaceColumn, the last one SpaceAddColumn set, for the board's
    /// rows above its space rows. Columns are 0–8 on every board, unlike rows; e.g. board 2 with 1
    /// space column and 2 space rows resets Block_9_8 to Block_15_8.
    /// </summary>
    private void SpaceRemoveColumn()
    {
        int num = this.CurrentDisplayBoard * 9 - 9;
        int num2 = num + 9;
        for (int i = num; i < num2 - this.CurrentAddedSpaceRow; i++)
        {
            this.BlockContainer.transform.Find("Block_" + i + "_" + (9 - this.CurrentAddedSpaceColumn)).GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            this.BlockContainer.transform.Find("Block_" + i + "_" + (9 - this.CurrentAddedSpaceColumn)).GetComponent<tk2dSprite>().SetSprite("window");
            this.BlockContainer.transform.Find("Block_" + i + "_" + (9 - this.CurrentAddedSpaceColumn)).transform.tag = "46";
        }
        this.CurrentAddedSpaceColumn--;
    }

    /// <summary>
    /// Converts column 8 − CurrentAddedSpaceColumn to case0 over all nine rows of the displayed
    /// board, so successive calls move leftward from column 8.
    /// </summary>
    private void SpaceAddColumn()
    {
        int num = this.CurrentDisplayBoard * 9 - 9;
        int num2 = num + 9;
        for (int i = num; i < num2; i++)
        {
            this.BlockContainer.transform.Find("Block_" + i + "_" + (8 - this.CurrentAddedSpaceColumn)).GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
            this.BlockContainer.transform.Find("Block_" + i + "_" + (8 - this.CurrentAddedSpaceColumn)).GetComponent<tk2dSprite>().SetSprite("case0");
            this.BlockContainer.transform.Find("Block_" + i + "_" + (8 - this.CurrentAddedSpaceColumn)).transform.tag = "0";
        }
        this.CurrentAddedSpaceColumn++;
    }

    /// <summary>
    /// Works purely from the naming scheme, so it removes the last column whether it came from
    /// GenerateGrid or AddColumn, then shrinks both counts.
    /// </summary>
    private void RemoveColumn()
    {
        for (int i = 0; i < this.CurrentAddedRow; i++)
        {
            UnityEngine.Object.Destroy(this.BlockContainer.transform.Find("Block_" + i + "_" + (this.CurrentAddedColumn - 1)).gameObject);
            UnityEngine.Object.Destroy(this.CandyContainer.transform.Find("Candy_" + i + "_" + (this.CurrentAddedColumn - 1)).gameObject);
        }
        this.NoOfColumns = (int.Parse(this.NoOfColumns) - 1).ToString();
        this.CurrentAddedColumn--;
    }

    /// <summary>
    /// Appends row CurrentAddedRow at the bottom: Y drops to 1.2 − rows × 0.7 and one block and
    /// candy is placed per column, going right. E.g. with 9 rows the new cells are Block_9_c at Y
    /// −5.1.
    /// </summary>
    private void AddRow()
    {
        this.BlockPosition_Y -= this.CurrentAddedRow * 0.7f;
        for (int i = 0; i < this.CurrentAddedColumn; i++)
        {
            this.Block = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Block_Editor")) as GameObject);
            this.Block.transform.tag = "46";
            this.Block.transform.position = new Vector3(this.BlockPosition_X, this.BlockPosition_Y, 0f);
            this.Block.name = "Block_" + this.CurrentAddedRow + "_" + i;
            this.Block.transform.SetParent(this.BlockContainer.transform);
            this.Candy = (UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Candy_Editor")) as GameObject);
            this.Candy.transform.tag = "0";
            this.Candy.transform.position = new Vector3(this.BlockPosition_X, this.BlockPosition_Y, -1f);
            this.Candy.name = "Candy_" + this.CurrentAddedRow + "_" + i;
            this.Candy.transform.SetParent(this.CandyContainer.transform);
            this.BlockPosition_X += 0.7f;
        }
        this.NoOfRows = (int.Parse(this.NoOfRows) + 1).ToString();
        this.CurrentAddedRow++;
        this.BlockPosition_X = -7f;
        this.BlockPosition_Y = 1.2f;
    }

    /// <summary>
    /// Destroys the last row's block and candy in every column by name, then shrinks NoOfRows and
    /// CurrentAddedRow together.
    /// </summary>
    private void RemoveRow()
    {
        for (int i = 0; i < this.CurrentAddedColumn; i++)
        {
            UnityEngine.Object.Destroy(this.BlockContainer.transform.Find("Block_" + (this.CurrentAddedRow - 1) + "_" + i).gameObject);
            UnityEngine.Object.Destroy(this.CandyContainer.transform.Find("Candy_" + (this.CurrentAddedRow - 1) + "_" + i).gameObject);
        }
        this.NoOfRows = (int.Parse(this.NoOfRows) - 1).ToString();
        this.CurrentAddedRow--;
    }
}
