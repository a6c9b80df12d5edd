/*
 * Turns taps and mouse clicks into edits on a level board made of named scene objects, with the
 * edit depending on what is currently selected from a palette. The component subscribes to gesture
 * events while enabled. Each press casts one screen ray twice: first to pick a palette item, then
 * to apply that item to whatever board cell lies under the same point. The board cell's name
 * prefix decides the edit: painting block and candy sprites, toggling jam and edge overlays,
 * growing or trimming the current goal path, or placing and removing sticks between neighbouring
 * cells. Selected tag and sprite id, the EdgeBlocks list, the Goalpath lists and six parallel
 * stick lists persist between presses and carry the editor state.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Linq;

public partial class GameEditor : MonoBehaviour
{
    /// <summary>
    /// Subscribes the handlers each time the component is enabled; the matching removals in
    /// OnDisable keep re-enabling from attaching a second copy and stop events reaching a disabled
    /// editor.
    /// </summary>
    void OnEnable()
    {
        IT_Gesture.onTouchDownE += OnTouchDownEvent;
        // A secondary mouse button press goes through the same handler as a touch, so both act as
        // a tap on the board.
        IT_Gesture.onMouse1DownE += OnTouchDownEvent;
        IT_Gesture.onDraggingE += OnDraggingEvent;
    }

    void OnDisable()
    {
        // Must remove exactly the delegates added in OnEnable, otherwise the static events keep
        // calling into this component after it is disabled.
        IT_Gesture.onTouchDownE -= OnTouchDownEvent;
        IT_Gesture.onMouse1DownE -= OnTouchDownEvent;
        IT_Gesture.onDraggingE -= OnDraggingEvent;
    }

    /// <summary>
    /// Leaves the application outright; nothing in this method saves the edited board first.
    /// </summary>
    void OnBack()
    {
        Application.Quit();
    }

    /// <summary>
    /// Handles one press at screen position pos, in two raycasts over the same ray: the palette
    /// check can change the selection, and the board check then uses whatever selection is current,
    /// so a press can change both in a single call.
    /// </summary>
    void OnTouchDownEvent(Vector2 pos)
    {

        // The ray starts at the main camera, so the palette and the board have to be visible to
        // that camera; both raycasts stop at 50 world units.
        ray = Camera.main.ScreenPointToRay(pos);
        // Only objects on defLayer whose name begins with "Z" count as palette items; the tag
        // becomes the selected object type and the first child's tk2dSprite supplies the sprite id
        // used later for painting.
        if (Physics.Raycast(ray, out hit, 50, defLayer) && hit.transform.name.StartsWith("Z"))
        {
            selectedObjectTag = hit.transform.tag;
            SelectedObjectText.text = hit.transform.tag;
            // The palette item is expected to have a child at index 0 carrying a tk2dSprite;
            // GetChild throws if it has none.
            selectedObjectSpriteID = hit.transform.GetChild(0).GetComponent<tk2dSprite>().spriteId;

        }

        // Reuses hit, so the palette result above is overwritten here; from this point on hit is
        // the board object under the pointer.
        if (Physics.Raycast(ray, out hit, 50, layer))
        {
            if (hit.transform.name.StartsWith("Block_"))
            {
                // Nothing is painted until a palette item has been picked: the tag must be set and
                // the sprite id must not be negative.
                if (selectedObjectTag != null && selectedObjectSpriteID >= 0)
                {
                    // Tags "49" and "50" do not repaint the block; they toggle its Block_Jam
                    // overlay, so pressing the same cell twice shows it and then hides it again.
                    if (selectedObjectTag == "49" || selectedObjectTag == "50")
                    {
                        if (hit.transform.Find("Block_Jam").GetComponent<Renderer>().enabled)
                        {
                            hit.transform.Find("Block_Jam").GetComponent<Renderer>().enabled = false;
                        }
                        else
                        {
                            hit.transform.Find("Block_Jam").GetComponent<Renderer>().enabled = true;
                        }
                        // The overlay takes the selected tag even when it is being hidden, so its
                        // last tag stays on it while it is invisible.
                        hit.transform.Find("Block_Jam").tag = selectedObjectTag;
                    }
                    else if (selectedObjectTag == "51")
                    {
                        // Tag "51" toggles the Edge overlay and keeps EdgeBlocks in step with it,
                        // keyed by the "row_col" part of a name of the form Block_row_col.
                        if (hit.transform.Find("Edge").GetComponent<Renderer>().enabled)
                        {
                            hit.transform.Find("Edge").GetComponent<Renderer>().enabled = false;
                            string edgeBlockName = hit.transform.name.Split('_')[1] + "_" + hit.transform.name.Split('_')[2];
                            if (EdgeBlocks != null && EdgeBlocks.Contains(edgeBlockName))
                            {
                                // Only the clicked cell's label is cleared; labels on other edge
                                // cells keep the numbers they were given when they were added.
                                EdgeBlocks.Remove(edgeBlockName);
                            }
                            hit.transform.Find("Edge/txt_Edge").GetComponent<Renderer>().enabled = false;
                            hit.transform.Find("Edge/txt_Edge").GetComponent<TextMesh>().text = string.Empty;
                        }
                        else
                        {
                            hit.transform.Find("Edge").GetComponent<Renderer>().enabled = true;
                            string edgeBlockName = hit.transform.name.Split('_')[1] + "_" + hit.transform.name.Split('_')[2];
                            if (EdgeBlocks != null && !EdgeBlocks.Contains(edgeBlockName))
                            {
                                EdgeBlocks.Add(edgeBlockName);
                            }
                            hit.transform.Find("Edge/txt_Edge").GetComponent<Renderer>().enabled = true;
                            // The label is the list size after the add, so edges are numbered in
                            // the order they are placed; for example, with two edges already
                            // listed, the next one shows "3".
                            hit.transform.Find("Edge/txt_Edge").GetComponent<TextMesh>().text = EdgeBlocks.Count + "";
                            
                        }
                        hit.transform.Find("Edge").tag = selectedObjectTag;
                    }
                    else
                    {
                        // Any other tag repaints the block itself: the colour is first reset to
                        // opaque white so an earlier transparent paint does not stay, then the
                        // sprite and tag are copied from the selection.
                        hit.transform.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
                        hit.transform.GetComponent<tk2dSprite>().spriteId = selectedObjectSpriteID;
                        hit.transform.tag = selectedObjectTag;

                        // Tag "47" keeps its sprite and tag but is drawn fully transparent, which
                        // makes the cell look empty.
                        if (selectedObjectTag == "47")
                        {
                            hit.transform.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
                        }
                    }
                }
            }
            else if (hit.transform.name.StartsWith("Candy_"))
            {

                if (selectedObjectTag != null && selectedObjectSpriteID >= 0)
                {
                    // Candy cells are painted the same way as plain blocks, with the same opaque
                    // reset before the sprite is swapped.
                    hit.transform.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
                    hit.transform.GetComponent<tk2dSprite>().spriteId = selectedObjectSpriteID;
                    hit.transform.tag = selectedObjectTag;


                    // Tag "0" leaves the candy with colour alpha 0, so it is invisible while still
                    // holding tag "0".
                    if (selectedObjectTag == "0")
                    {
                        hit.transform.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0);
                    }

                }
            }
            else if (hit.transform.name.StartsWith("GoalBlock_"))
            {
                // A goal block showing the "window" sprite is not on the path yet, and pressing it
                // appends the cell; any other sprite is treated as already on the path, and
                // pressing it tries to undo.
                if (hit.transform.GetComponent<tk2dSprite>().CurrentSprite.name == "window")
                {

                    if (hit.transform.name.Split('_').Length >= 2)
                    {
                        string goalBlockRowandCol = hit.transform.name.Split('_')[1] + "_" + hit.transform.name.Split('_')[2];

                        // CurrentDisplayBoardGoalPath is 1-based, so path 1 is Goalpath[0]; the
                        // Count check keeps that index in range, and the Contains check stops one
                        // cell from entering the same path twice.
                        if (Goalpath != null && Goalpath.Count >= CurrentDisplayBoardGoalPath && Goalpath[CurrentDisplayBoardGoalPath - 1] != null && !Goalpath[CurrentDisplayBoardGoalPath - 1].Contains(goalBlockRowandCol))
                        {
                            Goalpath[CurrentDisplayBoardGoalPath - 1].Add(goalBlockRowandCol);
                            // The label shows the cell's position in the path, taken from the
                            // count after the add; for example, the third cell added shows "3".
                            hit.transform.Find("txt_path").GetComponent<TextMesh>().text = Goalpath[CurrentDisplayBoardGoalPath - 1].Count + "";
                        }
                    }
                    // The sprite changes to "Path" even if the list was not updated, for example
                    // when Goalpath is null.
                    hit.transform.GetComponent<tk2dSprite>().SetSprite("Path");
                }
                else
                {

                    if (hit.transform.name.Split('_').Length >= 2)
                    {
                        string goalBlockRowandCol = hit.transform.name.Split('_')[1] + "_" + hit.transform.name.Split('_')[2];

                        if (Goalpath != null && Goalpath.Count >= CurrentDisplayBoardGoalPath && Goalpath[CurrentDisplayBoardGoalPath - 1] != null && Goalpath[CurrentDisplayBoardGoalPath - 1].Contains(goalBlockRowandCol))
                        {
                            // Cells come off the path only from the end: with a path of 3_4, 3_5,
                            // 4_5, pressing 3_5 does nothing and pressing 4_5 removes it. Since
                            // the path holds no duplicates, Remove deletes that last entry.
                            if (goalBlockRowandCol == Goalpath[CurrentDisplayBoardGoalPath - 1][Goalpath[CurrentDisplayBoardGoalPath - 1].Count - 1])
                            {
                                hit.transform.GetComponent<tk2dSprite>().SetSprite("window");
                                Goalpath[CurrentDisplayBoardGoalPath - 1].Remove(goalBlockRowandCol);
                                hit.transform.Find("txt_path").GetComponent<TextMesh>().text = string.Empty;
                            }
                        }
                    }
                }
            }
            else if (hit.transform.name.StartsWith("StickBlock_"))
            {

                // Stick cells are named StickBlock_row_col, and int.Parse throws if either part is
                // not a whole number.
                int blockRowId = int.Parse(hit.transform.name.Split('_')[1]);
                int blockColId = int.Parse(hit.transform.name.Split('_')[2]);

                // The four modes breakH, breakV, NonbreakH and NonbreakV are checked one after
                // another rather than as alternatives, so a single press can apply several of
                // them. For example, with breakH and NonbreakH both set on an empty cell, the
                // first places a breakable stick, and the second then finds it, removes it and
                // places a plain stick.
                if (breakH)
                {
                    // stickH joins this cell to the one at row+1, so it is refused when (row+1) is
                    // a multiple of 9: row 8 gives 9 % 9 = 0 and is skipped, while row 3 gives 4
                    // and goes ahead. CeilToInt of an integer changes nothing.
                    if (Mathf.CeilToInt((blockRowId + 1) % 9) != 0)
                    {
                        // In breakable mode, pressing a cell that already shows a breakable stick
                        // removes it, which makes the press a toggle.
                        if (hit.transform.Find("stickH").gameObject.activeInHierarchy && hit.transform.Find("stickH").GetComponent<tk2dSprite>().CurrentSprite.name.Contains("stickBreakable"))
                        {
                            // The six stick lists are parallel, with one index per stick holding
                            // both endpoints, the breakable flag and the break count. Every add
                            // and every removal has to touch all six at the same index, or the
                            // entries after it stop matching. The loop stops at the first match.
                            for (int i = 0; i < stickBlock1RowId.Count; i++)
                            {
                                if (int.Parse(stickBlock1RowId[i]) == blockRowId && int.Parse(stickBlock2RowId[i]) == blockRowId + 1 && int.Parse(stickBlock1ColId[i]) == blockColId && int.Parse(stickBlock2ColId[i]) == blockColId)
                                {
                                    stickBlock1RowId.RemoveAt(i);
                                    stickBlock2RowId.RemoveAt(i);
                                    stickBlock1ColId.RemoveAt(i);
                                    stickBlock2ColId.RemoveAt(i);
                                    isStickBreakable.RemoveAt(i);
                                    stickBreakCount.RemoveAt(i);
                                    hit.transform.Find("stickH").gameObject.SetActive(false);
                                    break;
                                }
                            }
                        }
                        else 
                        {
                            // A plain stick in the same place is removed first, so the breakable
                            // stick takes its place and the lists never hold two sticks between
                            // the same pair of cells.
                            if (hit.transform.Find("stickH").gameObject.activeInHierarchy && hit.transform.Find("stickH").GetComponent<tk2dSprite>().CurrentSprite.name == "stick")
                            {
                                for (int i = 0; i < stickBlock1RowId.Count; i++)
                                {
                                    if (int.Parse(stickBlock1RowId[i]) == blockRowId && int.Parse(stickBlock2RowId[i]) == blockRowId + 1 && int.Parse(stickBlock1ColId[i]) == blockColId && int.Parse(stickBlock2ColId[i]) == blockColId)
                                    {
                                        stickBlock1RowId.RemoveAt(i);
                                        stickBlock2RowId.RemoveAt(i);
                                        stickBlock1ColId.RemoveAt(i);
                                        stickBlock2ColId.RemoveAt(i);
                                        isStickBreakable.RemoveAt(i);
                                        stickBreakCount.RemoveAt(i);
                                        hit.transform.Find("stickH").gameObject.SetActive(false);
                                        break;
                                    }
                                }
                            }
                            // Endpoints are stored as decimal strings and are parsed back with
                            // int.Parse whenever they are matched.
                            stickBlock1RowId.Add(blockRowId + "");
                            stickBlock2RowId.Add((blockRowId + 1) + "");
                            stickBlock1ColId.Add(blockColId + "");
                            stickBlock2ColId.Add(blockColId + "");
                            isStickBreakable.Add(true);
                            stickBreakCount.Add(breakCountForStick + "");

                            hit.transform.Find("stickH").gameObject.SetActive(true);
                            // breakCountForStick chooses the sprite: 1 gives stickBreakable1, 2
                            // gives stickBreakable2, and any other value, including 0 or 3, gives
                            // the generic stickBreakable. The count itself is stored unchanged.
                            if (breakCountForStick == 1)
                            {
                                hit.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable1");

                            }
                            else if (breakCountForStick == 2)
                            {
                                hit.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable2");

                            }
                            else
                            {
                                hit.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stickBreakable");

                            }
                        }
                    }
                }
                if (breakV)
                {
                    // stickV joins this cell to the one at col+1, so column 8 is skipped by the
                    // same modulo-9 rule used for rows.
                    if (Mathf.CeilToInt((blockColId+1) % 9 ) != 0)
                    {
                        if (hit.transform.Find("stickV").gameObject.activeInHierarchy && hit.transform.Find("stickV").GetComponent<tk2dSprite>().CurrentSprite.name.Contains("stickBreakable"))
                        {
                            for (int i = 0; i < stickBlock1RowId.Count; i++)
                            {
                                // A vertical stick is matched with both endpoints in the same row
                                // and the second column one higher than the first.
                                if (int.Parse(stickBlock1RowId[i]) == blockRowId && int.Parse(stickBlock2RowId[i]) == blockRowId && int.Parse(stickBlock1ColId[i]) == blockColId && int.Parse(stickBlock2ColId[i]) == blockColId + 1)
                                {
                                    stickBlock1RowId.RemoveAt(i);
                                    stickBlock2RowId.RemoveAt(i);
                                    stickBlock1ColId.RemoveAt(i);
                                    stickBlock2ColId.RemoveAt(i);
                                    isStickBreakable.RemoveAt(i);
                                    stickBreakCount.RemoveAt(i);
                                    hit.transform.Find("stickV").gameObject.SetActive(false);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // As in the horizontal case, a plain vertical stick is removed before
                            // the breakable one is added in its place.
                            if (hit.transform.Find("stickV").gameObject.activeInHierarchy && hit.transform.Find("stickV").GetComponent<tk2dSprite>().CurrentSprite.name == "stick")
                            {
                                for (int i = 0; i < stickBlock1RowId.Count; i++)
                                {
                                    if (int.Parse(stickBlock1RowId[i]) == blockRowId && int.Parse(stickBlock2RowId[i]) == blockRowId && int.Parse(stickBlock1ColId[i]) == blockColId && int.Parse(stickBlock2ColId[i]) == blockColId + 1)
                                    {
                                        stickBlock1RowId.RemoveAt(i);
                                        stickBlock2RowId.RemoveAt(i);
                                        stickBlock1ColId.RemoveAt(i);
                                        stickBlock2ColId.RemoveAt(i);
                                        isStickBreakable.RemoveAt(i);
                                        stickBreakCount.RemoveAt(i);
                                        hit.transform.Find("stickV").gameObject.SetActive(false);
                                        break;
                                    }
                                }
                            }
                            // The second endpoint is (row, col+1), which mirrors the horizontal
                            // case where the row is the value that changes.
                            stickBlock1RowId.Add(blockRowId + "");
                            stickBlock2RowId.Add(blockRowId + "");
                            stickBlock1ColId.Add(blockColId + "");
                            stickBlock2ColId.Add((blockColId + 1) + "");
                            isStickBreakable.Add(true);
                            stickBreakCount.Add(breakCountForStick + "");

                            hit.transform.Find("stickV").gameObject.SetActive(true);
                            if (breakCountForStick == 1)
                            {
                                hit.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable1");

                            }
                            else if (breakCountForStick == 2)
                            {
                                hit.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable2");

                            }
                            else
                            {
                                hit.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stickBreakable");

                            }
                        }
                    }

                }
                // Non-breakable mode mirrors breakable mode with the roles swapped: pressing a
                // plain stick removes it, and a breakable stick is replaced by a plain one.
                if (NonbreakH)
                {
                    if (Mathf.CeilToInt((blockRowId + 1) % 9) != 0)
                    {
                        if (hit.transform.Find("stickH").gameObject.activeInHierarchy && hit.transform.Find("stickH").GetComponent<tk2dSprite>().CurrentSprite.name == "stick")
                        {
                            for (int i = 0; i < stickBlock1RowId.Count; i++)
                            {
                                if (int.Parse(stickBlock1RowId[i]) == blockRowId && int.Parse(stickBlock2RowId[i]) == blockRowId + 1 && int.Parse(stickBlock1ColId[i]) == blockColId && int.Parse(stickBlock2ColId[i]) == blockColId)
                                {
                                    stickBlock1RowId.RemoveAt(i);
                                    stickBlock2RowId.RemoveAt(i);
                                    stickBlock1ColId.RemoveAt(i);
                                    stickBlock2ColId.RemoveAt(i);
                                    isStickBreakable.RemoveAt(i);
                                    stickBreakCount.RemoveAt(i);
                                    hit.transform.Find("stickH").gameObject.SetActive(false);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A breakable stick here has its record deleted first, so its break
                            // count does not survive the change to plain.
                            if (hit.transform.Find("stickH").gameObject.activeInHierarchy && hit.transform.Find("stickH").GetComponent<tk2dSprite>().CurrentSprite.name.Contains("stickBreakable"))
                            {
                                for (int i = 0; i < stickBlock1RowId.Count; i++)
                                {
                                    if (int.Parse(stickBlock1RowId[i]) == blockRowId && int.Parse(stickBlock2RowId[i]) == blockRowId + 1 && int.Parse(stickBlock1ColId[i]) == blockColId && int.Parse(stickBlock2ColId[i]) == blockColId)
                                    {
                                        stickBlock1RowId.RemoveAt(i);
                                        stickBlock2RowId.RemoveAt(i);
                                        stickBlock1ColId.RemoveAt(i);
                                        stickBlock2ColId.RemoveAt(i);
                                        isStickBreakable.RemoveAt(i);
                                        stickBreakCount.RemoveAt(i);
                                        hit.transform.Find("stickH").gameObject.SetActive(false);
                                        break;
                                    }
                                }
                            }
                            stickBlock1RowId.Add(blockRowId + "");
                            stickBlock2RowId.Add((blockRowId + 1) + "");
                            stickBlock1ColId.Add(blockColId + "");
                            stickBlock2ColId.Add(blockColId + "");
                            // Plain sticks are recorded as not breakable with a break count of
                            // "0", so the six lists stay the same length as for breakable ones.
                            isStickBreakable.Add(false);
                            stickBreakCount.Add(0 + "");

                            hit.transform.Find("stickH").gameObject.SetActive(true);
                            hit.transform.Find("stickH").GetComponent<tk2dSprite>().SetSprite("stick");


                        }
                    }
                }
                // The vertical non-breakable pass runs last, so when several modes are set it
                // decides the final state of stickV.
                if (NonbreakV)
                {
                    if (Mathf.CeilToInt((blockColId+1) % 9 ) != 0)
                    {
                        if (hit.transform.Find("stickV").gameObject.activeInHierarchy && hit.transform.Find("stickV").GetComponent<tk2dSprite>().CurrentSprite.name == "stick")
                        {
                            for (int i = 0; i < stickBlock1RowId.Count; i++)
                            {
                                if (int.Parse(stickBlock1RowId[i]) == blockRowId && int.Parse(stickBlock2RowId[i]) == blockRowId && int.Parse(stickBlock1ColId[i]) == blockColId && int.Parse(stickBlock2ColId[i]) == blockColId + 1)
                                {
                                    stickBlock1RowId.RemoveAt(i);
                                    stickBlock2RowId.RemoveAt(i);
                                    stickBlock1ColId.RemoveAt(i);
                                    stickBlock2ColId.RemoveAt(i);
                                    isStickBreakable.RemoveAt(i);
                                    stickBreakCount.RemoveAt(i);
                                    hit.transform.Find("stickV").gameObject.SetActive(false);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // A breakable vertical stick is cleared from all six lists before the
                            // plain one is recorded.
                            if (hit.transform.Find("stickV").gameObject.activeInHierarchy && hit.transform.Find("stickV").GetComponent<tk2dSprite>().CurrentSprite.name.Contains("stickBreakable"))
                            {
                                for (int i = 0; i < stickBlock1RowId.Count; i++)
                                {
                                    if (int.Parse(stickBlock1RowId[i]) == blockRowId && int.Parse(stickBlock2RowId[i]) == blockRowId && int.Parse(stickBlock1ColId[i]) == blockColId && int.Parse(stickBlock2ColId[i]) == blockColId + 1)
                                    {
                                        stickBlock1RowId.RemoveAt(i);
                                        stickBlock2RowId.RemoveAt(i);
                                        stickBlock1ColId.RemoveAt(i);
                                        stickBlock2ColId.RemoveAt(i);
                                        isStickBreakable.RemoveAt(i);
                                        stickBreakCount.RemoveAt(i);
                                        hit.transform.Find("stickV").gameObject.SetActive(false);
                                        break;
                                    }
                                }
                            }
                            // A new plain vertical stick is recorded with both endpoints in the
                            // same row and the second column one higher.
                            stickBlock1RowId.Add(blockRowId + "");
                            stickBlock2RowId.Add(blockRowId + "");
                            stickBlock1ColId.Add(blockColId + "");
                            stickBlock2ColId.Add((blockColId + 1) + "");
                            isStickBreakable.Add(false);
                            stickBreakCount.Add(0 + "");

                            hit.transform.Find("stickV").gameObject.SetActive(true);
                            // The sprite name "stick" is the same name the earlier checks compare
                            // against, so this stick is recognised as plain on the next press.
                            hit.transform.Find("stickV").GetComponent<tk2dSprite>().SetSprite("stick");
                        }
                    }


                }
            }
        }
    }

    void OnDraggingEvent(DragInfo info)
    {

    }
}
