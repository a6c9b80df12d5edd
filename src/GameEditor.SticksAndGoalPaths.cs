/*
 * Drives two immediate-mode editor windows, one for placing sticks on grid cells and one for
 * ordering goal-path cells, each shown on an inner grid built for one board at a time. StickWindow
 * and GoalpathWindow run on every GUI pass. On their first pass they build the inner grid, and a
 * Pre/Next board change destroys and rebuilds it through OnStickBoardChange or OnGoalBoardChange.
 * Stick records are kept across six lists read together by the same index, and goal paths are kept
 * as one list of "row_col" strings per board in Goalpath. The Menu button copies the edited data
 * onto the main BlockContainer cells through UpdateSticks or UpdateGoalPath, then restores the
 * block-screen flags and container positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class GameEditor : MonoBehaviour
{
    /// <summary>
    /// Window callback for stick editing, drawn on every GUI pass; the inner grid is built only
    /// once per opening, guarded by stickWindowGenerated, which only the Menu button clears again.
    /// </summary>
    void StickWindow(int windowID)
    {
        // On every pass this pins the main display to board 1 and relabels the nine idsTxt row
        // labels 0..8.
        CurrentDisplayBoard = 1;
        for (int i = 0; i < 9; i++)
        {
            idsTxt.transform.Find("R" + i).GetComponent<TextMesh>().text = i.ToString();
        }
        // First pass since opening: board 1 is shown, and stickLastWindow is set to match it so
        // the board-change check further down does not rebuild the grid straight away.
        if (!stickWindowGenerated)
        {
            currentDisplayBoardStick = 1;
            stickLastWindow = 1;
            stickWindowGenerated = true;
            GenerateStickGrid();
        }
        // Reset blanks every inner cell's visuals, then removes the stick records whose first-cell
        // row lies on the board being shown, keeping the records of all other boards.
        if (GUI.Button(new Rect(150, 285, 80, 20), "Reset"))
        {
            foreach (Transform T in InnerGridContainer.transform)
            {
                T.GetComponent<tk2dSprite>().SetSprite("window");
                T.Find("txt_path").GetComponent<TextMesh>().text = string.Empty;
                T.Find("stickV").gameObject.SetActive(false);
                T.Find("stickH").gameObject.SetActive(false);
            }

            // Board n covers rows 9n-9 through 9n-1, so board 1 gives 0..8 and board 2 gives x1 =
            // 9 and x2 = 17.
            int x1 = currentDisplayBoardStick * 9 - 9;
            int x2 = x1 + 8;
            // Collects the index of each record whose first row lies outside the shown board;
            // these are the records copied back below, and int.Parse throws if a stored row is not
            // an integer.
            List<int> idxstodelete = new List<int>();
            int iv = 0;
            foreach (string ss in stickBlock1RowId)
            {
                if (int.Parse(ss) < x1 || int.Parse(ss) > x2)
                {
                    idxstodelete.Add(iv);
                }
                iv++;
            }
            // Kept entries are taken from all six lists at the same index so that the lists stay
            // aligned record by record.
            List<string> lstblk1row = new List<string>(), lstblk2row = new List<string>(), lstblk1col = new List<string>(), lstblk2col = new List<string>();
            List<bool> lstIsBreakable = new List<bool>(); List<string> lststickbreakcount = new List<string>();
            if (idxstodelete != null && idxstodelete.Count > 0)
            {
                foreach (var ixd in idxstodelete)
                {
                    lstblk1row.Add(stickBlock1RowId[ixd]);
                    lstblk2row.Add(stickBlock2RowId[ixd]);
                    lstblk1col.Add(stickBlock1ColId[ixd]);
                    lstblk2col.Add(stickBlock2ColId[ixd]);
                    lstIsBreakable.Add(isStickBreakable[ixd]);
                    // stickBreakCount may be shorter than the other lists, so a missing count is
                    // filled with "0" to keep the rebuilt list the same length as the others.
                    if (stickBreakCount.Count > ixd)
                        lststickbreakcount.Add(stickBreakCount[ixd]);
                    else lststickbreakcount.Add("0");
                }
            }
            // The existing list objects are emptied and refilled instead of being replaced; if
            // nothing was kept, all six end up empty.
            stickBlock1RowId.Clear();
            stickBlock2RowId.Clear();
            stickBlock1ColId.Clear();
            stickBlock2ColId.Clear();
            isStickBreakable.Clear();
            stickBreakCount.Clear();
            stickBlock1RowId.AddRange(lstblk1row);
            stickBlock2RowId.AddRange(lstblk2row);
            stickBlock1ColId.AddRange(lstblk1col);
            stickBlock2ColId.AddRange(lstblk2col);
            isStickBreakable.AddRange(lstIsBreakable);
            stickBreakCount.AddRange(lststickbreakcount);
        }
        // Menu first writes the stick records onto the main board cells, then tears down the inner
        // grid, so the data survives closing the window; it then returns to the block screen.
        if (GUI.Button(new Rect(250, 285, 80, 20), "Menu"))
        {
            if (stickWindowGenerated)
            {
                UpdateSticks();
                ClearInnerGrid();
                stickWindowGenerated = false;
            }
            candyScreen = false;
            blockScreen = true;
            moveCandyScreen = false;
            stickScreen = false;
            bugScreen = false;
            diamondScreen = false;
            objectiveScreen = false;
            personScreen = false;
            Goalpathwindow = false;
            blockScroll.transform.localPosition = new Vector3(0, 0, 0);
            candyScroll.transform.localPosition = new Vector3(10, 0, 0);
            BlockContainer.transform.localPosition = new Vector3(0, 0, 0);
            CandyContainer.transform.localPosition = new Vector3(0, 0, 0);
            ExtraContainer.transform.localPosition = new Vector3(0, 0, 0);
            // Mask with only bit 8 set, which is 256.
            layer = 1 << 8;
            objectRoot = objectRoot1;
            SelectedObjectText = SelectedObjectText1;
            idsTxt.transform.localPosition = new Vector3(0, 0, 0);
        }
        // Board navigation is drawn only when multiboard is on and there is more than one board.
        if (MultiboardEnabled)
        {
            if (MultiBoardValue > 1)
            {
                {
                    GUI.Label(new Rect(250, 220, 80, 20), "TotalBoards:");
                    // The returned text is discarded, so this field only displays the board total.
                    GUI.TextField(new Rect(330, 220, 20, 20), MultiBoardValue.ToString(), 1);

                    if (GUI.Button(new Rect(220, 250, 40, 20), "Pre"))
                    {
                        // Clamped at 1; row labels then show absolute rows, for example board 3
                        // shows 18..26.
                        currentDisplayBoardStick--;
                        currentDisplayBoardStick = (currentDisplayBoardStick <= 1) ? 1 : currentDisplayBoardStick;
                        for (int i = 0; i < 9; i++)
                        {
                            InnerGridID.transform.Find("R" + i).GetComponent<TextMesh>().text = (i + ((currentDisplayBoardStick - 1) * 9)).ToString();
                        }
                    }
                    if (GUI.Button(new Rect(310, 250, 40, 20), "Next"))
                    {
                        currentDisplayBoardStick++;
                        // Clamped at MultiBoardValue so Next never goes past the last board.
                        currentDisplayBoardStick = (currentDisplayBoardStick >= MultiBoardValue) ? MultiBoardValue : currentDisplayBoardStick;
                        for (int i = 0; i < 9; i++)
                        {
                            InnerGridID.transform.Find("R" + i).GetComponent<TextMesh>().text = (i + ((currentDisplayBoardStick - 1) * 9)).ToString();
                        }
                    }
                    GUIStyle redText = new GUIStyle(GUI.skin.textField);
                    redText.normal.textColor = Color.red;
                    GUI.TextField(new Rect(275, 250, 20, 20), currentDisplayBoardStick.ToString(), 3, redText);
                    // Compared on every pass, so the grid is rebuilt exactly once per change of
                    // board and stickLastWindow then records the new board.
                    if(stickLastWindow != currentDisplayBoardStick)
                    {
                        OnStickBoardChange();
                        stickLastWindow = currentDisplayBoardStick;
                    }
                }
            }
        }
        // The four toggles behave as one radio group: GUI.Toggle returns true while a toggle is
        // checked, so the checked one clears the other three on each pass, and only the breakable
        // ones show a count field.
        if (GUI.Toggle(new Rect(0, 5, 100, 20), breakV, "Breakable V"))
        {
            breakV = true;
            breakH = false;
            NonbreakV = false;
            NonbreakH = false;
            // TryParse writes 0 when the text is not a number; the check at the end of the method
            // raises that to 1.
            int.TryParse(GUI.TextField(new Rect(120, 5, 20, 20), breakCountForStick.ToString()),out  breakCountForStick);
            
        }
        if (GUI.Toggle(new Rect(0, 20, 100, 20), breakH, "Breakable H"))
        {
            breakV = false;
            breakH = true;
            NonbreakV = false;
            NonbreakH = false;
            int.TryParse(GUI.TextField(new Rect(120, 20, 20, 20), breakCountForStick.ToString()),out breakCountForStick);
        }
        if (GUI.Toggle(new Rect(0, 35, 110, 20), NonbreakV, "NonBreakable V"))
        {
            breakV = false;
            breakH = false;
            NonbreakV = true;
            NonbreakH = false;
        }
        if (GUI.Toggle(new Rect(0, 50, 110, 20), NonbreakH, "NonBreakable H"))
        {
            breakV = false;
            breakH = false;
            NonbreakV = false;
            NonbreakH = true;
        }
        // Keeps the break count at 1 or more after an empty or zero entry.
        if (breakCountForStick <= 0)
        {
            breakCountForStick = 1;
        }
    }
    /// <summary>
    /// Rebuilds stick visuals on every main-board cell: both sticks are hidden first, then the
    /// records whose first cell is (i, j) turn one back on. NoOfRows and NoOfColumns must parse as
    /// integers, and each named Block child must exist.
    /// </summary>
    void UpdateSticks()
    {
        for (int i = 0; i < int.Parse(NoOfRows); i++)
        {
            for (int j = 0; j < int.Parse(NoOfColumns); j++)
            {
                GameObject gm = BlockContainer.transform.Find("Block_" + i + "_" + j + string.Empty).gameObject;
                gm.transform.Find("stickV").gameObject.SetActive(false);
                gm.transform.Find("stickH").gameObject.SetActive(false);
                if (stickBlock1RowId != null && stickBlock1RowId.Count > 0)
                {
                    // Gathers the indexes of every record whose first row is i, then filters them
                    // by column; for example, records with first cells (2,3) and (2,5) give idx
                    // {0,1} at row 2, and only index 1 matches when j is 5.
                    List<int> idx = new List<int>();
                    int i_i = 0;
                    foreach (var ids in stickBlock1RowId)
                    {
                        if (int.Parse(ids) == i)
                        {
                            idx.Add(i_i);
                        }
                        i_i++;
                    }
                    if (idx != null && idx.Count > 0)
                    {
                        foreach (var id in idx)
                        {
                            if (id != -1 && int.Parse(stickBlock1ColId[id]) == j)
                            {
                                // A record whose second row is greater than its first shows
                                // stickH, and otherwise one whose second column is greater shows
                                // stickV; when neither holds, no stick is shown for that record.
                                if (int.Parse(stickBlock2RowId[id]) > int.Parse(stickBlock1RowId[id]))
                                {
                                    gm.transform.Find("stickH").gameObject.SetActive(true);
                                    if (isStickBreakable[id])
                                    {
                                        // The break count is compared as text: "1" and "2" get
                                        // their own sprites, and any other value, "0" included,
                                        // gets the plain breakable sprite.
                                        if (stickBreakCount[id] == "1")
                                            gm.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable1");
                                        else if (stickBreakCount[id] == "2")
                                            gm.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable2");
                                        else
                                            gm.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable");
                                    }
                                    else
                                        gm.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stick");

                                }
                                else if(int.Parse(stickBlock2ColId[id]) > int.Parse(stickBlock1ColId[id]))
                                {
                                    gm.transform.Find("stickV").gameObject.SetActive(true);
                                    if (isStickBreakable[id])
                                    {
                                        if (stickBreakCount[id] == "1")
                                            gm.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable1");
                                        else if (stickBreakCount[id] == "2")
                                            gm.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable2");
                                        else
                                            gm.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable");
                                    }
                                    else
                                        gm.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stick");
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Shows the goalPath marker on each main-board cell listed in its board's Goalpath entry, then
    /// recounts the empty rows and columns of board 1 and moves the containers to it.
    /// </summary>
    void UpdateGoalPath()
    {
        GameObject gm;
        // x is the board index for row i: rows 0..8 give 0, and x steps up at rows 9, 18 and so
        // on, so i = 9 gives 1 and i = 18 gives 2.
        int x = 0;
        for (int i = 0; i < int.Parse(NoOfRows); i++)
        {
            if (i > 8)
            {
                if (i % 9 == 0)
                {
                    x++;
                }
            }
            for (int j = 0; j < int.Parse(NoOfColumns); j++)
            {
                gm = BlockContainer.transform.Find("Block_" + i + "_" + j + string.Empty).gameObject;
                gm.transform.Find("goalPath").gameObject.SetActive(false);
                // A board with no list, or an empty list, leaves every marker hidden from the line
                // above.
                if (Goalpath != null && Goalpath.Count >= (x + 1) && Goalpath[x] != null && Goalpath[x].Count > 0)
                {
                    // Entries are "row_col" strings matched by splitting on '_'; the row is the
                    // absolute grid row, not the row within the board.
                    int idx = Goalpath[x].FindIndex(o => o.Split('_')[0] == i.ToString() && o.Split('_')[1] == j.ToString());
                    if (idx != -1)
                    {
                        gm.transform.Find("goalPath").gameObject.SetActive(true);
                    }
                    else
                    {
                        gm.transform.Find("goalPath").gameObject.SetActive(false);
                    }
                }
            }
        }
        // Setting 1, decrementing and clamping leaves CurrentDisplayBoard at 1, so fromdisplayrow
        // below is 0.
        CurrentDisplayBoard = 1;
        CurrentAddedSpaceColumn = 0;
        CurrentAddedSpaceRow = 0;
        CurrentDisplayBoard--;
        CurrentDisplayBoard = CurrentDisplayBoard <= 1 ? 1 : CurrentDisplayBoard;
        // With more than one board the range spans the 9 rows of one board; otherwise it spans all
        // NoOfRows rows.
        int fromdisplayrow = MultiboardEnabled ? (9 * (CurrentDisplayBoard - 1)) : 0;
        int torow = fromdisplayrow + int.Parse(NoOfRows);
        if (MultiBoardValue > 1)
        {
            torow = fromdisplayrow + 9;
        }
        // A row counts toward CurrentAddedSpaceRow only when every cell in it has tag "0".
        for (int i = fromdisplayrow; i < torow; i++)
        {
            bool IsAllEmpty = true;
            for (int j = 0; j < int.Parse(NoOfColumns); j++)
            {
                if (BlockContainer.transform.Find("Block_" + i + "_" + j + string.Empty).tag != "0")
                {
                    IsAllEmpty = false;
                    break;
                }
            }
            if (IsAllEmpty)
            {
                CurrentAddedSpaceRow++;
            }
        }
        // A column counts toward CurrentAddedSpaceColumn only when every cell in it, within the
        // same row range, has tag "0".
        for (int j = 0; j < int.Parse(NoOfColumns); j++)
        {
            bool IsAllEmpty = true;
            for (int i = fromdisplayrow; i < torow; i++)
            {
                if (BlockContainer.transform.Find("Block_" + i + "_" + j + string.Empty).tag != "0")
                {
                    IsAllEmpty = false;
                    break;
                }
            }
            if (IsAllEmpty)
            {
                CurrentAddedSpaceColumn++;
            }
        }
        // Each board is offset by 6.3 units vertically, so board 1 gives an offset of 0.
        BlockContainer.transform.localPosition = new Vector3(0f, ((6.3f) * (CurrentDisplayBoard - 1)), 0f);
        CandyContainer.transform.localPosition = new Vector3(0f, ((6.3f) * (CurrentDisplayBoard - 1)), 0f);
        resetVisualBird(0);
        StartCoroutine(setBirdVisually(0));
        
    }

    /// <summary>
    /// Instantiates one editor prefab per cell of the shown board, starting at (1.5, 4.5) and
    /// stepping 0.7 right per column and 0.7 down per row, and names each cell by its absolute row
    /// and column.
    /// </summary>
    void GenerateStickGrid()
    {
        InnerGridID.SetActive(true);
        // Board n starts at row 9(n-1), so board 2 builds rows 9..17.
        int currentDisplayBoardGridStick = MultiboardEnabled ? (9 * (currentDisplayBoardStick - 1)) : 0;
        int torowStick = currentDisplayBoardGridStick + int.Parse(NoOfRows);
        if (MultiBoardValue > 1)
        {
            torowStick = currentDisplayBoardGridStick + 9;
        }
        for (int i = currentDisplayBoardGridStick; i < torowStick; i++)
        {
            for (int j = 0; j < int.Parse(NoOfColumns); j++)
            {
                Block = (GameObject)Instantiate(Resources.Load("Prefabs/StickBlock_Editor"));
                Block.transform.tag = "46";
                Block.transform.position = new Vector3(InnerBlockPosition_X, InnerBlockPosition_Y, -0.01f);
                Block.name = "StickBlock_" + i + "_" + j + string.Empty;
                Block.transform.SetParent(InnerGridContainer.transform);
                // The sprite collection is taken from the first block built, but only when none is
                // stored yet.
                if (baseCollection == null)
                {
                    baseCollection = Block.GetComponent<tk2dSprite>().Collection;
                }
                // Uses the same record matching and sprite choice as UpdateSticks, applied to the
                // new inner block.
                if (stickBlock1RowId != null && stickBlock1RowId.Count > 0)
                {
                    List<int> idx = new List<int>();
                    int i_i = 0;
                    foreach (var ids in stickBlock1RowId)
                    {
                        if (int.Parse(ids) == i)
                        {
                            idx.Add(i_i);
                        }
                        i_i++;
                    }
                    if (idx != null && idx.Count > 0)
                    {
                        foreach (var id in idx)
                        {
                            if (id != -1 && int.Parse(stickBlock1ColId[id]) == j)
                            {
                                if (int.Parse(stickBlock2RowId[id]) > int.Parse(stickBlock1RowId[id]))
                                {
                                    Block.transform.Find("stickH").gameObject.SetActive(true);
                                    if (isStickBreakable[id])
                                    {
                                        if (stickBreakCount[id] == "1")
                                            Block.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable1");
                                        else if (stickBreakCount[id] == "2")
                                            Block.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable2");
                                        else
                                            Block.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable");
                                    }
                                    else
                                        Block.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stick");

                                }
                                else if (int.Parse(stickBlock2ColId[id]) > int.Parse(stickBlock1ColId[id]))
                                {
                                    Block.transform.Find("stickV").gameObject.SetActive(true);
                                    if (isStickBreakable[id])
                                    {
                                        if (stickBreakCount[id] == "1")
                                            Block.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable1");
                                        else if (stickBreakCount[id] == "2")
                                            Block.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable2");
                                        else
                                            Block.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable");
                                    }
                                    else
                                        Block.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stick");
                                }
                            }
                        }
                    }
                }
                InnerBlockPosition_X += 0.7f;
            }
            // Back to the left edge before the next row is built.
            InnerBlockPosition_X = 1.5f;
            InnerBlockPosition_Y -= 0.7f;
        }
        // Restores the start position so the next build, after a board change or reopening, begins
        // at the same place.
        InnerBlockPosition_X = 1.5f;
        InnerBlockPosition_Y = 4.5f;
    }
    /// <summary>
    /// Hides the row labels and destroys the current inner blocks before building the new board;
    /// Unity's Destroy takes effect at the end of the frame, so the old blocks are still children
    /// while the new ones are added.
    /// </summary>
    void OnStickBoardChange()
    {
        InnerGridID.SetActive(false);
        foreach (Transform G in InnerGridContainer.transform)
        {
            Destroy(G.gameObject);
        }
        GenerateStickGrid();
    }

    /// <summary>
    /// Window callback for goal-path editing, drawn on every GUI pass; it mirrors StickWindow but
    /// keeps one path list per board.
    /// </summary>
    void GoalpathWindow(int windowID)
    {
        CurrentDisplayBoard = 1;
        for (int i = 0; i < 9; i++)
        {
            idsTxt.transform.Find("R" + i).GetComponent<TextMesh>().text = i.ToString();
        }
        if (!goalpathgridGenerated)
        {
            GoalPathlastWinbdow = 1;
            CurrentDisplayBoardGoalPath = 1;
            // Sizes Goalpath to exactly MultiBoardValue lists, adding empty lists or dropping
            // lists from the end; for example, 1 list with 3 boards adds 2.
            if (Goalpath.Count < MultiBoardValue)
            {
                for (int i = MultiBoardValue - Goalpath.Count; i > 0; i--)
                {
                    Goalpath.Add(new List<string>());
                }
            }
            else if (Goalpath.Count > MultiBoardValue)
            {
                for (int i = Goalpath.Count - MultiBoardValue; i > 0; i--)
                {
                    Goalpath.RemoveAt(Goalpath.Count - 1);
                }
            }
            goalpathgridGenerated = true;
            GenerategoalpathGrid();
        }
        // Menu clears the inner grid before UpdateGoalPath writes the markers and recounts the
        // empty rows and columns on the main board.
        if (GUI.Button(new Rect(140, 285, 80, 20), "Menu"))
        {
            if (goalpathgridGenerated)
            {
                ClearInnerGrid();
                goalpathgridGenerated = false;
                UpdateGoalPath();
            }
            candyScreen = false;
            blockScreen = true;
            moveCandyScreen = false;
            stickScreen = false;
            bugScreen = false;
            diamondScreen = false;
            objectiveScreen = false;
            personScreen = false;
            Goalpathwindow = false;
            blockScroll.transform.localPosition = new Vector3(0, 0, 0);
            candyScroll.transform.localPosition = new Vector3(10, 0, 0);
            BlockContainer.transform.localPosition = new Vector3(0, 0, 0);
            CandyContainer.transform.localPosition = new Vector3(0, 0, 0);
            ExtraContainer.transform.localPosition = new Vector3(0, 0, 0);
            layer = 1 << 8;
            objectRoot = objectRoot1;
            SelectedObjectText = SelectedObjectText1;
            idsTxt.transform.localPosition = new Vector3(0, 0, 0);
        }
        // ResetPath empties only the current board's list and blanks the inner cells; it does
        // nothing when Goalpath has no list for that board.
        if (GUI.Button(new Rect(50, 285, 80, 20), "ResetPath"))
        {
            if (Goalpath != null && Goalpath.Count >= CurrentDisplayBoardGoalPath && Goalpath[CurrentDisplayBoardGoalPath - 1] != null)
            {
                Goalpath[CurrentDisplayBoardGoalPath - 1].Clear();
                foreach (Transform T in InnerGridContainer.transform)
                {
                    T.GetComponent<tk2dSprite>().SetSprite("window");
                    T.Find("txt_path").GetComponent<TextMesh>().text = string.Empty;
                }
            }
        }
        if (MultiboardEnabled)
        {
            if (MultiBoardValue > 1)
            {
                {
                    // The MultiGoalEnable toggle is shown only when there is more than one board.
                    MultiGoalEnable = GUI.Toggle(new Rect(50, 30, 140, 20), MultiGoalEnable, "MultiGoalEnable");
                    GUI.Label(new Rect(250, 220, 80, 20), "TotalBoards:");
                    GUI.TextField(new Rect(330, 220, 20, 20), MultiBoardValue.ToString(), 1);

                    // Same clamped Pre/Next navigation as the stick window, using
                    // CurrentDisplayBoardGoalPath instead.
                    if (GUI.Button(new Rect(220, 250, 40, 20), "Pre"))
                    {
                        CurrentDisplayBoardGoalPath--;
                        CurrentDisplayBoardGoalPath = (CurrentDisplayBoardGoalPath <= 1) ? 1 : CurrentDisplayBoardGoalPath;
                        for (int i = 0; i < 9; i++)
                        {
                            InnerGridID.transform.Find("R" + i).GetComponent<TextMesh>().text = (i + ((CurrentDisplayBoardGoalPath - 1) * 9)).ToString();
                        }
                    }
                    if (GUI.Button(new Rect(310, 250, 40, 20), "Next"))
                    {
                        CurrentDisplayBoardGoalPath++;
                        CurrentDisplayBoardGoalPath = (CurrentDisplayBoardGoalPath >= MultiBoardValue) ? MultiBoardValue : CurrentDisplayBoardGoalPath;
                        for (int i = 0; i < 9; i++)
                        {
                            InnerGridID.transform.Find("R" + i).GetComponent<TextMesh>().text = (i + ((CurrentDisplayBoardGoalPath - 1) * 9)).ToString();
                        }
                    }
                    GUIStyle redText = new GUIStyle(GUI.skin.textField);
                    redText.normal.textColor = Color.red;
                    GUI.TextField(new Rect(275, 250, 20, 20), CurrentDisplayBoardGoalPath.ToString(), 3, redText);
                    // Rebuilds once per board change, as in the stick window.
                    if (GoalPathlastWinbdow != CurrentDisplayBoardGoalPath)
                    {
                        OnGoalBoardChange();
                        GoalPathlastWinbdow = CurrentDisplayBoardGoalPath;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same teardown-and-rebuild as OnStickBoardChange, but for goal-path cells.
    /// </summary>
    void OnGoalBoardChange()
    {
        InnerGridID.SetActive(false);
        foreach (Transform G in InnerGridContainer.transform)
        {
            Destroy(G.gameObject);
        }
        GenerategoalpathGrid();
    }
    /// <summary>
    /// Builds goal-path cells for the shown board, with the same layout and start position as
    /// GenerateStickGrid.
    /// </summary>
    void GenerategoalpathGrid()
    {
        InnerGridID.SetActive(true);
        int GoalPathboardNo = MultiboardEnabled ? 9 * (CurrentDisplayBoardGoalPath - 1) : 0;
        int torowGoal = GoalPathboardNo + int.Parse(NoOfRows);
        if (MultiBoardValue > 1)
        {
            torowGoal = GoalPathboardNo + 9;
        }
        for (int i = GoalPathboardNo; i < torowGoal; i++)
        {
            for (int j = 0; j < int.Parse(NoOfColumns); j++)
            {
                Block = (GameObject)Instantiate(Resources.Load("Prefabs/PathBlock_Editor"));
                Block.transform.tag = "46";
                Block.transform.position = new Vector3(InnerBlockPosition_X, InnerBlockPosition_Y, -0.01f);
                Block.name = "GoalBlock_" + i + "_" + j + string.Empty;
                Block.transform.SetParent(InnerGridContainer.transform);
                if (baseCollection == null)
                {
                    baseCollection = Block.GetComponent<tk2dSprite>().Collection;
                }

                // When the current board's list is missing or empty, cells keep the prefab's own
                // sprite and no label.
                if (Goalpath != null && Goalpath.Count >= CurrentDisplayBoardGoalPath && Goalpath[CurrentDisplayBoardGoalPath - 1] != null && Goalpath[CurrentDisplayBoardGoalPath - 1].Count > 0)
                {
                    // A listed cell is labelled with its 1-based place in the list; for example,
                    // list ["9_2","9_3"] on board 2 shows 2 on cell (9,3).
                    int idx = Goalpath[CurrentDisplayBoardGoalPath - 1].FindIndex(o => o.Split('_')[0] == i.ToString() && o.Split('_')[1] == j.ToString());
                    if (idx != -1)
                    {
                        Block.transform.GetComponent<tk2dSprite>().SetSprite("Path");
                        Block.transform.Find("txt_path").GetComponent<TextMesh>().text = string.Concat((idx + 1), string.Empty);
                    }
                    else
                    {
                        Block.transform.GetComponent<tk2dSprite>().SetSprite("window");
                    }
                }
                InnerBlockPosition_X += 0.7f;
            }
            InnerBlockPosition_X = 1.5f;
            InnerBlockPosition_Y -= 0.7f;
        }
        InnerBlockPosition_X = 1.5f;
        InnerBlockPosition_Y = 4.5f;
    }
}
